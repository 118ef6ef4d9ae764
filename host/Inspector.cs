// What Unity's inspector does for a scene: fills every serialized object field that a builder left empty with a blank
// object of the field's type (blank art, an empty child object, an empty array), so the scripts find what they expect.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

namespace KittySwipeHost
{
	public static class Inspector
	{
		static readonly Regex closed = new Regex ("popup|pop_up|window|panel|notif|confirm|dialog|loading|warning|prompt|reward|error", RegexOptions.IgnoreCase);

		public static bool IsPanel (string name) { return closed.IsMatch (name); }

		/// Fills the empty serialized fields of every game script below the roots.
		public static void Fill (IEnumerable<GameObject> roots)
		{
			foreach (GameObject root in roots.ToArray ())
				foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour> (true))
					if (!IsEngine (mb.GetType ())) Fill (mb);
		}

		static bool IsEngine (Type t) { return t.Assembly == typeof (GameObject).Assembly; }

		public static void Fill (object target)
		{
			var owner = target as Component;
			for (Type t = target.GetType (); t != null && t != typeof (MonoBehaviour) && t != typeof (object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && f.GetCustomAttribute<SerializeField> () == null)) continue;
					object v = f.GetValue (target);
					Type ft = f.FieldType;
					if (typeof (UnityEngine.Object).IsAssignableFrom (ft)) {
						if (v is UnityEngine.Object o && o) continue;
						object blank = Blank (ft, f.Name, owner);
						if (blank != null) f.SetValue (target, blank);
					} else if (ft.IsArray && v == null) {
						f.SetValue (target, Array.CreateInstance (ft.GetElementType (), 0));
					} else if (ft == typeof (string) && v == null) {
						f.SetValue (target, "");
					} else if (v == null && ft.IsGenericType && ft.GetGenericTypeDefinition () == typeof (List<>)) {
						f.SetValue (target, Activator.CreateInstance (ft));
					} else if (v == null && ft.IsClass && ft.IsSerializable && !typeof (Delegate).IsAssignableFrom (ft) && ft.GetConstructor (Type.EmptyTypes) != null) {
						f.SetValue (target, Activator.CreateInstance (ft));
					}
				}
		}

		/// A blank object of the field's type: art and clips are placeholders; objects and components are empty children.
		public static object Blank (Type type, string name, Component owner)
		{
			if (type == typeof (Sprite) || type == typeof (Texture2D) || type == typeof (Texture) || type == typeof (AudioClip) || type == typeof (Material) || type == typeof (Font))
				return Resources.Load (name, type);
			if (owner == null) return null;
			if (type == typeof (GameObject) || type == typeof (Transform) || type == typeof (RectTransform) || (typeof (Component).IsAssignableFrom (type) && IsEngine (type))) {
				var go = new GameObject (name);
				go.transform.SetParent (owner.transform, false);
				if (type == typeof (GameObject)) { if (closed.IsMatch (name)) go.SetActive (false); return go; }
				if (type == typeof (Transform)) return go.transform;
				return go.AddComponent (type);
			}
			// A game script of another object is wired by the scene's builder, not made up.
			return null;
		}
	}
}
