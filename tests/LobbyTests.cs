/*
 * Drives the lobby scene landing_screen2 through Play sessions and presses buttons by name with
 * Play.Do. The tests then check saved gold, gems, lives, mail, shop, lure, rate-us and leaderboard
 * state. LobbyRun.Lobby reaches the lobby either by a direct load after the splash or by
 * registering a name on the title page. It zeroes the gems first, so each test counts them from a
 * known value. Prefs written before a load are what the lobby reads when it starts. Buy, Lure and
 * Roll chain the shop and lure steps, and Roll chooses a Random seed for the game's next roll.
 */
using System;
using System.Collections;
using System.Linq;
using GameAnalyticsSDK;
using GameSparks;
using System.Globalization;
using System.IO;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using kittyswipe;
using KittySwipeHost;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Xunit;

namespace KittySwipe.Tests
{
	/// Starts of the game for the boot and lobby tests.
	static class LobbyRun
	{
		/// A new run of the app in this test process: the static state these paths leave behind starts over, and the
		/// cat catalogs are read again (against an empty data folder: the new player's).
		/// The lobby, loaded once the splash screen's objects are up; with a name, registered on the title page first.
		public static Play Lobby (string name = null, Action before = null)
		{
			Play play = new Play ();
			SaveData.ResetGemToZero ();     // these tests count the gems from none, not from a first run's
			// Without a name, one second is enough for the splash objects, and the lobby is loaded
			// directly; before runs just ahead of that load, so its prefs and queued prizes are in
			// place when the lobby starts.
			if (name == null) {
				play.Wait (1f);
				before?.Invoke ();
				play.Do ("load landing_screen2");
			} else {
				// Thirteen seconds covers splash, cutscene and title page on a first start, as the
				// boot test shows.
				play.Wait (13f);
				play.Do ("type displayName " + name);
				play.Do ("click KS_GameSparksAccountUIProxy.OnSubmitAccountDetails");
				play.Wait (0.5f);
				play.Do ("click KS_GameSparksAccountUIProxy.OnSuccessfulRegistration");
				before?.Invoke ();
				play.Do ("click TitlePage.OnClickStart");
				play.Wait (4f);
			}
			// The last wait lets the lobby start; the assert makes every caller begin in
			// landing_screen2.
			play.Wait (1f);
			Assert.Equal ("landing_screen2", Application.loadedLevelName);
			return play;
		}

		/// <summary>
		/// Unix seconds in UTC, the form in which lifeRefillTime is written.
		/// </summary>
		public static long Now () { return DateTimeOffset.UtcNow.ToUnixTimeSeconds (); }
	}

	public class LobbyTests
	{
		static LandingScreen Landing { get { return LandingScreen.Instance; } }

