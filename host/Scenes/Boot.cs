// Builders of the boot scenes: splashscreen (with the persistent objects and their windows), the cutscene's stand-in
// and the title page.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using kittyswipe;
using fennonor;
using K = KittySwipeHost.LobbyKit;

namespace KittySwipeHost
{
	public static partial class Scenes
	{
		/// <summary>
		/// Builds the splash scene. The four logo names are child names and also the names of the
		/// splash's fields that receive them, and the scene ends by making the persistent objects.
		/// </summary>
		static void Splash ()
		{
			GameObject go = Obj ("SplashScreen", typeof (SplashScreen));
			SplashScreen splash = go.GetComponent<SplashScreen> ();
			splash.fltTime = 0.5f;
			// Each name in this array must match a SplashScreen field, because Set receives the
			// same string that names the child.
			foreach (string logo in new[] { "goVeldeto", "goTape", "goLantevia", "goGamedev" }) {
				GameObject l = Child (go, logo, typeof (SpriteRenderer));
				l.GetComponent<SpriteRenderer> ().sprite = Art (logo);
				// The sprite starts with alpha 0, so the logo is invisible until something raises
				// its alpha.
				l.GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 0);
				Set (splash, logo, l);
			}
			splash.goSlider = Add<Slider> (go, "goSlider");
			splash.goLoading = Child (go, "goLoading");
			splash.goLoading.SetActive (false);
			// The slider is created under the splash object, then moved under goLoading. Hiding
			// the loading object at 302 therefore hides the slider with it.
			splash.goSlider.transform.SetParent (splash.goLoading.transform, false);
			// Only the splash scene builds the persistent objects here. A direct start at a later
			// scene gets them from Boot instead.
			Persistent ();
		}

		/// The game's scenes that a direct start (as pressing Play on them in the editor) gives the persistent objects.
		static readonly string[] booted = { "landing_screen2", "game_normal", "game_timed", "tutorial", "catalbum" };

		/// A direct start at a later scene: the persistent objects are made and started before the scene is built, as
		/// they have long been when the game reaches it from the splash screen.
		public static void Boot (string scene)
		{
			// Any scene missing from the booted list returns at once with nothing built. The
			// splash scene is not listed, because Splash already calls Persistent, and a second
			// call would make a second set.
			if (Array.IndexOf (booted, scene) < 0) return;
			Engine.Build (Persistent);
			// One frame runs the new objects before Game.Start loads the scene, which calls Boot
			// first and LoadSceneNow second. Scene scripts then find the persistent objects
			// already started. The frame is skipped if a quit was already requested.
			game.Frames (1);
		}

		/// The splash screen's persistent objects (DontDestroyOnLoad). The plugin components sit on the kept GameSparks
		/// object.
		static void Persistent ()
		{
			// Called once per session from Splash or Boot. Each Obj here is a separate root, and
			// later calls read game.CarrierUrl and options, so Register must have stored the
			// session before this runs.
			Audio_ ();
			// One object carries the manager, both proxies and the two plugin components, so
			// GameSparksWindows can fetch the proxies from it with GetComponent.
			GameSparksWindows (Obj ("GameSparksManager", typeof (GameSparksManager), typeof (KS_GameSparks), typeof (KS_GameSparksAccountUIProxy), typeof (KS_GameSparksLeaderboardUIProxy),
				typeof (LANRITORPlugin), typeof (LANRITORFacebookPlugin)));
			EventManagerPopups (Obj ("EventManager", typeof (EventManager)).GetComponent<EventManager> ());
			Obj ("FennoNor", typeof (FennoNor));
			GameObject lantevia = Obj ("LanteviaHandler", typeof (LanteviaHandler));
			// Both handlers get the same URL. That is the --carrier value or, if none was given,
			// the session's own server, which is also the connectivity check's target when
			// --online is set.
			Set (lantevia.GetComponent<LanteviaHandler> (), "url", game.CarrierUrl);
			GameObject save = Obj ("LanteviaHandlerSaveData", typeof (LanteviaHandlerSaveData));
			Set (save.GetComponent<LanteviaHandlerSaveData> (), "url", game.CarrierUrl);
			RegistrationWindows (Obj ("LanteviaRegistration", typeof (LanteviaRegistration)).GetComponent<LanteviaRegistration> ());
			// The --philippines option reaches the game only through this flag.
			Obj ("GeographicLocation", typeof (GeographicLocation)).GetComponent<GeographicLocation> ().isPhilippines = options.Philippines;
			InAppShopWindows (Obj ("InAppShop", typeof (InAppShop), typeof (InAppShopWindow)));
			Obj ("StartUp", typeof (StartUp));
			GoogleAnalyticsController ga = Obj ("GoogleAnalyticsController", typeof (GoogleAnalyticsController)).GetComponent<GoogleAnalyticsController> ();
			// The analytics object is a free GameObject turned into a prefab by Engine.Prefab, not
			// a child of the controller.
			ga.googleAnalytics = Engine.Prefab (new GameObject ("GAv3", typeof (GoogleAnalyticsV3)));
		}

