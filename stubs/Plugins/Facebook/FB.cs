// Stand-in of the Facebook Unity SDK 6.x sign-in service (FB, FBResult, FacebookDelegate, InitDelegate,
// HideUnityDelegate, Facebook.HttpMethod): in-process and plain. A local stand-in user with a few stand-in friends
// signs in at once and grants the permissions asked for; FB.API answers the Graph paths the plugin sends
// (/me, /me/permissions, DELETE /me/permissions/<name>, /me/friends, /me/invitable_friends, /<id>/picture) from
// that state; Feed and AppRequest answer with a new post id / request id and log what was sent. Callbacks run at once.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Facebook;

namespace Facebook
{
	public enum HttpMethod
	{
		GET,
		POST,
		DELETE,
	}
}

public delegate void FacebookDelegate(FBResult result);
public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isUnityShown);

/// <summary>
/// Answer of a Facebook call: Text holds the JSON reply, Error is null on success, Texture is set for a picture.
/// </summary>
public class FBResult
{
	private readonly string text;
	private readonly string error;
	private readonly Texture2D texture;

	internal FBResult(string text, string error, Texture2D texture)
	{
		this.text = text;
		this.error = error;
		this.texture = texture;
	}

	public string Text { get { return text; } }
	public string Error { get { return error; } }
	public Texture2D Texture { get { return texture; } }
}

public static class FB
{
	// The stand-in account and its friends (installed: already plays the game).
	class StandInUser
	{
		public string id;
		public string name;
		public string email;
		public bool installed;

		public StandInUser(string id, string name, string email, bool installed)
		{
			this.id = id;
			this.name = name;
			this.email = email;
			this.installed = installed;
		}
	}

	const string PUBLIC_PROFILE = "public_profile";
	const string USER_FRIENDS = "user_friends";
	const string EMAIL = "email";
	const int DEFAULT_PICTURE_SIZE = 50;

	static readonly StandInUser me = new StandInUser("100000000000000", "Stand-in Player", "player@standin.example", true);
	static readonly StandInUser[] friends = {
		new StandInUser("100000000000001", "Maria Stand-in", "maria@standin.example", true),
		new StandInUser("100000000000002", "Jose Stand-in", "jose@standin.example", true),
		new StandInUser("100000000000003", "Ana Stand-in", "ana@standin.example", false),
	};

	// Permissions the user granted this app, in the order granted. Kept by the service across logout,
	// as Facebook keeps them; a revoke removes one.
	static readonly List<string> grantedPermissions = new List<string>();

	static bool isInitialized;
	static string accessToken;
	static int postCount;
	static int requestCount;

	public static bool IsInitialized { get { return isInitialized; } }
	public static bool IsLoggedIn { get { return accessToken != null; } }
	public static string UserId { get { return IsLoggedIn ? me.id : string.Empty; } }
	public static string AccessToken { get { return IsLoggedIn ? accessToken : string.Empty; } }

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
	{
		isInitialized = true;
		// No dialog ever covers the game here, so onHideUnity is never called.
		if (onInitComplete != null) onInitComplete();
	}

	/// <summary>
	/// Signs the stand-in user in (or keeps the session) and grants every permission in the comma-separated scope.
	/// </summary>
	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		if (!isInitialized) {
			Answer(callback, Failure("FB.Login called before FB.Init", "FacebookSdkException", 1));
			return;
		}

		Grant(PUBLIC_PROFILE);
		if (!string.IsNullOrEmpty(scope)) {
			foreach (string permission in scope.Split(',')) {
				Grant(permission.Trim());
			}
		}
		if (accessToken == null) {
			accessToken = "standin-" + Guid.NewGuid().ToString("N");
		}

