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
		public readonly string Data = Path.Combine (Path.GetTempPath (), "ks-test-" + Guid.NewGuid ().ToString ("N"));

		public Play (string scene = null, bool philippines = false)
		{
			Game = new Game (new Options { Data = Data, Scene = scene, Philippines = philippines });
			Game.Start ();
		}
		public void Wait (float seconds) { Game.Wait (seconds); }
		public void Do (string command) { Game.Command (command); }
		public string Show () { return Game.Show (); }
		public T Find<T> () where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T> (); }

		public void Dispose ()
		{
			Game.Dispose ();
			Engine.Reset ();
			try { Directory.Delete (Data, true); } catch (IOException) { }
		}
	}
}
