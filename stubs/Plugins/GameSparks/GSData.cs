// Stand-in of the GameSparks SDK's GSData (GameSparks.Core): a JSON-like object of named values (strings, numbers,
// nested GSData and lists of GSData) with the typed getters the game's scripts call. In-process, plain.
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace GameSparks.Core
{
	public class GSData
	{
		// Values are string, long, int, double, bool, GSData, List<GSData> or null.
		private readonly Dictionary<string, object> data = new Dictionary<string, object>();

		internal GSData() {}

		/// <summary>The raw values as parsed JSON: a nested object is a plain dictionary, a list of objects a List&lt;object&gt;.</summary>
		public IDictionary<string, object> JSONData {
			get { return (IDictionary<string, object>) Plain(this); }
		}

		public string GetString(string key) {
			object value;
			if(!data.TryGetValue(key, out value) || value == null) return null;
			if(value is string) return (string) value;
			if(value is GSData || value is List<GSData>) return null;
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		public long? GetNumber(string key) {
			object value;
			if(!data.TryGetValue(key, out value) || value == null) return null;
			if(value is long || value is int || value is double) return Convert.ToInt64(value, CultureInfo.InvariantCulture);
			long parsed;
			if(value is string && long.TryParse((string) value, NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed)) return parsed;
			return null;
		}

		public int? GetInt(string key) {
			long? number = GetNumber(key);
			return number.HasValue ? (int?) (int) number.Value : null;
		}

		public GSData GetGSData(string key) {
			object value;
			return data.TryGetValue(key, out value) ? value as GSData : null;
		}

		public List<GSData> GetGSDataList(string key) {
			object value;
			if(!data.TryGetValue(key, out value)) return null;
			List<GSData> list = value as List<GSData>;
			return (list != null) ? new List<GSData>(list) : null;
		}

		//============================================================
		//		stand-in internals
		//============================================================

		internal GSData Set(string key, object value) {
			data[key] = value;
			return this;
		}

		internal string ToJSON() {
			return ToToken(this).ToString(Newtonsoft.Json.Formatting.None);
		}

		private static object Plain(object value) {
			GSData obj = value as GSData;
			if(obj != null) {
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach(KeyValuePair<string, object> pair in obj.data) {
					dict[pair.Key] = Plain(pair.Value);
				}
				return dict;
			}
			List<GSData> list = value as List<GSData>;
			return list != null ? list.ConvertAll<object>(Plain) : value;
		}

		private static JToken ToToken(object value) {
			if(value == null) return JValue.CreateNull();
			GSData obj = value as GSData;
			if(obj != null) {
				JObject jobj = new JObject();
				foreach(KeyValuePair<string, object> pair in obj.data) {
					jobj[pair.Key] = ToToken(pair.Value);
				}
				return jobj;
			}
			List<GSData> list = value as List<GSData>;
			if(list != null) {
				JArray array = new JArray();
				foreach(GSData item in list) {
					array.Add(ToToken(item));
				}
				return array;
			}
			return new JValue(value);
		}
	}
}
