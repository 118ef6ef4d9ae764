// Builder of the lobby (landing_screen2): the main panel with the player's status, the settings, recruitment and
// leaderboard panels the cameras pan to, the mailbox, the prize and rate-us popups, the lobby cats, the old cat shop
// and the quit and no-energy windows. The in-app shop's windows live on from the splash screen (Boot.cs).
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using kittyswipe;
using K = KittySwipeHost.LobbyKit;

namespace KittySwipeHost
{
	public static partial class Scenes
	{
		/// <summary>
		/// Order matters below: the cameras and the main panel's nodes are made first because the
		/// Lobby* builders read landing.catCam, landing.menuCam, the holders and the mail button
		/// from the LandingScreen.
		/// </summary>
		static void Lobby ()
		{
			var lobby = new GameObject ("LandingScreen");
			var landing = lobby.AddComponent<LandingScreen> ();
			landing.menuCam = K.Node (lobby, "menuCam");
			// Unity's Camera.main looks for an enabled camera tagged "MainCamera", so this menu
			// camera is the one such lookups return.
			landing.menuCam.AddComponent<Camera> ().tag = "MainCamera";
			landing.catCam = new GameObject[5];
			// Five cat cameras, created inactive with their Camera already on; LobbyCats parents
			// cat i under catCam[i], so this count must be at least the number of cat types there
			// (five).
			for (int i = 0; i < 5; i++) landing.catCam[i] = K.Node (lobby, "catCam" + i, true, typeof (Camera));

			// the main panel
			GameObject main = landing.goHolderMain = K.Node (lobby, "goHolderMain");
			landing.goldText = K.Label (main, "goldText");
			landing.gemText = K.Label (main, "gemText");
			landing.lifeText = K.Label (main, "lifeText");
			landing.lifeTimerText = K.Label (main, "lifeTimerText");
			landing.highScoreText = K.Label (main, "highScoreText");
			K.Btn (main, "addGoldButton", landing.OnClickAddGold, "+");
			K.Btn (main, "addGemButton", landing.OnClickAddGem, "+");
			K.Btn (main, "addLifeButton", landing.OnClickAddLife, "+");
			landing.startButton = K.Btn (main, "startButton", landing.OnClickStart, "Play");
			Button timed = K.Btn (main, "timedButton", landing.OnClickTimedMode, "Timed");
			Button settings = K.Btn (main, "settingsButton", landing.OnClickSettings, "Settings");
			Button recruit = K.Btn (main, "recruitButton", landing.OnClickShop, "Recruit");
			Button leader = K.Btn (main, "leaderboardButton", landing.OnClickLeaderboard, "Leaderboard");
			Button album = K.Btn (main, "albumButton", landing.OnClickCats, "Cats");
			K.Btn (main, "tutorialButton", landing.OnClickTutorial, "Tutorial");
			// A null label means Btn adds no Text, which leaves room for the Image LobbyMailBox
			// later puts on this object (Unity allows only one Graphic per GameObject).
			Button mail = K.Btn (main, "mailButton", landing.OnClickOpenMail, null);
			landing.landingButtons = new[] { landing.startButton, timed, settings, recruit, leader, album, mail };
			// The timed button is left out here, so animButtons has six entries and lines up with
			// landingButtons only at index 0; from index 1 on, animButtons[i] is landingButtons[i
			// + 1].
			Button[] animated = { landing.startButton, settings, recruit, leader, album, mail };
			landing.animButtons = new Animator[animated.Length];
			for (int i = 0; i < animated.Length; i++) landing.animButtons[i] = animated[i].gameObject.AddComponent<Animator> ();
			landing.goMailboxNum = K.Node (main, "goMailboxNum");

			// The settings, shop and leaderboard holders and the two windows start inactive; only
			// the main panel is shown at first.
			landing.goHolderSettings = K.Node (lobby, "goHolderSettings", false);
			landing.goHolderShop = K.Node (lobby, "goHolderShop", false);
			landing.gemTextShop = K.Label (landing.goHolderShop, "gemTextShop");
			landing.goHolderLeader = K.Node (lobby, "goHolderLeader", false);
			landing.goNoMoreEnergy = K.Node (lobby, "goNoMoreEnergyPopup", false);
			K.Label (landing.goNoMoreEnergy, "message", "Out of lives! Refill them in the shop?");
			K.Btn (landing.goNoMoreEnergy, "okButton", landing.OnClickOkNoEnergy, "Get lives");
			K.Btn (landing.goNoMoreEnergy, "closeButton", landing.OnClickCloseNoEnergyWindow, "Close");
			landing.goQuitWindow = K.Node (lobby, "goQuitWindow", false);
			K.Label (landing.goQuitWindow, "message", "Quit Kitty Swipe?");
			K.Btn (landing.goQuitWindow, "quitButton", landing.OnClickQuit, "Quit");
			K.Btn (landing.goQuitWindow, "cancelButton", landing.OnClickCloseQuit, "Cancel");

			LobbySettings (lobby, landing);
			LobbyCats (lobby, landing);
			// The Recruitment is kept because the lure button wired at the end of this method
			// calls its OnClickLure.
			Recruitment recruitment = LobbyRecruitment (lobby, landing);
			// The old shop goes under goHolderShop, the same holder LobbyRecruitment fills, so
			// both show and hide with that panel.
			LobbyOldShop (landing.goHolderShop, landing.menuCam);
			LobbyLeaderboard (lobby, landing);
			LobbyMailBox (lobby, mail.gameObject, landing.goMailboxNum);
			LobbyPopups (lobby);

			LobbyDecor (lobby);
			WalkthroughObjects (lobby);

			// The decor's loading page and lure button are the lobby's: the lure button shows in the recruitment room.
			landing.goLoading = K.Find (lobby, "goLoading") ?? K.Node (lobby, "goLoading", false);
			// The tip line is added only when the found loading page has none, so a goLoading from
			// the decor does not get a second LoadingPageTips.
			if (landing.goLoading.GetComponent<LoadingPageTips> () == null) K.Tips (landing.goLoading);
			// K.Find checks only direct children of the lobby; if none is found, a new lure button
			// is made in the shop holder with no listener (Btn skips a null action). Either way
			// the node must carry a Button for the next line.
			GameObject lure = K.Find (lobby, "goLureButton") ?? K.Btn (landing.goHolderShop, "goLureButton", null, "Lure").gameObject;
			lure.GetComponent<Button> ().onClick.AddListener (recruitment.OnClickLure);
			// Hidden here whichever way it was obtained; the recruitment room shows it.
			lure.SetActive (false);
			Set (recruitment, "goLureButton", lure);
		}

