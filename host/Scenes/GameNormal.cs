// Builder of the normal round (game_normal): the cat picker (ScrollViewWindow with its tabs and BoosterItem rows),
// the board with its four tagged slots and items, the card prefab with a cat prefab for every CAT, the HUD, the
// 3-2-1 countdown and the box whose animation starts the round, the pause, no-life and game over panels.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using kittyswipe;

namespace KittySwipeHost
{
	public static partial class Scenes
	{
		/// <summary>
		/// Every part of the game_normal scene is built inside NormalRound, so its Label, Btn and
		/// SpriteChild helpers stay apart from the timed scene's helpers of the same names.
		/// </summary>
		static void GameNormal ()
		{
			NormalRound.Build ();
		}

		/// The player's finger on the cat picker: taps the row whose cat name reads as given (`click BoosterItem#n`
		/// picks a row by its place instead).
		sealed class PickerTap : MonoBehaviour
		{
			public void Row (string catName)
			{
				// First throws InvalidOperationException when no row matches. The parent test
				// keeps only rows in a tab's scroll content, which is always named "Content" by
				// the picker loop. That leaves out the five "Selected" slots under SelectedCats
				// and the goRefCat template, whose parent is null. OnClick is called directly, the
				// same handler the row's Button is wired to in Booster.
				FindObjectsOfType<BoosterItem> ().First (b => b.gameObject.activeInHierarchy && b.transform.parent != null
					&& b.transform.parent.gameObject.name == "Content" && b.description.text == catName).OnClick ();
			}
		}

		static class NormalRound
		{
			/// <summary>
			/// Slot i gets items[i], so the left slot shows fish, right yarn, up milk and down
			/// bell. The SuitAsset sprite arrays and the card's colour arrays use this same order.
			/// </summary>
			static readonly string[] items = { "fish", "yarn", "milk", "bell" };
			/// <summary>
			/// Besides indexing sprites, these words build field names: "red" becomes "Red" in
			/// "newsuitSpriteRedStage1" and stays "red" in the card's and the Suit's "redSprite".
			/// </summary>
			static readonly string[] colors = { "red", "black", "yellow", "green" };