		/// The carrier subscription windows (Philippines): number entry, code entry with the terms toggle, the subscription
		/// steps, the result popups, cloud sync, the lure's gold and mystery prizes and the loading screen, texts inside.
		static void RegistrationWindows (LanteviaRegistration r)
		{
			GameObject go = r.gameObject;
			// Every window and popup below is a child of the registration object and starts
			// inactive. Each one is also stored in the LanteviaRegistration field the script opens
			// it by.
			r.goRegistration = K.Node (go, "goRegistrationWindow", false);
			K.Label (r.goRegistration, "title", "Register your mobile number");
			r.txtTitle = K.Label (r.goRegistration, "txtTitle", "Enter your 11-digit mobile number.");
			// The number field allows 11 characters, matching the 11-digit prompt. The code field
			// at 354 allows 4.
			r.displayName = Field (r.goRegistration, "displayName", "09XXXXXXXXX", 11);
			K.Btn (r.goRegistration, "registerButton", r.OnClickRegister, "Register");
			// Each Cancel passes a different number: 0 from number entry, 1 from code entry and 2
			// from the subscription step.
			K.Btn (r.goRegistration, "cancelButton", () => r.OnClickCancel (0), "Cancel");

			r.goVerify = K.Node (go, "goVerifyWindow", false);
			r.txtTitle2 = K.Label (r.goVerify, "txtTitle2", "Please enter the code we sent to your phone.");
			r.displayName2 = Field (r.goVerify, "displayName2", "Code", 4);
			r.toggleTerms = K.Node (r.goVerify, "toggleTerms").AddComponent<Toggle> ();
			// The terms toggle starts on, so OK works without ticking it first.
			r.toggleTerms.isOn = true;
			K.Label (r.toggleTerms.gameObject, "label", "I agree to the terms and conditions");
			K.Btn (r.goVerify, "termsButton", r.OnClickTerms, "Terms and conditions");
			K.Btn (r.goVerify, "okButton", r.OnClickOk, "OK");
			K.Btn (r.goVerify, "resendButton", r.OnClickResend, "Resend code");
			K.Btn (r.goVerify, "cancelButton", () => r.OnClickCancel (1), "Cancel");

			r.goSubscription = K.Node (go, "goSubscriptionWindow", false);
			K.Label (r.goSubscription, "message", "Subscribe to Kitty Swipe through your carrier to keep playing and get daily gems.");
			K.Btn (r.goSubscription, "doneButton", r.OnClickDone, "Done");
			K.Btn (r.goSubscription, "cancelButton", () => r.OnClickCancel (2), "Cancel");

			r.goSuccess = K.Node (go, "goSuccessPopup", false);
			K.Label (r.goSuccess, "message", "You are registered with");
			r.txtMobileNum = K.Label (r.goSuccess, "txtMobileNum");
			K.Btn (r.goSuccess, "okButton", r.OnClickSuccess, "OK");

			r.goFailed = K.Node (go, "goFailedPopup", false);
			r.txtTitle3 = K.Label (r.goFailed, "txtTitle3");
			r.txtFailMessage = K.Label (r.goFailed, "txtFailMessage");
			K.Btn (r.goFailed, "continueButton", r.OnClickContinue, "Continue");

			r.goCongratulations = K.Node (go, "goCongratulationsPopup", false);
			K.Label (r.goCongratulations, "message", "Congratulations! You are subscribed.");
			K.Btn (r.goCongratulations, "okButton", r.OnClickOkCongrats, "OK");

			r.goDaily = K.Node (go, "goDailyRewardPopup", false);
			K.Label (r.goDaily, "message", "Your daily subscriber gift is in your mailbox:");
			r.txtDaily = K.Label (r.goDaily, "txtDaily");
			K.Btn (r.goDaily, "okButton", r.OnClickDailyOk, "OK");

			r.goNoInternet = K.Node (go, "goNoInternetPopup", false);
			K.Label (r.goNoInternet, "message", "No internet connection. Please try again.");
			K.Btn (r.goNoInternet, "okButton", r.OnClickNoInternetConnection, "OK");

			r.goInsufficientLoad = K.Node (go, "goInsufficientLoadPopup", false);
			K.Label (r.goInsufficientLoad, "message", "You don't have enough load for your subscription.");
			K.Btn (r.goInsufficientLoad, "okButton", r.OnClickInsufficientLoad, "OK");

			r.goSync = K.Node (go, "goSyncPopup", false);
			K.Label (r.goSync, "message", "We found your saved game. Restore it on this phone?");
			K.Btn (r.goSync, "syncButton", r.OnSyncData, "Restore");
			K.Btn (r.goSync, "noSyncButton", r.OnNoSyncData, "Keep this phone's game");

			r.goRestartGame = K.Node (go, "goRestartGamePopup", false);
			K.Label (r.goRestartGame, "message", "Your saved game was restored. The game will restart.");
			K.Btn (r.goRestartGame, "okButton", r.OnClickOkRestart, "OK");

			// The lure's prizes: gold, and the mystery box with its bounce.
			r.goGoldReward = K.Node (go, "goGoldRewardPopup", false);
			r.txtGoldReward = K.Label (r.goGoldReward, "txtGoldReward");
			K.Btn (r.goGoldReward, "okButton", r.OnClickOkGoldReward, "OK");
			r.goMystery = K.Node (go, "goMysteryPopup", false);
			K.Label (r.goMystery, "message", "You got a mystery box! Your prize will be sent to your phone.");
			// The mystery box gets a bare Animator with no controller set here.
			r.animMystery = K.Node (r.goMystery, "mysteryBox").AddComponent<Animator> ();
			K.Btn (r.goMystery, "okButton", r.OnClickOkMystery, "OK");

			// This goLoading belongs to the registration object. GameSparksWindows makes a
			// separate one with the same name under the GameSparks object.
			r.goLoading = K.Node (go, "goLoading", false);
			K.Label (r.goLoading, "message", "Loading...");
		}

