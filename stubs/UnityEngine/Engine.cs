// Stand-in of the Unity engine's player loop: scenes, the MonoBehaviour lifecycle by reflection, coroutines, Invoke,
// Destroy at the end of the frame and Instantiate as a deep clone. The console host and the tests drive it with Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> Objects = new List<GameObject> ();
		static readonly List<Behaviour> behaviours = new List<Behaviour> ();
		static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry> ();
		static readonly List<Object> destroyQueue = new List<Object> ();
		static readonly List<KeyValuePair<float, Object>> delayedDestroys = new List<KeyValuePair<float, Object>> ();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>> ();
		static int building;
		static string pendingScene;
		internal static AsyncOperation pendingOperation;
		public static bool QuitRequested;
		public static string LoadedScene = "";
		public static int LoadedSceneIndex = -1;
		public static string DataPath;

		class InvokeEntry { public MonoBehaviour owner; public string method; public float due, repeat; }

		// ---- scenes ----
		public static void ClearScenes () { scenes.Clear (); }
		public static void RegisterScene (string name, Action builder) { scenes.Add (new KeyValuePair<string, Action> (name, builder)); }
		public static IList<string> SceneNames { get { return scenes.Select (s => s.Key).ToList (); } }
		internal static int SceneIndex (string name) { return scenes.FindIndex (s => s.Key == name); }
		internal static string SceneName (int index) { return index >= 0 && index < scenes.Count ? scenes[index].Key : null; }
		internal static void RequestLoad (string name) { pendingScene = name; }

		/// Loads a scene now: destroys what is not kept, builds the new scene, then runs Awake/OnEnable on it.
		public static void LoadSceneNow (string name)
		{
			int index = SceneIndex (name);
			if (index < 0) { Debug.LogError ("Scene '" + name + "' couldn't be loaded: it is not in the build"); return; }
			foreach (GameObject go in Objects.ToArray ())
				if (go && go.transform.parent == null && !go.keep) DestroyNow (go);
			Objects.RemoveAll (g => !g);
			LoadedScene = name; LoadedSceneIndex = index;
			Time.levelStart = Time.time;
			Build (scenes[index].Value);
			foreach (Behaviour b in behaviours.ToArray ())
				if (b && b.live) CallByName (b, "OnLevelWasLoaded", index);
		}

		/// Runs a builder with Awake/OnEnable held back until it is done, as Unity loads a scene's objects before waking them.
		public static void Build (Action builder)
		{
			building++;
			try { builder (); } finally { building--; }
			if (building == 0) WakeAll ();
		}
		static void WakeAll ()
		{
			foreach (Behaviour b in behaviours.ToArray ())
				if (b && !b.awoken && !b.gameObject.prefab && b.gameObject.activeInHierarchy) Wake (b);
		}

		/// Marks a builder's object as a prefab: an asset that Instantiate copies, not a live object of the scene.
		public static T Prefab<T> (T obj) where T : Object
		{
			GameObject go = obj as GameObject ?? (obj as Component).gameObject;
			foreach (Transform t in go.GetComponentsInChildren<Transform> (true)) t.gameObject.prefab = true;
			return obj;
		}

		// ---- registration and activation ----
		internal static void Register (GameObject go) { Objects.Add (go); }
		internal static void ComponentAdded (Component c)
		{
			if (!(c is Behaviour b)) return;
			behaviours.Add (b);
			if (building == 0 && !c.gameObject.prefab && c.gameObject.activeInHierarchy) Wake (b);
		}
		static void Wake (Behaviour b)
		{
			if (!b.awoken) { b.awoken = true; Call (b, "Awake"); }
			if (b && b.enabled && !b.live && b.gameObject.activeInHierarchy) { b.live = true; Call (b, "OnEnable"); }
		}
		internal static void ActivationChanged (GameObject go, bool before)
		{
			bool after = go.activeInHierarchy;
			if (before == after || building > 0 || go.prefab) return;
			foreach (Behaviour b in Hierarchy (go).SelectMany (g => g.components.OfType<Behaviour> ()).ToArray ()) {
				if (!b) continue;
				if (after && b.gameObject.activeInHierarchy) Wake (b);
				else if (!after) {
					if (b.live) { b.live = false; Call (b, "OnDisable"); }
					if (b is MonoBehaviour mb) StopCoroutines (mb, c => true);
				}
			}
		}
		internal static void EnabledChanged (Behaviour b, bool value)
		{
			if (building > 0 || !b.awoken || b.gameObject.prefab || !b.gameObject.activeInHierarchy) return;
			if (value && !b.live) { b.live = true; Call (b, "OnEnable"); }
			else if (!value && b.live) { b.live = false; Call (b, "OnDisable"); }
		}
		static IEnumerable<GameObject> Hierarchy (GameObject go)
		{
			yield return go;
			foreach (Transform c in go.transform.children.ToArray ())
				foreach (GameObject g in Hierarchy (c.gameObject)) yield return g;
		}

		// ---- destroy ----
		internal static void QueueDestroy (Object o) { if (!destroyQueue.Contains (o)) destroyQueue.Add (o); }
		internal static void DestroyLater (Object o, float t) { delayedDestroys.Add (new KeyValuePair<float, Object> (Time.time + t, o)); }
		internal static void DestroyNow (Object o)
		{
			if (!o) return;
			if (o is GameObject go) {
				foreach (GameObject g in Hierarchy (go).Reverse ().ToArray ()) DestroyObject (g);
				go.transform.parent?.children.Remove (go.transform);
			} else if (o is Transform t) {
				DestroyNow (t.gameObject);
			} else if (o is Component c) {
				DestroyComponent (c);
				c.gameObject.components.Remove (c);
			} else o.destroyed = true;
		}
		static void DestroyObject (GameObject g)
		{
			foreach (Component c in g.components.ToArray ()) DestroyComponent (c);
			g.destroyed = true;
			Objects.Remove (g);
		}
		static void DestroyComponent (Component c)
		{
			if (c is Behaviour b) {
				if (b.live) { b.live = false; Call (b, "OnDisable"); }
				if (b.awoken) Call (b, "OnDestroy");
				if (b is MonoBehaviour mb) { StopCoroutines (mb, x => true); CancelInvoke (mb, null); }
				behaviours.Remove (b);
			}
			c.destroyed = true;
		}

		// ---- reflection ----
		public static MethodInfo FindMethod (Type type, string name, int maxParams = 0)
		{
			string key = type.FullName + ":" + name + ":" + maxParams;
			if (methods.TryGetValue (key, out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods (BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where (x => x.Name == name && x.GetParameters ().Length <= maxParams)
					.OrderBy (x => x.GetParameters ().Length).FirstOrDefault ();
			return methods[key] = m;
		}
		static void Call (Behaviour b, string name) { CallByName (b, name, null, false); }
		internal static bool CallByName (Behaviour b, string name, object value) { return CallByName (b, name, value, true); }
		static bool CallByName (Behaviour b, string name, object value, bool withArg)
		{
			MethodInfo m = FindMethod (b.GetType (), name, withArg ? 1 : 0);
			if (m == null) return false;
			try {
				var ps = m.GetParameters ();
				object arg = ps.Length == 1 && value != null && !ps[0].ParameterType.IsInstanceOfType (value)
					? (ps[0].ParameterType.IsEnum ? Enum.ToObject (ps[0].ParameterType, value) : Convert.ChangeType (value, ps[0].ParameterType)) : value;
				object r = m.Invoke (b, ps.Length == 1 ? new[] { arg } : null);
				if (r is IEnumerator e && b is MonoBehaviour mb) StartCoroutine (mb, e, name);
			} catch (TargetInvocationException ex) {
				Debug.LogException (ex.InnerException);
			}
			return true;
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			co.stack.Push (routine);
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError ("Coroutine couldn't be started because the game object '" + owner.gameObject.name + "' is inactive!");
				co.done = true;
				return co;
			}
			coroutines.Add (co);
			Advance (co);
			return co;
		}
		internal static void StopCoroutines (MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines.Where (c => c.owner == (object)owner && which (c)).ToArray ()) { c.done = true; coroutines.Remove (c); }
		}
		static void Advance (Coroutine co)
		{
			co.wait = null;
			while (co.stack.Count > 0) {
				IEnumerator top = co.stack.Peek ();
				bool moved;
				try { moved = top.MoveNext (); } catch (Exception ex) { Debug.LogException (ex); co.stack.Clear (); break; }
				if (co.done) return;
				if (!moved) { co.stack.Pop (); continue; }
				object cur = top.Current;
				if (cur is IEnumerator nested) { co.stack.Push (nested); continue; }
				co.wait = cur;
				co.readyFrame = Time.frameCount + 1;
				if (cur is WaitForSeconds w) co.readyTime = Time.time + w.seconds;
				if (cur is WaitForSecondsRealtime wr) co.readyTime = Time.unscaledTime + wr.seconds;
				return;
			}
			co.done = true;
			coroutines.Remove (co);
		}
		static bool Ready (Coroutine co, bool endOfFrame)
		{
			object w = co.wait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (Time.frameCount < co.readyFrame) return false;
			switch (w) {
			case WaitForSeconds _: return Time.time >= co.readyTime;
			case WaitForSecondsRealtime _: return Time.unscaledTime >= co.readyTime;
			case Coroutine c: return c.done;
			case CustomYieldInstruction y: return !y.keepWaiting;
			case IDoneWaitable d: return d.IsDone;
			// WaitForFixedUpdate falls here and resumes on the next frame, because Step runs no
			// physics step; Unity resumes it after FixedUpdate.
			default: return true;
			}
		}
		static void RunCoroutines (bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray ())
				if (!co.done && co.owner && Ready (co, endOfFrame)) Advance (co);
			coroutines.RemoveAll (c => c.done || !c.owner);
		}

		// ---- invoke ----
		internal static void AddInvoke (MonoBehaviour mb, string name, float time, float repeat)
		{
			invokes.Add (new InvokeEntry { owner = mb, method = name, due = Time.time + time, repeat = repeat });
		}
		internal static void CancelInvoke (MonoBehaviour mb, string name) { invokes.RemoveAll (i => i.owner == (object)mb && (name == null || i.method == name)); }
		internal static bool IsInvoking (MonoBehaviour mb, string name) { return invokes.Any (i => i.owner == (object)mb && i.method == name); }
		static void RunInvokes ()
		{
			foreach (InvokeEntry i in invokes.ToArray ()) {
				if (!i.owner) { invokes.Remove (i); continue; }
				if (Time.time < i.due || !i.owner.gameObject.activeInHierarchy) continue;
				if (i.repeat > 0f) i.due += i.repeat; else invokes.Remove (i);
				Call (i.owner, i.method);
			}
		}

		// ---- the frame ----
		public static event Action FrameEnded;

		/// Runs one frame of dt seconds (before timeScale).
		public static void Step (float dt)
		{
			Time.Advance (dt);
			foreach (Behaviour b in behaviours.ToArray ())
				if (b && b.live && !b.started) { b.started = true; Call (b, "Start"); }
			foreach (Behaviour b in behaviours.ToArray ())
				if (b && b.live && b.started) Call (b, "Update");
			RunCoroutines (false);
			RunInvokes ();
			foreach (Behaviour b in behaviours.ToArray ())
				if (b && b.live && b.started) Call (b, "LateUpdate");
			GUI.BeginFrame ();
			// OnGUI is called once per frame here, whereas Unity calls it once per GUI event,
			// often several times a frame.
			foreach (Behaviour b in behaviours.ToArray ())
				if (b && b.live && b.started) Call (b, "OnGUI");
			GUI.EndFrame ();
			RunCoroutines (true);
			foreach (var d in delayedDestroys.Where (d => Time.time >= d.Key).ToArray ()) { delayedDestroys.Remove (d); QueueDestroy (d.Value); }
			foreach (Object o in destroyQueue.ToArray ()) DestroyNow (o);
			destroyQueue.Clear ();
			Input.EndFrame ();
			FrameEnded?.Invoke ();
			if (pendingScene != null) {
				string s = pendingScene;
				pendingScene = null;
				LoadSceneNow (s);
				if (pendingOperation != null) { pendingOperation.isDone = true; pendingOperation.progress = 1f; pendingOperation = null; }
			}
			if (pendingOperation != null && pendingOperation.allowSceneActivation && pendingScene == null) pendingScene = pendingOperation.scene;
		}

		/// Sends a pause or focus message to every live behaviour, as the device does.
		public static void Broadcast (string message, object arg)
		{
			foreach (Behaviour b in behaviours.ToArray ()) if (b && b.live) CallByName (b, message, arg);
		}

		/// Every live behaviour of a type, for the host's commands.
		public static IEnumerable<Behaviour> Live { get { return behaviours.Where (b => b && b.live).ToArray (); } }
		public static IEnumerable<GameObject> AllObjects { get { return Objects.Where (g => g && !g.prefab).ToArray (); } }

		/// Forgets everything: a fresh player, as the tests need between runs.
		public static void Reset ()
		{
			foreach (GameObject go in Objects.ToArray ()) if (go && go.transform.parent == null) DestroyNow (go);
			Objects.Clear (); behaviours.Clear (); coroutines.Clear (); invokes.Clear ();
			destroyQueue.Clear (); delayedDestroys.Clear (); pendingScene = null; pendingOperation = null;
			QuitRequested = false; LoadedScene = ""; LoadedSceneIndex = -1; FrameEnded = null;
			Time.Reset (); Input.EndFrame (); PlayerPrefs.Reload ();
		}

		// ---- instantiate ----
		static readonly MethodInfo memberwiseClone = typeof (object).GetMethod ("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		internal static Object Clone (Object original, Transform parent)
		{
			if (original is GameObject go) return CloneObject (go, parent);
			if (original is Component c) {
				GameObject copy = CloneObject (c.gameObject, parent);
				int index = c.gameObject.components.IndexOf (c);
				return copy.components[index];
			}
			var o = (Object)memberwiseClone.Invoke (original, null);
			o.NewId ();
			return o;
		}
		static GameObject CloneObject (GameObject original, Transform parent)
		{
			var map = new Dictionary<object, object> ();
			building++;
			GameObject copy;
			try {
				copy = CopyHierarchy (original, map);
				foreach (Component c in map.Values.OfType<Component> ()) Repoint (c, map);
				copy.name = original.name + "(Clone)";
				if (parent != null) copy.transform.SetParent (parent, false);
			} finally { building--; }
			if (building == 0) foreach (GameObject g in Hierarchy (copy).ToArray ())
				foreach (Behaviour b in g.components.OfType<Behaviour> ().ToArray ())
					if (b && g.activeInHierarchy) Wake (b);
			return copy;
		}
		static GameObject CopyHierarchy (GameObject original, Dictionary<object, object> map)
		{
			var go = new GameObject (original.name) { tag = original.tag, layer = original.layer };
			go.activeSelfValue = original.activeSelfValue;
			map[original] = go;
			Transform t0 = original.transform;
			if (t0 is RectTransform) go.AddComponent<RectTransform> ();
			foreach (Component c in original.components) {
				if (!c) continue;
				Component n;
				if (c is Transform) {
					n = go.transform;
					CopyFields (c, n, typeof (Component));
				} else {
					// The copy is shallow: every field, serialized or not, is carried over, and a
					// plain class or a collection of non-Object items stays shared with the
					// original; Unity copies only serialized fields and gives serialized plain
					// classes their own instances.
					n = (Component)memberwiseClone.Invoke (c, null);
					n.NewId ();
					n.gameObject = go;
					if (n is Behaviour b) { b.awoken = b.started = b.live = false; behaviours.Add (b); }
					go.components.Add (n);
				}
				map[c] = n;
			}
			go.transform.children.Clear ();
			foreach (Transform child in t0.children) {
				GameObject cc = CopyHierarchy (child.gameObject, map);
				cc.transform.SetParent (go.transform, false);
				cc.transform.localPosition = child.localPosition;
			}
			return go;
		}
		static void CopyFields (object from, object to, Type stop)
		{
			for (Type t = from.GetType (); t != null && t != stop; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.Name != "children" && !f.Name.Contains ("parentValue")) f.SetValue (to, f.GetValue (from));
		}
		static void Repoint (object target, Dictionary<object, object> map)
		{
			for (Type t = target.GetType (); t != null && t != typeof (Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.Name.Contains ("parentValue") || f.Name == "children") continue;
					object v = f.GetValue (target);
					if (v == null) continue;
					if (v is Object && map.TryGetValue (v, out object mapped)) f.SetValue (target, mapped);
					else if (v is Array a && !f.FieldType.GetElementType ().IsPrimitive) {
						var copy = (Array)a.Clone ();
						for (int i = 0; i < copy.Length; i++) {
							object e = copy.GetValue (i);
							if (e != null && map.TryGetValue (e, out object m)) copy.SetValue (m, i);
						}
						f.SetValue (target, copy);
					} else if (v is IList list && v.GetType ().IsGenericType && typeof (Object).IsAssignableFrom (v.GetType ().GetGenericArguments ()[0])) {
						var copy = (IList)Activator.CreateInstance (v.GetType ());
						foreach (object e in list) copy.Add (e != null && map.TryGetValue (e, out object m) ? m : e);
						f.SetValue (target, copy);
					} else if (v is Array prim) f.SetValue (target, prim.Clone ());
					else if (v is Events.UnityEventBase ue) f.SetValue (target, ue.CopyFor (o => map.TryGetValue (o, out object m) ? m : null));
				}
		}
	}

	internal interface IDoneWaitable { bool IsDone { get; } }

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator> ();
		internal object wait;
		internal int readyFrame;
		internal float readyTime;
		internal bool done;
	}
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds (float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		internal float seconds;
		public WaitForSecondsRealtime (float time) { seconds = time; }
		public override bool keepWaiting { get { return false; } }
	}
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext () { return keepWaiting; }
		public void Reset () { }
	}
	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitUntil (Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return !predicate (); } }
	}
	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitWhile (Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return predicate (); } }
	}

	public class AsyncOperation : YieldInstruction, IDoneWaitable
	{
		internal string scene;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
		bool IDoneWaitable.IsDone { get { return isDone; } }
	}
}