			public static void Build ()
			{
				Obj ("Main Camera", typeof (Camera)).tag = "MainCamera";
				// A second camera, handed only to the manager as particleCamera.
				Camera particleCamera = Obj ("ParticleCamera", typeof (Camera)).GetComponent<Camera> ();

				// ---- the stage behind the board: its backdrop changes with the score ----
				GameObject stage = Obj ("Stage", typeof (SpriteRenderer));
				// The stage opens on stage_home, which is not one of the three sprtStages sprites
				// the manager swaps in later.
				stage.GetComponent<SpriteRenderer> ().sprite = Art ("stage_home");
				// The three decor children start inactive and are handed to the manager as
				// goStudio, goUnicorn and goFuture.
				GameObject studio = SpriteChild (stage, "Studio", "decor_studio", false);
				GameObject unicorn = SpriteChild (stage, "Unicorn", "decor_unicorn", false);
				GameObject future = SpriteChild (stage, "Future", "decor_future", false);

				// ---- the sprites of the items, by stage and colour (COLOR order: red, black, yellow, green) ----
				var asset = Obj ("SuitAsset", typeof (SuitAsset)).GetComponent<SuitAsset> ();
				// This fills 3 × 4 = 12 fields, each with four sprites. Worked example: stageNo 2
				// and c 0 give field "newsuitSpriteRedStage2" with stage2_red_fish,
				// stage2_red_yarn, stage2_red_milk and stage2_red_bell. Stage 1 has no prefix, so
				// its sprites are plain red_fish and so on.
				foreach (int stageNo in new[] { 1, 2, 3 })
					for (int c = 0; c < 4; c++)
						Set (asset, "newsuitSprite" + char.ToUpper (colors[c][0]) + colors[c].Substring (1) + "Stage" + stageNo,
							items.Select (i => Art ((stageNo > 1 ? "stage" + stageNo + "_" : "") + colors[c] + "_" + i)).ToArray ());

				// ---- the board: four slots tagged by the direction a swipe takes (left, right, up, down), each holding
				// one item whose sprite carries the Suit; the card sits in its holder, the cats go on the board ----
				GameObject board = Obj ("Board");
				// The card prefab's instances are parented here; the manager receives it as
				// targetParent.
				GameObject cardHolder = Child (board, "CardHolder");
				// The tag of each slot is the direction word itself. Arrows, hand clips and slots
				// are all built in this order, so index i means the same direction everywhere.
				string[] directions = { "left", "right", "up", "down" };
				var slots = new GameObject[4];
				var suits = new GameObject[4];
				for (int i = 0; i < 4; i++) {
					// The object names are only the capitalised directions, for example "SlotUp";
					// nothing here reads them.
					slots[i] = Child (board, "Slot" + char.ToUpper (directions[i][0]) + directions[i].Substring (1));
					slots[i].tag = directions[i];
					// The manager's "suits" array holds these Item objects, which carry the
					// Animator, and not the Sprite children with the Suit component.
					suits[i] = Child (slots[i], "Item" + i, typeof (Animator));
					// flipTrigger (0.3 s) and squeeze (0.5 s) each name ItemIdle as the state that
					// follows them. ItemIdle names none.
					suits[i].GetComponent<Animator> ().AddClip ("flipTrigger", 0.3f, "ItemIdle").AddClip ("squeeze", 0.5f, "ItemIdle").AddClip ("ItemIdle", 1f, null);
					// The Suit and its renderer sit one level below the Animator, on the Sprite
					// child.
					GameObject sprite = Child (suits[i], "Sprite", typeof (SpriteRenderer), typeof (Suit));
					Suit suit = sprite.GetComponent<Suit> ();
					// Each slot's Suit gets its own item in all four colours. For slot 2 (up)
					// these are red_milk, black_milk, yellow_milk and green_milk.
					Set (suit, "redSprite", Art ("red_" + items[i]));
					Set (suit, "blackSprite", Art ("black_" + items[i]));
					Set (suit, "yellowSprite", Art ("yellow_" + items[i]));
					Set (suit, "greenSprite", Art ("green_" + items[i]));
					Set (suit, "suitAsset", asset);
					// Slots start as BADSUIT, while the card prefab is GOODSUIT.
					Set (suit, "suitValue", SUIT.BADSUIT);
					// The slot shows the black version until the game's code changes it.
					sprite.GetComponent<SpriteRenderer> ().sprite = Art ("black_" + items[i]);
				}
				GameObject arrows = Child (board, "Arrows");
				arrows.SetActive (false);
				// One arrow per direction, each created active under the inactive Arrows parent.
				// Showing goArrowParent therefore shows all four at once.
				GameObject[] arrowsEach = directions.Select (d => SpriteChild (arrows, "Arrow" + d, "arrow_" + d, true)).ToArray ();
				GameObject handGuide = Child (board, "HandGuide");
				handGuide.SetActive (false);
				Animator hand = Child (handGuide, "Hand", typeof (Animator), typeof (SpriteRenderer)).GetComponent<Animator> ();
				hand.GetComponent<SpriteRenderer> ().sprite = Art ("hand");
				// Each direction gets a 1 s clip that names itself as the next state, so it
				// repeats.
				foreach (string d in directions) hand.AddClip (d, 1f, d);
				GameObject dialog = Child (board, "Dialog");
				dialog.SetActive (false);
				SpriteRenderer dialogText = Child (dialog, "DialogText", typeof (SpriteRenderer)).GetComponent<SpriteRenderer> ();
				// Three identical pointer sprites, inactive inside the inactive Dialog.
				GameObject[] pointers = Enumerable.Range (0, 3).Select (i => SpriteChild (dialog, "Pointer" + i, "dialog_pointer", false)).ToArray ();
				GameObject dim = SpriteChild (board, "Dim", "dim", true);
				// Dim is active but fully transparent, so it hides nothing until its alpha is
				// raised.
				dim.GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 0);