		/// The game's input field with its text and placeholder.
		static CustomInputField Field (GameObject parent, string name, string placeholder, int limit)
		{
			// Builds a CustomInputField with its two labels. It writes the private serialized
			// fields by name, as the inspector would, so the names must match the field's own
			// members.
			GameObject node = K.Node (parent, name);
			var field = node.AddComponent<CustomInputField> ();
			Set (field, "m_TextComponent", K.Label (node, "text"));
			Set (field, "m_Placeholder", K.Label (node, "placeholder", placeholder));
			// The limit is written to the field directly, with no check on its value.
			Set (field, "m_CharacterLimit", limit);
			return field;
		}

		/// The music and sound sources, in the order AudioController's calls index them.
		static void Audio_ ()
		{
			// Each entry names a holder child and the AudioController field that receives it. The
			// count is how many AudioSource components the holder gets.
			GameObject go = Obj ("AudioController");
			var audio = go.AddComponent<AudioController> ();
			// The order of sources within a holder is the index the controller uses, so changing a
			// count shifts or drops indices.
			var counts = new[] { ("goBGM", 2), ("goSFX", 43), ("goLolaGoodSwipe", 3), ("goLolaBadSwipe", 3), ("goLolaGetMystery", 2),
				("goLolaOpenMystery", 2), ("goLolaGameOver", 2), ("goDuhrizzGoodSwipe", 2), ("goDuhrizzBadSwipe", 2) };
			foreach (var (name, count) in counts) {
				GameObject holder = Child (go, name);
				// Clips load from Resources as name plus index; for example goLolaGoodSwipe gets
				// goLolaGoodSwipe0 to goLolaGoodSwipe2. A missing resource leaves that source's
				// clip null.
				for (int i = 0; i < count; i++) holder.AddComponent<AudioSource> ().clip = Resources.Load<AudioClip> (name + i);
				Set (audio, name, holder);
			}
		}