		[Fact]
		public void LobbyShowsTheSavedStatusAndStartsTheRightRoundOrTheNoEnergyWindow ()
		{
			using (var play = new Play ()) {
				play.Wait (1f);
				ObscuredPrefs.SetInt ("goldFish", 4500);
				ObscuredPrefs.SetInt ("diamond", 120);
				ObscuredPrefs.SetInt ("HighScore", 15230);
				ObscuredPrefs.SetInt ("lifeMechanic", 0);
				// A refill due 754 seconds from now is 12 minutes 34 seconds, so the timer matches
				// 12:30 to 12:34, allowing up to four seconds to pass.
				ObscuredPrefs.SetString ("lifeRefillTime", (LobbyRun.Now () + 754).ToString (CultureInfo.InvariantCulture));
				play.Do ("load landing_screen2");
				play.Wait (1f);
				// Gold and high score use comma thousands separators; with lifeMechanic 0 the
				// lives show as 0/9.
				Assert.Equal (new[] { "4,500", "120", "0/9", "15,230" },
					new[] { Landing.goldText.text, Landing.gemText.text, Landing.lifeText.text, Landing.highScoreText.text });
				Assert.Matches ("^12:3[0-4]$", Landing.lifeTimerText.text);
				// With no lives, Start opens the no-energy window and the scene stays the lobby.
				play.Do ("click LandingScreen.OnClickStart");
				play.Wait (0.5f);
				Assert.True (Landing.goNoMoreEnergy.activeSelf);
				Assert.Equal ("landing_screen2", Application.loadedLevelName);

				// Back acts on the window on top: it closes the no-energy window alone, then opens the quit window.
				play.Do ("back");
				Assert.False (Landing.goNoMoreEnergy.activeSelf || Landing.goQuitWindow.activeSelf);
				play.Do ("back");
				Assert.True (Landing.goQuitWindow.activeSelf);
				play.Do ("back");
				Assert.False (Landing.goQuitWindow.activeSelf);

				// With lives: the tutorial round first, the normal round once the tutorial is done.
				SaveData.IncreaseLifeToMax ();
				play.Do ("click LandingScreen.OnClickStart");
				play.Wait (0.5f);
				Assert.Equal ("tutorial", Application.loadedLevelName);
				// Tutorial set to 1 marks it done, so the next Start goes to the normal round.
				ObscuredPrefs.SetInt ("tutorial", 1);
				play.Do ("load landing_screen2");
				play.Do ("click LandingScreen.OnClickStart");
				play.Wait (0.5f);
				Assert.Equal ("game_normal", Application.loadedLevelName);
			}
		}
			/// <summary>
			/// False both when no object has the name and when it is inactive in the hierarchy.
			/// </summary>
			static bool Open (string name) { GameObject go = GameObject.Find (name); return go != null && go.activeInHierarchy; }
		static int Gems { get { return SaveData.RetrieveGem (); } }

		[Fact]
		public void ADirectStartAtTheLobbyHasTheStartedBootObjectsAndBackOpensTheQuitWindow ()
		{
			// Starts the process straight in the lobby scene, without the splash.
			using (var play = new Play ("landing_screen2")) {
				play.Wait (1f);
				play.Do ("back");
				Assert.True (Landing.goQuitWindow.activeSelf);
			}
		}

		[Fact]
		public void SettingsPansOverAndBackAndKeepsTheVolumesForTheNextStart ()
		{
			string data;
			using (var play = LobbyRun.Lobby ()) {
				play.Do ("click LandingScreen.OnClickSettings");
				play.Wait (1.5f);
				Assert.True (Landing.goHolderSettings.activeSelf);
				Assert.False (Landing.goHolderMain.activeSelf);
				// The menu camera pans to x 455 for settings, compared to one decimal place.
				Assert.Equal (455f, Landing.menuCam.transform.localPosition.x, 1);
				var settings = play.Find<Settings> ();
				// Slider writes raise onValueChanged, which the asserts below expect to set the
				// volumes of the goBGM and goSFX sources.
				settings.bgmSlider.value = 0.4f;
				settings.sfxSlider.value = 0.7f;
				Assert.All (GameObject.Find ("goBGM").GetComponents<AudioSource> (), s => Assert.Equal (0.4f, s.volume));
				Assert.All (GameObject.Find ("goSFX").GetComponents<AudioSource> (), s => Assert.Equal (0.7f, s.volume));
				play.Do ("click Settings.OnClickTerms");
				play.Do ("click Settings.OnClickPrivacy");
				play.Do ("click Settings.OnClickShare");
				// The last two URLs are terms and privacy, so share opens none and only sends the
				// FB_SHARE analytics event.
				Assert.Equal (new[] { "http://www.solretec.com", "http://www.solretec.com/policy" }, Application.OpenedURLs.Skip (Application.OpenedURLs.Count - 2));
				Assert.Equal ("design FB_SHARE 1", GameAnalytics.Sent.Last ());
				play.Do ("back");
				play.Wait (1.5f);
				Assert.True (Landing.goHolderMain.activeSelf);
				Assert.Equal (0f, Landing.menuCam.transform.localPosition.x, 1);
				play.Keep = true;
				data = play.Data;
			}
			// A fresh start from the same data folder reads the saved volumes back into the
			// sliders.
			using (var again = new Play (data: data)) {
				again.Wait (1f);
				again.Do ("load landing_screen2");
				again.Wait (0.5f);
				var settings = again.Find<Settings> ();
				Assert.Equal (new[] { 0.4f, 0.7f }, new[] { settings.bgmSlider.value, settings.sfxSlider.value });
			}
		}

