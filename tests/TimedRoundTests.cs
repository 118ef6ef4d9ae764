using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using CodeStage.AntiCheat.ObscuredTypes;
using kittyswipe;
using UnityEngine;
using Xunit;

namespace KittySwipe.Tests
{
	/// The timed round (game_timed): sticker card, cat picker, the round on its timer, the payout and the stickers.
	public class TimedRoundTests
	{
		static readonly string[] dirs = { "left", "right", "up", "down" };

		/// A player with this save, started on the timed scene's sticker card.
		static Play Timed (params (string key, int value)[] save)
		{
			var play = new Play ("game_timed", save: new[] { ("tutorial", 1), ("goldFish", 2000), ("diamond", 50), ("lifeMechanic", 9) }.Concat (save).ToArray ());
			play.Wait (0.2f);
			return play;
		}

		/// Play on the sticker card, Play in the picker, then the countdown and the box drop.
		static GameManager4 StartRound (Play play)
		{
			play.Do ("click StampWindow.OnClickPlay");
			play.Do ("click ScrollViewWindow1.OnClickPlay");
			play.Wait (5.5f);
			Assert.True (GameManager4._instance.isGameStart);
			return GameManager4._instance;
		}

		/// Swipes as a player who sees the board: to the item the card asks for (by the game's own suit values).
		static void Swipe (Play play, GameManager4 gm, int count, bool right = true)
		{
			for (int n = 0; n < count; n++) {
				SUIT wanted = gm.targetGO.GetComponent<Card1> ().suitValue;
				int i = Enumerable.Range (0, 4).First (d => {
					GameObject item = gm.suitsParent[d].transform.GetChild (0).gameObject;
					return item.activeSelf && (item.GetComponentInChildren<Suit1> ().suitValue == wanted) == right;
				});
				play.Do ("swipe " + dirs[i]);
				play.Do ("frames 1");
			}
		}

		static int TimeLeft (Play play) { return int.Parse (Regex.Match (play.Show (), "txtTimer \"(\\d+)\"").Groups[1].Value); }

		[Fact]
		public void StickerCardPickerRoundPayoutAndBackToTheStickerCard ()
		{
			using (Play play = Timed (("Tidora", 1))) {
				Assert.Contains ("txtSessionObjective \"Reach 5,000+ points to get 1 sticker.\"", play.Show ());
				play.Do ("click StampWindow.OnClickPlay");
				BoosterItem1 bomb = UnityEngine.Object.FindObjectsOfType<BoosterItem1> ().First (b => b.catType == CAT.BOMB && b.transform.parent.gameObject.name == "ContentGeneric");
				bomb.OnClick ();
				Assert.Contains ("txtGold \"1,750\"", play.Show ());
				play.Do ("click ScrollViewWindow1.OnClickPlay");
				Assert.Equal (1750, SaveData.RetrieveGold ());
				Assert.Equal (8, SaveData.Instance.lifeMechanic);
				play.Wait (5.5f);
				GameManager4 gm = GameManager4._instance;
				Assert.True (gm.isGameStart);

				while (gm.intScore < 5000) Swipe (play, gm, 1);
				int score = gm.intScore, combo = gm.intHighestCombo;
				play.Wait (60f);
				Assert.Contains ("goTimesup \"Time's up!\"", play.Show ());
				Assert.Equal (1750 + score / 100, SaveData.RetrieveGold ());
				Assert.Equal (50 + combo / 10, SaveData.RetrieveGem ());
				Assert.Equal (1, ObscuredPrefs.GetInt ("stamps"));

				play.Do ("back");                          // the back button leaves the results as Menu does, with no pause
				string popup = play.Show ();
				Assert.Contains ("txtMessage \"You got a sticker!\"", popup);
				Assert.DoesNotContain ("goPause", popup);
				Assert.Equal (24 * 60 * 60, SaveData.Instance.stampRemainingTime);
				play.Do ("click GameOver1.OnClickTapToContinue");
				play.Wait (0.2f);
				string card = play.Show ();
				Assert.Contains ("Sticker0 [sticker]", card);
				Assert.DoesNotContain ("Sticker1", card);
				Assert.Contains ("\"Collect 4 stickers to unlock Morrissey!\"", card);
				Assert.Contains ("\"Come again tomorrow to get another sticker\"", card);
			}
		}

