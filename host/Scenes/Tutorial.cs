// Builders of the tutorial scene (the scripted first round) and of the first-run walkthrough's persistent arrow,
// which the lobby builder adds to the lobby.
using UnityEngine;
using UnityEngine.UI;
using kittyswipe;

namespace KittySwipeHost
{
	public static partial class Scenes
	{
		static readonly string[] tutSlots = { "left", "right", "up", "down" };

		static void Tutorial ()
		{
			GameObject cam = Obj ("Main Camera", typeof (Camera));
			cam.tag = "MainCamera";
			cam.transform.localPosition = new Vector3 (0, 0, -10);

			// The board: four slots (tagged with their swipe direction) each holding a pile, the card holder, the manager.
			GameObject board = Obj ("Board");
			SuitAsset suitAsset = board.AddComponent<SuitAsset> ();
			suitAsset.newsuitSpriteRedStage1 = Arts ("suitRed", 4);
			suitAsset.newsuitSpriteBlackStage1 = Arts ("suitBlack", 4);
			suitAsset.newsuitSpriteYellowStage1 = Arts ("suitYellow", 4);
			suitAsset.newsuitSpriteGreenStage1 = Arts ("suitGreen", 4);
			Vector3[] slotPos = { new Vector3 (-2, -0.5f, 0), new Vector3 (2, -0.5f, 0), new Vector3 (0, 2, 0), new Vector3 (0, -3, 0) };
			var slots = new GameObject[4];
			var piles = new GameObject[4];
			for (int i = 0; i < 4; i++) {
				slots[i] = Child (board, "slot_" + tutSlots[i]);
				slots[i].tag = tutSlots[i];
				slots[i].transform.localPosition = slotPos[i];
				piles[i] = Pile (slots[i], i, suitAsset);
				piles[i].tag = tutSlots[i];
			}
			GameObject targetParent = Child (board, "Target");

			// Cats by CAT value (the card picks one by index) and the four target cards, one per pile.
			var cats = new GameObject[(int)CAT.DOG + 1];
			for (int i = 0; i < cats.Length; i++) cats[i] = TutCat (((CAT)i).ToString ().ToLowerInvariant ());
			var cards = new GameObject[4];
			for (int i = 0; i < 4; i++) {
				GameObject c = new GameObject ("card" + i, typeof (Card));
				Card card = c.GetComponent<Card> ();
				card.suitValue = SUIT.GOODSUIT;
				GameObject bubble = Child (c, "cardBack", typeof (SpriteRenderer));
				Set (card, "cardBack", bubble.GetComponent<SpriteRenderer> ());
				GameObject div = Child (c, "div", typeof (SpriteRenderer)), icon = Child (c, "icon", typeof (SpriteRenderer), typeof (DoodleTween));
				icon.GetComponent<DoodleTween> ().enabled = false;
				icon.GetComponent<SpriteRenderer> ().sprite = Art ("item" + i);
				Set (card, "iconSprite", new[] { div.GetComponent<SpriteRenderer> (), icon.GetComponent<SpriteRenderer> () });
				Set (card, "redSprite", Arts ("cardRed", 4));
				Set (card, "blackSprite", Arts ("cardBlack", 4));
				Set (card, "yellowSprite", Arts ("cardYellow", 4));
				Set (card, "greenSprite", Arts ("cardGreen", 4));
				Set (card, "sprtThoughtBubble", new[] { Art ("bubble"), Art ("bubbleDog") });
				Set (card, "goPowerUps", cats);
				Engine.Prefab (c);
				cards[i] = c;
			}

			GameObject gm = Child (board, "GameManagerTutorial", typeof (GameManagerTutorial), typeof (SwipeControlsTutorial));
			GameManagerTutorial manager = gm.GetComponent<GameManagerTutorial> ();
			SwipeControlsTutorial swipe = gm.GetComponent<SwipeControlsTutorial> ();
			swipe.cam = cam.GetComponent<Camera> ();
			Set (manager, "suits", piles);
			manager.suitsParent = slots;
			Set (manager, "target", cards);
			Set (manager, "targetParent", targetParent.transform);
			Set (manager, "intBestScore", 10);
			Set (manager, "intBadScore", -5);
			Set (manager, "intStartingTime", 60);
			Set (manager, "intComboMultiplier", new[] { 1, 2, 3, 5 });
			Set (manager, "intComboMultiplierSwipes", new[] { 0, 5, 10, 20 });
			manager.goStarParticle = TutEffect ("StarParticle");
			manager.goSkullParticle = TutEffect ("SkullParticle");

			// The score board.
			GameObject hud = Obj ("HUD", typeof (Canvas));
			Set (manager, "txtScore", LobbyKit.Label (hud, "txtScore", "0"));
			Set (manager, "txtTimer", LobbyKit.Label (hud, "txtTimer", ""));
			Set (manager, "txtGoldEarned", LobbyKit.Label (hud, "txtGoldEarned", "0"));
			Set (manager, "imgTimerFiller", LobbyKit.Img (hud, "imgTimerFiller", "timerFiller"));
			GameObject combo = Child (hud, "goCombo");
			combo.SetActive (false);
			Set (manager, "goCombo", combo);
			Set (manager, "txtCombo", LobbyKit.Label (combo, "txtCombo", "0"));
			GameObject multiplier = Child (hud, "goMultiplier");
			multiplier.SetActive (false);
			Set (manager, "goMultiplier", multiplier);
			Set (manager, "txtMultiplier", LobbyKit.Label (multiplier, "txtMultiplier", "1"));

			// The countdown (3, 2, 1, go) and the box whose arrival starts the round.
			GameObject countdown = Obj ("goCountdown", typeof (Canvas));
			Set (manager, "goCountdown", countdown);
			Image count = LobbyKit.Img (countdown, "imgCountdown", null);
			Set (manager, "imgCountdown", count);
			Set (manager, "goCountdownImage", count.gameObject);
			Set (manager, "sprtCountdown", new[] { Art ("countdown3"), Art ("countdown2"), Art ("countdown1") });
			GameObject go = LobbyKit.Img (countdown, "goCountdownImageGo", "countdownGo").gameObject;
			go.SetActive (false);
			Set (manager, "goCountdownImageGo", go);
			GameObject box = Obj ("goBox", typeof (SpriteRenderer), typeof (Animator), typeof (StartGameTutorial));
			box.GetComponent<SpriteRenderer> ().sprite = Art ("box");
			box.GetComponent<Animator> ().AddClip ("car_arrive", 1.5f, "idle", new AnimationEvent { time = 1.5f, functionName = "StartKittySwipe" });
			box.SetActive (false);
			Set (manager, "goBox", box);

			// The lesson: the speaker's dialogue box with Continue, Skip, and the hand that shows the swipe to make.
			GameObject lesson = Obj ("Tutorial", typeof (Canvas), typeof (kittyswipe.Tutorial));
			kittyswipe.Tutorial tutorial = lesson.GetComponent<kittyswipe.Tutorial> ();
			GameObject npc = Child (lesson, "goNPC");
			npc.SetActive (false);
			Set (tutorial, "goNPC", npc);
			Set (tutorial, "imgNPC", LobbyKit.Img (npc, "imgNPC", null));
			Set (tutorial, "txtTutorial", LobbyKit.Label (npc, "txtTutorial", ""));
			LabelButton (npc, "btnContinue", "Continue", tutorial.OnClickContinue);
			LabelButton (lesson, "btnSkip", "Skip", tutorial.OnClickSkip);
			Set (tutorial, "sprtSuplada", Art ("npc_suplada"));
			Set (tutorial, "sprtEvilSmile", Art ("npc_evilsmile"));
			Set (tutorial, "sprtSatisfied", Art ("npc_satisfied"));
			GameObject hand = Child (lesson, "goHandGuide");
			hand.SetActive (false);
			GameObject handSprite = Child (hand, "hand", typeof (SpriteRenderer), typeof (Animator));
			handSprite.GetComponent<SpriteRenderer> ().sprite = Art ("handguide");
			foreach (string dir in tutSlots) handSprite.GetComponent<Animator> ().AddClip (dir, 1f, dir);
			Set (tutorial, "goHandGuide", hand);

			// The booster window of a first run: only its Play button, where the walkthrough's arrow points.
			GameObject window = Obj ("ScrollViewWindowTutorial", typeof (Canvas), typeof (ScrollViewWindowTutorial));
			ScrollViewWindowTutorial boosters = window.GetComponent<ScrollViewWindowTutorial> ();
			LobbyKit.Img (window, "imgBoosters", "boosterWindow");
			boosters.goPlayButton = LabelButton (window, "goPlayButton", "Play", boosters.OnClickPlay);
		}