		/// <summary>
		/// Selects the item by its object name and calls its OnClickInApp directly, then buys and
		/// closes the window.
		/// </summary>
		static void Buy (Play play, string tab, string item)
		{
			play.Do ("click InAppShop.OnClickInApp" + tab);
			GameObject.Find (item).GetComponent<InAppItem> ().OnClickInApp ();
			play.Do ("click InAppShopWindow.OnBuy");
			play.Do ("click InAppShopWindow.OnCloseWindow");
		}

		[Fact]
		public void InAppShopSellsGoldAndLivesForGemsGivesNothingForAnUnpaidPurchaseAndTenGemsForAnAd ()
		{
			using (var play = LobbyRun.Lobby ()) {
				SaveData.SaveGem (100);
				// Lives drop by 4, so LIFE1 has room to refill them.
				SaveData.DecreaseLife (4);
				play.Do ("click LandingScreen.OnClickAddGold");
				Assert.True (Open ("goldItems"));
				// Traced: GOLD1 gives 2,000 gold for 10 gems (100 to 90). LIFE1 fills lives to 9
				// for 20 (to 70), and LIFE2 gives infinite life for 50 (to 20). GEM2 is an unpaid
				// purchase, so gems stay 20; the ad adds 10, making 30.
				Buy (play, "Gold", "INAPP_GOLD1");
				Assert.Equal (new[] { 2000, 90 }, new[] { SaveData.RetrieveGold (), Gems });
				Buy (play, "Life", "INAPP_LIFE1");
				Assert.Equal (new[] { 9, 70 }, new[] { SaveData.Instance.lifeMechanic, Gems });
				Buy (play, "Life", "INAPP_LIFE2");
				Assert.True (SaveData.IsInfiniteLife ());
				Assert.Equal (20, Gems);
				Buy (play, "Gem", "INAPP_GEM2");
				Assert.Equal (20, Gems);
				play.Do ("click InAppShop.OnClickAds");
				Assert.Equal (30, Gems);
				play.Wait (2f);
				Assert.False (GameObject.Find ("goBtnFree").GetComponent<Button> ().interactable);
				// After the ad the free button is locked for about 30 minutes; two seconds later
				// the timer reads 29:5x.
				Assert.Matches ("^29:5[0-9]$", GameObject.Find ("txtAdGemTimer").GetComponent<Text> ().text);
				play.Do ("click InAppShop.OnClickClose");
				Assert.Equal ("30", Landing.gemText.text);
			}
		}

		[Fact]
		public void PurchasesWithTooFewGemsOpenTheNotEnoughPopupAndTakeNothing ()
		{
			using (var play = LobbyRun.Lobby ()) {
				// Five gems are fewer than the 25 a lure costs and the 10 for GOLD1.
				SaveData.SaveGem (5);
				play.Do ("click LandingScreen.OnClickShop");
				play.Wait (2.5f);
				play.Do ("click Recruitment.OnClickLure");
				Assert.False (Open ("goLureConfirmationPopup"));
				Assert.True (Open ("goNotEnoughGemsPopup"));
				play.Do ("click InAppShop.OnClickCloseNoCurrency");
				Assert.False (Open ("goCanvas"));

				play.Do ("click LandingScreen.OnClickAddGold");
				Buy (play, "Gold", "INAPP_GOLD1");
				Assert.True (Open ("goNotEnoughGemsPopup"));
				// The refused gold purchase changes neither gold nor gems.
				Assert.Equal (new[] { 0, 5 }, new[] { SaveData.RetrieveGold (), Gems });
				play.Do ("click InAppShop.OnClickCloseNoCurrency");
				play.Do ("click InAppShop.OnClickClose");

				play.Do ("click Shop.ActivateShopItems");
				play.Do ("click ItemPremiumCat.OnClickShopItem");
				play.Do ("click ShopWindow.BuyItem");
				Assert.True (Open ("goNotEnoughGemsPopup"));
				Assert.True (Open ("goShopWindow"));
				Assert.Equal (5, Gems);
			}
		}

