// Builder of game_timed, the timed round: the sticker card (StampWindow), the cat picker (ScrollViewWindow1 with its
// BoosterItem1 cards), the round (GameManager4, SwipeControlsTimed, SuitAsset1, four item slots with Suit1, the Card1
// prefab with its cat prefabs, the countdown and the box whose "boxdrop" clip ends by calling StartGame1) and the results
// (GameOver1 with its sticker popup). Designer values and layout only: the game's code does the rest.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using kittyswipe;

namespace KittySwipeHost
{
	public static partial class Scenes
	{
		/// <summary>
		/// The timed scene is built by TimedScene, as the normal one is by NormalRound.
		/// </summary>
		static void GameTimed () { TimedScene.Build (); }

		/// The timed scene's parts; a nested class keeps its helpers apart from the other builders'.
		static class TimedScene
		{
			// ---- designer values ----
			const int StartingTime = 60;                 // seconds of a round
			const int ObjectivePoints = 5000;            // the sticker card's objective
			const int DropRateLuring = 100;              // the sticker cat's lure weight once unlocked
			const string StickerCat = "Morrissey";       // the monk cat (the mailbox prize is "MONK,1")
			// Multiplier tiers and the correct swipes that reach them; 17 tiers (the code reads up to [16]), x8 at
			// tier 6 (the timer tip: "limited time ... starting at x8 multiplier").
			static readonly int[] comboMultiplier = { 1, 2, 3, 4, 5, 6, 8, 10, 12, 14, 16, 18, 20, 22, 24, 26, 28 };
			/// <summary>
			/// This runs parallel to comboMultiplier, both with 17 entries, at five correct swipes
			/// per tier. Worked example: 30 swipes reach tier 6 (x8) and 80 reach tier 16 (x28).
			/// The normal round uses four swipes per tier.
			/// </summary>
			static readonly int[] comboSwipes = { 0, 5, 10, 15, 20, 25, 30, 35, 40, 45, 50, 55, 60, 65, 70, 75, 80 };
			static readonly string[] colors = { "red", "black", "yellow", "green" };

			public static void Build ()
			{
				// This camera is untagged and named "MainCamera". Swipe input receives it directly
				// rather than looking it up.
				GameObject camera = Obj ("MainCamera", typeof (Camera));
				var swipe = Obj ("SwipeControls", typeof (SwipeControlsTimed)).GetComponent<SwipeControlsTimed> ();
				swipe.cam = camera.GetComponent<Camera> ();
				// Both axes need a 50-unit move before a gesture counts.
				swipe.minSwipeDistX = swipe.minSwipeDistY = 50f;

				// The order matters. The suit asset must exist before Round, because every Suit1
				// and the manager get it. The no-life popup must exist before Picker, which takes
				// it as goNoEnergy.
				SuitAsset1 asset = SuitAssets ();
				GameObject manager = Obj ("GameManager4", typeof (GameManager4));
				var gm = manager.GetComponent<GameManager4> ();
				Round (gm, asset);
				GameObject noLife = NoLifePopup (gm);
				GameOver (gm);
				StickerCard ();
				Picker (gm, noLife);
			}

			// ---- the round ----
			static SuitAsset1 SuitAssets ()
			{
				var asset = Obj ("SuitAsset1", typeof (SuitAsset1)).GetComponent<SuitAsset1> ();
				string[] stages = { "", "_s2", "_s3" };
				for (int s = 0; s < 3; s++)
					foreach (string c in colors) {
						// Worked example: s = 1 and c = "green" give field
						// "newsuitSpriteGreenStage2" with item0_green_s2 through item3_green_s2.
						// Stage 1 has no suffix.
						string field = "newsuitSprite" + char.ToUpper (c[0]) + c.Substring (1) + "Stage" + (s + 1);
						Set (asset, field, Enumerable.Range (0, 4).Select (i => Art ("item" + i + "_" + c + stages[s])).ToArray ());
					}
				return asset;
			}