		/// The walkthrough's persistent object, built with the lobby: its arrow and where the arrow stands for parts 1-4.
		static void WalkthroughObjects (GameObject lobby)
		{
			GameObject go = Obj ("WalkthroughTutorial", typeof (WalkthroughTutorial));
			WalkthroughTutorial walkthrough = go.GetComponent<WalkthroughTutorial> ();
			walkthrough.goArrow = Child (go, "goArrow");
			GameObject arrow = Child (walkthrough.goArrow, "arrow", typeof (SpriteRenderer), typeof (ArrowTween));
			arrow.GetComponent<SpriteRenderer> ().sprite = Art ("arrow");
			// Play button, booster window's Play, recruit (shop) button, lure button; the angle turns the arrow to it.
			walkthrough.arrowPositions = new[] { new Vector3 (0, -6.5f, 0), new Vector3 (0, -8f, 0), new Vector3 (-5.5f, -6.5f, 0), new Vector3 (0, -4f, 0) };
			walkthrough.arrowAngles = new[] { 0f, 0f, 0f, 0f };
		}

		// ---- the tutorial's pieces ----
		/// A cat prefab: its sprite child carries the Animator and the animation events (reaction, then leave).
		static GameObject TutCat (string name)
		{
			GameObject cat = new GameObject ("cat_" + name);
			GameObject sprite = Child (cat, "sprite", typeof (SpriteRenderer), typeof (Animator), typeof (CatAnimationEvents));
			sprite.GetComponent<SpriteRenderer> ().sprite = Art ("cat_" + name);
			Animator anim = sprite.GetComponent<Animator> ();
			anim.AddClip ("good", 1f, null, new AnimationEvent { time = 0.3f, functionName = "ParticleEffect" }, new AnimationEvent { time = 1f, functionName = "CatDestroy" });
			anim.AddClip ("bad", 1f, null, new AnimationEvent { time = 0.3f, functionName = "BadParticleEffect" }, new AnimationEvent { time = 1f, functionName = "CatDestroy" });
			return Engine.Prefab (cat);
		}
		/// A particle prefab that removes itself when its clip ends.
		static GameObject TutEffect (string name)
		{
			GameObject fx = new GameObject (name);
			GameObject ps = Child (fx, "particles", typeof (ParticleSystem), typeof (Animator), typeof (ParticleEffect));
			ps.GetComponent<Animator> ().AddClip ("play", 0.5f, null, new AnimationEvent { time = 0.5f, functionName = "Destroy" }).Play ("play");
			return Engine.Prefab (fx);
		}
	}
}
