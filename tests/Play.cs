// Test helper: a fresh player (own data folder) in the host, started at a scene.
using System;
using System.IO;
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

		public Play (string scene = null, bool philippines = false, string data = null, bool online = false, int seed = 1)
		{
			Data = data ?? NewData ();
			Game = new Game (new Options { Data = Data, Scene = scene, Philippines = philippines, Online = online });
			// What a fresh process starts with: the cat catalogue as built, the save read from this player's folder, no back listeners.
			typeof (kittyswipe.CatLookup).TypeInitializer.Invoke (null, null);
			kittyswipe.SaveData.Load ();
			kittyswipe.EventManager.Clear ();
			kittyswipe.EventManager.canDoEvent = true;
			// The same draws every run, so a round plays the same cards.
			UnityEngine.Random.InitState (seed);
			Game.Start ();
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
