/*
 * Runs the Facebook and App42 tester scenes and calls the App42 plugin directly, checking GUI
 * controls, prefs and logged text. xUnit builds a new instance for each test, so the log starts
 * empty each time. The constructor hooks Debug.Logged and puts the tester's flag, the App42
 * sessions and the Facebook login back to their starting state. Dispose removes the handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.user;
using kittyswipe;
using UnityEngine;
using Xunit;

namespace KittySwipe.Tests
{
	/// Facebook (the plugin tester, the friend invite, the game over's share) and App42 (the plugin and its tester).
	public class SocialTests : IDisposable
	{
		readonly List<string> log = new List<string> ();
		readonly Action<string, string> onLog;
		/// <summary>
		/// Eight hex digits from a new Guid give each test its own App42 user name.
		/// </summary>
		readonly string unique = "cat" + Guid.NewGuid ().ToString ("N").Substring (0, 8);

		/// What a fresh process starts with: the tester's run-once flag up, no App42 sessions, nobody signed in to Facebook.
		public SocialTests ()
		{
			typeof (soltalor.LANRITORApp42PluginTester).GetField ("runonce", BindingFlags.NonPublic | BindingFlags.Static).SetValue (null, true);
			LANRITORApp42Plugin.Reset ();
			FB.Logout ();
			Debug.Logged += onLog = (kind, text) => log.Add (text);
		}
		public void Dispose ()
		{
			Debug.Logged -= onLog;
		}
		/// <summary>
		/// Returns the first GUI label that lists permissions, or null if none is drawn.
		/// </summary>
		static string Permissions () { return GUI.Controls.FirstOrDefault (c => c.StartsWith ("label: permissions:")); }

		[Fact]
		public void FbTesterLogsInAndARevokedPermissionIsGoneWhenReadAgain ()
		{
			using (var play = new Play ("fbtester")) {
				play.Wait (0.5f);
				Assert.Contains ("fb init success", log);
				play.Do ("press login");
				play.Wait (0.5f);
				Assert.True (FB.IsLoggedIn);
				play.Do ("press get permissions");
				play.Wait (0.5f);
				Assert.Contains ("publish_actions:granted", Permissions ());
				play.Do ("press test revoke permissions");
				play.Wait (0.5f);
				// After the revoke, publish_actions is gone from the list and email stays.
				Assert.DoesNotContain ("publish_actions", Permissions ());
				Assert.Contains ("email:granted", Permissions ());
				play.Do ("press request permissions");
				play.Wait (0.5f);
				Assert.Contains ("publish_actions:granted", Permissions ());
			}
		}

		[Fact]
		public void FriendInviteKeepsTheInvitedIdsAsExcluded ()
		{
			using (var play = new Play ("friendinvite")) {
				ObscuredPrefs.SetString ("excluded_ids", "200000000000009");     // excluded on an earlier run
				play.Do ("press Start Plugin");
				play.Wait (0.5f);
				// Substring(16) drops the 16-character "Invite Success: " prefix, leaving the JSON
				// whose "to" array holds the invited ids.
				SimpleJSON.JSONNode to = SimpleJSON.JSON.Parse (log.Single (l => l.StartsWith ("Invite Success: ")).Substring (16))["to"];
				string[] invited = Enumerable.Range (0, to.Count).Select (i => (string)to[i]).ToArray ();
				Assert.Equal (3, invited.Length);
				// All three invited ids were added to the excluded list. The player's own id is
				// not on it, and the earlier id is still there.
				Assert.Equal (3, LANRITORFacebookPlugin.ExcludedIDCount (invited));
				Assert.Equal (0, LANRITORFacebookPlugin.ExcludedIDCount (new[] { FB.UserId }));
				Assert.Equal (1, LANRITORFacebookPlugin.ExcludedIDCount (new[] { "200000000000009" }));
				Assert.Contains (invited[0], ObscuredPrefs.GetString ("excluded_ids"));

				// The invitable friends: a row of the Friend prefab each, then the invite to that friend.
				play.Do ("click FriendInvitePlugin.StartPlugin");
				play.Wait (0.5f);
				Assert.NotNull (GameObject.Find ("goGrid").GetComponentInChildren<Friend> ());
				Assert.Matches ("^\\[FB\\] AppRequest \\d+ \".*\" to 100000000000003$", log.Last (l => l.StartsWith ("[FB] AppRequest")));
				Assert.Contains (log, l => l.StartsWith ("INVITE RESULTS!: "));
				// None left to invite once the friends list is refused: no row, and no error.
				FB.API ("/me/permissions/user_friends", Facebook.HttpMethod.DELETE, null);
				play.Do ("click FriendInvitePlugin.StartPlugin");
				play.Wait (0.5f);
				// Single means only the row from the first run is left, so the refused friends
				// list adds no row.
				Assert.Single (GameObject.Find ("goGrid").GetComponentsInChildren<Friend> ());
				Assert.DoesNotContain (log, l => l.Contains ("Exception"));
			}
		}

		[Fact]
		public void GameOverShareLogsInAndPostsTheScoreWithTheGamesLinks ()
		{
			using (var play = new Play ("game_normal", online: true)) {
				play.Do ("click ScrollViewWindow.OnClickPlay");
				play.Wait (6f);
				// Swipes left up to 20 times, stopping as soon as the game over instance exists.
				for (int i = 0; i < 20 && !GameOver.instance; i++) { play.Do ("swipe left"); play.Wait (0.5f); }
				play.Wait (4f);
				Assert.True (GameObject.Find ("ShareButton").GetComponent<UnityEngine.UI.Button> ().interactable);
				Assert.False (FB.IsLoggedIn);
				play.Do ("click GameOver.OnClickShare");
				play.Wait (1f);
				Assert.True (FB.IsLoggedIn);
				string post = log.Single (l => l.StartsWith ("[FB] Feed"));
				// The posted score is never below zero, which is why the check applies Math.Max.
				Assert.Contains ("\"" + Math.Max (0, GameManager3._instance.intScore) + " Puntos ang nakuha ko kay Lola Nidora. Disappointed si Lola sa akin!\" http://games.example/", post);
				Assert.Contains ("picture http://cdn.example/files/share_icon.jpg", post);
				Assert.Contains ("Post success", log);
			}
		}

		[Fact]
		public void App42TesterCreatesAUserLogsInAndReadsBackTheSavedDocument ()
		{
			using (var play = new Play ("app42tester")) {
				var tester = play.Find<soltalor.LANRITORApp42PluginTester> ();
				tester.newUserName = tester.loginUserName = unique;
				tester.dummyDataValue = "Lola " + unique;
				play.Wait (0.2f);
				play.Do ("press initialize app42");
				play.Do ("press create new user");
				play.Do ("frames 1");
				// The first create shows the new name but no logout button.
				Assert.Contains ("label: latest created/logged in username: " + unique, GUI.Controls);
				Assert.DoesNotContain ("button: logout user (app42)", GUI.Controls);
				play.Do ("press create new user");      // the name exists now: the plugin gets the user and logs in
				play.Do ("frames 1");
				Assert.Contains ("button: logout user (app42)", GUI.Controls);
				play.Do ("press update/save test user data");
				play.Do ("press get test user data");
				Assert.Contains ("data retrieved: dataKey: favouriteCat, dataValue: Lola " + unique, log);
				play.Do ("press logout user (app42)");
				play.Do ("press login user (app42)");
				play.Do ("frames 1");
				Assert.Contains ("successfully logged in user guestUser", log);
				Assert.Contains ("button: logout user (app42)", GUI.Controls);
			}
		}

		[Fact]
		public void App42AlreadyExistsAnswersCountAsDoneAndOtherErrorsPassOn ()
		{
			using (var play = new Play ("app42tester")) {
				play.Wait (0.2f);
				const int app = 3;
				object done = null, failed = null;
				LANRITORPlugin.LANRITORPluginEventHandler ok = d => done = d, fail = d => failed = d;
				LANRITORApp42Plugin.StartPlugin ("guestUser", app, ok, fail);
				LANRITORApp42Plugin.CreateUser ("guestUser", app, unique, "meow", "a@b.example", ok, fail);
				// A new user is returned without a session.
				Assert.Null (((User)done).sessionId);
				LANRITORApp42Plugin.CreateUser ("guestUser", app, unique, "meow", "a@b.example", ok, fail);
				// Creating the same name with the same password again counts as done and returns a
				// user with a session.
				string session = ((User)done).sessionId;
				Assert.NotNull (session);
				LANRITORApp42Plugin.CreateUser ("guestUser", app, unique, "purr", "a@b.example", ok, fail);
				// The same name with a different password goes to the fail handler with the App42
				// error.
				Assert.Equal (2002, ((App42Exception)failed).GetAppErrorCode ());

				failed = null;
				LANRITORApp42Plugin.RegisterDeviceToken (unique, app, session, "ANDROID", ok, fail);
				Assert.NotNull (done);
				LANRITORApp42Plugin.RegisterDeviceToken (unique, app, session, "ANDROID", ok, fail);
				// The second registration of the same token also counts as done, with null data.
				// The test asserts done is null without resetting it, so the callback itself must
				// have written null.
				Assert.Null (done);
				LANRITORApp42Plugin.UnRegisterAllDeviceTokens (unique, app, session, ok, fail);
				Assert.NotNull (done);
				LANRITORApp42Plugin.UnRegisterAllDeviceTokens (unique, app, session, ok, fail);
				Assert.Null (done);
				// None of the four token calls reached the fail handler.
				Assert.Null (failed);
			}
		}

		[Fact]
		public void App42ServerTimeComesFromTheCustomCode ()
		{
			using (var play = new Play ("app42tester")) {
				object time = null;
				LANRITORApp42Plugin.StartPlugin ("guestUser", 1, d => { }, d => { });
				long before = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds ();
				LANRITORApp42Plugin.GetServerTime ("guestUser", 1, null, new SimpleJSON.JSONClass (), d => time = d, d => time = d);
				// Both handlers write time, so a failure leaves a non-long value and the cast
				// fails the test. A success must fall between the two clock readings.
				Assert.InRange ((long)time, before, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds ());
			}
		}
	}
}