		[Fact]
		public void AServerPrizeReachesTheMailboxOnceWithItsPopupAndClaimingPaysEveryItem ()
		{
			Cats bomb = CatLookup.GetCatByName (CAT.BOMB);
			// Mail kept from before, and prizes that arrive while its rows are being built: one row and one payment each.
			using (var play = LobbyRun.Lobby ("Mimi", () => {
				// Each item is stored under MAIL_ITEM_ followed by the current MAIL_COUNT, and
				// UpdateMailCount advances the count, so the three land at 0, 1 and 2.
				foreach (string item in new[] { "GOLD,500", "GEM,70", "LIFE,2" }) {
					ObscuredPrefs.SetString ("MAIL_ITEM_" + ObscuredPrefs.GetInt ("MAIL_COUNT"), item);
					SaveData.UpdateMailCount ();
				}
				// One life below full leaves room for the mailed LIFE,2.
				SaveData.DecreaseLife (1);
				GSStandIn.QueueMailboxPrize ("GEM", 30, 2);
				GSStandIn.QueueMailboxPrize ("BOMB", 1, 1);
			})) {
				Assert.True (Open ("goPopUpReward"));
				Assert.Equal ("You placed #1 on the leaderboard!", play.Find<LeaderboardPopUpReward> ().txtRank.text);
				// Five rows: the three kept items plus the two queued prizes.
				Assert.Equal ("5", MailBox.instance.txtMail.text);
				play.Do ("click LeaderboardPopUpReward.OnClickClose");
				play.Do ("click LandingScreen.OnClickOpenMail");
				Assert.Equal (5, MailBox.instance.goMail.Count);
				play.Do ("click MailBox.OnCheckAll");
				play.Do ("click MailBox.OnConsume");
				// Gold 500; gems 70 plus 30 on top of zero make 100; lives are back at 9.
				Assert.Equal (new[] { 500, 100, 9 }, new[] { SaveData.RetrieveGold (), Gems, SaveData.Instance.lifeMechanic });
				Assert.True (ObscuredPrefs.GetBool (bomb.description));
				Assert.Empty (MailBox.instance.goMail);
				Assert.False (MailBox.instance.txtMail.transform.parent.gameObject.activeSelf);
				play.Do ("click MailBox.OnClickCloseMail");

				// Handed over once; a life prize while lives are full stays in the mailbox with the full-life message.
				GSStandIn.QueueMailboxPrize ("LIFE", 2);
				play.Do ("load landing_screen2");
				play.Wait (1f);
				// After the reload there is one mail and one row, and the popup shows; the next
				// reload shows no popup again.
				Assert.Equal (new[] { 1, 1 }, new[] { ObscuredPrefs.GetInt ("MAIL_COUNT"), MailBox.instance.goMail.Count });
				play.Do ("click LeaderboardPopUpReward.OnClickClose");
				play.Do ("load landing_screen2");
				play.Wait (1f);
				Assert.False (Open ("goPopUpReward"));
				play.Do ("click LandingScreen.OnClickOpenMail");
				play.Do ("click MailItem.OnSelect");
				play.Do ("click MailBox.OnConsume");
				Assert.True (Open ("gofullHpPopup"));
				Assert.Equal (1, ObscuredPrefs.GetInt ("MAIL_COUNT"));

				// Gold taken before that life: the gold is paid and leaves, the life stays.
				play.Do ("click MailBox.OnClickCloseFullHp");
				play.Do ("click MailBox.OnClickCloseMail");
				// A second prize alongside the waiting life.
				GSStandIn.QueueMailboxPrize ("GOLD", 100);
				play.Do ("load landing_screen2");
				play.Wait (1f);
				play.Do ("click LeaderboardPopUpReward.OnClickClose");
				play.Do ("click LandingScreen.OnClickOpenMail");
				// Row 1 (the gold) is selected, then row 0 (the life); consuming pays the gold,
				// 500 + 100 = 600, and the life stays as the only item, MAIL_ITEM_0.
				play.Do ("click MailBox.OnSelect 1");
				play.Do ("click MailBox.OnSelect 0");
				play.Do ("click MailBox.OnConsume");
				Assert.Equal (600, SaveData.RetrieveGold ());
				Assert.Equal (new[] { 1, 1 }, new[] { ObscuredPrefs.GetInt ("MAIL_COUNT"), MailBox.instance.goMail.Count });
				Assert.Equal ("LIFE,2", ObscuredPrefs.GetString ("MAIL_ITEM_0"));
			}
		}