			static void Round (GameManager4 gm, SuitAsset1 asset)
			{
				Set (gm, "intStartingTime", StartingTime);
				Set (gm, "intComboMultiplier", comboMultiplier);
				Set (gm, "intComboMultiplierSwipes", comboSwipes);
				Set (gm, "intComboCountPower", 1);
				Set (gm, "intBoostShieldDur", 3);
				Set (gm, "fltIdleTime", 3f);
				Set (gm, "fltReverseChance", 20f);
				Set (gm, "fltPoisonChance", 10f);
				Set (gm, "intBombCountSwipe", 1);
				Set (gm, "intFreezeCountSwipe", 1);

				// The board: the stage backdrop, the four item slots (tagged with their direction) and the card holder.
				GameObject board = Obj ("Board");
				// The backdrop opens on stage_start. sprtStages holds only the two later stages.
				Set (gm, "sprtrndrCurrentStage", Sprite_ (board, "Background", "stage_start"));
				Set (gm, "sprtStages", new[] { Art ("stage_2"), Art ("stage_3") });
				string[] dirs = { "left", "right", "up", "down" };
				// Each slot sits 2 units from the centre in its direction; the order matches dirs.
				Vector3[] at = { new Vector3 (-2, 0, 0), new Vector3 (2, 0, 0), new Vector3 (0, 2, 0), new Vector3 (0, -2, 0) };
				var parents = new GameObject[4];
				var items = new GameObject[4];
				for (int i = 0; i < 4; i++) {
					// Slot objects are named "Left", "Right", "Up" and "Down", and tagged with the
					// lower-case direction.
					parents[i] = Child (board, char.ToUpper (dirs[i][0]) + dirs[i].Substring (1));
					parents[i].tag = dirs[i];
					parents[i].transform.localPosition = at[i];
					// Unlike the normal round, no clips are added to the item's Animator here.
					items[i] = Child (parents[i], "Item" + i, typeof (Animator));
					SpriteRenderer r = Sprite_ (items[i], "suit", "item_blank");
					var suit = r.gameObject.AddComponent<Suit1> ();
					// All four colour fields start as the same blank item sprite.
					foreach (string c in colors) Set (suit, c + "Sprite", Art ("item_blank"));
					Set (suit, "suitAsset", asset);
				}
				// As in the normal round, the manager's suits are the Item objects holding the
				// Animators. The Suit1 components sit on their "suit" children.
				Set (gm, "suits", items);
				gm.suitsParent = parents;
				Set (gm, "targetParent", Child (board, "CardHolder").transform);
				Set (gm, "target", CardPrefab ());
				// Each of these fields gets its own object, named after the field and made into a
				// prefab.
				foreach (string name in new[] { "goBadSwipeSfx", "goGoodSwipeSfx", "goBombEffect", "goMagnetIndicator", "goGoldCoins", "goSmoke" })
					Set (gm, name, Engine.Prefab (new GameObject (name)));
				gm.goStarParticle = Engine.Prefab (new GameObject ("goStarParticle"));
				gm.goSkullParticle = Engine.Prefab (new GameObject ("goSkullParticle"));
				GameObject unicorn = Sprite_ (board, "goUnicorn", "unicorn").gameObject;
				unicorn.SetActive (false);
				Set (gm, "goUnicorn", unicorn);

				// The HUD: timer, score, combo, multiplier, shields and the idle bar.
				GameObject hud = Obj ("HUD");
				Set (gm, "txtTimer", Label (hud, "txtTimer", ""));
				// The timer bar starts empty because fill is 0.
				Set (gm, "imgTimerFiller", Pic (hud, "imgTimerFiller", "timer_fill", 0f));
				Set (gm, "txtScore", Label (hud, "txtScore", "0"));
				// The combo holder has no clips added, and starts hidden.
				GameObject combo = Ui (hud, "goCombo", typeof (ComboTween), typeof (Animator));
				combo.SetActive (false);
				Set (gm, "goCombo", combo);
				Set (gm, "animCombo", combo.GetComponent<Animator> ());
				Set (gm, "txtCombo", Label (combo, "txtCombo", "0"));
				GameObject multiplier = Ui (hud, "goMultiplier", typeof (Animator));
				multiplier.SetActive (false);
				Set (gm, "goMultiplier", multiplier);
				Set (gm, "animMultiplier", multiplier.GetComponent<Animator> ());
				Set (gm, "txtMultiplier", Label (multiplier, "txtMultiplier", "1"));
				Set (gm, "txtShield", Label (hud, "txtShield", ""));
				Set (gm, "imgShieldFill", Pic (hud, "imgShieldFill", "shield_fill", 0f));
				GameObject timer = Ui (hud, "goTimer", typeof (Animator));
				Pic (timer, "idleTimer", "idle_timer");
				timer.SetActive (false);
				Set (gm, "goTimer", timer);
				Set (gm, "animTimerEffect", timer.GetComponent<Animator> ());
				GameObject lives = Ui (hud, "goLives");
				// Unlike the normal round, goLives holds the three Life objects here. Each Life
				// has a "face" child with an Animator.
				Set (gm, "goLives", Enumerable.Range (0, 3).Select (i => { GameObject l = Ui (lives, "Life" + i); Child (l, "face", typeof (Animator)); return l; }).ToArray ());
				GameObject pause = Ui (hud, "btnPause", typeof (Button));
				Set (gm, "btnPause", pause.GetComponent<Button> ());
				pause.GetComponent<Button> ().onClick.AddListener (gm.OnClickPause);
				GameObject arrows = Ui (hud, "goArrowParent");
				Set (gm, "goArrowParent", arrows);
				// The arrows are listed in dirs order and created active; hiding their parent
				// hides all four.
				Set (gm, "goArrows", dirs.Select (d => Pic (arrows, "arrow_" + d, "arrow_" + d).gameObject).ToArray ());
				arrows.SetActive (false);
				GameObject hand = Ui (hud, "goHandguide");
				Child (hand, "hand", typeof (Animator));
				hand.SetActive (false);
				gm.goHandguide = hand;
				GameObject log = Ui (hud, "goLog");
				Set (gm, "txtLog", Label (log, "txtLog", ""));
				log.SetActive (false);
				Set (gm, "goLog", log);
				GameObject arrow = Pic (hud, "goArrow", "tip_arrow").gameObject;
				arrow.SetActive (false);
				Set (gm, "goArrow", arrow);
				GameObject dialog = Ui (hud, "goDialog");
				Set (gm, "imgTextDialog", Sprite_ (dialog, "imgTextDialog", "dialog"));
				Set (gm, "sprtTextDialog", new[] { Art ("too_slow"), Art ("nuuh") });
				// Three empty pointer objects under the dialog.
				Set (gm, "goPointers", Enumerable.Range (0, 3).Select (i => Child (dialog, "pointer" + i)).ToArray ());
				dialog.SetActive (false);
				gm.goDialog = dialog;
				GameObject flash = Pic (hud, "goRedFlash", "red_flash").gameObject;
				flash.SetActive (false);
				Set (gm, "goRedFlash", flash);
				// "Time's up!" is a Text object here, not an image.
				GameObject timesUp = Label (hud, "goTimesup", "Time's up!").gameObject;
				timesUp.SetActive (false);
				Set (gm, "goTimesup", timesUp);
				SpriteRenderer dim = Sprite_ (hud, "goDim", "dim");
				// Dim is fully transparent until its alpha is raised.
				dim.color = new Color (1, 1, 1, 0);
				Set (gm, "goDim", dim.gameObject);

				// The countdown (3, 2, 1, go) and the box whose drop starts the round.
				GameObject countdown = Ui (null, "goCountdown");
				GameObject three = Ui (countdown, "goCountdownImage");
				// The countdown image starts on count_3, the first of sprtCountdown.
				Set (gm, "imgCountdown", Pic (three, "imgCountdown", "count_3"));
				Set (gm, "sprtCountdown", new[] { Art ("count_3"), Art ("count_2"), Art ("count_1") });
				GameObject go = Pic (countdown, "goCountdownImageGo", "count_go").gameObject;
				go.SetActive (false);
				Set (gm, "goCountdown", countdown);
				Set (gm, "goCountdownImage", three);
				Set (gm, "goCountdownImageGo", go);
				GameObject box = Obj ("goBox");
				GameObject drop = Child (box, "Box", typeof (Animator), typeof (StartGame1));
				drop.AddComponent<SpriteRenderer> ().sprite = Art ("box");
				// The 1 s boxdrop clip fires StartKittySwipe at its end on the Box child, where
				// StartGame1 sits. No next state follows.
				drop.GetComponent<Animator> ().AddClip ("boxdrop", 1f, null, new AnimationEvent { time = 1f, functionName = "StartKittySwipe" });
				// The box root is hidden after its child is built; the manager shows it through
				// goBox.
				box.SetActive (false);
				gm.goBox = box;

				// The pause panel.
				GameObject panel = Ui (null, "goPause");
				Label (panel, "title", "Paused");
				Toggle tips = Ui (panel, "toggleTip", typeof (Toggle)).GetComponent<Toggle> ();
				tips.onValueChanged.AddListener (gm.ToggleGameTips);
				Set (gm, "toggleTip", tips);
				Slider bgm = Ui (panel, "bgmSlider", typeof (Slider)).GetComponent<Slider> ();
				bgm.onValueChanged.AddListener (gm.OnBGMVolume);
				Set (gm, "bgmSlider", bgm);
				Slider sfx = Ui (panel, "sfxSlider", typeof (Slider)).GetComponent<Slider> ();
				sfx.onValueChanged.AddListener (gm.OnSFXVolume);
				Set (gm, "sfxSlider", sfx);
				// Btn returns the Button, so Retry can be handed straight to the manager.
				Btn (panel, "btnResume", "Resume", gm.Unpause);
				Set (gm, "btnRetry", Btn (panel, "btnRetry", "Retry", gm.OnClickRetry));
				Btn (panel, "btnQuit", "Quit", gm.OnClickQuit);
				// The panel is hidden only after everything is wired.
				panel.SetActive (false);
				Set (gm, "goPause", panel);
			}

