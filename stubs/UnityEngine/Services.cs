// Stand-in of Unity's immediate-mode GUI (GUI, GUILayout: the controls drawn are recorded so the host can list them
// and press a button by its label), WWW/WWWForm over HttpClient, SceneManager and the Social platform's local user.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Records the immediate-mode GUI controls drawn in each frame, so the host can read them and
	/// press buttons or fill fields by label. WWW requests go through one shared HttpClient. Scene
	/// loading is mapped onto Application and Engine, and the social platform onto a local user.
	/// Styles, layout groups and layout options are accepted but do not change what is drawn.
	/// </summary>
	public sealed class GUIStyle
	{
		public GUIStyle () { }
		/// <summary>
		/// The copy constructor ignores its argument and gives default settings, while Unity copies
		/// the other style.
		/// </summary>
		public GUIStyle (GUIStyle other) { }
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
		public GUIStyleState normal { get; set; } = new GUIStyleState ();
		public bool wordWrap { get; set; }
	}
	public sealed class GUIStyleState { public Color textColor { get; set; } public Texture2D background { get; set; } }
	public sealed class GUILayoutOption { }
	public sealed class GUISkin : Object { public GUIStyle button { get; set; } = new GUIStyle (); public GUIStyle label { get; set; } = new GUIStyle (); }

	public static class GUI
	{
		/// The controls drawn in the last frame: "button: Label", "label: text", "field NAME: value".
		public static List<string> Controls { get; private set; } = new List<string> ();
		static List<string> drawing = new List<string> ();
		static readonly HashSet<string> pressed = new HashSet<string> ();
		static readonly Dictionary<string, string> typed = new Dictionary<string, string> ();
		static string lastLabel;
		static int fieldCount;
		public static GUISkin skin { get; set; } = new GUISkin ();
		public static Color color { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;

		/// The host presses a button by its label on the next frame, or types into a field (named by its index or the label before it).
		public static void Press (string label) { pressed.Add (label); }
		public static void Type (string field, string text) { typed[field] = text; }

		internal static void BeginFrame () { drawing = new List<string> (); fieldCount = 0; lastLabel = null; }
		internal static void EndFrame ()
		{
			Controls = drawing;
			pressed.Clear ();
		}
		/// A label drawn again in the same frame is listed and pressed as "Label #2", "Label #3"...
		internal static bool ButtonControl (string text)
		{
			int n = drawing.Count (c => c == "button: " + text || c.StartsWith ("button: " + text + " #")) + 1;
			string name = n > 1 ? text + " #" + n : text;
			drawing.Add ("button: " + name);
			return enabled && pressed.Remove (name);
		}
		internal static void LabelControl (string text) { drawing.Add ("label: " + text); lastLabel = text; }
		internal static string FieldControl (string text)
		{
			string name = "field" + fieldCount++;
			foreach (string key in new[] { name, lastLabel }) if (key != null && typed.TryGetValue (key, out string v)) { typed.Remove (key); text = v; }
			drawing.Add ("field " + name + (lastLabel != null ? " (" + lastLabel + ")" : "") + ": " + text);
			return text;
		}

		public static bool Button (Rect r, string text) { return ButtonControl (text); }
		public static bool Button (Rect r, string text, GUIStyle style) { return ButtonControl (text); }
		public static void Label (Rect r, string text) { LabelControl (text); }
		public static void Label (Rect r, string text, GUIStyle style) { LabelControl (text); }
		public static string TextField (Rect r, string text) { return FieldControl (text); }
		public static string TextField (Rect r, string text, GUIStyle style) { return FieldControl (text); }
		public static string TextField (Rect r, string text, int maxLength) { string t = FieldControl (text); return t.Length > maxLength ? t.Substring (0, maxLength) : t; }
		public static void Box (Rect r, string text) { LabelControl (text); }
	}

	public static class GUILayout
	{
		public static bool Button (string text, params GUILayoutOption[] options) { return GUI.ButtonControl (text); }
		public static bool Button (string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.ButtonControl (text); }
		public static void Label (string text, params GUILayoutOption[] options) { GUI.LabelControl (text); }
		public static void Label (string text, GUIStyle style, params GUILayoutOption[] options) { GUI.LabelControl (text); }
		public static string TextField (string text, params GUILayoutOption[] options) { return GUI.FieldControl (text); }
		public static void BeginHorizontal (params GUILayoutOption[] options) { }
		public static void EndHorizontal () { }
		public static void BeginVertical (params GUILayoutOption[] options) { }
		public static void EndVertical () { }
		public static void BeginArea (Rect r) { }
		public static void EndArea () { }
		public static void Space (float pixels) { }
		public static GUILayoutOption Width (float w) { return new GUILayoutOption (); }
		public static GUILayoutOption Height (float h) { return new GUILayoutOption (); }
	}

	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>> ();
		public void AddField (string name, string value) { fields.Add (new KeyValuePair<string, string> (name, value ?? "")); }
		public void AddField (string name, int value) { AddField (name, value.ToString ()); }
		public byte[] data { get { return Encoding.UTF8.GetBytes (string.Join ("&", fields.Select (f => Uri.EscapeDataString (f.Key) + "=" + Uri.EscapeDataString (f.Value)))); } }
		public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
	}

	/// A real HTTP request with HttpClient; with no network here, an outside URL ends in `error`.
	public sealed class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds (10) };
		readonly Task task;
		public string url { get; }
		public string text { get; private set; }
		public byte[] bytes { get; private set; } = new byte[0];
		public string error { get; private set; }
		public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string> (StringComparer.OrdinalIgnoreCase);
		/// The host runs frames faster than the wall clock: a request is settled (done or failed) when it is first waited on.
		public bool isDone { get { try { task.Wait (client.Timeout); } catch (AggregateException) { } return task.IsCompleted; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public override bool keepWaiting { get { return !isDone; } }

		public WWW (string url) : this (url, (WWWForm)null) { }
		public WWW (string url, WWWForm form)
		{
			this.url = url;
			task = Run (form == null ? new HttpRequestMessage (HttpMethod.Get, url)
				: new HttpRequestMessage (HttpMethod.Post, url) { Content = new FormUrlEncodedContent (form.fields) });
		}
		/// <summary>
		/// The headers argument is ignored, so no custom header or Content-Type is sent, while
		/// Unity adds the given headers to the request.
		/// </summary>
		public WWW (string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			var req = new HttpRequestMessage (postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null) req.Content = new ByteArrayContent (postData);
			task = Run (req);
		}
		async Task Run (HttpRequestMessage req)
		{
			try {
				HttpResponseMessage res = await client.SendAsync (req);
				bytes = await res.Content.ReadAsByteArrayAsync ();
				text = Encoding.UTF8.GetString (bytes);
				foreach (var h in res.Headers.Concat (res.Content.Headers)) responseHeaders[h.Key.ToUpperInvariant ()] = string.Join (",", h.Value);
				if (!res.IsSuccessStatusCode) error = (int)res.StatusCode + " " + res.ReasonPhrase;
			} catch (Exception ex) {
				error = ex.InnerException?.Message ?? ex.Message;
				text = "";
			}
		}
		/// <summary>
		/// Gives a new blank 256 by 256 texture named after the URL instead of decoding the
		/// downloaded image as Unity does. LoadImageIntoTexture below likewise leaves the texture
		/// unchanged.
		/// </summary>
		public Texture2D texture { get { return new Texture2D (256, 256) { name = url }; } }
		public void LoadImageIntoTexture (Texture2D tex) { }
		public void Dispose () { }
		public static string EscapeURL (string s) { return Uri.EscapeDataString (s); }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
		public bool isLoaded { get { return true; } }
	}
	public enum LoadSceneMode { Single, Additive }
	public static class SceneManager
	{
		public static void LoadScene (string name) { Application.LoadLevel (name); }
		public static void LoadScene (int index) { Application.LoadLevel (index); }
		/// <summary>
		/// The mode is ignored, so an Additive load here behaves like a Single load and replaces
		/// the current scene.
		/// </summary>
		public static void LoadScene (string name, LoadSceneMode mode) { Application.LoadLevel (name); }
		public static AsyncOperation LoadSceneAsync (string name) { return Application.LoadLevelAsync (name); }
		public static Scene GetActiveScene () { return new Scene { name = Engine.LoadedScene, buildIndex = Engine.LoadedSceneIndex }; }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface IAchievement { string id { get; } double percentCompleted { get; } bool completed { get; } }
	public interface ILocalUser
	{
		void Authenticate (Action<bool> callback);
		bool authenticated { get; }
		string userName { get; }
		string id { get; }
	}
}

namespace UnityEngine.SocialPlatforms.Impl
{
	/// The device's social platform as a plain local user: it authenticates and has no achievements.
	public sealed class LocalUser : ILocalUser
	{
		public bool authenticated { get; private set; }
		public string userName { get { return "local"; } }
		public string id { get { return "local"; } }
		public void Authenticate (Action<bool> callback) { authenticated = true; callback (true); }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		static readonly SocialPlatforms.ILocalUser user = new SocialPlatforms.Impl.LocalUser ();
		public static SocialPlatforms.ILocalUser localUser { get { return user; } }
		public static void LoadAchievements (Action<SocialPlatforms.IAchievement[]> callback) { callback (new SocialPlatforms.IAchievement[0]); }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public static class GameCenterPlatform
	{
		public static void ShowDefaultAchievementCompletionBanner (bool value) { }
	}
}