		JObject reply = new JObject();
		reply["is_logged_in"] = true;
		reply["user_id"] = me.id;
		reply["access_token"] = accessToken;
		reply["granted_scopes"] = new JArray(grantedPermissions.ToArray());
		Answer(callback, Success(reply));
	}

	public static void Logout()
	{
		accessToken = null;
	}

	/// <summary>
	/// Graph API request. query is the path with its "?a=b&amp;c=d" parameters; the reply is computed from the
	/// stand-in's state.
	/// </summary>
	public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		if (!isInitialized) {
			Answer(callback, Failure("FB.API called before FB.Init", "FacebookSdkException", 1));
			return;
		}

		string path = query ?? string.Empty;
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		int questionMark = path.IndexOf('?');
		if (questionMark >= 0) {
			foreach (string pair in path.Substring(questionMark + 1).Split('&')) {
				if (pair.Length == 0) continue;
				int equals = pair.IndexOf('=');
				string key = Uri.UnescapeDataString(equals < 0 ? pair : pair.Substring(0, equals));
				parameters[key] = equals < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(equals + 1));
			}
			path = path.Substring(0, questionMark);
		}
		if (formData != null) {
			foreach (KeyValuePair<string, string> pair in formData) parameters[pair.Key] = pair.Value;
		}
		string[] segments = path.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

		Answer(callback, Graph(segments, method, parameters));
	}

	/// <summary>
	/// Feed dialog: the stand-in user shares at once. Answers the new post's id.
	/// </summary>
	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "",
		string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "",
		string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null,
		FacebookDelegate callback = null)
	{
		if (!isInitialized || !IsLoggedIn) {
			Answer(callback, NotLoggedIn());
			return;
		}
		string target = string.IsNullOrEmpty(toId) ? me.id : toId;
		if (FindUser(target) == null) {
			Answer(callback, Failure("(#100) Invalid target id " + target, "OAuthException", 100));
			return;
		}

		postCount++;
		JObject reply = new JObject();
		reply["post_id"] = target + "_" + postCount;
		Debug.Log("[FB] Feed post " + reply["post_id"] + ": \"" + linkName + "\" " + link + " (" + linkCaption + "; " + linkDescription + "; picture " + picture + ")");
		Answer(callback, Success(reply));
	}

	/// <summary>
	/// Request dialog. With no "to", the stand-in user picks every friend not in excludeIds; both ways the list is
	/// cut to maxRecipients. Answers the request id and the recipients' ids.
	/// </summary>
	public static void AppRequest(string message, string[] to = null, List<object> filters = null,
		string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "",
		FacebookDelegate callback = null)
	{
		if (!isInitialized || !IsLoggedIn) {
			Answer(callback, NotLoggedIn());
			return;
		}

		List<string> recipients = new List<string>();
		if (to != null && to.Length > 0) {
			foreach (string id in to) {
				if (!string.IsNullOrEmpty(id) && !recipients.Contains(id)) recipients.Add(id);
			}
		} else {
			List<string> excluded = new List<string>(excludeIds ?? new string[0]);
			foreach (StandInUser friend in friends) {
				if (!excluded.Contains(friend.id)) recipients.Add(friend.id);
			}
		}
		if (maxRecipients.HasValue && recipients.Count > maxRecipients.Value) {
			recipients.RemoveRange(maxRecipients.Value, recipients.Count - maxRecipients.Value);
		}
		if (recipients.Count == 0) {
			Answer(callback, Failure("No recipients for the request", "FacebookApiException", 100));
			return;
		}

		requestCount++;
		JObject reply = new JObject();
		reply["request"] = (900000000000000L + requestCount).ToString();
		reply["to"] = new JArray(recipients.ToArray());
		Debug.Log("[FB] AppRequest " + reply["request"] + " \"" + message + "\" to " + string.Join(",", recipients.ToArray()));
		Answer(callback, Success(reply));
	}

	static FBResult Graph(string[] segments, HttpMethod method, Dictionary<string, string> parameters)
	{
		if (segments.Length == 0) return Unsupported(method, "/");

		string token;
		bool hasToken = parameters.TryGetValue("access_token", out token);
		if (hasToken && (accessToken == null || token != accessToken)) {
			return Failure("Invalid OAuth access token.", "OAuthException", 190);
		}

		bool isMe = segments[0] == "me" || segments[0] == me.id;
		if (segments[0] == "me" && !IsLoggedIn) return NotLoggedIn();
		StandInUser node = isMe ? me : FindUser(segments[0]);
		if (node == null) {
			return Failure("(#803) Some of the aliases you requested do not exist: " + segments[0], "OAuthException", 803);
		}

		string edge = segments.Length > 1 ? segments[1] : null;

		// The profile picture is public: no session needed.
		if (edge == "picture" && segments.Length == 2 && method == HttpMethod.GET) {
			return Picture(node, parameters);
		}
		if (!IsLoggedIn) return NotLoggedIn();

		if (edge == null && method == HttpMethod.GET) {
			string fields;
			if (!parameters.TryGetValue("fields", out fields) || fields.Length == 0) fields = "id,name";
			return Success(UserFields(node, fields));
		}
		if (!isMe) return Unsupported(method, "/" + string.Join("/", segments));

		if (edge == "permissions") {
			if (segments.Length == 2 && method == HttpMethod.GET) {
				JArray list = new JArray();
				foreach (string permission in grantedPermissions) {
					JObject entry = new JObject();
					entry["permission"] = permission;
					entry["status"] = "granted";
					list.Add(entry);
				}
				JObject reply = new JObject();
				reply["data"] = list;
				return Success(reply);
			}
			if (segments.Length == 3 && method == HttpMethod.DELETE) {
				grantedPermissions.Remove(segments[2]);
				JObject reply = new JObject();
				reply["success"] = true;
				return Success(reply);
			}
		}

		if ((edge == "friends" || edge == "invitable_friends") && segments.Length == 2 && method == HttpMethod.GET) {
			bool invitable = edge == "invitable_friends";
			string fields;
			if (!parameters.TryGetValue("fields", out fields) || fields.Length == 0) fields = "id,name";
			int limit = IntParameter(parameters, "limit", 25);
			int offset = IntParameter(parameters, "offset", 0);

			JArray list = new JArray();
			if (grantedPermissions.Contains(USER_FRIENDS)) {
				int index = 0;
				foreach (StandInUser friend in friends) {
					if (invitable && friend.installed) continue;
					if (index++ < offset) continue;
					if (list.Count >= limit) break;
					list.Add(UserFields(friend, fields));
				}
			}
			JObject reply = new JObject();
			reply["data"] = list;
			return Success(reply);
		}

		return Unsupported(method, "/" + string.Join("/", segments));
	}

	// The asked fields of a user: id, name, installed, picture (with .type(small|normal|large|square)),
	// and email for the signed-in user when the email permission is granted. id always comes back.
	static JObject UserFields(StandInUser user, string fields)
	{
		JObject result = new JObject();
		result["id"] = user.id;
		foreach (string rawField in fields.Split(',')) {
			string field = rawField.Trim();
			string modifier = string.Empty;
			int dot = field.IndexOf('.');
			if (dot >= 0) {
				modifier = field.Substring(dot + 1);
				field = field.Substring(0, dot);
			}

			if (field == "name") {
				result["name"] = user.name;
			} else if (field == "installed") {
				result["installed"] = user.installed;
			} else if (field == "email") {
				if (user == me && grantedPermissions.Contains(EMAIL)) result["email"] = user.email;
			} else if (field == "picture") {
				int size = PictureTypeSize(modifier);
				JObject picture = new JObject();
				picture["data"] = PictureData(user, size, size);
				result["picture"] = picture;
			}
		}
		return result;
	}

	static FBResult Picture(StandInUser user, Dictionary<string, string> parameters)
	{
		int size = DEFAULT_PICTURE_SIZE;
		string type;
		if (parameters.TryGetValue("type", out type)) size = PictureTypeSize("type(" + type + ")");
		int width = IntParameter(parameters, "width", size);
		int height = IntParameter(parameters, "height", size);
		if (width <= 0) width = size;
		if (height <= 0) height = size;

		JObject reply = new JObject();
		reply["data"] = PictureData(user, width, height);
		return new FBResult(reply.ToString(Formatting.None), null, new Texture2D(width, height) { name = user.id + "/picture" });
	}

	static JObject PictureData(StandInUser user, int width, int height)
	{
		JObject data = new JObject();
		data["height"] = height;
		data["width"] = width;
		data["is_silhouette"] = true;
		data["url"] = "https://graph.facebook.com/" + user.id + "/picture?width=" + width + "&height=" + height;
		return data;
	}

	static int PictureTypeSize(string modifier)
	{
		switch (modifier) {
		case "type(normal)": return 100;
		case "type(large)": return 200;
		default: return DEFAULT_PICTURE_SIZE;
		}
	}

	static int IntParameter(Dictionary<string, string> parameters, string key, int fallback)
	{
		string text;
		int value;
		if (parameters.TryGetValue(key, out text) && int.TryParse(text, out value)) return value;
		return fallback;
	}

	static StandInUser FindUser(string id)
	{
		if (id == me.id) return me;
		foreach (StandInUser friend in friends) {
			if (friend.id == id) return friend;
		}
		return null;
	}

	static void Grant(string permission)
	{
		if (permission.Length > 0 && !grantedPermissions.Contains(permission)) grantedPermissions.Add(permission);
	}

	static FBResult Success(JObject reply)
	{
		return new FBResult(reply.ToString(Formatting.None), null, null);
	}

	static FBResult Failure(string message, string type, int code)
	{
		JObject error = new JObject();
		error["message"] = message;
		error["type"] = type;
		error["code"] = code;
		JObject reply = new JObject();
		reply["error"] = error;
		return new FBResult(reply.ToString(Formatting.None), message, null);
	}

	static FBResult NotLoggedIn()
	{
		return Failure("An active access token must be used to query information about the current user.", "OAuthException", 2500);
	}

	static FBResult Unsupported(HttpMethod method, string path)
	{
		return Failure("Unsupported " + method.ToString().ToLowerInvariant() + " request: " + path, "GraphMethodException", 100);
	}

	static void Answer(FacebookDelegate callback, FBResult result)
	{
		if (callback != null) callback(result);
	}
}
