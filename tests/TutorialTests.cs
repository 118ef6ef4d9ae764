/*
 * Tests that walk the tutorial through the Play session. One test checks the lesson, where each
 * step accepts only its own swipe and the last step returns to the lobby. The other follows the
 * walkthrough counter from the lobby through the tutorial, shop and recruitment until the tutorial
 * flag is saved. After that, Start and the tutorial button no longer lead into the walkthrough.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using kittyswipe;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace KittySwipe.Tests
{
	public class TutorialTests
	{
		/// <summary>
		/// The label is compared as text to check it is unchanged, and parsed to check that it
		/// rose.
		/// </summary>
		static string Score () { return GameObject.Find ("txtScore").GetComponent<Text> ().text; }

		[Fact]
		public void LessonStepsAcceptOnlyTheirSwipeAndEndInTheLobby ()
		{
			using (var play = new Play ()) {
				play.Wait (1f);
				play.Do ("load tutorial");
				play.Wait (1f);
				play.Do ("click Tutorial.OnClickContinue");
				play.Wait (7f);
				// At each index the wrong swipe differs from the right one.
				string[] good = { "left", "down", "left", "right", "down" }, bad = { "right", "left", "down", "left", "up" };
				int score = 0;
				for (int i = 0; i < good.Length; i++) {
					// The lesson steps are parts 2, 4, 6, 8 and 10. A right swipe moves a step to
					// the next odd part, except the last step, which jumps to part 13.
					int part = 2 + 2 * i;
					Assert.Equal (part, kittyswipe.Tutorial.intPart);
					play.Do ("click Tutorial.OnClickContinue");
					// A wrong swipe must leave both the part and the score as they were.
					play.Do ("swipe " + bad[i]);
					Assert.Equal (part, kittyswipe.Tutorial.intPart);
					Assert.Equal (score.ToString (), Score ());
					play.Do ("swipe " + good[i]);
					Assert.True (int.Parse (Score ()) > score);
					score = int.Parse (Score ());
					play.Wait (2f);
					Assert.Equal (i < 4 ? part + 1 : 13, kittyswipe.Tutorial.intPart);
					play.Do ("click Tutorial.OnClickContinue");
					play.Wait (2f);
				}
				play.Do ("click Tutorial.OnClickContinue");
				play.Do ("click Tutorial.OnClickContinue");
				play.Wait (0.5f);
				Assert.Equal ("landing_screen2", Application.loadedLevelName);
				// The time scale must be back to 1 once the lobby is reached.
				Assert.Equal (1f, Time.timeScale);
			}
		}

		[Fact]
		public void WalkthroughEndSetsTheFlagAndStartThenPlaysANormalRound ()
		{
			using (var play = new Play ()) {
				play.Wait (1f);
				play.Do ("load landing_screen2");
				play.Wait (1f);
				WalkthroughTutorial walk = WalkthroughTutorial.instance;
				// The walkthrough counter goes from 1 to 5 as the player moves through start,
				// tutorial skip, shop and the lured cat.
				Assert.Equal (1, walk.parts);
				Assert.True (walk.goArrow.activeSelf);
				play.Do ("click LandingScreen.OnClickStart");
				play.Wait (1f);
				Assert.Equal ("tutorial", Application.loadedLevelName);
				Assert.Equal (2, walk.parts);
				play.Do ("click ScrollViewWindowTutorial.OnClickPlay");
				play.Do ("click Tutorial.OnClickSkip");
				play.Wait (1f);
				Assert.Equal (3, walk.parts);
				play.Do ("click LandingScreen.OnClickShop");
				play.Wait (2f);
				Assert.Equal (4, walk.parts);
				// The save gets 25 gems before the lure is pressed.
				SaveData.SaveGem (25);
				play.Do ("click Recruitment.OnClickLure");
				play.Do ("click Recruitment.OnClickOk");
				play.Wait (3f);
				play.Do ("click Recruitment.OnClickTap");
				play.Wait (3f);
				// The tutorial flag stays 0 until the new cat is confirmed.
				Assert.Equal (0, ObscuredPrefs.GetInt ("tutorial"));
				play.Do ("click Recruitment.OnClickOkCat");
				play.Wait (2f);
				Assert.Equal (5, walk.parts);
				Assert.Equal (1, ObscuredPrefs.GetInt ("tutorial"));
				Assert.False (walk.goArrow.activeSelf);
				play.Do ("click LandingScreen.OnClickTutorial");
				play.Wait (1f);
				Assert.Equal ("tutorial", Application.loadedLevelName);
				// Once the flag is 1, the tutorial opens without its picker window, and Start
				// leads to game_normal.
				Assert.Null (play.Find<ScrollViewWindowTutorial> ());
				play.Do ("click Tutorial.OnClickSkip");
				play.Wait (1f);
				play.Do ("click LandingScreen.OnClickStart");
				play.Wait (1f);
				Assert.Equal ("game_normal", Application.loadedLevelName);
			}
		}
	}
}
