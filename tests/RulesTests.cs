/*
 * Exercises SaveData and EventManager directly, without playing a round. The reload tests set Keep
 * and pass the kept folder to a second Play, so the second start reads what the first one saved.
 * The timed tests change the stored Unix-seconds strings and call SaveData.Load to stand for time
 * passing.
 */
using System;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using kittyswipe;
using UnityEngine;
using Xunit;

namespace KittySwipe.Tests
{
	/// The rules the jobs rest on: the save (gems, gold, lives, mail), the cats' prefs and the back button.
	public class RulesTests
	{
		[Fact]
		public void GemsAndGoldAddSpendAndSurviveAReload ()
		{
			string data;
			using (var play = new Play ("titlepage") { Keep = true }) {
				data = play.Data;
				Assert.Equal (25, SaveData.RetrieveGem ());   // a first run can pay the walkthrough's lure
				SaveData.SaveGem (25);
				SaveData.SaveGem (-20);
				SaveData.SaveGold (300);
				// 25 + 25 − 20 gives 30 gems.
				Assert.Equal (30, SaveData.RetrieveGem ());
				Assert.Equal (300, SaveData.RetrieveGold ());
				SaveData.Save ();
			}
			using (var play = new Play ("titlepage", data: data)) {
				Assert.Equal (30, SaveData.RetrieveGem ());
				Assert.Equal (300, SaveData.RetrieveGold ());
				// The gem count is stored under the "diamond" pref.
				Assert.Equal (30, ObscuredPrefs.GetInt ("diamond"));
			}
		}

		[Fact]
		public void ALostLifeStartsTheRefillAndComesBackAfterThePeriod ()
		{
			using (var play = new Play ("titlepage")) {
				SaveData data = SaveData.Instance;
				Assert.Equal (data.defaultLifeMechanic, data.lifeMechanic);
				Assert.Equal (0, data.lifeRemainingTime);
				SaveData.DecreaseLife (2);
				// The default is 9 lives, so losing two leaves 7.
				Assert.Equal (7, SaveData.Instance.lifeMechanic);
				// Each missing life is one refill period. The lower bound allows up to two seconds
				// to pass between the call and the check.
				Assert.InRange (SaveData.Instance.lifeRemainingTime, 2 * data.defaultLifeRefreshTimeSecs - 2, 2 * data.defaultLifeRefreshTimeSecs);

				// One period passes (as if the game had been closed): one life back, the next one on its way.
				long next = long.Parse (ObscuredPrefs.GetString ("lifeRefillTime"));
				// Moving the stored refill time one period earlier and reloading stands for a
				// period passing.
				ObscuredPrefs.SetString ("lifeRefillTime", (next - data.defaultLifeRefreshTimeSecs).ToString ());
				SaveData.Load ();
				Assert.Equal (8, SaveData.Instance.lifeMechanic);
				Assert.InRange (SaveData.Instance.lifeRemainingTime, 1, data.defaultLifeRefreshTimeSecs);

				SaveData.IncreaseLife (5);
				Assert.Equal (9, SaveData.Instance.lifeMechanic);
				// Adding five lives to 8 stops at 9, and a full count clears the refill timer.
				Assert.Equal (0, SaveData.Instance.lifeRemainingTime);
			}
		}

		[Fact]
		public void InfiniteLifeLastsFifteenMinutes ()
		{
			using (var play = new Play ("titlepage")) {
				Assert.False (SaveData.IsInfiniteLife ());
				SaveData.SaveInfiniteLifeTimeEnd ();
				Assert.True (SaveData.IsInfiniteLife ());
				long end = long.Parse (ObscuredPrefs.GetString ("infiniteLifeTimeEnd"));
				long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds ();
				// The end is stored as Unix seconds, 900 seconds after now, with up to two seconds
				// of slack.
				Assert.InRange (end - now, 15 * 60 - 2, 15 * 60);
				// An end one second in the past counts as expired once the save is reloaded.
				ObscuredPrefs.SetString ("infiniteLifeTimeEnd", (now - 1).ToString ());
				SaveData.Load ();
				Assert.False (SaveData.IsInfiniteLife ());
			}
		}

		[Fact]
		public void MailCountCountsEachItemWritten ()
		{
			using (var play = new Play ("titlepage")) {
				SaveData.UpdateMailCount ();
				SaveData.UpdateMailCount ();
				Assert.Equal (2, ObscuredPrefs.GetInt ("MAIL_COUNT"));
			}
		}

		[Fact]
		public void ACatUnlockedAndLevelledIsReadBackAfterAReload ()
		{
			string data;
			Cats cat = CatLookup.GetCatByName (CAT.BOMB);
			using (var play = new Play ("titlepage") { Keep = true }) {
				data = play.Data;
				cat.UnlockCat ();
				SaveData.LevelAllCats (3);
			}
			// The fields are cleared by hand, so the values seen afterwards can only come from the
			// prefs that were reloaded.
			cat.isUnlocked = false;
			cat.level = 0;
			using (var play = new Play ("titlepage", data: data)) {
				Assert.True (ObscuredPrefs.GetBool (cat.description));
				cat.UpdateLevel ();
				Assert.Equal (3, cat.level);
			}
		}

		[Fact]
		public void BackRunsTheListenersOnlyWhileEventsAreAllowed ()
		{
			using (var play = new Play ()) {
				int ran = 0;
				Action listener = () => ran++;
				EventManager.AddListener (listener);
				play.Do ("back");
				Assert.Equal (1, ran);
				EventManager.canDoEvent = false;
				play.Do ("back");
				Assert.Equal (1, ran);
				EventManager.canDoEvent = true;
				EventManager.RemoveListener (listener);
				play.Do ("back");
				// After the listener is removed, back no longer runs it.
				Assert.Equal (1, ran);
			}
		}
	}
}