			/// The card the cat thinks of: icon (with its doodle look, off), divider and thought bubble; its cats by CAT value.
			static GameObject CardPrefab ()
			{
				GameObject card = new GameObject ("Card", typeof (Card1));
				var c = card.GetComponent<Card1> ();
				SpriteRenderer back = Sprite_ (card, "cardBack", "bubble");
				SpriteRenderer icon = Sprite_ (card, "icon", "item_blank");
				// The doodle look is added disabled, as in the normal round.
				icon.gameObject.AddComponent<DoodleTween> ().enabled = false;
				SpriteRenderer div = Sprite_ (card, "div", "div");
				Set (c, "iconSprite", new[] { icon, div });
				// For col "red", redSprite gets card_red0 through card_red3, one per slot index.
				foreach (string col in colors) Set (c, col + "Sprite", Enumerable.Range (0, 4).Select (i => Art ("card_" + col + i)).ToArray ());
				Set (c, "sprtThoughtBubble", new[] { Art ("bubble"), Art ("bubble_dog") });
				Set (c, "cardBack", back);
				// Enum.GetValues yields the values sorted in value order; each one becomes a cat
				// prefab through CatPrefab.
				Set (c, "goPowerUps", Enum.GetValues (typeof (CAT)).Cast<CAT> ().Select (CatPrefab).ToArray ());
				Set (c, "goGoldCardSFX", Engine.Prefab (new GameObject ("goGoldCardSFX")));
				c.sprtDoodle = Art ("doodle");
				Inspector.Fill (c);
				return Engine.Prefab (card);
			}

