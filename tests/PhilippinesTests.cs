/*
 * Tests the carrier registration and subscription flow of a Philippine player, driven through
 * LanteviaRegistration clicks. Each test is checked against the carrier server's log. Lobby
 * prepares the prefs and reloads the lobby. Posts counts the requests of one transType. Code reads
 * the verification code from the last message sent to the test number. Register chains the Start
 * click, number entry and code entry, so the later tests begin from a registered player.
 */
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using fennonor;
using kittyswipe;
using Lantevia;
using UnityEngine;
using Xunit;

namespace KittySwipe.Tests
{
	/// The carrier subscription flow of a player in the Philippines, against the Lantevia stand-in.
	public class PhilippinesTests
	{
		const string Number = "09171234567";
		/// <summary>
		/// Reg is read at each use rather than stored, so it always refers to the current
		/// registration instance.
		/// </summary>
		static LanteviaRegistration Reg { get { return LanteviaRegistration.instance; } }

		/// A Philippine player in the lobby after the given number of plays.
		static Play Lobby (int plays = 5, string data = null, string carrier = null)
		{
			var play = new Play (philippines: true, data: data, carrier: carrier);
			play.Wait (1f);
			ObscuredPrefs.SetInt ("tutorial", 1);
			ObscuredPrefs.SetInt ("timesplayedxurpas", plays);
			// The prefs are set first and the lobby is reloaded afterwards, so the lobby reads the
			// finished tutorial and the play count.
			play.Do ("load landing_screen2");
			play.Wait (1f);
			return play;
		}
		/// What the carrier server the phone talks to has logged: its own, or the one the test shares between phones.
		static LanteviaServer shared;
		static List<string> Log (Play play) { return (play.Game.Lantevia ?? shared).Log; }
		static int Posts (Play play, string transType) { return Log (play).Count (l => l.StartsWith ("[Lantevia] transType " + transType + " ")); }
		/// <summary>
		/// Takes the third space-separated word, index 2, of the last log line that ends with " for
		/// " and the number.
		/// </summary>
		static string Code (Play play) { return Log (play).Last (l => l.EndsWith (" for " + Number)).Split (' ')[2]; }
		static void EnterNumber (Play play)
		{
			play.Do ("type displayName " + Number);
			play.Do ("click LanteviaRegistration.OnClickRegister");
		}
		static void EnterCode (Play play, string code)
		{
			play.Do ("type displayName2 " + code);
			play.Do ("click LanteviaRegistration.OnClickOk");
			play.Wait (0.5f);
		}
		/// Start sends the unregistered player to registration; the number is registered with the code the carrier sent.
		static void Register (Play play)
		{
			play.Do ("click LandingScreen.OnClickStart");
			play.Wait (0.5f);
			EnterNumber (play);
			EnterCode (play, Code (play));
			Assert.True (FennoNor.Instance.isRegistered ());
		}

		[Fact]
		public void AfterFiveFreePlaysRetryAsksForANumberAndTheCodeSentToIt ()
		{
			using (var play = Lobby (plays: 4)) {
				play.Do ("click LandingScreen.OnClickStart");
				play.Wait (0.5f);
				// With four plays the free limit is not reached yet, so Start goes straight into
				// the round.
				Assert.Equal ("game_normal", Application.loadedLevelName);
				ObscuredPrefs.SetInt ("timesplayedxurpas", 5);
				play.Do ("click GameManager3.OnClickRetry");
				play.Wait (0.5f);
				Assert.True (Reg.goRegistration.activeSelf);

				play.Do ("type displayName 0917123456");
				play.Do ("click LanteviaRegistration.OnClickRegister");
				Assert.Equal ("Please enter a valid mobile number", Reg.txtTitle.text);
				// The ten-digit number is rejected locally, and no transType 4 request reaches the
				// carrier.
				Assert.Equal (0, Posts (play, "4"));
				EnterNumber (play);
				Assert.True (Reg.goVerify.activeSelf);
				string code = Code (play);

				// Adding 1 modulo 10000 and formatting as D4 always gives a different four-digit
				// code; for example, 9999 becomes 0000.
				EnterCode (play, ((int.Parse (code) + 1) % 10000).ToString ("D4"));
				Assert.True (Reg.goFailed.activeSelf);
				Assert.Equal ("Invalid code. Please try again.", Reg.txtFailMessage.text);
				Assert.False (FennoNor.Instance.isRegistered ());
				play.Do ("click LanteviaRegistration.OnClickContinue");
				// Continue returns to the verify step so the code can be entered again.
				Assert.True (Reg.goVerify.activeSelf);
				EnterCode (play, code);
				Assert.True (FennoNor.Instance.isRegistered ());
				Assert.False (Reg.goVerify.activeSelf || Reg.goFailed.activeSelf);
				Assert.Equal ("game_normal", Application.loadedLevelName);
			}
		}