				// ---- the HUD ----
				GameObject hud = Obj ("HUD", typeof (Canvas));
				Button pause = Btn (hud, "PauseButton", "II");
				Text score = Label (hud, "txtScore", "0");
				GameObject lives = Child (hud, "Lives");
				// Starts at "3", matching the three life cats below.
				Text livesLeft = Label (lives, "txtShield", "3");
				Animator[] lifeCats = Enumerable.Range (0, 3).Select (i => {
					GameObject life = Child (lives, "Life" + i, typeof (Image), typeof (Animator));
					life.GetComponent<Image> ().sprite = Art ("life_cat");
					// Both clips are 0.5 s long and name no next state. The array holds the
					// Animators, not the Life objects.
					return life.GetComponent<Animator> ().AddClip ("angry", 0.5f, null).AddClip ("happy", 0.5f, null);
				}).ToArray ();
				// The holder plays the 0.3 s pop, and the Combo child it holds starts hidden.
				Animator comboPop = Child (hud, "ComboHolder", typeof (Animator)).GetComponent<Animator> ().AddClip ("combopop", 0.3f, null);
				GameObject combo = Child (comboPop.gameObject, "Combo", typeof (RectTransform), typeof (ComboTween));
				combo.SetActive (false);
				Text comboCount = Label (combo, "txtCombo", "0");
				Animator multiplierAnim = Child (hud, "MultiplierHolder", typeof (Animator)).GetComponent<Animator> ()
					.AddClip ("enter", 0.5f, null).AddClip ("add", 0.3f, null).AddClip ("pop", 0.3f, null);
				// The multiplier text sits inside the animated holder, so the enter, add and pop
				// clips move it.
				GameObject multiplier = Child (multiplierAnim.gameObject, "Multiplier");
				multiplier.SetActive (false);
				Text multiplierText = Label (multiplier, "txtMultiplier", "1");
				// the idle timer: shown from the tier the table marks; its bar fills while the player waits
				GameObject timer = Child (hud, "Timer", typeof (Animator));
				timer.GetComponent<Animator> ().AddClip ("timer", 1f, null);
				timer.SetActive (false);
				Image idleFill = Child (timer, "IdleFill", typeof (Image)).GetComponent<Image> ();
				idleFill.sprite = Art ("timer_fill");
				idleFill.fillAmount = 0f;
				// the timed prototype's clock text, left in the HUD and not shown
				Text timerText = Label (timer, "txtTimer", "");
				timerText.enabled = false;
				// The red flash and "times up" images start hidden; the manager receives them as
				// goRedFlash and goTimesup.
				GameObject redFlash = Child (hud, "RedFlash", typeof (RectTransform), typeof (Image));
				redFlash.GetComponent<Image> ().sprite = Art ("red_flash");
				redFlash.SetActive (false);
				GameObject timesUp = Child (hud, "TimesUp", typeof (RectTransform), typeof (Image));
				timesUp.SetActive (false);
				GameObject tipLog = Child (hud, "TipLog");
				tipLog.SetActive (false);
				Image tipImage = Child (tipLog, "imgGameTip", typeof (Image)).GetComponent<Image> ();
				Text tipText = Label (tipLog, "txtLog", "");
				GameObject tipLogNoImage = Child (hud, "TipLogNoImage");
				tipLogNoImage.SetActive (false);
				Text tipTextNoImage = Label (tipLogNoImage, "txtLogNoImage", "");
				GameObject tipArrow = SpriteChild (hud, "TipArrow", "tip_arrow", false);
				GameObject tapToolTip = Child (hud, "TapToolTip", typeof (Image), typeof (Button));
				Label (tapToolTip, "Label", "Tap to continue");
				tapToolTip.SetActive (false);

				// ---- the countdown (shown from the start, behind the picker) and the box that brings the round ----
				GameObject countdown = Obj ("Countdown");
				// No sprite is set here. sprtCountdown supplies 3, 2 and 1 in that order, and the
				// separate CountdownGo image holds the "go".
				Image countdownImage = Child (countdown, "CountdownImage", typeof (Image)).GetComponent<Image> ();
				GameObject countdownGo = Child (countdown, "CountdownGo", typeof (Image));
				countdownGo.GetComponent<Image> ().sprite = Art ("countdown_go");
				countdownGo.SetActive (false);
				// The box starts inactive. Once it is shown, the Car's car_arrive clip runs for
				// 1.5 s. Its event at 1.5 s calls StartKittySwipe on the Car object, where
				// StartGame sits, and then car_idle follows.
				GameObject box = Obj ("Box");
				box.SetActive (false);
				GameObject car = Child (box, "Car", typeof (SpriteRenderer), typeof (Animator), typeof (StartGame));
				car.GetComponent<SpriteRenderer> ().sprite = Art ("box_car");
				car.GetComponent<Animator> ().AddClip ("car_arrive", 1.5f, "car_idle", new AnimationEvent { time = 1.5f, functionName = "StartKittySwipe" })
					.AddClip ("car_idle", 1f, null);