		/// Lures from the confirmation to the cat's card and back to the closed door.
		static Cats Lure (Play play, Func<int, bool> roll = null)
		{
			play.Do ("click Recruitment.OnClickLure");
			Assert.True (Open ("goLureConfirmationPopup"));
			play.Do ("click Recruitment.OnClickOk");
			play.Wait (2.5f);
			Assert.True (Open ("goTapToOpen"));
			// Seeding just before the tap makes the tap's roll the value Roll chose.
			if (roll != null) Roll (roll);
			play.Do ("click Recruitment.OnClickTap");
			play.Wait (2.5f);
			Assert.True (Open ("goCatUIPanel"));
			// The cat shown on the card is returned before the card is closed.
			Cats cat = play.Find<Recruitment> ().catPublic;
			play.Do ("click Recruitment.OnClickOkCat");
			play.Wait (1.5f);
			Assert.True (Open ("goDoor"));
			return cat;
		}

		/// Seeds the lure's roll (0..99 after the tutorial: a cat below 80, 5,000 gold from 85 to 94).
		static void Roll (Func<int, bool> wanted)
		{
			// Tries seeds 0 to 999 and keeps the first whose Range(0, 100) draw satisfies wanted.
			// That seed is set once more, so the game's next Range(0, 100) call draws the same
			// value. First throws InvalidOperationException if no seed fits.
			Random.InitState (Enumerable.Range (0, 1000).First (s => { Random.InitState (s); return wanted (Random.Range (0, 100)); }));
		}

		[Fact]
		public void LureSpendsItsCostAndGivesANewCatProgressForAnOwnedOneOrGold ()
		{
			using (var play = LobbyRun.Lobby ()) {
				SaveData.SaveGem (100);
				play.Do ("click LandingScreen.OnClickShop");
				play.Wait (1.5f);
				Assert.True (Open ("goLureButton"));
				Cats first = Lure (play);
				Assert.True (ObscuredPrefs.GetBool (first.description));
				// The first lure costs 25 gems: 100 to 75.
				Assert.Equal (75, Gems);

				ObscuredPrefs.SetInt ("tutorial", 1);
				// With the tutorial done and every playground cat owned, a roll below 80 gives a
				// repeat cat, which adds 25 progress instead of a new cat.
				foreach (Cats cat in CatLookup.CAT_PLAYGROUND_REF) ObscuredPrefs.SetBool (cat.description, true);
				Cats second = Lure (play, r => r < 80);
				Assert.Equal (25, ObscuredPrefs.GetInt (second.description + "progress"));
				Assert.Equal (50, Gems);

				// A repeat cat at 75 levels up: its badge rises, fades and hides itself before the next card.
				foreach (Cats cat in CatLookup.CAT_PLAYGROUND_REF) ObscuredPrefs.SetInt (cat.description + "progress", 75);
				// SaveGem adds: 50 + 25 = 75, and the two lures below at 25 each leave 25.
				SaveData.SaveGem (25);
				Cats third = Lure (play, r => r < 80);
				// Progress 75 plus 25 reaches the next level, so the level becomes 2.
				Assert.Equal (2, ObscuredPrefs.GetInt (third.description + "level"));
				// goLevelUp is a non-public field read by reflection; it must be hidden again
				// before the next card.
				Assert.False (((GameObject)typeof (Recruitment).GetField ("goLevelUp", BindingFlags.Instance | BindingFlags.NonPublic).GetValue (play.Find<Recruitment> ())).activeSelf);

				play.Do ("click Recruitment.OnClickLure");
				play.Do ("click Recruitment.OnClickOk");
				play.Wait (2.5f);
				// A roll from 85 to 94 gives 5,000 gold instead of a cat.
				Roll (r => r >= 85 && r < 95);
				play.Do ("click Recruitment.OnClickTap");
				play.Wait (2.5f);
				Assert.Equal ("5,000 gold", fennonor.LanteviaRegistration.instance.txtGoldReward.text);
				Assert.Equal (new[] { 5000, 25 }, new[] { SaveData.RetrieveGold (), Gems });
				play.Do ("click LanteviaRegistration.OnClickOkGoldReward");
				play.Wait (1.5f);
				// Back after the reward returns to the main lobby without opening the quit window.
				play.Do ("back");
				play.Wait (1f);
				Assert.True (Landing.goHolderMain.activeSelf);
				Assert.False (Landing.goQuitWindow.activeSelf);
			}
		}