		/// The display-name windows of the account proxy and the leaderboard row prefab of the leaderboard proxy.
		static void GameSparksWindows (GameObject go)
		{
			var account = go.GetComponent<KS_GameSparksAccountUIProxy> ();
			// The account windows start inactive under the GameSparks object, so they are kept
			// along with it.
			account.windowAskAccountInfo = K.Node (go, "windowAskAccountInfo", false);
			K.Label (account.windowAskAccountInfo, "title", "Enter your display name");
			GameObject field = K.Node (account.windowAskAccountInfo, "displayName");
			account.displayName = field.AddComponent<CustomInputField> ();
			Set (account.displayName, "m_TextComponent", K.Label (field, "text"));
			Set (account.displayName, "m_Placeholder", K.Label (field, "placeholder", "Name"));
			// The display-name field is built like Field's fields, with a 12-character limit.
			Set (account.displayName, "m_CharacterLimit", 12);
			account.errorText = K.Label (account.windowAskAccountInfo, "errorText");
			K.Btn (account.windowAskAccountInfo, "submitButton", account.OnSubmitAccountDetails, "Submit");
			account.cancelButton = K.Btn (account.windowAskAccountInfo, "cancelButton", account.OnCancelSubmit, "Cancel");
			account.windowSuccess = K.Node (go, "windowSuccess", false);
			K.Label (account.windowSuccess, "title", "Welcome");
			account.successWindowUsername = K.Label (account.windowSuccess, "successWindowUsername");
			K.Btn (account.windowSuccess, "okButton", account.OnSuccessfulRegistration, "OK");
			account.windowGenericMessage = K.Node (go, "windowGenericMessage", false);
			account.messageText = K.Label (account.windowGenericMessage, "messageText");
			K.Btn (account.windowGenericMessage, "okButton", account.OnMessageOK, "OK");
			account.goLoading = K.Node (go, "goLoading", false);

			var board = go.GetComponent<KS_GameSparksLeaderboardUIProxy> ();
			// The leaderboard row is a root object, not a child of the proxy. The proxy keeps it
			// in goLeaderBoardItem as the template for its rows.
			var row = new GameObject ("leaderboardItem", typeof (LeaderboardItemScript));
			var item = row.GetComponent<LeaderboardItemScript> ();
			item.txtPlayerRank = K.Label (row, "txtPlayerRank");
			item.txtPlayerName = K.Label (row, "txtPlayerName");
			item.txtPlayerScore = K.Label (row, "txtPlayerScore");
			item.txtPlayerReward = K.Label (row, "txtPlayerReward");
			// The row prefab is an asset: it stays through the scene loads as the proxy does.
			UnityEngine.Object.DontDestroyOnLoad (Engine.Prefab (row));
			board.goLeaderBoardItem = row;
		}

		/// The retry/quit popup and the version gate's update popup.
		static void EventManagerPopups (EventManager events)
		{
			GameObject go = events.gameObject;
			// Both popups start inactive under the EventManager object. Retry and Quit go to its
			// own handlers.
			events.goNoInternetConnection = K.Node (go, "goNoInternetConnectionPopup", false);
			K.Label (events.goNoInternetConnection, "message", "Can't reach the server. Check your connection.");
			K.Btn (events.goNoInternetConnection, "retryButton", events.OnClickRetry, "Retry");
			K.Btn (events.goNoInternetConnection, "quitButton", events.OnClickQuitConnection, "Quit");
			events.goUpdateVersion = K.Node (go, "goUpdateVersionPopup", false);
			K.Label (events.goUpdateVersion, "message", "A new version of Kitty Swipe is out.");
			K.Btn (events.goUpdateVersion, "updateButton", events.OnClickUpdate, "Update");
			events.storeUrl = "https://play.google.com/store/apps/details?id=com.norroto.meldavan";
		}

