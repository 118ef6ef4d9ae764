// Test helper: a fresh player (own data folder) in the host, started at a scene.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using KittySwipeHost;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace KittySwipe.Tests
{
	public sealed class Play : IDisposable
	{
		public readonly Game Game;
		public readonly string Data;
		static string NewData () { return Path.Combine (Path.GetTempPath (), "ks-test-" + Guid.NewGuid ().ToString ("N")); }

		public Play (string scene = null, bool philippines = false, string data = null, bool online = false, int seed = 1, string carrier = null, (string key, int value)[] save = null)
		{
			Data = data ?? NewData ();
			FreshStatics ();
			Game = new Game (new Options { Data = Data, Scene = scene, Philippines = philippines, Online = online, Carrier = carrier });
			// The player's save as the test gives it, then what a fresh process starts with: the save read from this player's folder.
			foreach (var (key, value) in save ?? new (string, int)[0]) CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt (key, value);
			kittyswipe.SaveData.Load ();
			// The same draws every run, so a round plays the same cards.
			UnityEngine.Random.InitState (seed);
			Game.Start ();
		}
		/// The game's static fields as a fresh process has them, taken before the first player starts: arrays of plain
		/// objects (the cat catalogues) are rebuilt with new instances, collections start with their first items again.
		static readonly List<KeyValuePair<FieldInfo, Func<object>>> initial = Snapshot ();

		static List<KeyValuePair<FieldInfo, Func<object>>> Snapshot ()
		{
			var list = new List<KeyValuePair<FieldInfo, Func<object>>> ();
			foreach (Type t in typeof (kittyswipe.SaveData).Assembly.GetTypes ()) {
				if (t.ContainsGenericParameters) continue;
				foreach (FieldInfo f in t.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsLiteral || f.IsInitOnly) continue;
					object v = f.GetValue (null);
					Func<object> fresh = () => v;
					if (v is Array a && !a.GetType ().GetElementType ().IsValueType && a.GetType ().GetElementType () != typeof (string)) {
						Type[] types = a.Cast<object> ().Select (e => e?.GetType ()).ToArray ();
						Type element = a.GetType ().GetElementType ();
						fresh = () => {
							Array copy = Array.CreateInstance (element, types.Length);
							for (int i = 0; i < types.Length; i++) if (types[i] != null) copy.SetValue (Activator.CreateInstance (types[i]), i);
							return copy;
						};
					} else if (v is System.Collections.ICollection c && v.GetType ().IsGenericType) {
						object[] items = c.Cast<object> ().ToArray ();
						Type type = v.GetType ();
						fresh = () => {
							object copy = Activator.CreateInstance (type);
							foreach (object item in items) {
								object[] args = Pair (item);
								type.GetMethods ().First (m => m.Name == "Add" && m.GetParameters ().Length == args.Length).Invoke (copy, args);
							}
							return copy;
						};
					}
					list.Add (new KeyValuePair<FieldInfo, Func<object>> (f, fresh));
				}
			}
			return list;
		}
		static object[] Pair (object item)
		{
			Type t = item.GetType ();
			if (t.IsGenericType && t.GetGenericTypeDefinition () == typeof (KeyValuePair<,>)) return new[] { t.GetProperty ("Key").GetValue (item), t.GetProperty ("Value").GetValue (item) };
			return new[] { item };
		}
		static void FreshStatics ()
		{
			foreach (var entry in initial) entry.Key.SetValue (null, entry.Value ());
		}

		/// Keeps the data folder for a second start of the same player.
		public bool Keep;
		public void Wait (float seconds) { Game.Wait (seconds); }
		public void Do (string command) { Game.Command (command); }
		public string Show () { return Game.Show (); }
		public T Find<T> () where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T> (); }

		public void Dispose ()
		{
			Game.Dispose ();
			Engine.Reset ();
			if (!Keep) try { Directory.Delete (Data, true); } catch (IOException) { }
		}
	}
}