				// ---- the manager ----
				GameObject managerGo = Obj ("GameManager", typeof (GameManager3), typeof (SwipeControls));
				// The manager and the swipe input share one object.
				var gm = managerGo.GetComponent<GameManager3> ();
				SwipeControls swipe = managerGo.GetComponent<SwipeControls> ();
				swipe.cam = GameObject.Find ("Main Camera").GetComponent<Camera> ();
				gm.particleCamera = particleCamera;
				gm.intMultiplier = 1;
				Set (gm, "suits", suits);
				gm.suitsParent = slots;
				// The card prefab, with all its cat prefabs, is built at this point; see
				// CardPrefab.
				Set (gm, "target", CardPrefab ());
				Set (gm, "targetParent", cardHolder.transform);
				Set (gm, "suitAsset", asset);
				// The multiplier tiers and the good swipes each needs; the code reads tiers up to [16], and tier 6 is x8 (the
				// timer tip: the time limit starts at the x8 multiplier).
				Set (gm, "intComboMultiplier", new[] { 1, 2, 3, 4, 5, 6, 8, 10, 12, 14, 16, 18, 20, 22, 24, 27, 30 });
				// This runs parallel to intComboMultiplier: both hold 17 entries, and tier i needs
				// intComboMultiplierSwipes[i] good swipes. Worked example: 4 swipes reach tier 1
				// (x2), 24 reach tier 6 (x8), and 64 reach tier 16 (x30).
				Set (gm, "intComboMultiplierSwipes", new[] { 0, 4, 8, 12, 16, 20, 24, 28, 32, 36, 40, 44, 48, 52, 56, 60, 64 });
				Set (gm, "intComboCountPower", 1);
				gm.intBoostShieldDur = 3;
				Set (gm, "fltIdleTime", 3f);
				Set (gm, "fltReverseChance", 20f);
				Set (gm, "fltPoisonChance", 10f);
				Set (gm, "txtTimer", timerText);
				Set (gm, "txtCombo", comboCount);
				Set (gm, "txtScore", score);
				Set (gm, "txtMultiplier", multiplierText);
				Set (gm, "txtShield", livesLeft);
				Set (gm, "goCombo", combo);
				Set (gm, "animCombo", comboPop);
				Set (gm, "goMultiplier", multiplier);
				Set (gm, "animMultiplier", multiplierAnim);
				Set (gm, "goTimer", timer);
				Set (gm, "animTimerEffect", timer.GetComponent<Animator> ());
				Set (gm, "imgShieldFill", idleFill);
				Set (gm, "goRedFlash", redFlash);
				Set (gm, "goTimesup", timesUp);
				Set (gm, "goLives", lifeCats);
				Set (gm, "btnPause", pause);
				Set (gm, "imgCountdown", countdownImage);
				// Sprite order 3, 2, 1 is the order the countdown shows them.
				Set (gm, "sprtCountdown", new[] { Art ("countdown_3"), Art ("countdown_2"), Art ("countdown_1") });
				Set (gm, "goCountdown", countdown);
				Set (gm, "goCountdownImage", countdownImage.gameObject);
				Set (gm, "goCountdownImageGo", countdownGo);
				gm.goBox = box;
				// The order is left, right, up, down, the same as slots and suits.
				Set (gm, "goArrows", arrowsEach);
				Set (gm, "goArrowParent", arrows);
				gm.goHandguide = handGuide;
				gm.goDialog = dialog;
				gm.goPointers = pointers;
				gm.imgTextDialog = dialogText;
				// Two dialog sprites, index 0 for too_slow and 1 for nuuh.
				gm.sprtTextDialog = new[] { Art ("dialog_too_slow"), Art ("dialog_nuuh") };
				Set (gm, "goDim", dim);
				Set (gm, "goLog", tipLog);
				Set (gm, "imgGameTip", tipImage);
				Set (gm, "txtLog", tipText);
				Set (gm, "goLogNoImage", tipLogNoImage);
				Set (gm, "txtLogNoImage", tipTextNoImage);
				Set (gm, "goArrow", tipArrow);
				// Tip sprite order: dog, timer, toad.
				Set (gm, "sprtGameTip", new[] { Art ("tip_dog"), Art ("tip_timer"), Art ("tip_toad") });
				Set (gm, "goTapToolTip", tapToolTip);
				// Order studio, unicorn, future. This is the same order as goStudio, goUnicorn and
				// goFuture below.
				Set (gm, "sprtStages", new[] { Art ("stage_studio"), Art ("stage_unicorn"), Art ("stage_future") });
				Set (gm, "sprtrndrCurrentStage", stage.GetComponent<SpriteRenderer> ());
				Set (gm, "goStudio", studio);
				Set (gm, "goUnicorn", unicorn);
				Set (gm, "goFuture", future);
				// Star and skull use Particle, which removes itself through its animation event.
				// The five objects below use Effect, with no Animator.
				gm.goStarParticle = Particle ("StarParticle", "star");
				gm.goSkullParticle = Particle ("SkullParticle", "skull");
				Set (gm, "goSmoke", Effect ("Smoke", "smoke"));
				Set (gm, "goBombEffect", Effect ("BombEffect", "explosion"));
				Set (gm, "goGoldCoins", Effect ("GoldCoins", "gold_coins"));
				Set (gm, "goGoodSwipeSfx", Effect ("GoodSwipe", "good_swipe"));
				Set (gm, "goBadSwipeSfx", Effect ("BadSwipe", "bad_swipe"));