		static void LobbySettings (GameObject lobby, LandingScreen landing)
		{
			// The Settings component lives on its own node under the lobby, while its controls
			// live in the inactive goHolderSettings panel.
			var settings = K.Node (lobby, "Settings").AddComponent<Settings> ();
			settings.menuCam = landing.menuCam;
			GameObject panel = landing.goHolderSettings;
			K.Label (panel, "title", "Settings");
			K.Label (panel, "musicLabel", "Music");
			settings.bgmSlider = K.Node (panel, "bgmSlider").AddComponent<Slider> ();
			// Each slider's value changes go straight to the matching volume handler.
			settings.bgmSlider.onValueChanged.AddListener (settings.OnBGMVolume);
			K.Label (panel, "soundLabel", "Sound");
			settings.sfxSlider = K.Node (panel, "sfxSlider").AddComponent<Slider> ();
			settings.sfxSlider.onValueChanged.AddListener (settings.OnSFXVolume);
			K.Btn (panel, "shareButton", settings.OnClickShare, "Share");
			K.Btn (panel, "termsButton", settings.OnClickTerms, "Terms of service");
			K.Btn (panel, "privacyButton", settings.OnClickPrivacy, "Privacy policy");
			K.Btn (panel, "backButton", settings.OnClickBack, "Back");
		}

