// Stand-in of the JsonFx library (namespace JsonFx.Json): JsonWriter.Serialize and JsonReader.Deserialize handing
// on to Newtonsoft.Json. Untyped results come back in JsonFx's shape: Dictionary<string, object> for objects and a
// typed array (string[], Dictionary<string, object>[] ...) when every item of an array has the same type, else object[].
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using JsonStandIn;

namespace JsonFx.Json
{
	public static class JsonWriter
	{
		/// <summary>
		/// Compact JSON of the public fields and properties of the value.
		/// </summary>
		public static string Serialize(object data)
		{
			return JsonConvert.SerializeObject(data, Formatting.None);
		}
	}

	public static class JsonReader
	{
		static readonly JsonSerializerSettings typedSettings = new JsonSerializerSettings {
			DateParseHandling = DateParseHandling.None,
			FloatParseHandling = FloatParseHandling.Double,
			Converters = { new UntypedValueConverter() },
		};

		/// <summary>
		/// Untyped read; null for blank text.
		/// </summary>
		public static object Deserialize(string value)
		{
			return JsonTokens.ToJsonFx(JsonTokens.Parse(value));
		}

		/// <summary>
		/// Typed read into T's public fields and properties; values typed object (as in
		/// Dictionary&lt;string, object&gt;) take the untyped shape. default(T) for blank text.
		/// </summary>
		public static T Deserialize<T>(string value)
		{
			if (string.IsNullOrWhiteSpace(value)) return default(T);
			return JsonConvert.DeserializeObject<T>(value, typedSettings);
		}

		// Reads any value declared as object in JsonFx's untyped shape.
		class UntypedValueConverter : JsonConverter
		{
			public override bool CanConvert(Type objectType)
			{
				return objectType == typeof(object);
			}

			public override bool CanWrite
			{
				get { return false; }
			}

			public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
			{
				return JsonTokens.ToJsonFx(JToken.Load(reader));
			}

			public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer)
			{
				throw new NotSupportedException();
			}
		}
	}
}
