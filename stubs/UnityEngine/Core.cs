// Stand-in of the Unity engine's static services: Time, Debug, Application, Screen, SystemInfo, PlayerPrefs (kept in a
// file of the data folder), Resources (blank placeholders, as the art is missing), Input (fed by the host) and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		internal static float levelStart;
		public static float timeScale { get; set; } = 1f;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		/// <summary>
		/// Not smoothed: the same value as deltaTime.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float timeSinceLevelLoad { get { return time - levelStart; } }
		public static int frameCount { get; private set; }
		internal static void Advance (float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt; unscaledTime += dt;
			deltaTime = dt * timeScale; time += deltaTime;
		}
		internal static void Reset () { timeScale = 1f; deltaTime = unscaledDeltaTime = time = unscaledTime = levelStart = 0f; frameCount = 0; }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }
		public static event Action<string, string> Logged;
		static void Write (string kind, object message)
		{
			string text = message == null ? "Null" : message.ToString ();
			Logged?.Invoke (kind, text);
			Console.WriteLine (kind == "Log" ? text : kind + ": " + text);
		}
		public static void Log (object message) { Write ("Log", message); }
		public static void Log (object message, Object context) { Write ("Log", message); }
		public static void LogFormat (string format, params object[] args) { Write ("Log", string.Format (format, args)); }
		public static void LogWarning (object message) { Write ("Warning", message); }
		public static void LogWarning (object message, Object context) { Write ("Warning", message); }
		public static void LogError (object message) { Write ("Error", message); }
		public static void LogError (object message, Object context) { Write ("Error", message); }
		public static void LogErrorFormat (string format, params object[] args) { Write ("Error", string.Format (format, args)); }
		public static void LogException (Exception ex) { Write ("Exception", ex); }
		public static void DrawLine (Vector3 a, Vector3 b, Color c) { }
		public static void Break () { }
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor, WebGLPlayer }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { English, Unknown }

	public static class Application
	{
		public static readonly List<string> OpenedURLs = new List<string> ();
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.NotReachable;
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; } = 60;
		public static string version { get; set; } = "1.0";
		public static string bundleIdentifier { get; set; } = "com.kittyswipe";
		public static string identifier { get { return bundleIdentifier; } }
		public static string productName { get { return "Kitty Swipe"; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static string persistentDataPath { get { Directory.CreateDirectory (Engine.DataPath ?? DefaultData); return Engine.DataPath ?? DefaultData; } }
		public static string dataPath { get { return persistentDataPath; } }
		public static string temporaryCachePath { get { return Path.GetTempPath (); } }
		internal static string DefaultData { get { return Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.UserProfile), ".kittyswipe"); } }

		public static string loadedLevelName { get { return Engine.LoadedScene; } }
		public static int loadedLevel { get { return Engine.LoadedSceneIndex; } }
		public static int levelCount { get { return Engine.SceneNames.Count; } }
		public static bool isLoadingLevel { get { return false; } }
		public static void LoadLevel (string name) { Engine.RequestLoad (name); }
		public static void LoadLevel (int index) { Engine.RequestLoad (Engine.SceneName (index)); }
		public static AsyncOperation LoadLevelAsync (string name)
		{
			var op = new AsyncOperation { scene = name, progress = 0.9f };
			Engine.pendingOperation = op;
			return op;
		}
		public static AsyncOperation LoadLevelAsync (int index) { return LoadLevelAsync (Engine.SceneName (index)); }
		public static void OpenURL (string url) { OpenedURLs.Add (url); Debug.Log ("[OpenURL] " + url); }
		public static void Quit () { Debug.Log ("[Application] Quit"); Engine.QuitRequested = true; }
		/// <summary>
		/// Only logs the request, and no image file is written, unlike Unity.
		/// </summary>
		public static void CaptureScreenshot (string file) { Debug.Log ("[Application] screenshot " + file); }
	}

	public static class Screen
	{
		public static int width { get; set; } = 720;
		public static int height { get; set; } = 1280;
		public static float dpi { get { return 320f; } }
		public static bool fullScreen { get; set; } = true;
		public static int sleepTimeout { get; set; }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
	}
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static class SystemInfo
	{
		/// Stable per data folder, as a device keeps its id.
		public static string deviceUniqueIdentifier {
			get {
				string file = Path.Combine (Application.persistentDataPath, "device-id");
				if (!File.Exists (file)) File.WriteAllText (file, Guid.NewGuid ().ToString ("N"));
				return File.ReadAllText (file).Trim ();
			}
		}
		public static string deviceModel { get { return "Host"; } }
		public static string deviceName { get { return "host"; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString (); } }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;
		static string loadedFrom;
		static string File_ { get { return Path.Combine (Application.persistentDataPath, "playerprefs.json"); } }
		static Dictionary<string, JsonElement> Values {
			get {
				if (values == null || loadedFrom != File_) {
					loadedFrom = File_;
					values = File.Exists (File_) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>> (File.ReadAllText (File_)) : new Dictionary<string, JsonElement> ();
				}
				return values;
			}
		}
		internal static void Reload () { values = null; }
		/// <summary>
		/// Every set rewrites the whole file at once, whereas Unity keeps changes in memory until
		/// Save or quit.
		/// </summary>
		static void Set (string key, object v) { Values[key] = JsonSerializer.SerializeToElement (v); Save (); }
		public static void SetInt (string key, int value) { Set (key, value); }
		public static void SetFloat (string key, float value) { Set (key, value); }
		public static void SetString (string key, string value) { Set (key, value); }
		public static int GetInt (string key, int defaultValue = 0)
		{
			return Values.TryGetValue (key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? (e.TryGetInt32 (out int i) ? i : (int)e.GetDouble ()) : defaultValue;
		}
		public static float GetFloat (string key, float defaultValue = 0f)
		{
			return Values.TryGetValue (key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? (float)e.GetDouble () : defaultValue;
		}
		public static string GetString (string key, string defaultValue = "")
		{
			return Values.TryGetValue (key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString () : defaultValue;
		}
		public static bool HasKey (string key) { return Values.ContainsKey (key); }
		public static void DeleteKey (string key) { Values.Remove (key); Save (); }
		public static void DeleteAll () { Values.Clear (); Save (); }
		public static void Save () { File.WriteAllText (File_, JsonSerializer.Serialize (Values)); }
	}

	public static class Resources
	{
		/// Art is missing: every load answers a blank placeholder of the asked type, named after the path.
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object> ();
		/// The host puts a prefab of the project's Resources folder at its path.
		public static void Add (string path, Object asset) { assets[path] = asset; }
		/// Untyped: the prefab at that path, else blank art (the missing pictures are loaded this way).
		public static Object Load (string path) { return assets.TryGetValue (path, out Object o) && o ? o : Load (path, typeof (Texture2D)); }
		public static T Load<T> (string path) where T : Object { return (T)Load (path, typeof (T)); }
		public static Object Load (string path, Type type)
		{
			// Unity answers null for a path with no asset; here only a TextAsset with no file
			// under Assets/Resources gives null, and every other type gets a new blank object
			// named after the last path segment, so "ui/cat" gives an object named "cat".
			if (assets.TryGetValue (path, out Object asset) && asset && type.IsInstanceOfType (asset)) return asset;
			string name = path.Split ('/').Last ();
			if (type == typeof (TextAsset)) {
				string file = Path.Combine (AppContext.BaseDirectory, "Assets", "Resources", path + ".txt");
				return File.Exists (file) ? new TextAsset (File.ReadAllText (file)) { name = name } : null;
			}
			if (type == typeof (Sprite)) return Sprite.Create (new Texture2D (256, 256) { name = name }, new Rect (0, 0, 256, 256), new Vector2 (0.5f, 0.5f));
			if (type == typeof (Texture2D) || type == typeof (Texture)) return new Texture2D (256, 256) { name = name };
			if (type == typeof (AudioClip)) return new AudioClip { name = name };
			if (type == typeof (GameObject) || type == typeof (Object)) return Engine.Prefab (new GameObject (name));
			if (typeof (Component).IsAssignableFrom (type)) return Engine.Prefab (new GameObject (name, type)).GetComponent (type);
			var o = (Object)Activator.CreateInstance (type);
			o.name = name;
			return o;
		}
		/// <summary>
		/// Always one item, the same one Load gives, while Unity gives every asset at the path.
		/// </summary>
		public static T[] LoadAll<T> (string path) where T : Object { return new[] { Load<T> (path) }; }
		public static void UnloadUnusedAssets () { }
	}

	public class TextAsset : Object
	{
		public TextAsset () { }
		public TextAsset (string text) { this.text = text; }
		public string text { get; }
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes (text ?? ""); } }
	}

	public enum KeyCode { None, Escape, LeftArrow, RightArrow, UpArrow, DownArrow, Space, Return, A, D, W, S, Menu, Mouse0 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<string> down = new HashSet<string> ();
		static readonly HashSet<string> held = new HashSet<string> ();
		static readonly List<Touch> touchList = new List<Touch> ();
		static readonly Dictionary<KeyCode, string> names = new Dictionary<KeyCode, string> {
			{ KeyCode.LeftArrow, "left" }, { KeyCode.RightArrow, "right" }, { KeyCode.UpArrow, "up" }, { KeyCode.DownArrow, "down" },
			{ KeyCode.Escape, "escape" }, { KeyCode.Space, "space" }, { KeyCode.Return, "return" }, { KeyCode.Menu, "menu" } };
		static string Name (KeyCode k) { return names.TryGetValue (k, out string n) ? n : k.ToString ().ToLowerInvariant (); }

		/// The host presses a key for the next frame.
		public static void Press (string key) { down.Add (key.ToLowerInvariant ()); held.Add (key.ToLowerInvariant ()); }
		public static void AddTouch (Touch t) { touchList.Add (t); }
		internal static void EndFrame () { down.Clear (); held.Clear (); touchList.Clear (); }

		public static bool GetKeyDown (string key) { return down.Contains (key.ToLowerInvariant ()); }
		public static bool GetKeyDown (KeyCode key) { return down.Contains (Name (key)); }
		public static bool GetKey (string key) { return held.Contains (key.ToLowerInvariant ()); }
		public static bool GetKey (KeyCode key) { return held.Contains (Name (key)); }
		public static bool GetKeyUp (KeyCode key) { return false; }
		public static bool GetKeyUp (string key) { return false; }
		public static bool GetMouseButtonDown (int button) { return down.Contains ("mouse" + button); }
		public static bool GetMouseButton (int button) { return held.Contains ("mouse" + button); }
		public static bool GetMouseButtonUp (int button) { return false; }
		public static Vector3 mousePosition { get; set; }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch[] touches { get { return touchList.ToArray (); } }
		public static Touch GetTouch (int i) { return touchList[i]; }
		public static bool multiTouchEnabled { get; set; }
		public static bool anyKeyDown { get { return down.Count > 0; } }
		/// <summary>
		/// Always 0 whatever is pressed, unlike Unity's configured input axes.
		/// </summary>
		public static float GetAxis (string axis) { return 0f; }
	}

	[AttributeUsage (AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage (AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage (AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute (string header) { } }
	[AttributeUsage (AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute (string tip) { } }
	[AttributeUsage (AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute () { } public SpaceAttribute (float h) { } }
	[AttributeUsage (AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute (float min, float max) { } }
	[AttributeUsage (AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute () { } public TextAreaAttribute (int a, int b) { } }
	/// AddComponent adds the required component first, as Unity does.
	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public readonly Type type; public RequireComponent (Type t) { type = t; } }
	[AttributeUsage (AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu (string menu) { } }
	[AttributeUsage (AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage (AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
	[AttributeUsage (AttributeTargets.Method)] public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute { }
	[AttributeUsage (AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu (string name) { } }
	public class PropertyAttribute : Attribute { }
}

namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly System.Collections.Generic.List<string> layers = new System.Collections.Generic.List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public int value;
		/// Unity's layers are set in the project; here a new name takes the next free layer.
		public static int NameToLayer (string name)
		{
			int i = layers.IndexOf (name);
			// Unity gives -1 for a name that is not in the project.
			if (i < 0) { layers.Add (name); i = layers.Count - 1; }
			return i;
		}
		public static string LayerToName (int layer) { return layer >= 0 && layer < layers.Count ? layers[layer] : ""; }
		public static implicit operator int (LayerMask m) { return m.value; }
	}
}
