// Stand-in of the two MiniJSON copies shipped with the Facebook SDK (Facebook.MiniJSON) and the OneSignal SDK
// (OneSignalPush.MiniJSON), handing on to Newtonsoft.Json. Deserialize gives MiniJSON's shape:
// Dictionary<string, object>, List<object>, string, long, double, bool or null; null for text that is not JSON.
using Newtonsoft.Json;
using JsonStandIn;

namespace Facebook.MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			try {
				return JsonTokens.ToMiniJson(JsonTokens.Parse(json));
			} catch (JsonException) {
				return null;
			}
		}

		public static string Serialize(object obj)
		{
			return JsonConvert.SerializeObject(obj, Formatting.None);
		}
	}
}

namespace OneSignalPush.MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			return Facebook.MiniJSON.Json.Deserialize(json);
		}

		public static string Serialize(object obj)
		{
			return Facebook.MiniJSON.Json.Serialize(obj);
		}
	}
}
