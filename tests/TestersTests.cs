/*
 * xUnit tests that drive scenes through a Play session and check what the player or the logs would
 * see: the name generator's output, the title screen's scrolling background strips, a prototype
 * round from countdown to game over and retry, the cat album's details and back button, and the
 * forwarding of DraveVia events to GameAnalytics. Each scene test opens its own Play in a using
 * block, so it is disposed before the next test. The analytics test needs no scene and compares
 * only the entries added after it starts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using GameAnalyticsSDK;
using kittyswipe;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using utilities;
using Xunit;

namespace KittySwipe.Tests
{
	public class TestersTests
	{
		/// <summary>
		/// Reads a name list from the test output's Assets/Resources/Names folder, one entry per
		/// line, so that generated names are checked against the same lists.
		/// </summary>
		static string[] Names (string file) { return File.ReadAllLines (Path.Combine (AppContext.BaseDirectory, "Assets", "Resources", "Names", file)); }

		[Fact]
		public void NameGenButtonsPrintAFirstNameOfTheirListWithASurname ()
		{
			var logged = new List<string> ();
			Action<string, string> log = (kind, text) => logged.Add (kind + ": " + text);
			using (var play = new Play ("namegen")) {
				play.Wait (0.1f);
				// The handler is attached only after the scene has loaded, so the count below
				// covers just the two presses. The finally block detaches it even if a press
				// throws.
				Debug.Logged += log;
				try {
					play.Do ("press Generate Male Name");
					play.Do ("press Generate Female Name");
				} finally { Debug.Logged -= log; }
				// The name lists are closed once read: no handle on them stays open.
				Assert.DoesNotContain (Directory.GetFiles ("/proc/self/fd").Select (fd => new FileInfo (fd).LinkTarget), t => t != null && t.Contains ("Resources/Names"));
			}
			// Each button press must log exactly one name, the male one first.
			Assert.Equal (2, logged.Count);
			foreach (var (line, list) in new[] { (logged[0], "MaleNames.txt"), (logged[1], "FemaleNames.txt") }) {
				// The "Log: " prefix comes from the kind and text joined by the handler above.
				string name = line.Substring ("Log: ".Length);
				// Single fails unless exactly one listed first name followed by a space starts the
				// name. For example, "Anna Smith" matches "Anna", and "Smith" must then be a
				// listed surname.
				string first = Names (list).Single (n => name.StartsWith (n + " "));
				Assert.Contains (name.Substring (first.Length + 1), Names ("Surnames.txt"));
			}
		}

		[Fact]
		public void TitleBackgroundStripsScrollAndWrapBackToTheirStart ()
		{
			using (var play = new Play ("titlepage")) {
				// After 2 seconds the yellow strip sits near x = 1 and the blue one near x = -1.
				Transform yellow = GameObject.Find ("yellowBg").transform, blue = GameObject.Find ("blueBg").transform;
				var uv = yellow.GetComponent<UvAnimation> ();
				play.Wait (2f);
				Assert.InRange (yellow.localPosition.x, 0.9f, 1.1f);
				Assert.InRange (blue.localPosition.x, -1.1f, -0.9f);
				float last = yellow.localPosition.x;
				bool wrapped = false;
				// The loop steps one frame at a time until yellow's x drops, which marks the wrap.
				// The 400-frame cap makes a strip that never wraps fail the assert below instead
				// of looping on. Until the wrap, x may never pass endPosX by more than 0.1.
				for (int i = 0; i < 400 && !wrapped; i++) {
					play.Game.Frames (1);
					wrapped = yellow.localPosition.x < last;
					Assert.True (yellow.localPosition.x <= uv.endPosX + 0.1f);
					last = yellow.localPosition.x;
				}
				Assert.True (wrapped);
				Assert.InRange (yellow.localPosition.x, uv.startPosX, uv.startPosX + 0.1f);
				Assert.InRange (blue.localPosition.x, -0.1f, 0f);
				play.Wait (1f);
				Assert.InRange (yellow.localPosition.x, 0.4f, 0.6f);
			}
		}

		[Fact]
		public void PrototypeRoundCountsDownThenEndsAtTimesUpWithItsGameOverPanel ()
		{
			// A retry deals again, so the dealt check runs after both countdowns.
			using (var play = new Play ("main")) {
				// Each pile shows its own item, in red or in black (the piles are dealt in a random order: a retry deals again).
				Action dealt = () => { for (int i = 0; i < 4; i++) Assert.EndsWith (i.ToString (), GameObject.Find ("pile" + i).GetComponentInChildren<SpriteRenderer> ().sprite.name); };
				play.Do ("click GameManager.OnCountdown");
				play.Wait (6f);
				Assert.True (GameManager._instance.isGameStart);
				dealt ();
				// 62 seconds of play is enough for the round to run out.
				play.Wait (62f);
				Assert.True (GameObject.Find ("goTimesup").activeInHierarchy && GameObject.Find ("goGameOverPanel").activeInHierarchy);
				play.Do ("click GameManager.OnClickRetry");
				play.Do ("click GameManager.OnCountdown");
				play.Wait (6f);
				dealt ();
			}
		}

		[Fact]
		public void AlbumListsTheCatsShowsTheChosenOnesDetailsAndBackReturnsToTheLobby ()
		{
			// The unlock, level and progress prefs are set before the album loads, so the album
			// reads them when it opens.
			using (var play = new Play ()) {
				play.Wait (0.5f);
				ObscuredPrefs.SetBool ("Tidora", true);
				ObscuredPrefs.SetInt ("Tidoralevel", 3);
				ObscuredPrefs.SetInt ("Tidoraprogress", 40);
				play.Do ("load catalbum");
				play.Wait (0.1f);
				CatMenuSelect[] entries = GameObject.Find ("catSelectContainer").GetComponentsInChildren<CatMenuSelect> ();
				// Entries appear in the same order as PHOTO_ALBUM, and the first cat is shown
				// before any press.
				Assert.Equal (CatLookup.PHOTO_ALBUM.Select (c => c.description), entries.Select (e => e.cat.description));
				Assert.Equal ("Nidora", GameObject.Find ("txtName").GetComponent<Text> ().text);

				// An entry can be pressed only when its cat is unlocked (in the prefs or already in memory).
				Assert.All (entries, e => Assert.Equal (e.cat.isUnlocked || ObscuredPrefs.GetBool (e.cat.description), e.btnCatMenuItem.interactable));
				// Entry 1 is the cat whose prefs were set above. Its level 3 shows as "3/5",
				// progress 40 as 0.4 on the slider, and one of five stars is full.
				entries[1].btnCatMenuItem.OnPointerClick (new PointerEventData (null));
				Func<string, string> text = n => GameObject.Find (n).GetComponent<Text> ().text;
				Assert.Equal ("Tidora", text ("txtName"));
				Assert.Equal ("3/5", text ("txtLevel"));
				Assert.Equal (0.4f, GameObject.Find ("sliderLevelProg").GetComponent<Slider> ().value, 3);
				Assert.Equal ("26", text ("txtBasePoints"));
				Assert.Equal ("Appearance Rate: 10%", text ("txtAppearanceRate"));
				Assert.Equal (new[] { "star_full", "star_empty", "star_empty", "star_empty", "star_empty" },
					Enumerable.Range (0, 5).Select (i => GameObject.Find ("star" + i).GetComponent<Image> ().sprite.name));

				play.Do ("back");
				play.Wait (0.1f);
				Assert.Equal ("landing_screen2", Application.loadedLevelName);
			}
		}

		[Fact]
		public void DraveViaEventsReachGameAnalyticsWithTheAmountsAsGiven ()
		{
			// Only the events sent after this count are compared, so entries left by earlier tests
			// do not matter.
			int before = GameAnalytics.Sent.Count;
			DraveVia.DesignEvent ("FB_SHARE");
			DraveVia.BusinessEvent ("USD", 99, "GEM100", "Shop");
			DraveVia.ResourceEvent (GA_Resource.GAResourceFlowType.GAResourceFlowTypeSink, "GEM", 30f, "CAT", "Tidora");
			DraveVia.ProgressionEvent (GA_Progression.GAProgressionStatus.Complete, "normal", null, null, 1200);
			DraveVia.ErrorEvent (GA_Error.GAErrorSeverity.Warning, "no internet");
			// The expected strings show the amounts as passed. The null progression parts leave
			// nothing in the string.
			Assert.Equal (new[] { "design FB_SHARE 1", "business USD 99 GEM GEM100 Shop", "resource GAResourceFlowTypeSink GEM 30 CAT Tidora",
				"progression Complete normal 1200", "error Warning no internet" }, GameAnalytics.Sent.Skip (before));
		}
	}
}