				// ---- pause ----
				GameObject pausePanel = Obj ("PausePanel");
				pausePanel.SetActive (false);
				Label (pausePanel, "Title", "Paused");
				// Each sound slider is set to 1 before its listener is added, so that first
				// assignment does not call OnBGMVolume or OnSFXVolume.
				Btn (pausePanel, "ResumeButton", "Resume").onClick.AddListener (gm.Unpause);
				Button retry = Btn (pausePanel, "RetryButton", "Retry");
				retry.onClick.AddListener (gm.OnClickRetry);
				Btn (pausePanel, "MenuButton", "Menu").onClick.AddListener (gm.OnClickQuit);
				Slider music = Add<Slider> (pausePanel, "MusicSlider");
				music.value = 1f;
				music.onValueChanged.AddListener (gm.OnBGMVolume);
				Slider sound = Add<Slider> (pausePanel, "SoundSlider");
				sound.value = 1f;
				sound.onValueChanged.AddListener (gm.OnSFXVolume);
				// The toggle keeps its default value. Its listener is added without an initial
				// call.
				Toggle tips = Add<Toggle> (pausePanel, "GameTipsToggle");
				tips.onValueChanged.AddListener (gm.ToggleGameTips);
				Set (gm, "goPause", pausePanel);
				Set (gm, "btnRetry", retry);
				Set (gm, "bgmSlider", music);
				Set (gm, "sfxSlider", sound);
				Set (gm, "toggleTip", tips);
				pause.onClick.AddListener (gm.OnClickPause);
				tapToolTip.GetComponent<Button> ().onClick.AddListener (gm.OnTapToolTip);

				// ---- the no-life popup: one popup for the picker, the pause menu's retry and the game over's retry;
				// its Ok reloads the round and opens the life shop ----
				GameObject noLife = Obj ("NoLifePopup");
				noLife.SetActive (false);
				Label (noLife, "Message", "No lives left! Get more lives?");
				Btn (noLife, "OkButton", "Ok").onClick.AddListener (gm.OnClikOkNoLife);
				Btn (noLife, "CloseButton", "Close").onClick.AddListener (gm.OnClickCloseNoLife);
				Set (gm, "goNoLife", noLife);