		[Fact]
		public void AnUnpaidNumberStaysInTheLobbyWithTheCarriersMessageAndTheDebugButtonsAsk ()
		{
			using (var play = Lobby ()) {
				Register (play);
				play.Do ("click LandingScreen.OnClickStart");
				play.Wait (1f);
				// The number is registered but not subscribed, so Start leaves the player in the
				// lobby.
				Assert.Equal ("landing_screen2", Application.loadedLevelName);
				Assert.Equal ("Subscription failed!", Reg.txtTitle3.text);
				Assert.Equal ("Oops! Di ka pa nagsusubscribe. Please subscribe first.", Reg.txtFailMessage.text);
				play.Do ("click LanteviaRegistration.OnClickContinue");
				Assert.True (Reg.goSubscription.activeSelf);

				Assert.DoesNotContain ("button: VERIFY SUBSCRIPTION", GUI.Controls);
				FennoNor.Instance.boolShowGUI = true;
				// The short wait lets the debug GUI draw its buttons before they are pressed.
				play.Wait (0.1f);
				int checks = Posts (play, "3"), codes = Posts (play, "4");
				play.Do ("press VERIFY SUBSCRIPTION");
				play.Do ("press SEND SMS TO NUMBER");
				// Each debug button sends exactly one request: a transType 3 check and a transType
				// 4 code.
				Assert.Equal (new[] { checks + 1, codes + 1 }, new[] { Posts (play, "3"), Posts (play, "4") });
				Assert.Equal ("landing_screen2", Application.loadedLevelName);
			}
		}

		[Fact]
		public void ASubscribedNumberGetsItsDailyGemsAsMailOnceADayAndPlays ()
		{
			using (var play = Lobby ()) {
				// The number is marked as subscribed on the server before registering, so
				// verification ends in congratulations.
				play.Game.Lantevia.Subscribe (Number);
				Register (play);
				Assert.True (Reg.goCongratulations.activeSelf);
				play.Do ("click LanteviaRegistration.OnClickOkCongrats");
				play.Wait (0.5f);
				Assert.Equal ("25 gems", Reg.txtDaily.text);
				Assert.Equal (new[] { "GEM,25" }, MailBox.instance.mailbox);
				play.Do ("click LanteviaRegistration.OnClickDailyOk");
				play.Do ("click LandingScreen.OnClickStart");
				play.Wait (1f);
				Assert.Equal ("game_normal", Application.loadedLevelName);
				// The daily gems arrive as one mail item, and the count stays 1 after the round
				// starts.
				Assert.Equal (1, ObscuredPrefs.GetInt ("MAIL_COUNT"));
			}
		}

		[Fact]
		public void TheSaveIsUploadedAfterALureAndAClaimAndRestoredOnAnotherPhone ()
		{
			// The same server serves both phones through its URL, and Log finds it through shared.
			using (var carrier = shared = new LanteviaServer ()) {
				carrier.Start ();
				int gems, gold;
				string cat;
				using (var phone = Lobby (carrier: carrier.Url)) {
					Register (phone);
					SaveData.SaveGem (100);
					SaveData.SaveGold (1234);
					ObscuredPrefs.SetString ("MAIL_ITEM_0", "GOLD,500");
					ObscuredPrefs.SetString ("MAIL_ITEM_1", "GEM,7");
					ObscuredPrefs.SetInt ("MAIL_COUNT", 2);
					phone.Do ("load landing_screen2");
					phone.Wait (1f);
					// transType 7 requests are counted before and after the lure and after the
					// claim, to show that each one uploads the save.
					int saves = Posts (phone, "7");
					phone.Do ("click LandingScreen.OnClickShop");
					phone.Wait (1.5f);
					phone.Do ("click Recruitment.OnClickLure");
					phone.Do ("click Recruitment.OnClickOk");
					phone.Wait (2.5f);
					phone.Do ("click Recruitment.OnClickTap");
					phone.Wait (2.5f);
					cat = phone.Find<Recruitment> ().catPublic.description;
					Assert.True (Posts (phone, "7") > saves);
					saves = Posts (phone, "7");
					phone.Do ("click Recruitment.OnClickOkCat");
					phone.Wait (1.5f);
					phone.Do ("click LandingScreen.OnClickOpenMail");
					phone.Do ("click MailItem.OnSelect");
					phone.Do ("click MailBox.OnConsume");
					phone.Wait (0.5f);
					Assert.True (Posts (phone, "7") > saves);
					gems = SaveData.RetrieveGem ();
					gold = SaveData.RetrieveGold ();
					// Claiming the first mail item, GOLD,500, adds to the 1234 set before: 1234 +
					// 500 = 1734. GEM,7 stays in the mailbox.
					Assert.Equal (1734, gold);
				}
				using (var other = Lobby (carrier: carrier.Url)) {
					// The second phone has its own new data folder, so the lured cat is not
					// unlocked there until the sync.
					Assert.False (ObscuredPrefs.GetBool (cat));
					Register (other);
					Assert.True (Reg.goSync.activeSelf);
					other.Do ("click LanteviaRegistration.OnSyncData");
					other.Wait (0.5f);
					// After the sync the second phone has the first phone's gems, gold, unlocked
					// cat and unclaimed mail, and the lobby shows the gems.
					Assert.Equal (new[] { gems, gold }, new[] { SaveData.RetrieveGem (), SaveData.RetrieveGold () });
					Assert.True (ObscuredPrefs.GetBool (cat));
					Assert.Equal (new[] { "GEM,7" }, MailBox.instance.mailbox);
					Assert.Equal (gems.ToString (), LandingScreen.Instance.gemText.text);
				}
			}
		}
	}
}