		/// The cats sleeping at the lobby's five locations, each seen by its location's camera; tapping one plays its
		/// tap clip, whose events turn its tap button back on and send it back to idle.
		static void LobbyCats (GameObject lobby, LandingScreen landing)
		{
			var cats = K.Node (lobby, "LobbyCatAnimations").AddComponent<LobbyCatAnimations> ();
			CAT[] types = { CAT.GENERIC, CAT.BOMB, CAT.ICE, CAT.TIME, CAT.GRUMPY };
			cats.catTypes = types;
			cats.goCats = new GameObject[types.Length];
			cats.btnTaps = new Button[types.Length];
			// Cat i goes under catCam[i], so the order of types fixes which location's camera sees
			// which cat, e.g. CAT.ICE at index 2 sits under catCam2.
			for (int i = 0; i < types.Length; i++) {
				GameObject cat = cats.goCats[i] = K.Node (landing.catCam[i], "cat" + types[i]);
				// A copy of i is needed because the lambda would otherwise capture the single loop
				// variable and every button would report index 5 after the loop ends.
				int index = i;
				cats.btnTaps[i] = cat.AddComponent<Button> ();
				cats.btnTaps[i].onClick.AddListener (() => cats.OnClickCat (index));
				// CatAnimationEvents sits on the same object as the Animator because Unity sends
				// animation events only to components on the Animator's own GameObject.
				GameObject body = K.Node (cat, "sprite", true, typeof (SpriteRenderer), typeof (CatAnimationEvents));
				// The sprite name comes from the enum name lowercased with invariant culture, e.g.
				// CAT.BOMB gives "lobby_bomb".
				body.GetComponent<SpriteRenderer> ().sprite = Art ("lobby_" + types[i].ToString ().ToLowerInvariant ());
				Animator anim = body.AddComponent<Animator> ();
				anim.AddClip ("idle", 2f, "idle");
				// Both events fire at 1f, the end of the one-second tap clip; ActivateTapButton
				// carries the cat's enum value as its int parameter so the handler knows which cat
				// finished.
				anim.AddClip ("tap", 1f, "idle", K.Event (1f, "ActivateTapButton", (int)types[i]), K.Event (1f, "BackToIdle"));
				anim.Play ("idle");
			}
		}