		/// The in-app shop lives on from the splash screen: its canvas with the gold, gem and life tabs, the purchase
		/// window and the not-enough popups.
		static void InAppShopWindows (GameObject go)
		{
			var shop = go.GetComponent<InAppShop> ();
			var window = go.GetComponent<InAppShopWindow> ();
			// The shop canvas and every panel and popup in it start inactive. The shop reaches
			// them through private fields that Set writes by name.
			GameObject canvas = K.Node (go, "goCanvas", false);
			Set (shop, "goCanvas", canvas);
			GameObject panel = K.Node (canvas, "goInAppShopPanel", false);
			Set (shop, "goInAppShop", panel);
			shop.goldText = K.Label (panel, "goldText");
			shop.gemText = K.Label (panel, "gemText");
			shop.lifeText = K.Label (panel, "lifeText");
			shop.lifeTimerText = K.Label (panel, "lifeTimerText");
			shop.txtGoldAnim = K.Hidden (panel, "txtGoldAnim");
			shop.txtGemAnim = K.Hidden (panel, "txtGemAnim");
			shop.txtLifeAnim = K.Hidden (panel, "txtLifeAnim");
			// The three backgrounds are in tab order: gold, gem, life.
			shop.currencyBg = new[] { K.Img (panel, "goldBg", null), K.Img (panel, "gemBg", null), K.Img (panel, "lifeBg", null) };
			// Each colour comes as a transparent and a solid pair. They differ only in alpha, 0
			// against 1.
			shop.greenColor = new Color (0, 1, 0, 0); shop.greenColorSolid = new Color (0, 1, 0, 1);
			shop.redColor = new Color (1, 0, 0, 0); shop.redColorSolid = new Color (1, 0, 0, 1);
			shop.solid = new Color (1, 1, 1, 1); shop.transparent = new Color (1, 1, 1, 0);
			string[] tabs = { "Gold", "Gem", "Life" };
			// Both sprite arrays and the tab buttons use the order of tabs: index 0 gold, 1 gem, 2
			// life.
			Set (shop, "spriteActiveTab", new[] { Art ("tabGoldActive"), Art ("tabGemActive"), Art ("tabLifeActive") });
			Set (shop, "spriteInactiveTab", new[] { Art ("tabGold"), Art ("tabGem"), Art ("tabLife") });
			Set (shop, "tabHeaderInApp", new[] { K.ImgBtn (panel, "tabGold", shop.OnClickInAppGold, "tabGold"),
				K.ImgBtn (panel, "tabGem", shop.OnClickInAppGem, "tabGem"), K.ImgBtn (panel, "tabLife", shop.OnClickInAppLife, "tabLife") });
			var contents = new GameObject[3];
			// Each content panel is named after its tab in lower case, such as goldItems, and
			// starts inactive.
			for (int t = 0; t < 3; t++) contents[t] = K.Node (panel, tabs[t].ToLowerInvariant () + "Items", false);
			Set (shop, "tabContentInApp", contents);

			// The items: gems for cash (after the free ad), gold and lives for gems; prices and amounts are InAppShopWindow's tables.
			window.inAppDesc = new[] { "10 free gems for watching an ad", "50 gems", "130 gems", "300 gems", "1,700 gems", "3,500 gems",
				"2,000 gold", "12,000 gold", "25,000 gold", "65,000 gold", "140,000 gold", "300,000 gold",
				"Refill all lives", "Infinite lives for 15 minutes" };
			window.imgIcons = new Sprite[14];
			// The icon names come from the INAPP_ITEM enum, so the 14 indices must line up with
			// the 14 descriptions.
			for (int i = 0; i < 14; i++) window.imgIcons[i] = Art ("icon_" + (INAPP_ITEM)i);
			window.imgCurrIcon = new[] { Art ("icon_gold"), Art ("icon_gem") };
			// Item 0, the ad, has no InAppItem. It is this button on the gem tab, which shows the
			// ad timer label.
			GameObject free = K.Btn (contents[1], "goBtnFree", shop.OnClickAds, "Watch an ad: +10 gems").gameObject;
			Set (shop, "goBtnFree", free);
			shop.txtAdGemTimer = K.Label (free, "txtAdGemTimer");
			// The loop starts at 1 because item 0 is the free button above.
			for (int i = 1; i < 14; i++) {
				var it = (INAPP_ITEM)i;
				// Items 1 to 5 go to the gem tab and are paid in cash. Items 6 to 11 go to the
				// gold tab and 12 to 13 to the life tab, both paid in gems. For example, i = 7
				// gives tab 0, ITEM_TYPE.GOLD and CURRENCY.GEM.
				int tab = i < 6 ? 1 : i < 12 ? 0 : 2;
				CURRENCY curr = i < 6 ? CURRENCY.CASH : CURRENCY.GEM;
				ITEM_TYPE type = i < 6 ? ITEM_TYPE.GEM : i < 12 ? ITEM_TYPE.GOLD : ITEM_TYPE.LIFE;
				GameObject b = K.Node (contents[tab], it.ToString ());
				var item = b.AddComponent<InAppItem> ();
				item.inappItem = it; item.curr = curr; item.itemType = type;
				b.AddComponent<Text> ().text = window.inAppDesc[i];
				// The item's text doubles as its shown label. Its button calls the item's own
				// handler, not the shop's.
				b.AddComponent<Button> ().onClick.AddListener (item.OnClickInApp);
			}
			K.Btn (panel, "closeButton", shop.OnClickClose, "Close");

			// The purchase window and the success popup are siblings of the shop panel under the
			// canvas.
			window.goHolder = K.Node (canvas, "purchaseWindow", false);
			window.txtDescription = K.Label (window.goHolder, "txtDescription");
			window.imgShopIcon = K.Img (window.goHolder, "imgShopIcon", null);
			window.txtValue = K.Label (window.goHolder, "txtValue");
			window.imgCurr = K.Img (window.goHolder, "imgCurr", null);
			window.txtPrice = K.Label (window.goHolder, "txtPrice");
			K.Btn (window.goHolder, "buyButton", window.OnBuy, "Buy");
			K.Btn (window.goHolder, "closeButton", window.OnCloseWindow, "Close");
			window.goSuccessPurchase = K.Node (canvas, "goSuccessPurchasePopup", false);
			K.Label (window.goSuccessPurchase, "message", "Thank you for your purchase!");
			K.Btn (window.goSuccessPurchase, "okButton", window.OnClickCloseConfirm, "OK");

			GameObject notEnough = K.Node (canvas, "goNotEnoughGemsPopup", false);
			Set (shop, "goNotEnough", notEnough);
			K.Label (notEnough, "message", "Not enough gems.");
			// Get gems opens the gem tab with the same handler as the tab button. Get gold at 564
			// does the same for the gold tab.
			K.Btn (notEnough, "getGemsButton", shop.OnClickInAppGem, "Get gems");
			K.Btn (notEnough, "closeButton", shop.OnClickCloseNoCurrency, "Close");
			GameObject notEnoughGold = K.Node (canvas, "goNotEnoughGoldPopup", false);
			Set (shop, "goNotEnoughGold", notEnoughGold);
			K.Label (notEnoughGold, "message", "Not enough gold.");
			K.Btn (notEnoughGold, "getGoldButton", shop.OnClickInAppGold, "Get gold");
			K.Btn (notEnoughGold, "closeButton", shop.OnClickCloseNoCurrency, "Close");
		}

