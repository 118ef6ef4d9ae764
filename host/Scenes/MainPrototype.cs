// Builder of the `main` scene: the prototype round (GameManager with its board, cards and HUD), the prototype's
// TargetManager (Suplada showing one of her suits) and its Timer.
using UnityEngine;
using UnityEngine.UI;
using kittyswipe;

namespace KittySwipeHost
{
	public static partial class Scenes
	{
		static readonly string[] mainSlots = { "left", "right", "up", "down" };

		static void MainPrototype ()
		{
			Obj ("Main Camera", typeof (Camera)).tag = "MainCamera";
			// GameManager's Awake stops the menu music: the scene carries its AudioController (a second one removes itself).
			Audio_ ();

			GameObject go = Obj ("GameManager", typeof (GameManager));
			GameManager gm = go.GetComponent<GameManager> ();
			SuitAsset suitAsset = go.AddComponent<SuitAsset> ();
			suitAsset.newsuitSpriteRedStage1 = Arts ("suitRed", 4);
			suitAsset.newsuitSpriteBlackStage1 = Arts ("suitBlack", 4);
			suitAsset.newsuitSpriteYellowStage1 = Arts ("suitYellow", 4);
			suitAsset.newsuitSpriteGreenStage1 = Arts ("suitGreen", 4);
			Set (gm, "suitAsset", suitAsset);

			// The board: four slots tagged with their swipe direction, each holding a pile (its Animator flips and squeezes
			// it) with the suit; the target holder sits on the board, whose cats the cards place beside it.
			GameObject board = Child (go, "Board");
			Vector3[] slotPos = { new Vector3 (-2, -0.5f, 0), new Vector3 (2, -0.5f, 0), new Vector3 (0, 2, 0), new Vector3 (0, -3, 0) };
			var slots = new GameObject[4];
			var piles = new GameObject[4];
			for (int i = 0; i < 4; i++) {
				slots[i] = Child (board, "slot_" + mainSlots[i]);
				slots[i].tag = mainSlots[i];
				slots[i].transform.localPosition = slotPos[i];
				piles[i] = Pile (slots[i], i, suitAsset);
				piles[i].GetComponent<Animator> ().AddClip ("flipTrigger", 0.3f, null).AddClip ("squeeze", 0.3f, null);
			}
			Set (gm, "suits", piles);
			gm.suitsParent = slots;
			GameObject targetParent = Child (board, "Target");
			Set (gm, "targetParent", targetParent.transform);
			Set (gm, "startingPos", new Vector3 (0, -0.5f, 0));

			// The four target cards (one per pile) and the cats they call, by CAT value.
			var cats = new GameObject[(int)CAT.DOG + 1];
			for (int i = 0; i < cats.Length; i++) cats[i] = MainCat (((CAT)i).ToString ().ToLowerInvariant ());
			var cards = new GameObject[4];
			for (int i = 0; i < 4; i++) {
				GameObject c = new GameObject ("card" + i, typeof (Card));
				Card card = c.GetComponent<Card> ();
				card.suitValue = SUIT.GOODSUIT;
				GameObject back = Child (c, "cardBack", typeof (SpriteRenderer));
				Set (card, "cardBack", back.GetComponent<SpriteRenderer> ());
				GameObject div = Child (c, "div", typeof (SpriteRenderer)), icon = Child (c, "icon", typeof (SpriteRenderer));
				icon.GetComponent<SpriteRenderer> ().sprite = Art ("item" + i);
				Set (card, "iconSprite", new[] { div.GetComponent<SpriteRenderer> (), icon.GetComponent<SpriteRenderer> () });
				Set (card, "sprtThoughtBubble", new[] { Art ("bubble"), Art ("bubble_dog") });
				Set (card, "goPowerUps", cats);
				cards[i] = Engine.Prefab (c);
			}
			Set (gm, "target", cards);

			// Scores and the combo table: five multiplier tiers and the good swipes each needs.
			Set (gm, "intStartingTime", 60);
			Set (gm, "intBestScore", 20);
			Set (gm, "intGoodScore", 10);
			Set (gm, "intBadScore", -10);
			Set (gm, "intComboCountPower", 1);
			Set (gm, "intComboMultiplier", new[] { 1, 2, 3, 4, 5 });
			Set (gm, "intComboMultiplierSwipes", new[] { 0, 10, 20, 30, 40 });
			Set (gm, "intBombCountSwipe", 5);
			Set (gm, "intFreezeCountSwipe", 4);
			Set (gm, "intTimePowerAdd", 1);

			// The HUD.
			GameObject hud = Child (go, "HUD", typeof (RectTransform), typeof (Canvas));
			Set (gm, "txtTimer", LobbyKit.Label (hud, "txtTimer", ""));
			Set (gm, "txtScore", LobbyKit.Label (hud, "txtScore", "0"));
			Set (gm, "txtGoldEarned", LobbyKit.Label (hud, "txtGoldEarned", "0"));
			Set (gm, "txtShield", LobbyKit.Label (hud, "txtShield", "0"));
			Image filler = LobbyKit.Img (hud, "imgTimerFiller", "timer_bar");
			filler.fillAmount = 0f;
			Set (gm, "imgTimerFiller", filler);
			Set (gm, "btnPause", LabelButton (hud, "btnPause", "Pause", gm.OnClickPause));
			GameObject combo = Child (hud, "goCombo");
			Set (gm, "txtCombo", LobbyKit.Label (combo, "txtCombo", "0"));
			combo.SetActive (false);
			Set (gm, "goCombo", combo);
			GameObject multiplier = Child (hud, "goMultiplier");
			Set (gm, "txtMultiplier", LobbyKit.Label (multiplier, "txtMultiplier", "1"));
			multiplier.SetActive (false);
			Set (gm, "goMultiplier", multiplier);
			Set (gm, "goBorder", LobbyKit.Img (hud, "goBorder", "border").gameObject);
			((GameObject)Get (gm, "goBorder")).SetActive (false);
			Set (gm, "goRedFlash", LobbyKit.Img (hud, "goRedFlash", "red_flash").gameObject);
			((GameObject)Get (gm, "goRedFlash")).SetActive (false);

			// The arrows that bob around the board when the round starts.
			GameObject arrows = Child (hud, "goArrowParent");
			var arrow = new GameObject[4];
			for (int i = 0; i < 4; i++) {
				arrow[i] = Child (arrows, "arrow_" + mainSlots[i], typeof (SpriteRenderer));
				arrow[i].GetComponent<SpriteRenderer> ().sprite = Art ("arrow_" + mainSlots[i]);
				arrow[i].transform.localPosition = slotPos[i] * 0.5f;
			}
			arrows.SetActive (false);
			Set (gm, "goArrowParent", arrows);
			Set (gm, "goArrows", arrow);

			// The countdown: three numbers, then "GO!", then the box drops and its clip's end starts the round.
			GameObject countdown = Child (hud, "goCountdown");
			Image number = LobbyKit.Img (countdown, "imgCountdown", null);
			Set (gm, "goCountdown", countdown);
			Set (gm, "imgCountdown", number);
			Set (gm, "goCountdownImage", number.gameObject);
			Set (gm, "sprtCountdown", Arts ("countdown", 3));
			GameObject goImage = LobbyKit.Img (countdown, "goCountdownImageGo", "countdown_go").gameObject;
			goImage.SetActive (false);
			Set (gm, "goCountdownImageGo", goImage);
			GameObject box = Child (go, "goBox");
			GameObject boxSprite = Child (box, "box", typeof (SpriteRenderer), typeof (Animator), typeof (PrototypeStart));
			boxSprite.GetComponent<SpriteRenderer> ().sprite = Art ("box");
			boxSprite.GetComponent<Animator> ().AddClip ("boxdrop", 1f, "idle", new AnimationEvent { time = 1f, functionName = "StartKittySwipe" });
			box.SetActive (false);
			Set (gm, "goBox", box);

			// Time's up, then the game-over panel (retry, quit); the pause panel with the volume sliders; no lives left.
			GameObject timesUp = LobbyKit.Img (hud, "goTimesup", "times_up").gameObject;
			timesUp.SetActive (false);
			Set (gm, "goTimesup", timesUp);
			GameObject over = Child (hud, "goGameOverPanel", typeof (RectTransform));
			LobbyKit.Label (over, "title", "Game Over");
			Set (gm, "btnRetry", LabelButton (over, "btnRetry", "Retry", gm.OnClickRetry));
			LabelButton (over, "btnQuit", "Quit", gm.OnClickQuit);
			over.SetActive (false);
			Set (gm, "goGameOver", over);
			GameObject pause = Child (hud, "goPausePanel", typeof (RectTransform));
			Set (gm, "bgmSlider", MainSlider (pause, "bgmSlider", gm.OnBGMVolume));
			Set (gm, "sfxSlider", MainSlider (pause, "sfxSlider", gm.OnSFXVolume));
			LabelButton (pause, "btnResume", "Resume", gm.Unpause);
			LabelButton (pause, "btnQuit", "Quit", gm.OnClickQuit);
			pause.SetActive (false);
			Set (gm, "goPause", pause);
			GameObject noLife = Child (hud, "goNoLifePopup", typeof (RectTransform));
			LobbyKit.Label (noLife, "message", "No lives left");
			LabelButton (noLife, "btnOk", "OK", gm.OnClickNoLife);
			noLife.SetActive (false);
			Set (gm, "goNoLife", noLife);

			// The prototype's TargetManager: Suplada in one of her four suits, never the bad one.
			GameObject suplada = Obj ("TargetManager", typeof (TargetManager));
			TargetManager tm = suplada.GetComponent<TargetManager> ();
			var suits = new GameObject[4];
			for (int i = 0; i < 4; i++) {
				suits[i] = Child (suplada, "suplada" + i, typeof (SpriteRenderer));
				suits[i].GetComponent<SpriteRenderer> ().sprite = Art ("suplada_suit" + i);
			}
			Set (tm, "target", suits);
			Set (tm, "badtargetIndex", 3);
			Set (tm, "startingPos", new Vector3 (0, 3.5f, 0));
			Set (tm, "suitsParent", slots);
			Set (tm, "txtScore", Get (gm, "txtScore"));
			Set (tm, "intBestScore", 20);
			Set (tm, "intGoodScore", 10);
			Set (tm, "intBadScore", -10);

			// The prototype's Timer, a countdown of its own.
			GameObject timer = Obj ("Timer", typeof (Timer));
			Set (timer.GetComponent<Timer> (), "txtTimer", LobbyKit.Label (timer, "txtTimer", ""));
			Set (timer.GetComponent<Timer> (), "intStartingTime", 60);
		}

		/// The prototype's start script (the end event of the box-drop clip) is not in the repository: this stand-in does
		/// for GameManager what StartGame.StartKittySwipe does for GameManager3.
		sealed class PrototypeStart : MonoBehaviour
		{
			void StartKittySwipe ()
			{
				GameManager._instance.OnStart ();
				GameManager._instance.isGameStart = true;
				GameManager._instance.isSwipeEnabled = true;
			}
		}

		// ---- the prototype's pieces ----
		static Slider MainSlider (GameObject parent, string name, UnityEngine.Events.UnityAction<float> onChange)
		{
			Slider s = Add<Slider> (parent, name);
			s.onValueChanged.AddListener (onChange);
			return s;
		}
		/// A cat prefab: its sprite child carries the Animator.
		static GameObject MainCat (string name)
		{
			GameObject cat = new GameObject ("cat_" + name);
			GameObject sprite = Child (cat, "sprite", typeof (SpriteRenderer), typeof (Animator));
			sprite.GetComponent<SpriteRenderer> ().sprite = Art ("cat_" + name);
			return Engine.Prefab (cat);
		}
	}
}