			/// A cat: a root that the round moves, and its sprite with the Animator whose "good"/"bad" clips end by
			/// removing the cat (CatAnimationEvents.CatDestroy).
			static GameObject CatPrefab (CAT cat)
			{
				// A value named X gives the root "x_cat" and the art "cat_x".
				string name = cat.ToString ().ToLower ();
				var root = new GameObject (name + "_cat");
				GameObject sprite = Child (root, "sprite", typeof (Animator), typeof (CatAnimationEvents));
				sprite.AddComponent<SpriteRenderer> ().sprite = Art ("cat_" + name);
				var anim = sprite.GetComponent<Animator> ();
				foreach (string state in new[] { "good", "bad" })
					anim.AddClip (state, 0.5f, null, new AnimationEvent { time = 0.5f, functionName = "CatDestroy" });
				var events = sprite.GetComponent<CatAnimationEvents> ();
				// The chained assignment gives all three fields the same prefab object.
				events.goIceFx = events.goExplosion = events.goHoboEffect = Engine.Prefab (new GameObject ("effect"));
				Inspector.Fill (events);
				return Engine.Prefab (root);
			}

			static GameObject NoLifePopup (GameManager4 gm)
			{
				GameObject popup = Ui (null, "goNoLife");
				Label (popup, "txtMessage", "You are out of lives!");
				Btn (popup, "btnClose", "Close", gm.OnClickCloseNoLife);
				Btn (popup, "btnGetLives", "Get lives", gm.OnClikOkNoLife);
				popup.SetActive (false);
				Set (gm, "goNoLife", popup);
				return popup;
			}

