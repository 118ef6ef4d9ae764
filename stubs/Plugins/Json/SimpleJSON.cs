// Stand-in of the SimpleJSON library (namespace SimpleJSON): a thin node over a Newtonsoft.Json token with the
// members the scripts call (JSON.Parse, JSONNode.Parse, indexers by key and index, Count, AsInt, string cast,
// ToString as JSON). A missing key or index gives an empty node (Count 0, AsInt 0, null as string).
using System.Globalization;
using Newtonsoft.Json.Linq;
using JsonStandIn;

namespace SimpleJSON
{
	public class JSONNode
	{
		// null when the node stands for a missing key or index
		internal JToken token;

		internal JSONNode(JToken token)
		{
			this.token = token;
		}

		public static JSONNode Parse(string aJSON)
		{
			JToken parsed = JsonTokens.Parse(aJSON);
			return parsed == null ? null : Wrap(parsed);
		}

		internal static JSONNode Wrap(JToken token)
		{
			JObject obj = token as JObject;
			if (obj != null) return new JSONClass(obj);
			return new JSONNode(token);
		}

		public JSONNode this[string aKey]
		{
			get {
				JObject obj = token as JObject;
				JToken value;
				if (obj != null && aKey != null && obj.TryGetValue(aKey, out value)) return Wrap(value);
				return new JSONNode(null);
			}
		}

		public JSONNode this[int aIndex]
		{
			get {
				JArray arr = token as JArray;
				if (arr != null && aIndex >= 0 && aIndex < arr.Count) return Wrap(arr[aIndex]);
				return new JSONNode(null);
			}
		}

		/// <summary>
		/// Items of an array or keys of an object; 0 for anything else.
		/// </summary>
		public int Count
		{
			get {
				JContainer container = token as JContainer;
				return container == null ? 0 : container.Count;
			}
		}

		public int AsInt
		{
			get {
				int v;
				string text = ValueText();
				if (text != null && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out v)) return v;
				return 0;
			}
		}

		// A string's own text, a number's or bool's JSON text, "" for objects and arrays, null if missing or null.
		string ValueText()
		{
			if (token == null || token.Type == JTokenType.Null) return null;
			if (token is JContainer) return string.Empty;
			if (token.Type == JTokenType.String) return (string)token;
			return JsonTokens.Write(token);
		}

		public static implicit operator string(JSONNode d)
		{
			return d == null ? null : d.ValueText();
		}

		/// <summary>
		/// The node as JSON text (a string value comes back quoted); "" for a missing node.
		/// </summary>
		public override string ToString()
		{
			return token == null ? string.Empty : JsonTokens.Write(token);
		}
	}

	public class JSONClass : JSONNode
	{
		public JSONClass() : base(new JObject())
		{
		}

		internal JSONClass(JObject obj) : base(obj)
		{
		}
	}

	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			return JSONNode.Parse(aJSON);
		}
	}
}
