// Stand-in helper shared by the JSON library stand-ins (SimpleJSON, JsonFx, the MiniJSONs): parses text with
// Newtonsoft.Json (dates and numbers left as written) and turns tokens into the plain values each library gives.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Numerics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JsonStandIn
{
	internal static class JsonTokens
	{
		/// <summary>
		/// Parses JSON text into a token tree. Strings that look like dates stay strings, and
		/// fractions are read as double. Returns null for null or blank text.
		/// </summary>
		public static JToken Parse(string json)
		{
			if (string.IsNullOrWhiteSpace(json)) return null;

			using (JsonTextReader reader = new JsonTextReader(new StringReader(json))) {
				reader.DateParseHandling = DateParseHandling.None;
				reader.FloatParseHandling = FloatParseHandling.Double;
				return JToken.Load(reader);
			}
		}

		/// <summary>
		/// Compact JSON text of a token, as written on the wire.
		/// </summary>
		public static string Write(JToken token)
		{
			return token == null ? "null" : token.ToString(Formatting.None);
		}

		/// <summary>
		/// JsonFx shape: objects become Dictionary&lt;string, object&gt;; arrays become a typed array
		/// when every item has the same type (string[], int[], Dictionary&lt;string, object&gt;[] ...),
		/// otherwise object[]; whole numbers are int, or long when too big for int.
		/// </summary>
		public static object ToJsonFx(JToken token)
		{
			if (token == null) return null;

			switch (token.Type) {
			case JTokenType.Object:
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach (JProperty prop in ((JObject)token).Properties()) {
					dict[prop.Name] = ToJsonFx(prop.Value);
				}
				return dict;
			case JTokenType.Array:
				JArray arr = (JArray)token;
				object[] items = new object[arr.Count];
				for (int i = 0; i < items.Length; i++) {
					items[i] = ToJsonFx(arr[i]);
				}
				return ToTypedArray(items);
			case JTokenType.Integer:
				object whole = ((JValue)token).Value;
				if (whole is BigInteger) return (double)(BigInteger)whole;
				long l = Convert.ToInt64(whole, CultureInfo.InvariantCulture);
				if (l >= int.MinValue && l <= int.MaxValue) return (int)l;
				return l;
			default:
				return PlainValue(token);
			}
		}

		/// <summary>
		/// MiniJSON shape: objects become Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;,
		/// whole numbers long and fractions double.
		/// </summary>
		public static object ToMiniJson(JToken token)
		{
			if (token == null) return null;

			switch (token.Type) {
			case JTokenType.Object:
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach (JProperty prop in ((JObject)token).Properties()) {
					dict[prop.Name] = ToMiniJson(prop.Value);
				}
				return dict;
			case JTokenType.Array:
				List<object> list = new List<object>();
				foreach (JToken item in (JArray)token) {
					list.Add(ToMiniJson(item));
				}
				return list;
			case JTokenType.Integer:
				object whole = ((JValue)token).Value;
				if (whole is BigInteger) return (double)(BigInteger)whole;
				return Convert.ToInt64(whole, CultureInfo.InvariantCulture);
			default:
				return PlainValue(token);
			}
		}

		static object PlainValue(JToken token)
		{
			switch (token.Type) {
			case JTokenType.Null:
			case JTokenType.Undefined:
				return null;
			case JTokenType.Float:
				return Convert.ToDouble(((JValue)token).Value, CultureInfo.InvariantCulture);
			case JTokenType.Boolean:
				return (bool)((JValue)token).Value;
			case JTokenType.String:
				return (string)((JValue)token).Value;
			default:
				return token.ToString(Formatting.None);
			}
		}

		static Array ToTypedArray(object[] items)
		{
			Type common = null;
			bool hasNull = false;
			for (int i = 0; i < items.Length; i++) {
				if (items[i] == null) {
					hasNull = true;
				} else if (common == null) {
					common = items[i].GetType();
				} else if (common != items[i].GetType()) {
					return items;
				}
			}
			if (common == null || (hasNull && common.IsValueType)) return items;

			Array typed = Array.CreateInstance(common, items.Length);
			Array.Copy(items, typed, items.Length);
			return typed;
		}
	}
}