		[Fact]
		public void RateUsPromptsAfterEnoughPlaysAndOpensTheStoreOnce ()
		{
			using (var play = new Play ()) {
				play.Wait (1f);
				int urls = Application.OpenedURLs.Count;
				// The prompt shows only at 3 and 10 plays; 0 and 20 show none.
				foreach (int plays in new[] { 3, 0, 10, 20 }) {
					PlayerPrefs.SetInt ("timesplayed", plays);
					play.Do ("load landing_screen2");
					play.Wait (0.5f);
					Assert.Equal (plays == 3 || plays == 10, Open ("goRingoRatePopup"));
					if (plays == 3) {
						// Meh closes the prompt, so the next back reaches the quit window, and the
						// back after it closes that window again.
						play.Do ("click RateUs.OnClickMeh");
						play.Do ("back");
						Assert.True (Landing.goQuitWindow.activeSelf);
						play.Do ("back");
					}
					if (plays != 10) continue;
					play.Do ("click RateUs.OnClickAccept");
					Assert.True (Open ("goRateUsPopup"));
					play.Do ("click RateUs.OnClickRateUs");
					// The message popup appears about a second after the rate click.
					play.Wait (1.1f);
					Assert.True (Open ("goMessagePopup"));
					play.Do ("back");
					Assert.False (Open ("goMessagePopup") || Landing.goQuitWindow.activeSelf);
				}
				// Across all four loads the store is opened exactly once.
				Assert.Equal (new[] { "https://play.google.com/store/apps/details?id=com.norroto.meldavan" }, Application.OpenedURLs.Skip (urls));
			}
		}

		[Fact]
		public void OldShopPagesItsCatsSwitchesTabsAndUnlocksACatBoughtWithGems ()
		{
			using (var play = LobbyRun.Lobby ()) {
				SaveData.SaveGem (150);
				play.Do ("click LandingScreen.OnClickShop");
				play.Wait (2.5f);
				play.Do ("click Shop.ActivateShopItems");
				Transform pages = GameObject.Find ("containerCat").transform;
				// Three pages 600 apart; after Next, page 1 sits at the centre (-600, 0, 600).
				Assert.Equal (3, pages.childCount);
				play.Do ("click Shop.OnClickNextPage");
				play.Wait (1f);
				Assert.Equal (new[] { -600f, 0f, 600f }, Enumerable.Range (0, 3).Select (i => Mathf.Round (pages.GetChild (i).localPosition.x)));
				play.Do ("click Shop.OnClickLocations");
				Assert.True (Open ("locationPage0"));
				Assert.False (Open ("containerCat"));
				play.Do ("click Shop.OnClickKittes");
				// A tap on the tab already shown keeps both tabs' pages.
				play.Do ("click Shop.OnClickNextPage");
				play.Wait (1f);
				play.Do ("click Shop.OnClickKittes");
				play.Do ("click Shop.OnClickPrevPage");
				play.Wait (1f);
				Assert.Equal (new[] { -600f, 0f, 600f }, Enumerable.Range (0, 3).Select (i => Mathf.Round (pages.GetChild (i).localPosition.x)));
				play.Do ("click Shop.OnClickLocations");
				play.Do ("click Shop.OnClickLocations");
				play.Do ("click Shop.OnClickKittes");
				play.Do ("click Shop.OnClickPrevPage");
				play.Wait (1f);
				// After the tab switches and Prev, page 0 is centred and both other pages sit at
				// 600.
				Assert.Equal (new[] { 0f, 600f, 600f }, Enumerable.Range (0, 3).Select (i => Mathf.Round (pages.GetChild (i).localPosition.x)));

				ItemPremiumCat item = pages.GetChild (1).GetComponent<ShopPage> ().itemPremiumCat[0];
				item.OnClickShopItem ();
				Assert.Equal (item.cat.description, GameObject.Find ("txtCatName").GetComponent<Text> ().text);
				play.Do ("click ShopWindow.BuyItem");
				// The cat's shopPrice is taken from 150 gems, the cat is owned and checked, and
				// the window is closed.
				Assert.Equal (150 - item.cat.shopPrice, Gems);
				Assert.True (ObscuredPrefs.GetBool (item.cat.description));
				Assert.True (item.goCheck.activeSelf);
				Assert.False (Open ("goShopWindow"));
				Assert.False (utilities.Utilities.isWindowOpen);
			}
		}