			// ---- the results ----
			static void GameOver (GameManager4 gm)
			{
				GameObject panel = Ui (null, "goGameOver", typeof (GameOver1));
				var over = panel.GetComponent<GameOver1> ();
				// These two values and the tween length are designer values for the results
				// screen.
				Set (over, "intAmountPerGold", 100);
				Set (over, "intComboPerGem", 10);
				Set (over, "fltScoreTweenDuration", 3f);
				Label (panel, "title", "Results");
				foreach (string name in new[] { "txtScore", "txtHighestCombo", "txtGoldEarned", "txtGemEarned" })
					Set (over, name, Label (panel, name, "0"));
				GameObject close = Btn (panel, "goCloseButton", "Menu", over.OnClickMainMenu).gameObject;
				GameObject retry = Btn (panel, "goRetryButton", "Retry", over.OnClickRetry).gameObject;
				// A null label leaves the button's own object without a Text. Its look comes from
				// the Image added next, and its words from the goShareTxt child.
				Button share = Btn (panel, "goShareButton", null, over.OnClickShare);
				share.gameObject.AddComponent<Image> ().sprite = Art ("btn_share");
				share.interactable = false;
				Set (over, "goShareTxt", Label (share.gameObject, "goShareTxt", "Share"));
				Set (over, "goShareIco", Pic (share.gameObject, "goShareIco", "ico_facebook"));
				// Menu, Retry and Share all start hidden.
				foreach (GameObject b in new[] { close, retry, share.gameObject }) b.SetActive (false);
				Set (over, "goCloseButton", close);
				Set (over, "goRetryButton", retry);
				Set (over, "goShareButton", share.gameObject);
				GameObject loading = Ui (panel, "goLoading");
				loading.SetActive (false);
				Set (over, "goLoading", loading);
				// This goNoLife is a separate object inside the results panel, not the popup from
				// NoLifePopup.
				GameObject noLife = Ui (panel, "goNoLife");
				noLife.SetActive (false);
				Set (over, "goNoLife", noLife);
				// The sticker earned: a popup over the results; a tap reloads the scene on the sticker card.
				GameObject stamp = Ui (panel, "goStamp");
				Pic (stamp, "sticker", "sticker");
				Label (stamp, "txtMessage", "You got a sticker!");
				Btn (stamp, "btnTapToContinue", "Tap to continue", over.OnClickTapToContinue);
				stamp.SetActive (false);
				Set (over, "goStamp", stamp);
				panel.SetActive (false);
				// The results panel is hidden and handed to the manager.
				Set (gm, "goGameOver", panel);
			}

