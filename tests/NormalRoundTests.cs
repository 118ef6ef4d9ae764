/*
 * Drives the game_normal scene through Play with scripted clicks, swipes and waits, then checks
 * score, multiplier, lives, gold, prefs and what the screen shows. Normal builds each player, and
 * StartRound gets past the picker and countdown. Slot reads the current card and the four item
 * slots to find a direction to swipe. Swipe repeats that lookup once per swipe. Field reads
 * private state that has no public accessor.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using kittyswipe;
using UnityEngine;
using Xunit;

namespace KittySwipe.Tests
{
	/// The normal round (game_normal): cat picker, countdown, swipes and their scoring, cat powers, game over.
	public class NormalRoundTests
	{
		static readonly string[] dirs = { "left", "right", "up", "down" };

		/// A player with this save (game tips off unless given), started on game_normal with its cat picker open.
		static Play Normal (params (string key, int value)[] save)
		{
			// The defaults come first and the test's pairs are appended after them. Play writes
			// them in order, so a repeated key takes its later value: ("goldFish", 400) replaces
			// the 1000.
			var play = new Play ("game_normal", save: new[] { ("tutorial", 1), ("goldFish", 1000), ("isGameTipsEnabled", 0) }.Concat (save).ToArray ());
			play.Wait (0.2f);
			return play;
		}

		/// Play in the picker, then the 3-2-1 countdown and the box whose animation starts the round.
		static GameManager3 StartRound (Play play)
		{
			play.Do ("click ScrollViewWindow.OnClickPlay");
			// 5.7 seconds covers the 4.2 seconds of countdown plus the 1.5 seconds of box
			// animation that the first test measures separately.
			play.Wait (5.7f);
			Assert.True (GameManager3._instance.isGameStart);
			return GameManager3._instance;
		}

		/// The slot whose item has (or, with right false, has not) the card's suit value: what the player sees as asked for.
		static int Slot (GameManager3 gm, bool right = true)
		{
			SUIT wanted = gm.targetGO.GetComponent<Card> ().suitValue;
			// First throws if no slot qualifies. A slot whose item was hidden, such as one taken
			// away by a bomb cat, is skipped by the activeSelf check.
			return Enumerable.Range (0, 4).First (d => {
				GameObject item = gm.suitsParent[d].transform.GetChild (0).gameObject;
				return item.activeSelf && (item.GetComponentInChildren<Suit> ().suitValue == wanted) == right;
			});
		}

		static void Swipe (Play play, GameManager3 gm, int count, bool right = true)
		{
			// Slot is looked up again before every swipe because each swipe deals a new card and
			// can reorder the items.
			for (int n = 0; n < count; n++) play.Do ("swipe " + dirs[Slot (gm, right)]);
		}

		static T Field<T> (object target, string name)
		{
			// Reads a non-public instance field. If the field is missing or renamed, GetField
			// returns null and the call throws NullReferenceException, which fails the test.
			return (T)target.GetType ().GetField (name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue (target);
		}

		[Fact]
		public void PickCatsPlayTheRoundToGameOverAndBackToTheMenu ()
		{
			using (Play play = Normal (("goldFish", 400), ("Tidora", 1), ("Isadora", 1))) {
				play.Do ("click PickerTap.Row Tidora");
				play.Wait (0.1f);
				string picker = play.Show ();
				// Picking Tidora takes 250 of the 400 gold, leaving 150.
				Assert.Contains ("txtGold \"150\"", picker);
				Assert.Contains ("txtTotalExp \"250\"", picker);
				play.Do ("click PickerTap.Row Isadora");
				// Only 150 gold is left, so picking Isadora opens the shop's not-enough-gold panel
				// instead.
				Assert.True (Field<GameObject> (InAppShop.instance, "goNotEnoughGold").activeSelf);
				play.Do ("click InAppShop.OnClickCloseNoCurrency");

				play.Do ("click ScrollViewWindow.OnClickPlay");
				Assert.Equal (150, SaveData.RetrieveGold ());
				// Starting the round uses one life: 9 becomes 8.
				Assert.Equal (8, SaveData.Instance.lifeMechanic);
				Assert.Equal (1, ObscuredPrefs.GetInt ("timesplayedxurpas"));
				Assert.Contains ("CountdownImage [countdown_3]", play.Show ());
				play.Wait (4.2f);
				GameManager3 gm = GameManager3._instance;
				Assert.Contains ("Car [box_car]", play.Show ());
				Assert.False (gm.isGameStart);
				play.Wait (1.5f);
				Assert.True (gm.isGameStart);

				Swipe (play, gm, 1);
				// A first match at x1 is worth 20.
				Assert.Equal (20, gm.intScore);
				play.Do ("click GameManager3.OnClickPause");
				Assert.Contains ("PausePanel", play.Show ());
				Assert.Equal (0f, Time.timeScale);
				play.Do ("click GameManager3.OnBGMVolume 0.5");
				play.Do ("click GameManager3.ToggleGameTips True");
				play.Do ("click GameManager3.Unpause");
				Assert.Equal (1f, Time.timeScale);
				Assert.Equal (0.5f, PlayerPrefs.GetFloat ("BGMVolume"));
				Assert.True (ObscuredPrefs.GetBool ("isGameTipsEnabled"));

				Swipe (play, gm, 3, right: false);
				// Three misses use up all three shield points, and the round ends after the wait.
				Assert.Equal (0, gm.intBoostShieldDur);
				play.Wait (4f);
				string over = play.Show ();
				Assert.Contains ("GameOverPanel", over);
				Assert.Contains ("txtScore \"20\"", over);
				// Gold earned is the score divided by 20: 20 / 20 = 1.
				Assert.Contains ("txtGoldEarned \"1\"", over);
				play.Do ("click GameOver.OnClickShare");    // offline: nothing is shared, back still leads to the menu
				play.Do ("back");
				Assert.Equal ("landing_screen2", Application.loadedLevelName);
			}
		}

		[Fact]
		public void MatchesScoreByTheComboTableStagesFollowTheScoreAndIdlingAtAHighTierCostsALife ()
		{
			using (Play play = Normal ()) {
				GameManager3 gm = StartRound (play);
				Swipe (play, gm, 3);
				Assert.Equal (60, gm.intScore);
				play.Wait (4f);
				// Idling at x1 costs nothing, so all three shield points are still there after
				// four seconds.
				Assert.Equal (3, gm.intBoostShieldDur);
				Swipe (play, gm, 21);
				// 20 points a card times the tier: 3 at x1, then 4 each at x2..x6, the 24th at x8
				Assert.Equal (20 * (3 + 4 * (2 + 3 + 4 + 5 + 6) + 8), gm.intScore);
				Assert.Equal (8, gm.intMultiplier);
				Assert.Contains ("txtMultiplier \"8\"", play.Show ());
				Assert.True (Field<GameObject> (gm, "goTimer").activeSelf);

				while (gm.intScore < 5000) Swipe (play, gm, 1);
				play.Wait (0.1f);
				string stage = play.Show ();
				Assert.Contains ("Stage [stage_studio]", stage);
				Assert.Contains ("Studio [decor_studio]", stage);

				play.Wait (3.5f);
				// At x8, 3.5 idle seconds cost one shield point and reset both the multiplier and
				// the combo.
				Assert.Equal (2, gm.intBoostShieldDur);
				Assert.Equal (1, gm.intMultiplier);
				Assert.Equal (0, Field<int> (gm, "intComboCount"));
			}
		}

		[Fact]
		public void ADogCardReversesTheMatchAndAMissCostsALifeAndTheCombo ()
		{
			using (Play play = Normal ()) {
				GameManager3 gm = StartRound (play);
				Swipe (play, gm, 3);
				// the next card's roll falls in the dog band (the multiplier reaches x2 with this swipe)
				typeof (GameManager3).GetField ("fltReverseChance", BindingFlags.Instance | BindingFlags.NonPublic).SetValue (gm, 100f);
				Swipe (play, gm, 1);
				Card card = gm.targetGO.GetComponent<Card> ();
				Assert.Equal (CAT.DOG, card.type);
				Assert.Equal (SUIT.BADSUIT, card.suitValue);
				Assert.Contains ("cat_dog(Clone)", play.Show ());

				play.Do ("swipe " + dirs[Enumerable.Range (0, 4).First (d => gm.suitsParent[d].GetComponentInChildren<Suit> ().suitValue == SUIT.BADSUIT)]);
				// The first three matches at x1 give 60, and the fourth at x2 brings it to 100.
				// Swiping the dog to the bad item counts as a match at x2: 100 + 40 = 140.
				Assert.Equal (100 + 40, gm.intScore);
				Assert.Contains ("txtCombo \"5\"", play.Show ());
				Assert.Equal (CAT.DOG, gm.targetGO.GetComponent<Card> ().type);
				// On a dog card, swiping to the good item is the miss.
				play.Do ("swipe " + dirs[Enumerable.Range (0, 4).First (d => gm.suitsParent[d].GetComponentInChildren<Suit> ().suitValue == SUIT.GOODSUIT)]);
				Assert.Equal (140, gm.intScore);
				Assert.Equal (2, gm.intBoostShieldDur);
				Assert.Equal (1, gm.intMultiplier);
				Assert.Equal (0, Field<int> (gm, "intComboCount"));
				// The miss resets the running combo but keeps the highest combo of 5.
				Assert.Equal (5, gm.intHighestCombo);
			}
		}

		[Fact]
		public void AMatchedBombCatTakesAWrongItemOffTheNextBoard ()
		{
			using (Play play = Normal (("Tidora", 1))) {
				// The bomb cat's appearance rate is set to 100, so the first card is a bomb.
				CatLookup.GetCatByName (CAT.BOMB).appearanceRate = 100f;
				play.Do ("click PickerTap.Row Tidora");
				GameManager3 gm = StartRound (play);
				Assert.Equal (CAT.BOMB, gm.targetGO.GetComponent<Card> ().type);
				Swipe (play, gm, 1);
				int[] gone = Enumerable.Range (0, 4).Where (d => !gm.suitsParent[d].transform.GetChild (0).gameObject.activeSelf).ToArray ();
				Assert.Single (gone);
				// GetComponentInChildren(true) also searches inactive children, so it finds the
				// suit of the hidden item.
				Assert.Equal (SUIT.BADSUIT, gm.suitsParent[gone[0]].GetComponentInChildren<Suit> (true).suitValue);

				GameObject card = gm.targetGO;
				int score = gm.intScore;
				play.Do ("swipe " + dirs[gone[0]]);
				Assert.Same (card, gm.targetGO);
				// A swipe toward the emptied slot does nothing: the same card, the same score and
				// no lost shield point.
				Assert.Equal (score, gm.intScore);
				Assert.Equal (3, gm.intBoostShieldDur);
			}
		}

		[Fact]
		public void GameOverKeepsTheBestScorePaysGoldPostsTheScoreAndRetryNeedsALife ()
		{
			using (Play play = Normal (("HighScore", 50))) {
				play.Wait (0.5f);
				KS_GameSparks.RegisterPlayer ("Mimi");
				GameManager3 gm = StartRound (play);
				Swipe (play, gm, 5);
				Swipe (play, gm, 3, right: false);
				play.Wait (2.5f);
				Assert.True (GameOver.instance.gameObject.activeSelf);
				// 3 matches at x1 plus 2 at x2 give 60 + 80 = 140, which beats the saved 50.
				Assert.Equal (140, ObscuredPrefs.GetInt ("HighScore"));
				Assert.Equal (1000 + 140 / 20, SaveData.RetrieveGold ());
				Assert.Equal (140, ObscuredPrefs.GetInt ("currHighScore"));

				play.Do ("click GameOver.OnClickRetry");
				play.Wait (0.2f);
				Assert.Contains ("CatPickerWindow", play.Show ());
				gm = StartRound (play);
				// Each started round uses a life: 9 becomes 8 on the first start and 7 on the
				// retry.
				Assert.Equal (7, SaveData.Instance.lifeMechanic);
				Swipe (play, gm, 3, right: false);
				play.Wait (2.5f);
				Assert.Equal (140, ObscuredPrefs.GetInt ("HighScore"));
				// A round scoring 0 pays 0 / 20 gold and leaves the best score at 140.
				Assert.Equal (1007, SaveData.RetrieveGold ());

				// Takes the remaining seven lives, so the next retry finds none.
				SaveData.DecreaseLife (7);
				play.Do ("click GameOver.OnClickRetry");
				Assert.True (GameOver.instance.gameObject.activeSelf);
				Assert.Contains ("NoLifePopup", play.Show ());
				play.Do ("click GameOver.OnClickOkNoLife");
				play.Do ("back");
				Assert.Equal ("landing_screen2", Application.loadedLevelName);
			}
		}
	}
}