		static string[] Row (LeaderboardItemScript row)
		{
			return new[] { row.txtPlayerRank.text, row.txtPlayerName.text, row.txtPlayerScore.text, row.txtPlayerReward.text };
		}

		[Fact]
		public void LeaderboardListsThePostedScoresWithThePlayersOwnRankAndLoadsMoreOnScroll ()
		{
			// Twelve posted scores, Cat1 to Cat12 at 100 to 1,200 points, sit on the board before
			// the lobby starts.
			using (var play = LobbyRun.Lobby ("Mimi", () => { for (int i = 1; i <= 12; i++) GSStandIn.PostScore ("Cat" + i, i * 100); })) {
				KS_GameSparksLeaderboardUIProxy.instance.SubmitScore (650);
				play.Wait (0.5f);
				play.Do ("click LandingScreen.OnClickLeaderboard");
				play.Wait (2f);
				Transform grid = GameObject.Find ("goGrid").transform;
				Assert.Equal (10, grid.childCount);
				Assert.Equal (new[] { "1", "Cat12", "1200 pts.", "20000" }, Row (grid.GetChild (0).GetComponent<LeaderboardItemScript> ()));
				// Six scores (700 to 1,200) beat 650, so Mimi ranks 7th with a 4,000 reward; rank
				// 1 earns 20,000.
				Assert.Equal (new[] { "7", "Mimi", "650 pts.", "4000" }, Row (grid.GetChild (6).GetComponent<LeaderboardItemScript> ()));
				Assert.Equal (new[] { "7", "Mimi", "650 pts.", "4000" }, Row (GameObject.Find ("goSelfItem").GetComponent<LeaderboardItemScript> ()));
				// A scroll with negative y loads the next rows: all 13, with Cat1 last at rank 13.
				LeaderboardWindowScript.instance.OnValueChange (new Vector2 (0f, -0.1f));
				play.Wait (1f);
				Assert.Equal (13, grid.childCount);
				Assert.Equal (new[] { "13", "Cat1", "100 pts.", "3000" }, Row (grid.GetChild (12).GetComponent<LeaderboardItemScript> ()));
				play.Do ("back");
				play.Wait (1.5f);
				Assert.True (Landing.goHolderMain.activeSelf);
				Assert.False (Landing.goQuitWindow.activeSelf);
			}
		}

		[Fact]
		public void AnEmptyBoardAsksANamelessPlayerForANameThenShowsTheirRowAsDashAndZero ()
		{
			using (var play = LobbyRun.Lobby ()) {
				play.Do ("click LandingScreen.OnClickLeaderboard");
				play.Wait (1f);
				Assert.True (KS_GameSparksAccountUIProxy.instance.windowAskAccountInfo.activeSelf);
				play.Do ("type displayName Kiki");
				play.Do ("click KS_GameSparksAccountUIProxy.OnSubmitAccountDetails");
				play.Wait (0.5f);
				play.Do ("click KS_GameSparksAccountUIProxy.OnSuccessfulRegistration");
				play.Wait (2f);
				// An empty board leaves the grid with no rows, and the player's own row shows rank
				// "-" with 0 points.
				Assert.Equal (0, GameObject.Find ("goGrid").transform.childCount);
				Assert.Equal (new[] { "-", "Kiki", "0 pts.", "0" }, Row (GameObject.Find ("goSelfItem").GetComponent<LeaderboardItemScript> ()));
			}
		}
	}
}