			// ---- the sticker card ----
			static void StickerCard ()
			{
				GameObject card = Ui (null, "StampWindow", typeof (StampWindow));
				var window = card.GetComponent<StampWindow> ();
				// The window's goStampWindow points at its own object.
				window.goStampWindow = card;
				window.intObjectivePoints = ObjectivePoints;
				window.strCatName = StickerCat;
				window.sprtCat = Art ("ico_monk_cat");
				window.intDropRateLuring = DropRateLuring;
				Label (card, "title", "Sticker Card");
				// A null sprite leaves imgCat empty for the window to fill.
				window.imgCat = Pic (card, "imgCat", null);
				window.txtCatName = Label (card, "txtCatName", "");
				window.txtObjective = Label (card, "txtObjective", "");
				window.txtSessionObjective = Label (card, "txtSessionObjective", "");
				window.txtEndSession = Label (card, "txtEndSession", "");
				GameObject stickers = Ui (card, "goStamps");
				// Five sticker images in one row, all showing the same sticker art.
				window.goStamps = Enumerable.Range (0, 5).Select (i => Pic (stickers, "Sticker" + i, "sticker").gameObject).ToArray ();
				Btn (card, "btnPlay", "Play", window.OnClickPlay);
				Btn (card, "btnClose", "Close", window.OnClickClose);
			}

			// ---- the cat picker ----
			static void Picker (GameManager4 gm, GameObject noLife)
			{
				GameObject root = Obj ("ScrollViewWindow1", typeof (ScrollViewWindow1));
				var picker = root.GetComponent<ScrollViewWindow1> ();
				GameObject canvas = Ui (root, "goCanvas");
				picker.goCanvas = canvas;
				Label (canvas, "title", "Pick your cats");
				Set (picker, "txtGold", Label (canvas, "txtGold", ""));
				Set (picker, "txtGem", Label (canvas, "txtGem", ""));
				Set (picker, "txtLife", Label (canvas, "txtLife", ""));
				Btn (canvas, "btnAddGold", "+", picker.OnClickAddGold);
				Btn (canvas, "btnAddGem", "+", picker.OnClickAddGem);
				Btn (canvas, "btnAddLife", "+", picker.OnClickAddLife);
				Set (picker, "txtTotalExp", Label (canvas, "txtTotalExp", "0"));

				string[] tabs = { "Generic", "Bomb", "Time", "Ice", "Misc" };
				UnityAction[] onTab = { picker.OnClickTabGeneric, picker.OnClickTabBomb, picker.OnClickTabTime, picker.OnClickTabIce, picker.OnClickTabMisc };
				var tabImages = new Image[5];
				var views = new GameObject[5];
				var bars = new GameObject[5];
				var contents = new Transform[5];
				for (int i = 0; i < 5; i++) {
					// Tab names and handlers match by index; the Generic tab calls
					// OnClickTabGeneric.
					Button tab = Btn (canvas, "Tab" + tabs[i], tabs[i], onTab[i]);
					tabImages[i] = tab.gameObject.AddComponent<Image> ();
					tabImages[i].sprite = Art ("tab_" + tabs[i].ToLower ());
					views[i] = Ui (canvas, "ScrollView" + tabs[i], typeof (ScrollRect));
					contents[i] = Ui (views[i], "Content" + tabs[i]).transform;
					bars[i] = Ui (canvas, "Scrollbar" + tabs[i], typeof (Scrollbar));
					// Views, their content objects and scrollbars all start hidden.
					views[i].SetActive (false);
					contents[i].gameObject.SetActive (false);
					bars[i].SetActive (false);
				}
				Set (picker, "imgTabsBtn", tabImages);
				Set (picker, "scrollviewCats", views);
				Set (picker, "scrollbarCats", bars);
				Set (picker, "transformCatContentParents", contents);
				// Three active and three inactive sprites are shared among the five tabs.
				Set (picker, "spriteTabsActive", new[] { Art ("tab_generic_on"), Art ("tab_on"), Art ("tab_misc_on") });
				Set (picker, "spriteTabsInactive", new[] { Art ("tab_generic"), Art ("tab_off"), Art ("tab_misc") });

				// The cats picked for the round: slot 0 holds the first generic cat, slots 1 to 4 the paid picks.
				GameObject selected = Ui (canvas, "Selected");
				Set (picker, "selectedBoosters", Enumerable.Range (0, 5).Select (i => {
					BoosterItem1 slot = CatCard (selected, "Selected" + i);
					slot.gameObject.SetActive (false);
					return slot;
				}).ToArray ());
				// The template card has a null parent, so it becomes a root object before being
				// made a prefab.
				Set (picker, "goRefCat", Engine.Prefab (CatCard (null, "CatCard").gameObject));

				GameObject tip = Ui (canvas, "goToolTip");
				Set (picker, "txtDesc", Label (tip, "txtDesc", ""));
				tip.SetActive (false);
				Set (picker, "goToolTip", tip);
				Btn (canvas, "btnPlay", "Play", picker.OnClickPlay);
				Btn (canvas, "btnClose", "Close", picker.OnClickClose);
				Set (picker, "goNoEnergy", noLife);
				// The whole picker canvas starts hidden here, unlike the normal round's picker
				// window.
				canvas.SetActive (false);
			}

