// Stand-in of the Unity engine's built-in components and assets: Sprite, Texture2D, SpriteRenderer, Material, Camera,
// AudioSource/AudioClip (play state and volume only), Animator with clip lengths and animation events.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextureFormat { RGB24, ARGB32, RGBA32 }

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D (int width, int height) { this.width = width; this.height = height; name = "Texture2D"; pixels = new Color[width * height]; }
		public Texture2D (int width, int height, TextureFormat format, bool mipmap) : this (width, height) { }
		public Color GetPixel (int x, int y) { return pixels[Mathf.Clamp (y, 0, height - 1) * width + Mathf.Clamp (x, 0, width - 1)]; }
		public void SetPixel (int x, int y, Color c) { pixels[y * width + x] = c; }
		public Color[] GetPixels () { return (Color[])pixels.Clone (); }
		public void SetPixels (Color[] c) { pixels = (Color[])c.Clone (); }
		public void Apply () { }
		/// <summary>
		/// Only checks that the data is non-empty and keeps the old size and pixels, whereas Unity
		/// decodes PNG or JPG data and resizes the texture to the image.
		/// </summary>
		public bool LoadImage (byte[] data) { return data != null && data.Length > 0; }
		public byte[] EncodeToPNG () { return new byte[0]; }
		public static Texture2D whiteTexture { get { return new Texture2D (4, 4); } }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		/// <summary>
		/// Always 100 pixels per unit and centred on the origin whatever the pivot, whereas Unity
		/// uses the sprite's pixelsPerUnit and pivot; the overload below also drops its
		/// pixelsPerUnit argument.
		/// </summary>
		public Bounds bounds { get { return new Bounds (Vector3.zero, new Vector3 (rect.width / 100f, rect.height / 100f, 0)); } }
		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "Sprite" }; }
		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create (texture, rect, pivot); }
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds (Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
	}

	public class Shader : Object { public static Shader Find (string name) { return new Shader { name = name }; } }
	public class Material : Object
	{
		public Material () { }
		public Material (Shader shader) { }
		public Material (Material m) { color = m.color; mainTextureOffset = m.mainTextureOffset; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; } = Vector2.one;
		/// <summary>
		/// These methods ignore the property name, so any texture property maps to the main texture
		/// offset and any colour to color, and SetFloat stores nothing; Unity keeps each named
		/// property apart.
		/// </summary>
		public void SetTextureOffset (string prop, Vector2 offset) { mainTextureOffset = offset; }
		public Vector2 GetTextureOffset (string prop) { return mainTextureOffset; }
		public void SetColor (string prop, Color c) { color = c; }
		public void SetFloat (string prop, float f) { }
	}

	public class Renderer : Component
	{
		Material mat;
		public bool enabled { get; set; } = true;
		public Material material { get { return mat ?? (mat = new Material ()); } set { mat = value; } }
		/// <summary>
		/// Gives the same object as material; in Unity, reading material makes a per-renderer copy,
		/// while sharedMaterial is the asset the renderers share.
		/// </summary>
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Material[] materials { get { return new[] { material }; } set { material = value.FirstOrDefault (); } }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingLayerID { get; set; }
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		public Bounds bounds { get { return new Bounds (transform.position, transform.lossyScale); } }
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
	public class Camera : Behaviour
	{
		public static Camera main { get { return FindObjectsOfType<Camera> ().FirstOrDefault (c => c.CompareTag ("MainCamera")) ?? FindObjectOfType<Camera> (); } }
		public float orthographicSize { get; set; } = 5f;
		public bool orthographic { get; set; } = true;
		public float fieldOfView { get; set; } = 60f;
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public float depth { get; set; }
		public Color backgroundColor { get; set; }
		public CameraClearFlags clearFlags { get; set; }
		public int cullingMask { get; set; } = -1;
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		float halfH { get { return orthographicSize; } }
		float halfW { get { return orthographicSize * aspect; } }
		Vector3 origin { get { return transform.position; } }
		public Vector3 ViewportToWorldPoint (Vector3 v) { return new Vector3 (origin.x + (v.x * 2 - 1) * halfW, origin.y + (v.y * 2 - 1) * halfH, origin.z + v.z); }
		public Vector3 WorldToViewportPoint (Vector3 w) { return new Vector3 (((w.x - origin.x) / halfW + 1) / 2, ((w.y - origin.y) / halfH + 1) / 2, w.z - origin.z); }
		public Vector3 ScreenToWorldPoint (Vector3 s) { return ViewportToWorldPoint (new Vector3 (s.x / Screen.width, s.y / Screen.height, s.z)); }
		public Vector3 WorldToScreenPoint (Vector3 w) { Vector3 v = WorldToViewportPoint (w); return new Vector3 (v.x * Screen.width, v.y * Screen.height, v.z); }
		public Vector3 ScreenToViewportPoint (Vector3 s) { return new Vector3 (s.x / Screen.width, s.y / Screen.height, s.z); }
		public Vector3 ViewportToScreenPoint (Vector3 v) { return new Vector3 (v.x * Screen.width, v.y * Screen.height, v.z); }
	}

	public class AudioClip : Object
	{
		public float length { get; set; } = 1f;
		public int samples { get { return (int)(length * frequency); } }
		public int channels { get { return 1; } }
		public int frequency { get; set; } = 44100;
		public static AudioClip Create (string name, int lengthSamples, int channels, int frequency, bool stream) { return new AudioClip { name = name, frequency = frequency, length = (float)lengthSamples / frequency }; }
		public bool SetData (float[] data, int offset) { return true; }
	}
	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool isPlaying { get; private set; }
		public float time { get; set; }
		/// <summary>
		/// Sets isPlaying even with no clip, and nothing clears it when a clip ends, unlike Unity,
		/// which plays nothing without a clip and drops isPlaying at the end of a non-looping clip.
		/// </summary>
		public void Play () { isPlaying = clip != null || isPlaying || true; }
		public void Play (ulong delay) { Play (); }
		public void Stop () { isPlaying = false; }
		public void Pause () { isPlaying = false; }
		public void UnPause () { isPlaying = true; }
		public void PlayOneShot (AudioClip c) { }
		public void PlayOneShot (AudioClip c, float volumeScale) { }
		public static void PlayClipAtPoint (AudioClip c, Vector3 p) { }
	}

	public sealed class AnimationEvent
	{
		public float time { get; set; }
		public string functionName { get; set; }
		public string stringParameter { get; set; }
		public int intParameter { get; set; }
		public float floatParameter { get; set; }
		public Object objectReferenceParameter { get; set; }
		/// <summary>
		/// Unity passes the parameter that matches the receiving method's parameter type; here the
		/// first non-null or non-zero of object, string, int and float is taken, so an event with
		/// int 0 and float 0 sends null.
		/// </summary>
		internal object Argument { get { return (object)objectReferenceParameter ?? (object)stringParameter ?? (intParameter != 0 ? intParameter : floatParameter != 0f ? floatParameter : null); } }
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		internal float time, length;
		public bool IsName (string name) { return state == name; }
		public float normalizedTime { get { return length > 0 ? time / length : 1f; } }
		public float length_ { get { return length; } }
	}

	public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }
	public class RuntimeAnimatorController : Object { }

	/// Records the state the scripts set; a scene builder may give a state a length and events, which are sent with
	/// SendMessage once their time has passed, as Unity's clips do.
	public class Animator : Behaviour
	{
		class Clip { public float length; public List<AnimationEvent> events = new List<AnimationEvent> (); public string next; }
		readonly Dictionary<string, Clip> clips = new Dictionary<string, Clip> ();
		readonly Dictionary<string, object> parameters = new Dictionary<string, object> ();
		string state = "";
		float stateTime;
		public float speed { get; set; } = 1f;
		public AnimatorUpdateMode updateMode { get; set; }
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public bool applyRootMotion { get; set; }
		public string CurrentState { get { return state; } }
		public IDictionary<string, object> Parameters { get { return parameters; } }

		/// Host side: gives a state its clip length, its events and the state that follows it.
		public Animator AddClip (string name, float length, string next, params AnimationEvent[] events)
		{
			clips[name] = new Clip { length = length, next = next, events = events.OrderBy (e => e.time).ToList () };
			return this;
		}

		public void Play (string stateName) { Play (stateName, -1, 0f); }
		public void Play (string stateName, int layer) { Play (stateName, layer, 0f); }
		public void Play (string stateName, int layer, float normalizedTime)
		{
			state = stateName;
			stateTime = clips.TryGetValue (stateName, out Clip c) ? normalizedTime * c.length : 0f;
			fired = 0;
		}
		int fired;
		void Enter (string name) { if (clips.ContainsKey (name)) Play (name); }
		/// <summary>
		/// Unity moves between states through the controller's transitions; here a trigger or a
		/// true bool enters the state of the same name, and SetInteger enters a state named like
		/// "name=value", only if AddClip gave one.
		/// </summary>
		public void SetTrigger (string name) { parameters[name] = true; Enter (name); }
		public void ResetTrigger (string name) { parameters.Remove (name); }
		public void SetBool (string name, bool value) { parameters[name] = value; if (value) Enter (name); }
		public void SetInteger (string name, int value) { parameters[name] = value; Enter (name + "=" + value); }
		public void SetFloat (string name, float value) { parameters[name] = value; }
		public bool GetBool (string name) { return parameters.TryGetValue (name, out object v) && v is bool b && b; }
		public int GetInteger (string name) { return parameters.TryGetValue (name, out object v) && v is int i ? i : 0; }
		public float GetFloat (string name) { return parameters.TryGetValue (name, out object v) && v is float f ? f : 0f; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layer)
		{
			return new AnimatorStateInfo { state = state, time = stateTime, length = clips.TryGetValue (state, out Clip c) ? c.length : 0f };
		}
		public void Rebind () { state = ""; parameters.Clear (); }

		void Update ()
		{
			if (!clips.TryGetValue (state, out Clip clip)) return;
			string current = state;
			stateTime += (updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * speed;
			while (fired < clip.events.Count && clip.events[fired].time <= stateTime) {
				AnimationEvent e = clip.events[fired++];
				gameObject.SendMessage (e.functionName, e.Argument, SendMessageOptions.DontRequireReceiver);
				if (state != current) return;
			}
			if (stateTime >= clip.length && clip.next != null) Play (clip.next);
		}
	}

	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		public bool Play () { isPlaying = true; return true; }
		public bool Play (string name) { isPlaying = true; return true; }
		public void Stop () { isPlaying = false; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public void AddForce (Vector3 f) { velocity += f; }
	}
	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public bool isKinematic { get; set; }
		public float gravityScale { get; set; } = 1f;
		public void AddForce (Vector2 f) { velocity += f; }
	}
	public class Collider2D : Behaviour { }
	public class BoxCollider2D : Collider2D { public Vector2 size { get; set; } = Vector2.one; }
	public class Canvas : Behaviour
	{
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; }
		public bool overrideSorting { get; set; }
		public Camera worldCamera { get; set; }
	}
	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}
	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
		public void Clear () { }
	}
	public class Font : Object { }
}