				// ---- game over ----
				GameObject over = Obj ("GameOverPanel", typeof (GameOver));
				over.SetActive (false);
				var gameOver = over.GetComponent<GameOver> ();
				Label (over, "Title", "Game Over");
				Set (gameOver, "txtScore", Label (over, "txtScore", "0"));
				Set (gameOver, "txtHighestCombo", Label (over, "txtHighestCombo", "0"));
				Set (gameOver, "txtGoldEarned", Label (over, "txtGoldEarned", "0"));
				GameObject earnings = Child (over, "EarningsText");
				Label (earnings, "Label", "Great score!");
				earnings.SetActive (false);
				Set (gameOver, "goEarningsText", earnings);
				Set (gameOver, "intAmountPerGold", 20);
				Set (gameOver, "fltScoreTweenDuration", 3f);
				Set (gameOver, "goNoLife", noLife);
				Button menu = Btn (over, "MenuButton", "Menu");
				menu.onClick.AddListener (gameOver.OnClickMainMenu);
				Button again = Btn (over, "RetryButton", "Retry");
				again.onClick.AddListener (gameOver.OnClickRetry);
				Button share = Btn (over, "ShareButton", "Share");
				share.interactable = false;
				share.onClick.AddListener (gameOver.OnClickShare);
				foreach (Button b in new[] { menu, again, share }) b.gameObject.SetActive (false);
				Set (gameOver, "goCloseButton", menu.gameObject);
				Set (gameOver, "goRetryButton", again.gameObject);
				Set (gameOver, "goShareButton", share.gameObject);
				// This finds the "Label" Text that Btn put under the share button. The Icon child
				// is added after this lookup and holds an Image, not a Text.
				Set (gameOver, "goShareTxt", share.GetComponentInChildren<Text> ());
				Set (gameOver, "goShareIco", Child (share.gameObject, "Icon", typeof (Image)).GetComponent<Image> ());
				Button leaderboard = Btn (over, "LeaderboardButton", "Leaderboard");
				leaderboard.onClick.AddListener (gameOver.OnClickLeaderboard);
				Set (gameOver, "goLeaderboardBtn", leaderboard.gameObject);
				Set (gameOver, "sprLeaderboardBtn", Art ("leaderboard_button"));
				Set (gameOver, "txtLeaderboardNotif", Label (over, "txtLeaderboardNotif", ""));
				Set (gameOver, "txtLeaderboardOnline", "See where you rank!");
				Button skip = Btn (over, "SkipButton", "Skip");
				skip.onClick.AddListener (gameOver.OnClickSkipTween);
				Set (gameOver, "btnSkip", skip);
				GameObject loading = Child (over, "Loading");
				loading.SetActive (false);
				Set (gameOver, "goLoading", loading);
				Set (gm, "goGameOver", over);

				// The picker is built last so it can take the manager and the shared no-life
				// popup. PickerTap only needs to exist in the scene.
				Picker (gm, noLife);
				Obj ("PickerTap", typeof (PickerTap));
			}

			/// The cat picker shown before the round: five tabs of cats, five selected slots, the wallet and Play.
			static void Picker (GameManager3 gm, GameObject noLife)
			{
				GameObject go = Obj ("CatPicker", typeof (ScrollViewWindow));
				var picker = go.GetComponent<ScrollViewWindow> ();
				GameObject window = Child (go, "CatPickerWindow");
				picker.goCanvas = window;
				GameObject wallet = Child (window, "Wallet");
				Set (picker, "txtGold", Label (wallet, "txtGold", ""));
				Set (picker, "txtGem", Label (wallet, "txtGem", ""));
				Set (picker, "txtLife", Label (wallet, "txtLife", ""));
				Btn (wallet, "AddGoldButton", "+").onClick.AddListener (picker.OnClickAddGold);
				Btn (wallet, "AddGemButton", "+").onClick.AddListener (picker.OnClickAddGem);
				Btn (wallet, "AddLifeButton", "+").onClick.AddListener (picker.OnClickAddLife);

				// Tab names and handlers are matched by index. The "Basic" tab is wired to
				// OnClickTabGeneric.
				string[] tabs = { "Basic", "Bomb", "Time", "Ice", "Misc" };
				UnityEngine.Events.UnityAction[] tabClicks = { picker.OnClickTabGeneric, picker.OnClickTabBomb, picker.OnClickTabTime, picker.OnClickTabIce, picker.OnClickTabMisc };
				GameObject tabRow = Child (window, "Tabs");
				var tabImages = new Image[5];
				var contents = new Transform[5];
				var views = new GameObject[5];
				var bars = new GameObject[5];
				for (int i = 0; i < 5; i++) {
					// The tab's Image, created by Btn, is what the picker swaps between the active
					// and inactive sprites.
					Button tab = Btn (tabRow, "Tab" + tabs[i], tabs[i]);
					tab.onClick.AddListener (tabClicks[i]);
					tabImages[i] = tab.GetComponent<Image> ();
					views[i] = Child (window, "ScrollView" + tabs[i], typeof (ScrollRect));
					views[i].SetActive (false);
					// Every tab's content object is named "Content". PickerTap.Row relies on that
					// name to tell picker rows apart from the selected slots.
					contents[i] = Child (views[i], "Content").transform;
					bars[i] = Child (window, "Scrollbar" + tabs[i], typeof (Scrollbar));
					bars[i].SetActive (false);
				}
				Set (picker, "imgTabsBtn", tabImages);
				// Three sprites (left, middle, right) are shared among the five tabs; how they are
				// assigned is up to the picker.
				Set (picker, "spriteTabsActive", new[] { Art ("tab_left_on"), Art ("tab_middle_on"), Art ("tab_right_on") });
				Set (picker, "spriteTabsInactive", new[] { Art ("tab_left_off"), Art ("tab_middle_off"), Art ("tab_right_off") });
				Set (picker, "transformCatContentParents", contents);
				Set (picker, "scrollviewCats", views);
				Set (picker, "scrollbarCats", bars);

				GameObject selected = Child (window, "SelectedCats");
				// Five selected slots, all hidden until the picker fills them.
				Set (picker, "selectedBoosters", Enumerable.Range (0, 5).Select (i => {
					BoosterItem b = Booster (selected, "Selected" + i);
					b.gameObject.SetActive (false);
					return b;
				}).ToArray ());
				Label (window, "TotalLabel", "Total");
				Set (picker, "txtTotalExp", Label (window, "txtTotalExp", "0"));
				GameObject toolTip = Child (window, "ToolTip");
				toolTip.SetActive (false);
				Set (picker, "goToolTip", toolTip);
				Set (picker, "txtDesc", Label (toolTip, "txtDesc", ""));
				// The row template is built with a null parent, so it becomes a root object and
				// then a prefab. PickerTap never matches it because of that null parent.
				Set (picker, "goRefCat", Engine.Prefab (Booster (null, "CatItem").gameObject));
				Set (picker, "goNoEnergy", noLife);
				Btn (window, "PlayButton", "Play").onClick.AddListener (picker.OnClickPlay);
				Btn (window, "CloseButton", "X").onClick.AddListener (picker.OnClickClose);
			}

