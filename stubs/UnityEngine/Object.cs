// Stand-in of the Unity engine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour, Transform):
// a plain runtime that lets the game's scripts run on .NET; lifecycle and frames are driven by Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Implements the engine object model on plain .NET. Each Object draws an id from one static
	/// counter, and a destroyed object compares equal to null and converts to false. A GameObject
	/// puts its Transform first in its component list and registers itself with Engine when it is
	/// built. Destroying, cloning, activation and enabled changes, coroutines and invokes are
	/// handed to Engine. Component lookups, messages and finds walk the component lists and the
	/// tree of Transform children.
	/// </summary>
	public class Object
	{
		static int nextId = 1;
		internal bool destroyed;
		internal int id = nextId++;
		internal void NewId () { id = nextId++; }
		string nameValue;
		/// A component's name is its GameObject's, as in Unity.
		public string name { get { return this is Component c && c.go != null ? c.go.name : nameValue; } set { if (this is Component c && c.go != null) c.go.name = value; else nameValue = value; } }

		public int GetInstanceID () { return id; }
		public override string ToString () { return name + " (" + GetType ().Name + ")"; }
		public override bool Equals (object o) { return o is Object other ? this == other : (o == null && !this); }
		public override int GetHashCode () { return id; }

		public static bool operator == (Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return (object)o != null && !o.destroyed; }

		public static void Destroy (Object obj) { Destroy (obj, 0f); }
		public static void Destroy (Object obj, float t)
		{
			if (!obj) return;
			if (t > 0f) { Engine.DestroyLater (obj, t); return; }
			Engine.QueueDestroy (obj);
		}
		public static void DestroyImmediate (Object obj) { Engine.DestroyNow (obj); }
		/// <summary>
		/// For a child object this marks the root of its hierarchy as kept, while Unity accepts
		/// only root objects here and warns otherwise.
		/// </summary>
		public static void DontDestroyOnLoad (Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keep = true;
		}

		public static T Instantiate<T> (T original) where T : Object { return (T)Engine.Clone (original, null); }
		public static T Instantiate<T> (T original, Transform parent) where T : Object { return (T)Engine.Clone (original, parent); }
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object
		{
			T c = (T)Engine.Clone (original, null);
			Transform t = c is GameObject g ? g.transform : (c as Component)?.transform;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return c;
		}
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			T c = (T)Engine.Clone (original, parent);
			Transform t = c is GameObject g ? g.transform : (c as Component)?.transform;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return c;
		}
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) { return Instantiate<Object> (original, position, rotation); }
		public static Object Instantiate (Object original) { return Engine.Clone (original, null); }

		public static T FindObjectOfType<T> () where T : Object { return (T)FindObjectOfType (typeof (T)); }
		public static Object FindObjectOfType (Type type) { return FindObjectsOfType (type).FirstOrDefault (); }
		public static T[] FindObjectsOfType<T> () where T : Object { return FindObjectsOfType (typeof (T)).Cast<T> ().ToArray (); }
		public static Object[] FindObjectsOfType (Type type)
		{
			var found = new List<Object> ();
			foreach (GameObject go in Engine.Objects) {
				if (!go || go.prefab || !go.activeInHierarchy) continue;
				if (type.IsAssignableFrom (typeof (GameObject))) found.Add (go);
				foreach (Component c in go.components)
					if (c && type.IsInstanceOfType (c) && (!(c is Behaviour b) || b.enabled)) found.Add (c);
			}
			return found.ToArray ();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool activeSelfValue = true;
		internal bool keep, prefab;
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject () : this ("New Game Object") { }
		public GameObject (string name, params Type[] types)
		{
			this.name = name;
			components.Add (new Transform { gameObject = this });
			Engine.Register (this);
			foreach (Type t in types) AddComponent (t);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy {
			get { return !destroyed && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public bool isStatic { get; set; }

		public void SetActive (bool value)
		{
			if (value == activeSelfValue) return;
			bool before = activeInHierarchy;
			activeSelfValue = value;
			Engine.ActivationChanged (this, before);
		}
		/// <summary>
		/// Only this object's own active state changes here; Unity's SetActiveRecursively also sets
		/// the active state of every child.
		/// </summary>
		public void SetActiveRecursively (bool value) { SetActive (value); }
		public bool CompareTag (string t) { return tag == t; }

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }
		public Component AddComponent (Type type)
		{
			if (type == typeof (RectTransform) || type == typeof (Transform)) {
				if (type == typeof (RectTransform) && !(transform is RectTransform)) {
					var rt = new RectTransform { gameObject = this };
					rt.CopyFrom (transform);
					components[0] = rt;
				}
				return transform;
			}
			foreach (RequireComponent r in type.GetCustomAttributes (typeof (RequireComponent), true))
				if (GetComponent (r.type) == null) AddComponent (r.type);
			var c = (Component)Activator.CreateInstance (type, true);
			c.gameObject = this;
			c.name = name;
			components.Add (c);
			Engine.ComponentAdded (c);
			return c;
		}

		public T GetComponent<T> () { return (T)(object)GetComponent (typeof (T)); }
		public Component GetComponent (Type type) { return components.FirstOrDefault (c => c && type.IsInstanceOfType (c)); }
		public Component GetComponent (string type) { return components.FirstOrDefault (c => c && c.GetType ().Name == type); }
		public T[] GetComponents<T> () { return components.Where (c => c && c is T).Cast<T> ().ToArray (); }
		public T GetComponentInChildren<T> () { return transform.GetComponentInChildren<T> (); }
		public T GetComponentInChildren<T> (bool includeInactive) { return transform.GetComponentInChildren<T> (includeInactive); }
		public T[] GetComponentsInChildren<T> () { return transform.GetComponentsInChildren<T> (); }
		public T[] GetComponentsInChildren<T> (bool includeInactive) { return transform.GetComponentsInChildren<T> (includeInactive); }
		public T GetComponentInParent<T> () { return transform.GetComponentInParent<T> (); }

		public void SendMessage (string methodName) { SendMessage (methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string methodName, object value) { SendMessage (methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string methodName, SendMessageOptions options) { SendMessage (methodName, null, options); }
		/// <summary>
		/// Components on an inactive GameObject still get the message here, while Unity sends no
		/// messages to inactive objects.
		/// </summary>
		public void SendMessage (string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray ())
				if (c is MonoBehaviour mb && mb) received |= Engine.CallByName (mb, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError ("SendMessage " + methodName + " has no receiver on " + name);
		}
		/// <summary>
		/// The default option here is DontRequireReceiver, while Unity's BroadcastMessage defaults
		/// to RequireReceiver. With RequireReceiver given, each object in the hierarchy that lacks
		/// the method logs its own error.
		/// </summary>
		public void BroadcastMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.DontRequireReceiver)
		{
			SendMessage (methodName, value, options);
			foreach (Transform child in transform.children.ToArray ()) child.gameObject.BroadcastMessage (methodName, value, options);
		}

		public static GameObject Find (string name)
		{
			if (name.Contains ("/")) {
				string[] parts = name.Trim ('/').Split ('/');
				GameObject root = Engine.Objects.FirstOrDefault (g => g && !g.prefab && g.activeInHierarchy && g.transform.parent == null && g.name == parts[0]);
				Transform t = root?.transform.Find (string.Join ("/", parts.Skip (1)));
				return parts.Length == 1 ? root : (t != null && t.gameObject.activeInHierarchy ? t.gameObject : null);
			}
			return Engine.Objects.FirstOrDefault (g => g && !g.prefab && g.activeInHierarchy && g.name == name);
		}
		public static GameObject FindWithTag (string tag) { return FindGameObjectWithTag (tag); }
		public static GameObject FindGameObjectWithTag (string tag) { return FindGameObjectsWithTag (tag).FirstOrDefault (); }
		public static GameObject[] FindGameObjectsWithTag (string tag) { return Engine.Objects.Where (g => g && !g.prefab && g.activeInHierarchy && g.tag == tag).ToArray (); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } internal set { go = value; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public bool CompareTag (string t) { return go.tag == t; }

		public T GetComponent<T> () { return go.GetComponent<T> (); }
		public Component GetComponent (Type type) { return go.GetComponent (type); }
		public Component GetComponent (string type) { return go.GetComponent (type); }
		public T[] GetComponents<T> () { return go.GetComponents<T> (); }
		public T GetComponentInChildren<T> () { return GetComponentInChildren<T> (false); }
		public T GetComponentInChildren<T> (bool includeInactive) { return GetComponentsInChildren<T> (includeInactive).FirstOrDefault (); }
		public T[] GetComponentsInChildren<T> () { return GetComponentsInChildren<T> (false); }
		public T[] GetComponentsInChildren<T> (bool includeInactive)
		{
			var list = new List<T> ();
			Collect (transform, includeInactive, list);
			return list.ToArray ();
		}
		static void Collect<T> (Transform t, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			list.AddRange (t.gameObject.GetComponents<T> ());
			foreach (Transform c in t.children) Collect (c, includeInactive, list);
		}
		/// <summary>
		/// Parents are searched whether active or not, while Unity by default returns only
		/// components on active GameObjects.
		/// </summary>
		public T GetComponentInParent<T> ()
		{
			for (Transform t = transform; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T> ();
				if (c != null && !(c is Object o && !o)) return c;
			}
			return default (T);
		}
		public void SendMessage (string methodName, object value = null) { go.SendMessage (methodName, value); }
		public void SendMessage (string methodName, object value, SendMessageOptions options) { go.SendMessage (methodName, value, options); }
		public void BroadcastMessage (string methodName, object value = null) { go.BroadcastMessage (methodName, value); }
	}

	public class Behaviour : Component
	{
		bool enabledValue = true;
		internal bool awoken, started, live;
		public bool enabled {
			get { return enabledValue; }
			set {
				if (enabledValue == value) return;
				enabledValue = value;
				Engine.EnabledChanged (this, value);
			}
		}
		public bool isActiveAndEnabled { get { return enabledValue && go != null && go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout { get; set; } = true;

		public Coroutine StartCoroutine (IEnumerator routine) { return Engine.StartCoroutine (this, routine, null); }
		public Coroutine StartCoroutine (string methodName) { return StartCoroutine (methodName, null); }
		public Coroutine StartCoroutine (string methodName, object value)
		{
			MethodInfo m = Engine.FindMethod (GetType (), methodName);
			object r = m.Invoke (this, m.GetParameters ().Length == 1 ? new[] { value } : null);
			return Engine.StartCoroutine (this, (IEnumerator)r, methodName);
		}
		public void StopCoroutine (string methodName) { Engine.StopCoroutines (this, c => c.methodName == methodName); }
		public void StopCoroutine (IEnumerator routine) { Engine.StopCoroutines (this, c => c.routine == routine); }
		public void StopCoroutine (Coroutine routine) { Engine.StopCoroutines (this, c => c == routine); }
		public void StopAllCoroutines () { Engine.StopCoroutines (this, c => true); }

		public void Invoke (string methodName, float time) { Engine.AddInvoke (this, methodName, time, -1f); }
		public void InvokeRepeating (string methodName, float time, float repeatRate) { Engine.AddInvoke (this, methodName, time, repeatRate); }
		public void CancelInvoke () { Engine.CancelInvoke (this, null); }
		public void CancelInvoke (string methodName) { Engine.CancelInvoke (this, methodName); }
		public bool IsInvoking (string methodName) { return Engine.IsInvoking (this, methodName); }

		public static void print (object message) { Debug.Log (message); }
	}

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform> ();
		Transform parentValue;
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		internal void CopyFrom (Transform t)
		{
			localPosition = t.localPosition; localRotation = t.localRotation; localScale = t.localScale;
			parentValue = t.parentValue;
			if (parentValue != null) parentValue.children[parentValue.children.IndexOf (t)] = this;
			children.AddRange (t.children);
			foreach (Transform c in children) c.parentValue = this;
		}

		public Transform parent { get { return parentValue; } set { SetParent (value, true); } }
		public void SetParent (Transform p) { SetParent (p, true); }
		public void SetParent (Transform p, bool worldPositionStays)
		{
			Vector3 world = position;
			bool before = gameObject.activeInHierarchy;
			parentValue?.children.Remove (this);
			parentValue = p;
			p?.children.Add (this);
			// Only the world position is restored after reparenting; Unity's SetParent with
			// worldPositionStays also keeps world rotation and scale.
			if (worldPositionStays) position = world;
			Engine.ActivationChanged (gameObject, before);
		}
		public Transform root { get { Transform t = this; while (t.parentValue != null) t = t.parentValue; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children[index]; }
		public int GetSiblingIndex () { return parentValue == null ? 0 : parentValue.children.IndexOf (this); }
		/// <summary>
		/// A root object keeps its place here, while Unity also reorders root objects among the
		/// scene's roots.
		/// </summary>
		public void SetSiblingIndex (int i) { if (parentValue == null) return; parentValue.children.Remove (this); parentValue.children.Insert (Mathf.Clamp (i, 0, parentValue.children.Count), this); }
		public void SetAsLastSibling () { SetSiblingIndex (int.MaxValue); }
		public void SetAsFirstSibling () { SetSiblingIndex (0); }
		public IEnumerator GetEnumerator () { return children.ToList ().GetEnumerator (); }
		public Transform Find (string path)
		{
			Transform t = this;
			foreach (string part in path.Split ('/')) {
				t = t.children.FirstOrDefault (c => c.gameObject.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild (string path) { return Find (path); }
		public bool IsChildOf (Transform p) { for (Transform t = this; t != null; t = t.parentValue) if (t == p) return true; return false; }

		public Vector3 position {
			get { return parentValue == null ? localPosition : parentValue.TransformPoint (localPosition); }
			set { localPosition = parentValue == null ? value : parentValue.InverseTransformPoint (value); }
		}
		public Quaternion rotation {
			get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
			set { localRotation = parentValue == null ? value : Quaternion.Inverse (parentValue.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler (value); } }
		public Vector3 lossyScale { get { return parentValue == null ? localScale : Vector3.Scale (parentValue.lossyScale, localScale); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint (Vector3 p) { return position + rotation * Vector3.Scale (lossyScale, p); }
		public Vector3 InverseTransformPoint (Vector3 p)
		{
			Vector3 s = lossyScale, d = Quaternion.Inverse (rotation) * (p - position);
			return new Vector3 (s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
		}
		public void Translate (Vector3 v) { localPosition += localRotation * v; }
		public void Translate (float x, float y, float z) { Translate (new Vector3 (x, y, z)); }
		public void Translate (Vector3 v, Space space) { if (space == Space.World) position += v; else Translate (v); }
		public void Rotate (Vector3 euler) { localRotation = localRotation * Quaternion.Euler (euler); }
		public void Rotate (float x, float y, float z) { Rotate (new Vector3 (x, y, z)); }
		public void Rotate (Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis (angle, axis); }
		public void RotateAround (Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis (angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}

	public enum Space { World, Self }
}