		/// The recruitment room: the lure button and its confirmation, the door whose clips' events drive the lure
		/// (RecruitAnimationEvents), Lola at her five spots (her shout shakes the door), the lured cat's card.
		static Recruitment LobbyRecruitment (GameObject lobby, LandingScreen landing)
		{
			GameObject go = K.Node (lobby, "Recruitment");
			var r = go.AddComponent<Recruitment> ();
			GameObject ui = landing.goHolderShop;
			// The cost 25 is also written into the confirmation's text below; the two must be
			// changed together.
			Set (r, "intLureCost", 25);
			r.menuCam = landing.menuCam;
			GameObject confirm = K.Node (ui, "goLureConfirmationPopup", false);
			K.Label (confirm, "message", "Lure a cat for 25 gems?");
			K.Btn (confirm, "okButton", r.OnClickOk, "OK");
			K.Btn (confirm, "closeButton", r.OnClickClose, "Cancel");
			Set (r, "goLureConfirmation", confirm);
			r.goBackButton = K.Btn (ui, "backButton", r.OnClickBack, "Back").gameObject;
			r.goTapToOpen = K.Node (ui, "goTapToOpen", false);
			K.Label (r.goTapToOpen, "message", "Tap the door to open it!");

			// the door: closed, or its animated copy while a lure runs
			GameObject room = K.Node (lobby, "RecruitmentRoom");
			Set (r, "goDoor", K.Pic (room, "goDoor", "door_closed"));
			GameObject doorAnim = K.Node (room, "goDoorAnim", false);
			Set (r, "goDoorAnim", doorAnim);
			GameObject door = K.Pic (doorAnim, "door", "door_anim");
			// RecruitAnimationEvents is on the door that carries the Animator, so the door clips'
			// events reach it.
			door.AddComponent<RecruitAnimationEvents> ();
			// the door is the tap button that opens it
			r.btnTap = door.AddComponent<Button> ();
			r.btnTap.onClick.AddListener (r.OnClickTap);
			// The door starts untappable; the shake clip's EnableTapButton event at its 1f end is
			// what turns it on.
			r.btnTap.enabled = false;
			Animator doorAnimator = door.AddComponent<Animator> ();
			doorAnimator.AddClip ("New State", 1f, null);
			doorAnimator.AddClip ("shake", 1f, null, K.Event (0f, "LureSoundEffects", "doorknock"), K.Event (1f, "EnableTapButton"));
			// Within the two-second open clip the sound plays at 0, the white flash at 0.5 and the
			// star reward at 0.6.
			doorAnimator.AddClip ("open", 2f, null, K.Event (0f, "LureSoundEffects", "dooropen"), K.Event (0.5f, "WhiteFlash"), K.Event (0.6f, "StarParticleReward"));
			// ResetLure fires at 1f, after the volume fade-in at 0.5, so the reset comes last in
			// the close clip.
			doorAnimator.AddClip ("close", 1f, null, K.Event (0f, "LureSoundEffects", "doorclose"), K.Event (0.5f, "FadeInVolume"), K.Event (1f, "ResetLure"));
			Set (r, "goWhiteFlash", K.Pic (room, "goWhiteFlash", "white_flash"));
			r.starParticleReward = K.Pic (room, "starParticleReward", "stars");
			((GameObject)Get (r, "goWhiteFlash")).SetActive (false);
			r.starParticleReward.SetActive (false);

			// Lola and her five spots; her CatAnimationEvents wakes after the lobby cats', so she is its _instance
			r.transLocations = new Transform[5];
			for (int i = 0; i < 5; i++) {
				r.transLocations[i] = K.Node (room, "lolaSpot" + i).transform;
				// Spots step 2.5 along x and alternate between y 0 and 1.5, e.g. spot 3 is at
				// (7.5, 1.5, 0) and spot 4 at (10, 0, 0).
				r.transLocations[i].localPosition = new Vector3 (i * 2.5f, i % 2 == 0 ? 0f : 1.5f, 0f);
			}
			r.goLolaNidora = K.Node (room, "goLolaNidora");
			GameObject lola = K.Pic (r.goLolaNidora, "sprite", "lola_nidora");
			lola.AddComponent<CatAnimationEvents> ();
			Animator lolaAnim = lola.AddComponent<Animator> ();
			foreach (string idle in new[] { "idle", "pabebe", "bulaga", "raise" }) lolaAnim.AddClip (idle, 2f, "idle");
			// PrepareLolaShout runs at the start of the 1.5-second megaphone clip, and
			// OnLolaNidoraShout runs at 1f, partway through it.
			lolaAnim.AddClip ("megaphone", 1.5f, "megaphone", K.Event (0f, "PrepareLolaShout"), K.Event (1f, "OnLolaNidoraShout"));
			foreach (string walk in new[] { "walkdown", "walkup", "walksideright", "walksideleft" }) lolaAnim.AddClip (walk, 2f, null);

			// the lured cat and its card
			Set (r, "goCat", K.Node (ui, "goCat", false));
			Set (r, "imgCat", K.Img ((GameObject)Get (r, "goCat"), "imgCat", null));
			GameObject card = K.Node (ui, "goCatUIPanel", false);
			Set (r, "goCatUI", card);
			Set (r, "txtCatname", K.Label (card, "txtCatname"));
			Set (r, "txtDescription", K.Label (card, "txtDescription"));
			var stars = new Image[5];
			for (int i = 0; i < 5; i++) stars[i] = K.Img (card, "star" + i, null);
			// Five star images on the card, with the full and empty star sprites stored beside
			// them.
			Set (r, "imgStars", stars);
			Set (r, "starFull", Art ("star_full"));
			Set (r, "starEmpty", Art ("star_empty"));
			GameObject isNew = K.Node (card, "goNew", false);
			K.Label (isNew, "label", "New cat!");
			Set (r, "goNew", isNew);
			// goOld holds the level text and slider; goNew and goOld start hidden.
			GameObject old = K.Node (card, "goOld", false);
			Set (r, "goOld", old);
			Set (r, "txtLevel", K.Label (old, "txtLevel"));
			Set (r, "sliderLevel", K.Node (old, "sliderLevel").AddComponent<Slider> ());
			GameObject levelUp = K.Node (card, "goLevelUp", false);
			levelUp.AddComponent<Image> ().sprite = Art ("level_up");
			Set (r, "goLevelUp", levelUp);
			K.Btn (card, "okButton", r.OnClickOkCat, "OK");
			return r;
		}