			/// A picker row: the cat's picture, name, price and appearance rate, a check when picked.
			static BoosterItem Booster (GameObject parent, string name)
			{
				// A null parent makes the row a root object; otherwise it is a child of the given
				// parent.
				GameObject go = parent == null ? Obj (name) : Child (parent, name);
				go.AddComponent<Image> ();
				go.AddComponent<Button> ();
				go.AddComponent<EventTrigger> ();
				// BoosterItem is added after Image, Button and EventTrigger, so those components
				// already exist when it is added.
				var b = go.AddComponent<BoosterItem> ();
				b.spriteMain = Child (go, "Picture", typeof (Image)).GetComponent<Image> ();
				b.description = Label (go, "Name", "");
				b.price = Label (go, "Price", "");
				b.imgCurr = Child (go, "Gold", typeof (Image)).GetComponent<Image> ();
				b.imgCurr.sprite = Art ("icon_gold");
				b.appearance = Label (go, "Appearance", "");
				b.txtApperance = Label (go, "AppearanceLabel", "appears");
				b.imgBubble = Child (go, "Bubble", typeof (Image)).GetComponent<Image> ();
				b.checkInput = Child (go, "CheckBox", typeof (Image)).GetComponent<Image> ();
				b.goCheck = Child (go, "Check", typeof (Image));
				b.goCheck.GetComponent<Image> ().sprite = Art ("check");
				b.goCheck.SetActive (false);
				b.eventTrigger = go.GetComponent<EventTrigger> ();
				// The grey tint is what the row keeps as its locked colour.
				b.colLocked = new Color (0.5f, 0.5f, 0.5f, 1f);
				// A real tap on the row and PickerTap.Row both end in b.OnClick.
				go.GetComponent<Button> ().onClick.AddListener (b.OnClick);
				return b;
			}