		[Fact]
		public void TheRoundEndsWhenTheTimeRunsOutAndIdlingCostsShieldsOnlyAtHighTiers ()
		{
			using (Play play = Timed ()) {
				GameManager4 gm = StartRound (play);
				play.Do ("back");                          // back in the round pauses it, it does not leave for the lobby
				play.Wait (0.1f);
				Assert.Equal ("game_timed", Application.loadedLevelName);
				Assert.Contains ("goPause", play.Show ());
				play.Do ("click GameManager4.Unpause");
				Swipe (play, gm, 5);
				play.Wait (10f);                           // idling below x8 costs nothing
				string board = play.Show ();
				Assert.Contains ("txtShield \"3\"", board);
				Assert.Contains ("txtCombo \"5\"", board);

				Swipe (play, gm, 25);                      // x8: from here idling breaks the combo and costs a shield
				play.Wait (3.5f);
				board = play.Show ();
				Assert.Contains ("txtShield \"2\"", board);
				Assert.DoesNotContain ("goCombo", board);

				while (TimeLeft (play) > 1) play.Wait (0.5f);
				Assert.DoesNotContain ("goTimesup", play.Show ());
				play.Wait (1.5f);
				int score = gm.intScore;
				Swipe (play, gm, 1);
				Assert.Equal (score, gm.intScore);
				string end = play.Show ();
				Assert.Contains ("goTimesup \"Time's up!\"", end);
				Assert.Contains ("goGameOver", end);
				Assert.Equal (0, ObscuredPrefs.GetInt ("stamps"));
			}
		}

		[Fact]
		public void PayoutIsGoldPerHundredPointsAndGemsPerTenOfTheBestComboAMissResetsTheCombo ()
		{
			using (Play play = Timed ()) {
				GameManager4 gm = StartRound (play);
				Swipe (play, gm, 12);                      // 4 x 20, 5 x 40, 3 x 60 points
				Swipe (play, gm, 1, right: false);
				Assert.Equal (1, gm.intMultiplier);
				Assert.DoesNotContain ("goCombo", play.Show ());
				Assert.Equal (460, gm.intScore);
				play.Wait (62f);
				Assert.Equal (2000 + 4, SaveData.RetrieveGold ());
				Assert.Equal (50 + 1, SaveData.RetrieveGem ());
				Assert.Equal (0, ObscuredPrefs.GetInt ("stamps"));
				play.Wait (2.5f);
				play.Do ("click GameOver1.OnClickMainMenu");    // no sticker: straight back to the sticker card
				play.Wait (0.2f);
				Assert.Contains ("btnPlay \"Play\"", play.Show ());
				Assert.Contains ("\"Reach 5,000+ points to get 1 sticker.\"", play.Show ());
			}
		}

		[Fact]
		public void WhileTheMagnetHoldsAColourLayoutTheCardKeepsClearOfTheLayoutsShape ()
		{
			// Isadora at level 5 holds the board for five cards. A held set 4 (every item one shape) or set 7 (one shape on
			// no item) is matched by colour: the card never shows that shape.
			using (Play play = Timed (("Isadora", 1), ("Isadoralevel", 5))) {
				play.Do ("click StampWindow.OnClickPlay");
				UnityEngine.Object.FindObjectsOfType<BoosterItem1> ().First (b => b.catType == CAT.ICE).OnClick ();
				play.Do ("click ScrollViewWindow1.OnClickPlay");
				play.Wait (5.5f);
				GameManager4 gm = GameManager4._instance;
				Func<string, object> field = name => typeof (GameManager4).GetField (name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue (gm);
				int held = 0;
				while (gm.isSwipeEnabled) {
					int set = (int)field ("intSetIndex");
					string card = gm.targetGO.transform.Find ("icon").GetComponent<SpriteRenderer> ().sprite.name;
					if ((bool)field ("boolIsMagnetPower") && (set == 4 || set == 7) && card.StartsWith ("item")) {
						held++;
						int same = Enumerable.Range (0, 4).Count (d => gm.suitsParent[d].GetComponentInChildren<SpriteRenderer> ().sprite.name[4] == card[4]);
						Assert.NotEqual (set == 4 ? 4 : 0, same);
					}
					Swipe (play, gm, 1);
				}
				Assert.True (held > 10);
			}
		}

		[Fact]
		public void FiveStickersUnlockTheStickerCatForTheLureAndSendItToTheMailbox ()
		{
			using (Play play = Timed (("stamps", 5))) {
				string card = play.Show ();
				Assert.Equal (5, Enumerable.Range (0, 5).Count (i => card.Contains ("Sticker" + i + " [sticker]")));
				Assert.Contains ("\"Unlocked! Morrissey is now available for luring.\"", card);
				Assert.Equal (100, ObscuredPrefs.GetInt ("Morrisseydrop"));
				Cats monk = CatLookup.GetCatByName (CAT.MONK);
				monk.UpdateDropRate ();
				Assert.Equal (100, monk.dropRate);
				Assert.Equal ("MONK,1", ObscuredPrefs.GetString ("MAIL_ITEM_0"));
				Assert.Equal (1, ObscuredPrefs.GetInt ("MAIL_COUNT"));
				// Opened again: the reward is not sent twice.
				play.Do ("load game_timed");
				play.Wait (0.2f);
				Assert.Equal (1, ObscuredPrefs.GetInt ("MAIL_COUNT"));
			}
		}
	}
}