		/// The old cat shop: a kitties tab of pages made from the page prefab (six cats a page) and a locations tab.
		static void LobbyOldShop (GameObject parent, GameObject menuCam)
		{
			GameObject go = K.Node (parent, "Shop");
			var shop = go.AddComponent<Shop> ();
			var window = go.AddComponent<ShopWindow> ();
			shop.menuCam = menuCam;
			shop.colActiveBtn = Color.white;
			// Inactive tabs and buttons use an opaque mid grey, active ones white.
			shop.colInactiveBtn = new Color (0.5f, 0.5f, 0.5f, 1f);
			// The page offsets stored here are -600 and 600 on either side of the active position
			// 0.
			Set (shop, "fltLeftPosPage", -600f);
			Set (shop, "fltRightPosPage", 600f);
			Set (shop, "fltActivePosPage", 0f);
			Set (shop, "gemText", K.Label (go, "gemText"));
			Set (shop, "spriteActivePageTab", Art ("tab_active"));
			Set (shop, "spriteInactivePageTab", Art ("tab_inactive"));
			Set (shop, "imgTabCat", K.ImgBtn (go, "kittiesTab", shop.OnClickKittes, "tab_inactive").GetComponent<Image> ());
			Set (shop, "imgTabLoc", K.ImgBtn (go, "locationsTab", shop.OnClickLocations, "tab_inactive").GetComponent<Image> ());
			// The array holds next at index 0 and prev at index 1.
			Set (shop, "btnNextPrev", new[] { K.ImgBtn (go, "nextButton", shop.OnClickNextPage, "arrow_next").GetComponent<Button> (),
				K.ImgBtn (go, "prevButton", shop.OnClickPrevPage, "arrow_prev").GetComponent<Button> () });
			GameObject cats = K.Node (go, "containerCat");
			GameObject locs = K.Node (go, "containerLoc");
			Set (shop, "containerCat", cats);
			Set (shop, "containerLoc", locs);

			// the page prefab: six cat slots
			var page = new GameObject ("shopPage", typeof (ShopPage));
			var items = new GameObject[6];
			var slots = new ItemPremiumCat[6];
			for (int j = 0; j < 6; j++) {
				items[j] = K.Node (page, "item" + j);
				items[j].AddComponent<Button> ();
				slots[j] = items[j].AddComponent<ItemPremiumCat> ();
				slots[j].imgHolder = K.Img (items[j], "imgHolder", null);
				slots[j].goPrice = K.Node (items[j], "goPrice");
				slots[j].imgCurr = K.Img (slots[j].goPrice, "imgCurr", "icon_gem");
				slots[j].txtPrice = K.Label (items[j], "txtPrice");
				// Every slot is priced in gems; its price text starts empty.
				slots[j].curr = CURRENCY.GEM;
				slots[j].goCheck = K.Node (items[j], "goCheck", false);
				K.Label (slots[j].goCheck, "label", "Owned");
			}
			page.GetComponent<ShopPage> ().shopItems = items;
			page.GetComponent<ShopPage> ().itemPremiumCat = slots;
			Set (shop, "shopPagesContainer", Engine.Prefab (page));

			// the locations page
			GameObject locPage = K.Node (locs, "locationPage0");
			// places and prices are parallel arrays read by the same j, e.g. j = 1 gives node
			// "locationMarket", price 1000 gold and sprite "location_market".
			string[] places = { "Rooftop", "Market", "Beach" };
			int[] prices = { 500, 1000, 2000 };
			for (int j = 0; j < places.Length; j++) {
				var loc = K.Node (locPage, "location" + places[j]).AddComponent<ItemLocation> ();
				loc.index = j;
				loc.price = prices[j];
				loc.curr = CURRENCY.GOLD;
				loc.imgHolder = K.Img (loc.gameObject, "imgHolder", "location_" + places[j].ToLowerInvariant ());
				loc.txtPrice = K.Label (loc.gameObject, "txtPrice");
			}
			// Only one locations page exists, so the array has a single entry.
			Set (shop, "shopPagesLoc", new[] { locPage });

			// the cat's window
			GameObject win = K.Node (go, "goShopWindow", false);
			Set (window, "goWindow", win);
			Set (window, "imgCat", K.Img (win, "imgCat", null));
			Set (window, "txtCatName", K.Label (win, "txtCatName"));
			Set (window, "txtDesc", K.Label (win, "txtDesc"));
			Set (window, "txtRate", K.Label (win, "txtRate"));
			Set (window, "txtPrice", K.Label (win, "txtPrice"));
			// The buy button's object, not its Button, is stored, and it calls BuyItem on the
			// ShopWindow sharing this Shop's GameObject.
			Set (window, "goBtnBuy", K.Btn (win, "buyButton", window.BuyItem, "Buy").gameObject);
			K.Btn (win, "closeButton", window.CloseShopWindow, "Close");
		}