			/// The card: its icon (with the doodle look, off), its divider and thought bubble, and a cat prefab for
			/// every CAT value, in CAT order (Card.PowerUp indexes them by the value).
			static GameObject CardPrefab ()
			{
				GameObject go = Obj ("Card", typeof (Card));
				var card = go.GetComponent<Card> ();
				GameObject icon = Child (go, "Icon", typeof (SpriteRenderer), typeof (DoodleTween));
				// DoodleTween is added but disabled, so the icon keeps its plain look until the
				// game's code turns it on.
				icon.GetComponent<DoodleTween> ().enabled = false;
				GameObject divider = Child (go, "Divider", typeof (SpriteRenderer));
				// Index 0 is the icon renderer and index 1 the divider.
				Set (card, "iconSprite", new[] { icon.GetComponent<SpriteRenderer> (), divider.GetComponent<SpriteRenderer> () });
				// This fills four fields, one per colour. For c = 2, "yellowSprite" gets
				// yellow_fish, yellow_yarn, yellow_milk and yellow_bell in slot order.
				for (int c = 0; c < 4; c++)
					Set (card, colors[c] + "Sprite", items.Select (i => Art (colors[c] + "_" + i)).ToArray ());
				Set (card, "sprtThoughtBubble", new[] { Art ("bubble_lola"), Art ("bubble_duhrizz") });
				SpriteRenderer bubble = Child (go, "Bubble", typeof (SpriteRenderer)).GetComponent<SpriteRenderer> ();
				bubble.sprite = Art ("bubble_lola");
				Set (card, "cardBack", bubble);
				// Enum.GetNames lists the names in order of their values. The lower-cased name
				// names both the prefab and its art; a value named X gives "cat_x".
				Set (card, "goPowerUps", Enum.GetNames (typeof (CAT)).Select (n => CatPrefab (n.ToLowerInvariant ())).ToArray ());
				Set (card, "goGoldCardSFX", Child (go, "GoldCardSfx"));
				card.sprtDoodle = Art ("doodle");
				card.suitValue = SUIT.GOODSUIT;
				return Engine.Prefab (go);
			}

			/// A cat that walks to the item it is swiped to: its sprite child holds the Animator and the events; "good"
			/// and "bad" end by removing the cat.
			static GameObject CatPrefab (string name)
			{
				GameObject go = Obj ("cat_" + name);
				// The Animator sits on the Sprite child, so animation events call
				// CatAnimationEvents there, not on the root.
				GameObject sprite = Child (go, "Sprite", typeof (SpriteRenderer), typeof (Animator), typeof (CatAnimationEvents));
				sprite.GetComponent<SpriteRenderer> ().sprite = Art ("cat_" + name);
				sprite.GetComponent<Animator> ()
					.AddClip ("good", 0.7f, null, new AnimationEvent { time = 0.3f, functionName = "ParticleEffect" }, new AnimationEvent { time = 0.7f, functionName = "CatDestroy" })
					.AddClip ("bad", 0.7f, null, new AnimationEvent { time = 0.3f, functionName = "BadParticleEffect" }, new AnimationEvent { time = 0.7f, functionName = "CatDestroy" });
				return Engine.Prefab (go);
			}

			/// A particle that plays once on entering and then removes itself (ParticleEffect.Destroy from its event).
			static GameObject Particle (string name, string art)
			{
				GameObject go = Obj (name);
				// ParticleEffect sits on the same child as the Animator, so the "Destroy" event
				// reaches it.
				GameObject fx = Child (go, "Fx", typeof (SpriteRenderer), typeof (Animator), typeof (ParticleEffect));
				fx.GetComponent<SpriteRenderer> ().sprite = Art (art);
				// The state "" is the Animator's entry: it goes on to the clip at once.
				fx.GetComponent<Animator> ().AddClip ("", 0f, "play").AddClip ("play", 0.4f, null, new AnimationEvent { time = 0.4f, functionName = "Destroy" });
				return Engine.Prefab (go);
			}

			/// An effect that the manager removes after its own delay.
			static GameObject Effect (string name, string art)
			{
				// A single sprite object with no Animator; nothing here removes it.
				GameObject go = Obj (name, typeof (SpriteRenderer));
				go.GetComponent<SpriteRenderer> ().sprite = Art (art);
				return Engine.Prefab (go);
			}

			/// <summary>
			/// The active flag is applied last, so a child built inactive still has its sprite set.
			/// </summary>
			static GameObject SpriteChild (GameObject parent, string name, string art, bool active)
			{
				GameObject go = Child (parent, name, typeof (SpriteRenderer));
				go.GetComponent<SpriteRenderer> ().sprite = Art (art);
				go.SetActive (active);
				return go;
			}

			static Text Label (GameObject parent, string name, string text)
			{
				Text t = Add<Text> (parent, name);
				t.text = text;
				return t;
			}

			static Button Btn (GameObject parent, string name, string label)
			{
				GameObject go = Child (parent, name, typeof (Image), typeof (Button));
				Label (go, "Label", label);
				return go.GetComponent<Button> ();
			}
		}
	}
}