			/// A cat card of the picker: picture, name, price, appearance rate, check mark, currency and bubble.
			static BoosterItem1 CatCard (GameObject parent, string name)
			{
				// Ui adds BoosterItem1 first, then Image, Button and EventTrigger, in the given
				// order.
				GameObject go = Ui (parent, name, typeof (BoosterItem1), typeof (Image), typeof (Button), typeof (EventTrigger));
				var item = go.GetComponent<BoosterItem1> ();
				go.GetComponent<Image> ().sprite = Art ("cat_card");
				item.spriteMain = Pic (go, "spriteMain", null);
				item.description = Label (go, "description", "");
				item.price = Label (go, "price", "");
				item.appearance = Label (go, "appearance", "");
				item.imgCurr = Pic (go, "imgCurr", "ico_gold");
				item.imgBubble = Pic (go, "imgBubble", "bubble_small");
				item.checkInput = Pic (go, "checkInput", "check_box");
				item.goCheck = Pic (go, "goCheck", "check").gameObject;
				item.goCheck.SetActive (false);
				// The locked tint is a darker grey than the normal round's 0.5.
				item.colLocked = new Color (0.4f, 0.4f, 0.4f, 1f);
				item.eventTrigger = go.GetComponent<EventTrigger> ();
				return item;
			}

			// ---- helpers ----
			static GameObject Ui (GameObject parent, string name, params Type[] components)
			{
				// A null parent makes the object a scene root.
				GameObject go = parent == null ? Obj (name) : Child (parent, name);
				// Every UI object gets a RectTransform before its other components are added.
				go.AddComponent<RectTransform> ();
				foreach (Type t in components) go.AddComponent (t);
				return go;
			}
			static Text Label (GameObject parent, string name, string text)
			{
				Text t = Ui (parent, name, typeof (Text)).GetComponent<Text> ();
				t.text = text;
				return t;
			}
			static Image Pic (GameObject parent, string name, string sprite, float fill = 1f)
			{
				Image image = Ui (parent, name, typeof (Image)).GetComponent<Image> ();
				// A null sprite leaves the image empty. Fill defaults to 1, so only calls passing
				// 0 start empty, such as imgTimerFiller and imgShieldFill.
				if (sprite != null) image.sprite = Art (sprite);
				image.fillAmount = fill;
				return image;
			}
			static SpriteRenderer Sprite_ (GameObject parent, string name, string sprite)
			{
				SpriteRenderer r = Child (parent, name, typeof (SpriteRenderer)).GetComponent<SpriteRenderer> ();
				r.sprite = Art (sprite);
				return r;
			}
			/// A button wired to its handler; its label is a Text on the same object.
			static Button Btn (GameObject parent, string name, string label, UnityAction onClick)
			{
				GameObject go = Ui (parent, name, typeof (Button));
				// A null label adds no Text, which leaves room for the caller to style the button.
				if (label != null) go.AddComponent<Text> ().text = label;
				Button b = go.GetComponent<Button> ();
				b.onClick.AddListener (onClick);
				return b;
			}
		}
	}
}