		/// The leaderboard panel: the prize cycle's timer, the board window (rows grid and the player's own row) and back.
		static void LobbyLeaderboard (GameObject lobby, LandingScreen landing)
		{
			var board = K.Node (lobby, "Leaderboard").AddComponent<Leaderboard> ();
			board.menuCam = landing.menuCam;
			GameObject panel = landing.goHolderLeader;
			K.Label (panel, "title", "Leaderboard");
			board.txtTimer = K.Label (panel, "txtTimer");
			GameObject window = board.goLeaderboardWindow = K.Node (panel, "leaderboardWindow");
			var script = window.AddComponent<LeaderboardWindowScript> ();
			script.goBG = K.Img (window, "goBG", "leaderboard_bg").gameObject;
			GameObject view = K.Node (window, "scrollView");
			// ScrollRect passes its normalized Vector2 position to OnValueChange on each scroll.
			view.AddComponent<ScrollRect> ().onValueChanged.AddListener (script.OnValueChange);
			// The grid is given a RectTransform as it is created, so its Transform is a
			// RectTransform from the start.
			script.goGrid = K.Node (view, "goGrid", true, typeof (RectTransform));
			GameObject self = script.goSelfItem = K.Node (window, "goSelfItem");
			var item = self.AddComponent<LeaderboardItemScript> ();
			item.txtPlayerRank = K.Label (self, "txtPlayerRank");
			item.txtPlayerName = K.Label (self, "txtPlayerName");
			item.txtPlayerScore = K.Label (self, "txtPlayerScore");
			item.txtPlayerReward = K.Label (self, "txtPlayerReward");
			// The back button is placed on the panel, not in the window, though the window script
			// keeps it as goCloseBtn.
			script.goCloseBtn = K.Btn (panel, "backButton", board.OnClickBack, "Back");
		}

