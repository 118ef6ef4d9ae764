/*
 * Checks the boot flow through a Play session. Scenes records the order of scene changes at frame
 * ends. A first start runs splash, cutscene and title page, and a second start from the same data
 * folder skips the cutscene. A name is checked on the title page, and a valid one is saved to the
 * server state in the data folder. The test then raises gameVersion in that file to block Start
 * with the update popup.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace KittySwipe.Tests
{
	public class BootTests
	{
		/// The scenes the frames ran in, in order.
		static List<string> Scenes ()
		{
			var seen = new List<string> ();
			// A name is added only when it differs from the last one, so the list holds one entry
			// per change, not one per frame.
			Engine.FrameEnded += () => { if (seen.LastOrDefault () != Engine.LoadedScene) seen.Add (Engine.LoadedScene); };
			return seen;
		}

		[Fact]
		public void FirstStartPlaysTheCutsceneBeforeTheTitleAndASecondStartGoesStraightToTheTitle ()
		{
			string data;
			using (var play = new Play ()) {
				List<string> first = Scenes ();
				play.Wait (13f);
				Assert.Equal (new[] { "splashscreen", "cutscene", "titlepage" }, first);
				// The second Play is given this run's Data, so it starts as a returning player.
				play.Keep = true;
				data = play.Data;
			}
			using (var again = new Play (data: data)) {
				List<string> second = Scenes ();
				again.Wait (10f);
				Assert.Equal (new[] { "splashscreen", "titlepage" }, second);
			}
		}

		[Fact]
		public void TitlePageAsksForANameRefusesBadOnesKeepsAGoodOneOnTheServerAndStartsTheLobby ()
		{
			string data;
			using (var play = new Play ()) {
				play.Wait (13f);
				var account = KS_GameSparksAccountUIProxy.instance;
				Assert.True (account.windowAskAccountInfo.activeSelf);
				// Each bad name sets its own error text and leaves the ask window open, so the
				// loop can type the next one straight away.
				foreach (var (name, message) in new[] { ("ab", "Username must be at least three (3) characters."), ("Mi mi", "Invalid Character: Space") }) {
					play.Do ("type displayName " + name);
					play.Do ("click KS_GameSparksAccountUIProxy.OnSubmitAccountDetails");
					Assert.Equal (message, account.errorText.text);
					Assert.True (account.windowAskAccountInfo.activeSelf);
				}
				play.Do ("type displayName Mimi");
				play.Do ("click KS_GameSparksAccountUIProxy.OnSubmitAccountDetails");
				play.Wait (0.5f);
				Assert.Equal ("Mimi", account.successWindowUsername.text);
				play.Do ("click KS_GameSparksAccountUIProxy.OnSuccessfulRegistration");
				play.Do ("click TitlePage.OnClickStart");
				play.Wait (5f);
				Assert.Equal ("landing_screen2", Application.loadedLevelName);
				play.Keep = true;
				data = play.Data;
			}
			// The server kept the name: the next start asks for none.
			using (var again = new Play (data: data) { Keep = true }) {
				// Ten seconds covers the splash and title page, with no cutscene and no name
				// prompt on this start.
				again.Wait (10f);
				Assert.Equal ("titlepage", Application.loadedLevelName);
				Assert.False (KS_GameSparksAccountUIProxy.instance.windowAskAccountInfo.activeSelf);
				Assert.Equal ("Mimi", KS_GameSparks.GetPlayerName ());
			}
			// The server's operator raises the lowest version allowed to play: the title page shows the update popup
			// and Start stays there.
			string file = Path.Combine (data, "gamesparks-server.json");
			JObject state = JObject.Parse (File.ReadAllText (file));
			Assert.Equal (Application.version, (string)state["gameVersion"]);
			state["gameVersion"] = "2.0";
			File.WriteAllText (file, state.ToString ());
			using (var old = new Play (data: data)) {
				old.Wait (10f);
				Assert.True (kittyswipe.EventManager.instance.goUpdateVersion.activeSelf);
				old.Do ("click TitlePage.OnClickStart");
				old.Wait (5f);
				Assert.Equal ("titlepage", Application.loadedLevelName);
			}
		}
	}
}