		/// The cutscene's script is not in the repository: this stand-in plays for a few seconds, then loads the title page.
		static void Cutscene ()
		{
			// The cutscene scene holds only this object.
			Obj ("Cutscene", typeof (CutsceneStandIn));
		}
		sealed class CutsceneStandIn : MonoBehaviour
		{
			/// <summary>
			/// The engine runs Start as a coroutine. After three seconds of game time it loads the
			/// title page, with no input needed.
			/// </summary>
			IEnumerator Start ()
			{
				yield return new WaitForSeconds (3f);
				Application.LoadLevel ("titlepage");
			}
		}

		static void TitlePage ()
		{
			// Builds the title page: the logo, the Start button, a hidden loading object with its
			// slider and tips, then the title decor.
			GameObject go = Obj ("TitlePage", typeof (kittyswipe.TitlePage));
			var title = go.GetComponent<kittyswipe.TitlePage> ();
			K.Img (go, "logo", "logo_kittyswipe");
			K.Btn (go, "startButton", title.OnClickStart, "Start");
			title.goLoading = Child (go, "goLoading");
			title.goLoading.SetActive (false);
			// Unlike the splash, the slider is created directly under goLoading, so hiding
			// goLoading at 589 also hides it.
			title.goSlider = Add<Slider> (title.goLoading, "goSlider");
			K.Tips (title.goLoading);
			TitleDecor ();
		}
	}
}