		/// The mailbox button's badge and panel with its rows (from the row prefab), and the full-lives message.
		static void LobbyMailBox (GameObject lobby, GameObject mailButton, GameObject badge)
		{
			var box = K.Node (lobby, "MailBox").AddComponent<MailBox> ();
			// This Image goes on the mail button, which has no Text because it was made with a
			// null label.
			box.imgMailBox = mailButton.AddComponent<Image> ();
			box.txtMail = K.Label (badge, "txtMail");
			Set (box, "sprGem", Art ("icon_gem"));
			Set (box, "sprGold", Art ("icon_gold"));
			Set (box, "sprLife", Art ("icon_life"));
			box.sprNoMail = Art ("mailbox_empty");
			Set (box, "sprHasMail", Art ("mailbox_full"));
			// The mailbox starts on the empty sprite; the full sprite is kept for when mail
			// arrives.
			box.imgMailBox.sprite = box.sprNoMail;

			GameObject panel = K.Node (box.gameObject, "goMailboxPanel", false);
			Set (box, "goCanvas", panel);
			K.Label (panel, "title", "Mailbox");
			GameObject view = K.Node (panel, "scrollView");
			Set (box, "scrollRect", view.AddComponent<ScrollRect> ());
			Set (box, "tfScrollParent", K.Node (view, "content").transform);
			Set (box, "scrollBar", K.Node (view, "scrollBar").AddComponent<Scrollbar> ());
			K.Btn (panel, "selectAllButton", box.OnCheckAll, "Select all");
			K.Btn (panel, "claimButton", box.OnConsume, "Claim");
			K.Btn (panel, "closeButton", box.OnClickCloseMail, "Close");
			GameObject full = K.Node (panel, "gofullHpPopup", false);
			K.Label (full, "message", "Your lives are already full.");
			K.Btn (full, "okButton", box.OnClickCloseFullHp, "OK");
			Set (box, "gofullHp", full);

			// The row prefab is another loose root object: a Button, MailItem and background
			// Image, with its check mark hidden until the row is selected.
			var row = new GameObject ("mailItem");
			row.AddComponent<Button> ();
			var mail = row.AddComponent<MailItem> ();
			mail.imgIcon = K.Img (row, "imgIcon", null);
			mail.txtItemRecieved = K.Label (row, "txtItemRecieved");
			mail.imgCheck = K.Img (row, "imgCheck", "check");
			mail.imgCheck.gameObject.SetActive (false);
			Set (mail, "bg", row.AddComponent<Image> ());
			Set (mail, "sprCheck", Art ("check"));
			Set (mail, "sprNormal", Art ("mail_row"));
			Set (box, "goMailItem", Engine.Prefab (row));
		}

		/// The leaderboard prize popup and the rate-us prompts.
		static void LobbyPopups (GameObject lobby)
		{
			var prize = K.Node (lobby, "LeaderboardPrize").AddComponent<LeaderboardPopUpReward> ();
			prize.goPopUp = K.Node (prize.gameObject, "goPopUpReward", false);
			prize.txtRank = K.Label (prize.goPopUp, "txtRank");
			prize.txtReward = K.Label (prize.goPopUp, "txtReward");
			K.Btn (prize.goPopUp, "closeButton", prize.OnClickClose, "OK");

			var rate = K.Node (lobby, "RateUs").AddComponent<RateUs> ();
			GameObject ringo = K.Node (rate.gameObject, "goRingoRatePopup", false);
			K.Label (ringo, "message", "Enjoying Kitty Swipe?");
			K.Btn (ringo, "acceptButton", rate.OnClickAccept, "Yes!");
			K.Btn (ringo, "mehButton", rate.OnClickMeh, "Meh");
			// The three popups each have an unlabeled "outside" button sharing OnClickOutside.
			K.Btn (ringo, "outside", rate.OnClickOutside, null);
			GameObject rateUs = K.Node (rate.gameObject, "goRateUsPopup", false);
			K.Label (rateUs, "message", "Rate us on Google Play?");
			K.Btn (rateUs, "rateButton", rate.OnClickRateUs, "Rate");
			K.Btn (rateUs, "outside", rate.OnClickOutside, null);
			GameObject thanks = K.Node (rate.gameObject, "goMessagePopup", false);
			K.Label (thanks, "message", "Thank you for rating us!");
			K.Btn (thanks, "outside", rate.OnClickOutside, null);
			Set (rate, "goRingoRate", ringo);
			Set (rate, "goRateUs", rateUs);
			Set (rate, "goMessage", thanks);
		}
	}

	/// The lobby's and boot scenes' building blocks: named children with a text, an image, a button.
	static class LobbyKit
	{
		/// <summary>
		/// Components in the list are added while the new object is still an active root, so their
		/// Awake runs right away, before it is parented or made inactive. SetParent with false
		/// keeps the local transform values rather than the world ones.
		/// </summary>
		public static GameObject Node (GameObject parent, string name, bool active = true, params Type[] components)
		{
			var go = new GameObject (name);
			foreach (Type t in components) go.AddComponent (t);
			go.transform.SetParent (parent.transform, false);
			if (!active) go.SetActive (false);
			return go;
		}
		public static GameObject Find (GameObject parent, string name)
		{
			// Transform.Find with a plain name searches only direct children, so deeper nodes are
			// not found and null is returned.
			Transform t = parent.transform.Find (name);
			return t != null ? t.gameObject : null;
		}
		/// <summary>
		/// The text defaults to empty when none is given.
		/// </summary>
		public static Text Label (GameObject parent, string name, string text = "")
		{
			Text t = Node (parent, name).AddComponent<Text> ();
			t.text = text;
			return t;
		}
		/// A text shown only now and then (starts inactive).
		public static Text Hidden (GameObject parent, string name)
		{
			Text t = Label (parent, name);
			t.gameObject.SetActive (false);
			return t;
		}
		/// A button with its label on it.
		public static Button Btn (GameObject parent, string name, UnityAction onClick, string label)
		{
			GameObject go = Node (parent, name);
			// A null label adds no Text, so the object can take another Graphic such as an Image
			// later; a null action adds no listener.
			if (label != null) go.AddComponent<Text> ().text = label;
			Button b = go.AddComponent<Button> ();
			if (onClick != null) b.onClick.AddListener (onClick);
			return b;
		}
		public static GameObject ImgBtn (GameObject parent, string name, UnityAction onClick, string sprite)
		{
			GameObject go = Node (parent, name);
			// A null sprite name leaves the Image without a sprite; the listener is added whatever
			// onClick is.
			go.AddComponent<Image> ().sprite = sprite != null ? Resources.Load<Sprite> (sprite) : null;
			go.AddComponent<Button> ().onClick.AddListener (onClick);
			return go;
		}
		public static Image Img (GameObject parent, string name, string sprite)
		{
			Image i = Node (parent, name).AddComponent<Image> ();
			// Without a sprite name the Image keeps its default empty sprite.
			if (sprite != null) i.sprite = Resources.Load<Sprite> (sprite);
			return i;
		}
		public static GameObject Pic (GameObject parent, string name, string sprite)
		{
			GameObject go = Node (parent, name);
			// Unlike Img, the sprite name is loaded as given, with no null check.
			go.AddComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> (sprite);
			return go;
		}
		/// A loading screen's tip line.
		public static void Tips (GameObject loading) { loading.AddComponent<LoadingPageTips> ().tipsTxt = Label (loading, "tipsTxt"); }
		public static AnimationEvent Event (float time, string function, object arg = null)
		{
			var e = new AnimationEvent { time = time, functionName = function };
			// Only int and string arguments are stored; anything else, or null, leaves both
			// parameters at their defaults, e.g. Event(1f, "BackToIdle") carries none.
			if (arg is int i) e.intParameter = i;
			if (arg is string s) e.stringParameter = s;
			return e;
		}
	}
}
