/*
 * Runs one round of a swipe-matching game: a countdown, then a stream of target cards that the
 * player sends to one of four item slots by swiping. Each swipe reaches Score through
 * SwipeControls.OnSwipe, which OnStart subscribes to. Score judges the swipe and updates combo,
 * multiplier, lives and score, then HandleOnSwipe or its own tail calls ChangeTarget. ChangeTarget
 * reshuffles the items, lets a generator colour them and mark the best ones, builds a new card and
 * picks its cat, dog or toad. State is shared through fields such as intMultiplier, intSetIndex,
 * intTargetIndex, colorOfTarget and the power-up counters, and Update runs an idle timer that
 * penalises a slow player or clears a toad card.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using fennonor;
using utilities;

namespace kittyswipe
{
	public class GameManager3 : MonoBehaviour
	{
		/// <summary>
		/// Set to true by HandleOnSwipe at the start of each cat swipe animation; it is static, so
		/// other scripts can read it without the instance.
		/// </summary>
		public static bool isCatMoving;

		public bool isGameStart;

		public bool isGameEnded;

		public int intHighestCombo;

		public int intGoldAcquired;

		public int intGoldValue;

		public float floatGoldCardChance;

		public bool isBombPowerActive;

		public bool isMagnetPowerActive;

		public bool isTimePowerActive;

		public bool isBoostShieldActive;

		public bool isBoostGoldActive;

		public bool isBoostComboActive;

		/// <summary>
		/// Remaining lives. A miss or a timeout takes one, PowerupShield adds one up to a cap of 3,
		/// and reaching 0 or less calls GameOver2.
		/// </summary>
		public int intBoostShieldDur;

		public bool isSwipeEnabled;

		public Vector3 catStartPos;

		public GameObject targetGO;

		public int intScore;

		public GameObject goCat;

		public bool isDragEnabled;

		public GameObject goGoodItem;

		/// <summary>
		/// Current combo multiplier. Combo sets it from the tier table and every penalty sets it to
		/// 1. Many branches compare it with intComboMultiplier entries to unlock harder item sets,
		/// dogs, toads and the timer.
		/// </summary>
		public int intMultiplier;

		public Text applicationLog;

		/// <summary>
		/// True while the current card is a toad. Any swipe then counts as a miss, and the card is
		/// only cleared by letting the idle timer run out (see ResetCombo).
		/// </summary>
		public bool isToad;

		public Camera particleCamera;

		/// <summary>
		/// Assigned in Awake so that other scripts can reach the running manager.
		/// </summary>
		public static GameManager3 _instance;

		/// <summary>
		/// The four item objects. Generators address them by index 0–3 (suits[i]), while
		/// ShuffleSuits moves them between slots, so suits[i] need not sit in suitsParent[i].
		/// </summary>
		[SerializeField]
		private GameObject[] suits;

		/// <summary>
		/// The four slot anchors. Index 0 is left, 1 right, 2 up and 3 down, which is how Score,
		/// HandleOnSwipe and the effect spawners map a swipe direction to a slot.
		/// </summary>
		[SerializeField]
		public GameObject[] suitsParent;

		[SerializeField]
		private GameObject target;

		[SerializeField]
		private Transform targetParent;

		[SerializeField]
		private int badtargetIndex;

		[SerializeField]
		private Vector3 startingPos;

		[SerializeField]
		private int intBestScore;

		[SerializeField]
		private int intGoodScore;

		[SerializeField]
		private int intBadScore;

		[SerializeField]
		private Text txtTimer;

		[SerializeField]
		private Text txtCombo;

		[SerializeField]
		private Text txtScore;

		[SerializeField]
		private Text txtMultiplier;

		[SerializeField]
		private Text txtGoldEarned;

		[SerializeField]
		private int intStartingTime;

		/// <summary>
		/// Number of judged swipes a bomb power lasts. PowerUpBomb sets it to the cat's level.
		/// </summary>
		[SerializeField]
		private int intBombCountSwipe;

		/// <summary>
		/// Multiplier tiers, read in parallel with intComboMultiplierSwipes. The code reads indices
		/// up to 16, so the array needs at least 17 entries.
		/// </summary>
		[SerializeField]
		private int[] intComboMultiplier;

		/// <summary>
		/// Swipe-count threshold for each tier in intComboMultiplier. Combo scans both arrays from
		/// the top down, so this array must be at least as long.
		/// </summary>
		[SerializeField]
		private int[] intComboMultiplierSwipes;

		public float floatRandTime = 15f;

		public float floatRandBomb = 5f;

		public float floatRandMagnet = 50f;

		[SerializeField]
		private float fltTimeChance;

		[SerializeField]
		private float fltBombChance;

		[SerializeField]
		private float fltMagnetChance;

		/// <summary>
		/// Width of the dog band in ItemSetGeneration's 0–100 roll. ChallengeMultiplier rewrites it
		/// for each multiplier tier, so the value set on one card applies to the roll for the next
		/// card.
		/// </summary>
		[SerializeField]
		private float fltReverseChance;

		/// <summary>
		/// Width of the toad band, which sits just above the dog band in the same roll.
		/// </summary>
		[SerializeField]
		private float fltPoisonChance;

		[SerializeField]
		private GameObject goGameOver;

		[SerializeField]
		private SuitAsset suitAsset;

		[SerializeField]
		private GameObject goBadSwipeSfx;

		[SerializeField]
		private GameObject goGoodSwipeSfx;

		[SerializeField]
		private GameObject goBombEffect;

		[SerializeField]
		private GameObject goMagnetIndicator;

		[SerializeField]
		private GameObject goGoldCoins;

		[SerializeField]
		private Image imgTimerFiller;

		[SerializeField]
		private Image imgCountdown;

		[SerializeField]
		private Sprite[] sprtCountdown;

		[SerializeField]
		private GameObject goCountdown;

		[SerializeField]
		private GameObject goCountdownImage;

		[SerializeField]
		private GameObject goCountdownImageGo;

		[SerializeField]
		public GameObject goBox;

		[SerializeField]
		private GameObject[] goCats;

		[SerializeField]
		private float fltCatMoveSpeed;

		[SerializeField]
		private GameObject goPause;

		[SerializeField]
		private GameObject goBorder;

		[SerializeField]
		private Button btnRetry;

		[SerializeField]
		private Slider sfxSlider;

		[SerializeField]
		private Slider bgmSlider;

		[SerializeField]
		private GameObject goTimesup;

		[SerializeField]
		private Button btnPause;

		/// <summary>
		/// Index of the item (into suits) that the current card is built around. TargetGenerator
		/// picks it at random for every card.
		/// </summary>
		private int intTargetIndex;

		private int intTimer;

		private float fltTimer;

		[SerializeField]
		private int intTimePowerAdd;

		/// <summary>
		/// Number of swipes a freeze (magnet) power lasts. PowerUpMagnet sets it to the cat's
		/// level, and CheckCatEffects counts swipes against it.
		/// </summary>
		[SerializeField]
		private int intFreezeCountSwipe;

		/// <summary>
		/// Amount added to intComboCount for each success. The combo shown on screen is therefore a
		/// multiple of this value, while intSwipeCount counts single successes for the tier lookup.
		/// </summary>
		[SerializeField]
		private int intComboCountPower;

		[SerializeField]
		private GameObject goRedFlash;

		[SerializeField]
		private GameObject[] goArrows;

		[SerializeField]
		private GameObject goArrowParent;

		[SerializeField]
		private Text txtShield;

		[SerializeField]
		private GameObject goCombo;

		[SerializeField]
		private Animator animCombo;

		[SerializeField]
		private GameObject goMultiplier;

		[SerializeField]
		private Image imgShieldFill;

		/// <summary>
		/// Seconds of inactivity before Update calls ResetCombo. ChallengeMultiplier overwrites it
		/// at tiers 6, 10 and 14 and never restores it, so it keeps the last value it was given
		/// even after the multiplier falls.
		/// </summary>
		[SerializeField]
		private float fltIdleTime;

		[SerializeField]
		private GameObject goNoLife;

		[SerializeField]
		private GameObject goTimer;

		[SerializeField]
		private Animator[] goLives;

		[SerializeField]
		public GameObject goHandguide;

		[SerializeField]
		public GameObject goStarParticle;

		[SerializeField]
		public GameObject goSkullParticle;

		[SerializeField]
		public GameObject goDialog;

		[SerializeField]
		public GameObject[] goPointers;

		[SerializeField]
		public Sprite[] sprtTextDialog;

		[SerializeField]
		public SpriteRenderer imgTextDialog;

		[SerializeField]
		private GameObject goDim;

		[SerializeField]
		private Text txtLog;

		[SerializeField]
		private Text txtLogNoImage;

		[SerializeField]
		private GameObject goArrow;

		[SerializeField]
		private GameObject goLog;

		[SerializeField]
		private GameObject goLogNoImage;

		[SerializeField]
		private Image imgGameTip;

		[SerializeField]
		private Sprite[] sprtGameTip;

		[SerializeField]
		private Sprite[] sprtStages;

		[SerializeField]
		private SpriteRenderer sprtrndrCurrentStage;

		[SerializeField]
		private GameObject goSmoke;

		[SerializeField]
		private Animator animTimerEffect;

		[SerializeField]
		private Toggle toggleTip;

		[SerializeField]
		private GameObject goStudio;

		[SerializeField]
		private GameObject goUnicorn;

		[SerializeField]
		private GameObject goFuture;

		[SerializeField]
		private GameObject goTapToolTip;

		[SerializeField]
		private Animator animMultiplier;

		private System.Random _random = new System.Random();

		/// <summary>
		/// Filled once by InitializeSuits with the same objects as suits. ShuffleSuits reads it by
		/// shuffled index to move items between slots.
		/// </summary>
		private List<GameObject> itemList = new List<GameObject>();

		private List<int> targetList = new List<int>();

		private List<int> suitList = new List<int>();

		private DIRECTIONS DirLastSwipe;

		private int intMagnetFollow;

		/// <summary>
		/// True while the bomb power is active. ChangeTarget then hides one wrong item per card,
		/// and Score ignores swipes aimed at the hidden slot.
		/// </summary>
		private bool boolIsBombPower;

		/// <summary>
		/// True while the freeze (magnet) power is active. The item layout and colours then stay as
		/// they are, and only the card is rebuilt by IcePowerChecker.
		/// </summary>
		private bool boolIsMagnetPower;

		private int intBombPowerDur = 10;

		private int intMagnetPowerQuan = 10;

		/// <summary>
		/// When true, Update does nothing. GameOver2 sets it for good, and ToolTip sets it only
		/// until EnableTapToolTip clears it.
		/// </summary>
		private bool boolEndTimer;

		private bool boolisReversed;

		/// <summary>
		/// Number of successes since the last penalty. Combo compares it with the tier thresholds
		/// to pick the multiplier.
		/// </summary>
		private int intSwipeCount;

		private int intComboCount;

		private int intBombCount;

		private COLOR colorVal;

		private bool hasBombedSuit;

		private int intBombIndex;

		private float fltCurrentTime;

		private float fltDeltaTime;

		private int intCountdown;

		private int intFreezeCount;

		/// <summary>
		/// Identifies which generator built the current item set (1–7). GenerationOfTarget and
		/// IcePowerChecker switch on it to shape the card.
		/// </summary>
		private int intSetIndex;

		private bool isStopTweening;

		private float fltTweenDuration;

		/// <summary>
		/// Seconds since the last swipe or timeout. It drives the idle penalty and the fill of
		/// imgShieldFill.
		/// </summary>
		private float fltComboIdleTime;

		private bool isTweenOnce;

		private bool hasCat;

		/// <summary>
		/// Makes the first set of a round come from GenerateItemSet1. Every later normal set goes
		/// through ChallengeMultiplier.
		/// </summary>
		private bool isFirstItemSet;

		private COLOR targetColorVal;

		private int intTimePowerDur;

		private bool isNoDogActive;

		private string strTipPrefs;

		/// <summary>
		/// Colour that set-2/3/4/6/7 cards are drawn in. The generators set it, and
		/// GenerationOfTarget and IcePowerChecker read it.
		/// </summary>
		private COLOR colorOfTarget;

		/// <summary>
		/// Suit index that a frozen set-2, set-4 or set-7 card is redrawn with. Only
		/// GenerateColorMatchNotSuit assigns it.
		/// </summary>
		private int intTargetOnIcePower;

		/// <summary>
		/// True while the current card is a dog. CatAndDogGeneration then flips the card's
		/// suitValue to BADSUIT, so the swipe only scores on an item marked bad.
		/// </summary>
		private bool isDog;

		/// <summary>
		/// Number of upcoming cards that are forced to GenerateItemSet1 after a WIZARD match.
		/// ItemSetGeneration takes one off for each card.
		/// </summary>
		private int intItemMatchDur;

		/// <summary>
		/// One flag per tip index (0 dog, 1 colour match, 2 suit match, 3 timer, 4 toad).
		/// ShowGameTips clears a flag the first time that tip comes up, so each tip appears at most
		/// once per round.
		/// </summary>
		private bool[] gameTips;

		private int intGameTipIndex;

		private int intCurrentStage;

		/// <summary>
		/// Score stage, 0 to 3, set in ChangeTarget from the score thresholds 5 000, 40 000 and 100
		/// 000. It is static and reset to 0 in OnStart.
		/// </summary>
		public static int intStage;

		/// <summary>
		/// Number of dog rolls that are still turned into normal sets after a POLICE match.
		/// </summary>
		private int intNoDogDur;

		/// <summary>
		/// Fractional bonus to the idle time. For example, a MONK playground cat at level 2 gives
		/// 20, so this becomes 0.2 and the tier-6 idle time becomes 2.5 + 2.5 × 0.2 = 3.0 s.
		/// </summary>
		private float fltTimerIncrease;

		/// <summary>
		/// Runs before the countdown. It registers the singleton, loads the saved volumes into the
		/// sliders (0 if never saved) and clears cat activation flags so that GenerateCats draws
		/// from a known pool.
		/// </summary>
		private void Awake()
		{
			_instance = this;
			txtTimer.text = string.Empty + intStartingTime;
			Audio.audioControlInstance.StopBGM("menu");
			bgmSlider.value = PlayerPrefs.GetFloat("BGMVolume");
			sfxSlider.value = PlayerPrefs.GetFloat("SFXVolume");
			ResetActivation();
			FennoNor.Instance.HideLoadingScreen();
			Audio.audioControlInstance.PlayBGM("game");
		}

		/// <summary>
		/// Starts the 3-2-1 countdown from the beginning. Countdown restarts itself once per second
		/// until intCountdown reaches 4.
		/// </summary>
		public void OnCountdown()
		{
			intCountdown = 0;
			StartCoroutine(Countdown());
			SA_Singleton<AndroidGoogleAnalytics>.instance.SendView("InGame Screen");
		}

		/// <summary>
		/// Sets up a fresh round. Swipes start reaching Score from here on, and OnDestroy and
		/// GameOver2 remove the subscription. InitializeSuits must run before ChangeTarget, because
		/// ShuffleSuits reads itemList by index.
		/// </summary>
		public void OnStart()
		{
			SwipeControls.OnSwipe += new SwipeControls.SwipeDirection(Score);
			intStage = 0;
			isSwipeEnabled = true;
			boolIsMagnetPower = false;
			boolIsBombPower = false;
			intSwipeCount = 0;
			intTimer = intStartingTime;
			fltTimer = intTimer;
			boolEndTimer = false;
			intHighestCombo = 0;
			intGoldValue = 5;
			hasBombedSuit = false;
			fltComboIdleTime = 0f;
			isTweenOnce = false;
			isFirstItemSet = true;
			txtShield.text = intBoostShieldDur.ToString();
			intScore = 0;
			intTimePowerDur = 0;
			gameTips = new bool[5] { true, true, true, true, true };
			// PowerUpTimerIncrease returns a whole percentage, so 20 becomes 0.2.
			fltTimerIncrease = PowerUpTimerIncrease() / 100f;
			InitializeSuits();
			ChangeTarget();
			TweenArrow();
			GameTipToggleValue();
		}

		private void Loading()
		{
		}

		/// <summary>
		/// Removing a newly built delegate works because C# delegate removal matches on target and
		/// method, so it undoes the subscription made in OnStart.
		/// </summary>
		private void OnDestroy()
		{
			SwipeControls.OnSwipe -= new SwipeControls.SwipeDirection(Score);
			EventManager.RemoveListener(OnClickPause);
			EventManager.RemoveListener(Unpause);
		}

		/// <summary>
		/// Idle timer. It only runs while the game is started and not halted by game over or a
		/// tooltip, and it stops while timeScale is 0 because deltaTime is then 0.
		/// </summary>
		private void Update()
		{
			if (!isGameStart || boolEndTimer)
			{
				return;
			}
			fltComboIdleTime += Time.deltaTime * 1f;
			if (fltComboIdleTime >= fltIdleTime)
			{
				// A timeout only penalises once the multiplier has reached tier 6 and the combo is
				// above zero, and not while a time power runs or god mode is on. A toad card
				// always takes this path, because waiting out a toad is how it is cleared.
				if (intComboCount > 0 && intMultiplier >= intComboMultiplier[6] && ((intTimePowerDur <= 0 && !LandingScreen.isGodMode) || isToad))
				{
					ResetCombo();
				}
				fltComboIdleTime = 0f;
			}
			else if (intComboCount > 0)
			{
				// The bar fills to 1 as the idle time runs out. For example, with fltIdleTime 2.5
				// it is half full after 1.25 s.
				imgShieldFill.fillAmount += Time.deltaTime / fltIdleTime;
			}
			else
			{
				imgShieldFill.fillAmount = 0f;
			}
		}

		/// <summary>
		/// Each run plays the sound for the current step. Steps 0–2 also show a number sprite, and
		/// step 3 swaps to the go image, so sprtCountdown needs at least three sprites.
		/// </summary>
		private IEnumerator Countdown()
		{
			string[] strCountSfx = new string[4] { "3", "2", "1", "swipe" };
			Audio.audioControlInstance.PlaySFX(strCountSfx[intCountdown]);
			if (intCountdown < 4)
			{
				if (intCountdown < 3)
				{
					imgCountdown.sprite = sprtCountdown[intCountdown];
				}
				if (intCountdown == 3)
				{
					goCountdownImage.SetActive(false);
					goCountdownImageGo.SetActive(true);
				}
			}
			intCountdown++;
			yield return new WaitForSeconds(1f);
			// Four one-second steps in all. After the last one the box arrives and the countdown
			// overlay is hidden.
			if (intCountdown < 4)
			{
				StartCoroutine(Countdown());
				yield break;
			}
			goBox.SetActive(true);
			goBox.GetComponentInChildren<Animator>().Play("car_arrive");
			goCountdown.SetActive(false);
		}

		/// <summary>
		/// Activates each item and appends it to itemList. ShuffleSuits relies on itemList holding
		/// the items in suits order.
		/// </summary>
		private void InitializeSuits()
		{
			_random = new System.Random();
			int[] intSuitIndex = new int[4] { 0, 1, 2, 3 };
			int[] intResultSuitIndex = ShuffleArrayToolInteger(intSuitIndex);
			for (int i = 0; i < suits.Length; i++)
			{
				suits[i].SetActive(true);
				itemList.Add(suits[i]);
			}
		}

		/// <summary>
		/// Bounces the four direction arrows 0.2 local units back and forth every 0.2 s, then hides
		/// them after 1.5 s through TweenArrowStop.
		/// </summary>
		private void TweenArrow()
		{
			goArrowParent.SetActive(true);
			iTween.MoveTo(goArrows[0], iTween.Hash("islocal", true, "x", goArrows[0].transform.localPosition.x + 0.2f, "easetype", iTween.EaseType.linear, "time", 0.2f, "looptype", iTween.LoopType.pingPong));
			iTween.MoveTo(goArrows[1], iTween.Hash("islocal", true, "x", goArrows[1].transform.localPosition.x - 0.2f, "easetype", iTween.EaseType.linear, "time", 0.2f, "looptype", iTween.LoopType.pingPong));
			iTween.MoveTo(goArrows[2], iTween.Hash("islocal", true, "y", goArrows[2].transform.localPosition.y - 0.2f, "easetype", iTween.EaseType.linear, "time", 0.2f, "looptype", iTween.LoopType.pingPong));
			iTween.MoveTo(goArrows[3], iTween.Hash("islocal", true, "y", goArrows[3].transform.localPosition.y + 0.2f, "easetype", iTween.EaseType.linear, "time", 0.2f, "looptype", iTween.LoopType.pingPong));
			StartCoroutine(TweenArrowStop());
		}

		private IEnumerator TweenArrowStop()
		{
			yield return new WaitForSeconds(1.5f);
			goArrowParent.SetActive(false);
		}

		/// <summary>
		/// StartCoroutine runs this body up to its only yield at once, so the items are already
		/// moved when ChangeTarget goes on to ItemSetGeneration.
		/// </summary>
		private IEnumerator ShuffleSuits()
		{
			if (!boolIsMagnetPower)
			{
				_random = new System.Random();
				int[] intSuitIndex = new int[4] { 0, 1, 2, 3 };
				int[] intResultSuitIndex = ShuffleArrayToolInteger(intSuitIndex);
				// Slot j receives item itemList[r[j]], which is placed at the slot's origin and
				// takes the slot's tag. For example, r = {2,0,3,1} puts item 2 on the left and
				// item 0 on the right. Tags matter because BombedSuit and CheckIdleTip read the
				// parent slot's tag.
				for (int j = 0; j < suits.Length; j++)
				{
					itemList[intResultSuitIndex[j]].transform.parent = suitsParent[j].transform;
					itemList[intResultSuitIndex[j]].transform.localPosition = Vector3.zero;
					itemList[intResultSuitIndex[j]].tag = suitsParent[j].tag;
					suits[j].GetComponent<Animator>().SetTrigger("flipTrigger");
				}
			}
			else
			{
				// While frozen, no item moves. The animators are only reset to idle.
				for (int i = 0; i < suits.Length; i++)
				{
					suits[i].GetComponent<Animator>().Play("ItemIdle");
				}
			}
			yield return null;
		}

		public void SqueezeAnimation()
		{
			for (int i = 0; i < suits.Length; i++)
			{
				suits[i].GetComponent<Animator>().Play("squeeze");
			}
		}

		public void StopSqueezeAnimation()
		{
			for (int i = 0; i < suits.Length; i++)
			{
				suits[i].GetComponent<Animator>().Play("ItemIdle");
			}
		}

		/// <summary>
		/// Random permutation. Each value gets a random key and the values are returned in key
		/// order. Equal keys keep their input order because OrderBy is stable, and an empty input
		/// gives an empty array.
		/// </summary>
		private int[] ShuffleArrayToolInteger(int[] arr)
		{

            List<KeyValuePair<int, int>> listOfKeyValues = new List<KeyValuePair<int, int>>();
			foreach (int key in arr)
			{
				listOfKeyValues.Add(new KeyValuePair<int, int>(_random.Next(), key));
			}
			IOrderedEnumerable<KeyValuePair<int, int>> sortedList = listOfKeyValues.OrderBy((item) =>
			{
				return item.Key;
			});
			int[] finalArray = new int[arr.Length];
			int j = 0;
			foreach (KeyValuePair<int, int> entry in sortedList)
			{
				finalArray[j] = entry.Value;
				j++;
			}
			return finalArray;
		}

		/// <summary>
		/// Builds the next round. The order matters: pick the target item, reactivate and mark
		/// every item bad, reshuffle, let a generator mark the best items and set intSetIndex,
		/// build the card, choose its cat, then adjust for freeze and bomb. For example, a score of
		/// 45 000 sets stage 2.
		/// </summary>
		private void ChangeTarget()
		{
			intTargetIndex = TargetGenerator();
			if (intScore >= 100000)
			{
				intStage = 3;
			}
			else if (intScore >= 40000)
			{
				intStage = 2;
			}
			else if (intScore >= 5000)
			{
				intStage = 1;
			}
			ResetActiveValue();
			ResetSuitValue();
			// While frozen, the items keep the look of the frozen set instead of reverting to
			// their default sprites.
			if (!boolIsMagnetPower)
			{
				ResetToDefaultSprites();
			}
			StartCoroutine(ShuffleSuits());
			ItemSetGeneration();
			GenerationOfTarget();
			// Must follow GenerationOfTarget, because it writes to the new targetGO.
			CatAndDogGeneration();
			if (isToad)
			{
				goTimer.SetActive(true);
			}
			IcePowerChecker();
			StartCoroutine(Stages());
			// Hides exactly one wrong item, chosen at random. For a dog card the right answer is a
			// BADSUIT item, so the bomb removes a GOODSUIT one; otherwise it removes a BADSUIT
			// one. ResetActiveValue brings the item back on the next card.
			if (boolIsBombPower)
			{
				if (isDog)
				{
					int[] intSuitIndex = new int[4] { 0, 1, 2, 3 };
					int[] intResultSuitIndex = ShuffleArrayToolInteger(intSuitIndex);
					for (int j = 0; j < suits.Length; j++)
					{
						if (suits[intResultSuitIndex[j]].GetComponentInChildren<Suit>().suitValue == SUIT.GOODSUIT)
						{
							BombedSuit(intResultSuitIndex[j]);
							break;
						}
					}
				}
				else
				{
					int[] intSuitIndex2 = new int[4] { 0, 1, 2, 3 };
					int[] intResultSuitIndex2 = ShuffleArrayToolInteger(intSuitIndex2);
					for (int i = 0; i < suits.Length; i++)
					{
						if (suits[intResultSuitIndex2[i]].GetComponentInChildren<Suit>().suitValue == SUIT.BADSUIT)
						{
							BombedSuit(intResultSuitIndex2[i]);
							break;
						}
					}
				}
			}
			// At tier 16 the card turns into a doodle 0.5 s later. Doodle reads targetGO at that
			// moment.
			if (intMultiplier >= intComboMultiplier[16])
			{
				StartCoroutine(Doodle());
			}
			// Below tier 1, each visible item gets the chance to show its idle tip for its slot
			// direction.
			if (intMultiplier < intComboMultiplier[1])
			{
				for (int k = 0; k < suits.Length; k++)
				{
					if (suits[k].activeSelf)
					{
						suits[k].GetComponentInChildren<Suit>().CheckIdleTip(suits[k].transform.parent.gameObject.tag);
					}
				}
			}
			if (goTimer.activeSelf)
			{
				ShowGameTips(3, GetGoodSuitIndex());
			}
			Audio.audioControlInstance.PlaySFX("popout");
		}

		/// <summary>
		/// Changes the backdrop only when the stage sprite differs, so the sound and smoke play
		/// once per threshold crossing. Below 5 000 nothing changes. The short wait lets the smoke
		/// appear before the swap.
		/// </summary>
		private IEnumerator Stages()
		{
			if (intScore >= 100000)
			{
				if (sprtrndrCurrentStage.sprite != sprtStages[2])
				{
					Audio.audioControlInstance.PlaySFX("stagechange");
					SmokeEffect();
					yield return new WaitForSeconds(0.01f);
					sprtrndrCurrentStage.sprite = sprtStages[2];
					goStudio.SetActive(false);
					goFuture.SetActive(true);
					goUnicorn.SetActive(false);
				}
			}
			else if (intScore >= 40000)
			{
				if (sprtrndrCurrentStage.sprite != sprtStages[1])
				{
					Audio.audioControlInstance.PlaySFX("stagechange");
					SmokeEffect();
					yield return new WaitForSeconds(0.01f);
					sprtrndrCurrentStage.sprite = sprtStages[1];
					goStudio.SetActive(false);
					goFuture.SetActive(false);
					goUnicorn.SetActive(true);
				}
			}
			else if (intScore >= 5000 && sprtrndrCurrentStage.sprite != sprtStages[0])
			{
				Audio.audioControlInstance.PlaySFX("stagechange");
				SmokeEffect();
				yield return new WaitForSeconds(0.01f);
				sprtrndrCurrentStage.sprite = sprtStages[0];
				goStudio.SetActive(true);
				goFuture.SetActive(false);
				goUnicorn.SetActive(false);
			}
		}

		/// <summary>
		/// Spawns smoke at the world origin beside this object and destroys it 0.5 s later.
		/// </summary>
		private void SmokeEffect()
		{
			GameObject go = UnityEngine.Object.Instantiate(goSmoke);
			go.transform.parent = base.gameObject.transform.parent;
			go.transform.position = Vector3.zero;
			StartCoroutine(SmokeEffectDuration(go));
		}

		private IEnumerator SmokeEffectDuration(GameObject go)
		{
			yield return new WaitForSeconds(0.5f);
			UnityEngine.Object.Destroy(go);
		}

		/// <summary>
		/// Chooses the kind of the next card from one 0–100 roll. A roll up to fltReverseChance may
		/// give a dog, the next fltPoisonChance may give a toad, and the rest give a normal set.
		/// For example, with 20 and 10 a roll of 25 lands in the toad band, but it only gives a
		/// toad at tier 15 or above; otherwise it gives a normal set.
		/// </summary>
		private void ItemSetGeneration()
		{
			// Cleared first, so a toad lasts for one card only.
			isToad = false;
			if (intItemMatchDur <= 0)
			{
				float rand = UnityEngine.Random.Range(0f, 100f);
				if (rand >= 0f && rand <= fltReverseChance)
				{
					if (intMultiplier >= intComboMultiplier[1])
					{
						// A pending no-dog charge turns this dog roll into a normal set and uses
						// up the charge.
						if (intNoDogDur <= 0)
						{
							// While frozen, no generator runs, because the items must keep their
							// current layout.
							if (!boolIsMagnetPower)
							{
								isDog = true;
								isToad = false;
								DogItemSets();
							}
						}
						else
						{
							intNoDogDur--;
							if (!boolIsMagnetPower)
							{
								if (!isFirstItemSet)
								{
									ChallengeMultiplier();
								}
								else
								{
									GenerateItemSet1();
									isFirstItemSet = false;
								}
							}
						}
					}
					else if (!boolIsMagnetPower)
					{
						if (!isFirstItemSet)
						{
							ChallengeMultiplier();
						}
						else
						{
							GenerateItemSet1();
							isFirstItemSet = false;
						}
					}
				}
				else if (rand > fltReverseChance && rand <= fltReverseChance + fltPoisonChance)
				{
					if (intMultiplier >= intComboMultiplier[15])
					{
						isToad = true;
						isDog = false;
						if (!boolIsMagnetPower)
						{
							if (!isFirstItemSet)
							{
								ChallengeMultiplier();
							}
							else
							{
								GenerateItemSet1();
								isFirstItemSet = false;
							}
						}
					}
					else if (!boolIsMagnetPower)
					{
						if (!isFirstItemSet)
						{
							ChallengeMultiplier();
						}
						else
						{
							GenerateItemSet1();
							isFirstItemSet = false;
						}
					}
				}
				else
				{
					isToad = false;
					isDog = false;
					if (!boolIsMagnetPower)
					{
						if (!isFirstItemSet)
						{
							ChallengeMultiplier();
						}
						else
						{
							GenerateItemSet1();
							isFirstItemSet = false;
						}
					}
				}
			}
			else
			{
				// A WIZARD duration skips the roll entirely and always gives the simplest set.
				intItemMatchDur--;
				GenerateItemSet1();
			}
		}

		/// <summary>
		/// Sets the cat on the card. Afterwards it caches the card's cat object and start position,
		/// which HandleOnSwipe moves on the next swipe.
		/// </summary>
		private void CatAndDogGeneration()
		{
			if (isDog)
			{
				targetGO.GetComponent<Card>().PowerUp(CAT.DOG);
				targetGO.GetComponent<Card>().suitValue = SUIT.BADSUIT;
				ShowGameTips(0, GetGoodSuitIndex());
			}
			else if (isToad)
			{
				targetGO.GetComponent<Card>().PowerUp(CAT.TOAD);
				// Passing -1 tells EnableTapToolTip to show no hand guide.
				ShowGameTips(4, -1);
			}
			else
			{
				GenerateCats();
			}
			goCat = targetGO.GetComponent<Card>().goCat;
			catStartPos = targetGO.GetComponent<Card>().catStartPos;
		}

		/// <summary>
		/// Draws the card to match the set just generated. Sets 1 and 5 copy the target item's
		/// sprite, sets 2 and 4 show the target suit in colorOfTarget, and sets 3, 6 and 7 use the
		/// suit-not-colour look. Only sets 2 and 3 trigger their first-time tips.
		/// </summary>
		private void GenerationOfTarget()
		{
			targetGO = UnityEngine.Object.Instantiate(target);
			targetGO.transform.parent = targetParent;
			switch (intSetIndex)
			{
			case 1:
				targetGO.GetComponent<Card>().ChangeItem(suits[intTargetIndex].GetComponentInChildren<Suit>().suitSprite);
				break;
			case 2:
				targetGO.GetComponent<Card>().ChangeToSameSuit(intTargetIndex, colorOfTarget);
				ShowGameTips(1, GetGoodSuitIndex());
				break;
			case 3:
				targetGO.GetComponent<Card>().ChangeToSuitMatchNotColor(intTargetIndex, colorOfTarget);
				ShowGameTips(2, GetGoodSuitIndex());
				break;
			case 4:
				targetGO.GetComponent<Card>().ChangeToSameSuit(intTargetIndex, colorOfTarget);
				break;
			case 5:
				targetGO.GetComponent<Card>().ChangeItem(suits[intTargetIndex].GetComponentInChildren<Suit>().suitSprite);
				break;
			case 6:
				targetGO.GetComponent<Card>().ChangeToSuitMatchNotColor(intTargetIndex, colorOfTarget);
				break;
			case 7:
				targetGO.GetComponent<Card>().ChangeToSuitMatchNotColor(intTargetIndex, colorOfTarget);
				break;
			}
		}

		private void GenerateCats()
		{
			List<float> appearanceRate = new List<float>();
			List<CAT> catTypes = new List<CAT>();
			appearanceRate.Clear();
			catTypes.Clear();
			for (int i = 0; i < CatLookup.CAT_REFERENCE.Length; i++)
			{
				Cats catInfo = CatLookup.GetCatInfo(i);
				// Only activated cats other than GENERIC take part in the draw. The GENERIC
				// card is the fallback below.
				if (catInfo.isActivated && catInfo.catType != CAT.GENERIC)
				{
					appearanceRate.Add(catInfo.appearanceRate);
					catTypes.Add(catInfo.catType);
				}
			}
			// With no eligible cat, or when the roll lands above every range, the card becomes
			// GENERIC.
			if (appearanceRate.Count > 0)
			{
				int rand = UnityEngine.Random.Range(0, 100);
				float leftSide = -1f;
				float rightSide = appearanceRate[0];
				CAT powerup = catTypes[0];
				for (int j = 0; j < appearanceRate.Count; j++)
				{
					// Appearance rates are stacked into back-to-back ranges over a roll of 0–99.
					// For example, rates 10 and 20 give a range of 0–10 for the first cat and
					// 11–30 for the second. leftSide starts at -1 so that a roll of 0 falls in the
					// first range. If the rates add up to less than 99, the rolls above the total
					// give a GENERIC card.
					if (rand > leftSide && rand <= rightSide)
					{
						hasCat = true;
						targetGO.GetComponent<Card>().PowerUp(powerup);
						break;
					}
					hasCat = false;
					leftSide = rightSide;
					// Only advances to the next range while another cat follows. After the last
					// one the loop ends and the fallback below applies.
					if (catTypes.IndexOf(catTypes[j]) + 1 < catTypes.Count)
					{
						rightSide += appearanceRate[j + 1];
						powerup = catTypes[j + 1];
					}
				}
				if (!hasCat)
				{
					targetGO.GetComponent<Card>().PowerUp(CAT.GENERIC);
				}
			}
			else
			{
				targetGO.GetComponent<Card>().PowerUp(CAT.GENERIC);
			}
		}

		/// <summary>
		/// Only acts while frozen. The items were not regenerated, so the card is rebuilt around
		/// the new random target item using the rules of the last generated set (intSetIndex). The
		/// if blocks are exclusive in practice because intSetIndex holds a single value.
		/// </summary>
		private void IcePowerChecker()
		{
			if (!boolIsMagnetPower)
			{
				return;
			}
			if (intSetIndex == 1)
			{
				targetGO.GetComponent<Card>().ChangeSprite(suits[intTargetIndex].GetComponentInChildren<Suit>().gameObject.GetComponent<SpriteRenderer>().sprite);
				suits[intTargetIndex].GetComponentInChildren<Suit>().ChangeToBest();
			}
			if (intSetIndex == 2)
			{
				// After the card is redrawn, every visible item whose colour equals the card's
				// colour is marked good and every other visible item bad.
				targetGO.GetComponent<Card>().ChangeToSameSuit(intTargetOnIcePower, suits[intTargetIndex].GetComponentInChildren<Suit>().colorValue);
				ChangeSuitValueForFreezePowerup();
			}
			if (intSetIndex == 3)
			{
				suits[intTargetIndex].GetComponentInChildren<Suit>().ChangeToBest();
				// A new colour is drawn that differs from the target item's own colour, so the
				// match stays suit-only.
				targetGO.GetComponent<Card>().ChangeToSuitMatchNotColor(intTargetIndex, GetColorValue(intMultiplier, suits[intTargetIndex].GetComponentInChildren<Suit>().colorValue.ToString().ToLower()));
			}
			if (intSetIndex == 4)
			{
				targetGO.GetComponent<Card>().ChangeToSameSuit(intTargetOnIcePower, suits[intTargetIndex].GetComponentInChildren<Suit>().colorValue);
				ChangeSuitValueForFreezePowerup();
			}
			if (intSetIndex == 5)
			{
				targetGO.GetComponent<Card>().ChangeSprite(suits[intTargetIndex].GetComponentInChildren<Suit>().gameObject.GetComponent<SpriteRenderer>().sprite);
				suits[intTargetIndex].GetComponentInChildren<Suit>().ChangeToBest();
			}
			if (intSetIndex == 6)
			{
				suits[intTargetIndex].GetComponentInChildren<Suit>().ChangeToBest();
				targetGO.GetComponent<Card>().ChangeToSuitMatchNotColor(intTargetIndex, colorOfTarget);
			}
			if (intSetIndex == 7)
			{
				targetGO.GetComponent<Card>().ChangeToSameSuit(intTargetOnIcePower, suits[intTargetIndex].GetComponentInChildren<Suit>().colorValue);
				ChangeSuitValueForFreezePowerup();
			}
		}

		/// <summary>
		/// Returns a uniform random index from 0 to 3.
		/// </summary>
		private int TargetGenerator()
		{
			_random = new System.Random();
			targetList.Clear();
			int[] intSuitIndex = new int[4] { 0, 1, 2, 3 };
			for (int i = 0; i < intSuitIndex.Length; i++)
			{
				targetList.Add(intSuitIndex[i]);
			}
			return targetList[_random.Next(targetList.Count)];
		}

		/// <summary>
		/// Returns a random index from 0 to 3 other than the one given. For example, 2 picks from
		/// {0, 1, 3}, and a value outside 0–3 leaves all four possible.
		/// </summary>
		private int SuitGeneratorColorMatch(int intTargetIndex)
		{
			_random = new System.Random();
			suitList.Clear();
			int[] intSuitIndex = new int[4] { 0, 1, 2, 3 };
			for (int i = 0; i < intSuitIndex.Length; i++)
			{
				if (intTargetIndex != intSuitIndex[i])
				{
					suitList.Add(intSuitIndex[i]);
				}
			}
			return suitList[_random.Next(suitList.Count)];
		}

		/// <summary>
		/// Reactivates every item, including one hidden by a bomb, and marks all of them bad. A
		/// generator then marks the best ones.
		/// </summary>
		private void ResetSuitValue()
		{
			for (int i = 0; i < suits.Length; i++)
			{
				suits[i].SetActive(true);
				suits[i].GetComponentInChildren<Suit>().ChangeToBad();
			}
			hasBombedSuit = false;
		}

		private void ResetActiveValue()
		{
			for (int i = 0; i < suits.Length; i++)
			{
				suits[i].SetActive(true);
			}
			hasBombedSuit = false;
		}

		/// <summary>
		/// Set 1. The target item is marked best, then the four items are painted two in one colour
		/// and two in another; the first two in shuffled order get the second colour. The target
		/// item can end up with either colour.
		/// </summary>
		private void GenerateItemSet1()
		{
			Debug.Log("GenerateItemSet1");
			intSetIndex = 1;
			suits[intTargetIndex].GetComponentInChildren<Suit>().ChangeToBest();
			COLOR colorValue = GetColorValue(intMultiplier, "none");
			// secondColor always differs from colorValue, because the first colour's name is
			// passed in as the one to avoid.
			COLOR secondColor = GetColorValue(intMultiplier, colorValue.ToString().ToLower());
			int[] intSuitIndex = new int[4] { 0, 1, 2, 3 };
			int[] intResultSuitIndex = ShuffleArrayToolInteger(intSuitIndex);
			for (int i = 0; i < intResultSuitIndex.Length; i++)
			{
				suits[intResultSuitIndex[i]].GetComponentInChildren<Suit>().ChangeColor(intResultSuitIndex[i], colorValue);
			}
			for (int j = 0; j < 2; j++)
			{
				suits[intResultSuitIndex[j]].GetComponentInChildren<Suit>().ChangeColor(intResultSuitIndex[j], secondColor);
			}
		}

		/// <summary>
		/// Set 2. All four items show the target suit. Two random ones take the card colour and are
		/// marked best, so two answers match the card by colour.
		/// </summary>
		private void GenerateColorMatchNotSuit()
		{
			Debug.Log("GenerateColorMatchNotSuit");
			intSetIndex = 2;
			COLOR colorValue = GetColorValue(intMultiplier, "none");
			COLOR secondColor = GetColorValue(intMultiplier, colorValue.ToString().ToLower());
			colorOfTarget = secondColor;
			int[] intSuitIndex = new int[4] { 0, 1, 2, 3 };
			int[] intResultSuitIndex = ShuffleArrayToolInteger(intSuitIndex);
			for (int i = 0; i < intResultSuitIndex.Length; i++)
			{
				suits[intResultSuitIndex[i]].GetComponentInChildren<Suit>().ChangeToSameSuit(intTargetIndex, colorValue);
			}
			for (int j = 0; j < 2; j++)
			{
				suits[intResultSuitIndex[j]].GetComponentInChildren<Suit>().ChangeToSameSuit(intTargetIndex, secondColor);
				suits[intResultSuitIndex[j]].GetComponentInChildren<Suit>().ChangeToBest();
			}
			// Stored so that a frozen set-2/4/7 card can be redrawn with this suit in
			// IcePowerChecker.
			intTargetOnIcePower = intTargetIndex;
		}

		/// <summary>
		/// Set 4. All four items show the target suit, each in its own draw of a colour other than
		/// the card's. The first shuffled item is then repainted in the card colour and marked
		/// best, so exactly one item has the card colour.
		/// </summary>
		private void GenerateColorMatchNotSuit2()
		{
			Debug.Log("GenerateColorMatchNotSuit2");
			intSetIndex = 4;
			COLOR colorValue = GetColorValue(intMultiplier, "none");
			colorOfTarget = colorValue;
			int[] intSuitIndex = new int[4] { 0, 1, 2, 3 };
			int[] intResultSuitIndex = ShuffleArrayToolInteger(intSuitIndex);
			for (int i = 0; i < intResultSuitIndex.Length; i++)
			{
				suits[intResultSuitIndex[i]].GetComponentInChildren<Suit>().ChangeToSameSuit(intTargetIndex, GetColorValue(intMultiplier, colorValue.ToString().ToLower()));
			}
			suits[intResultSuitIndex[0]].GetComponentInChildren<Suit>().ChangeToSameSuit(intTargetIndex, colorValue);
			suits[intResultSuitIndex[0]].GetComponentInChildren<Suit>().ChangeToBest();
		}

		/// <summary>
		/// Set 7. The three other items each show their own suit in colours other than the card's.
		/// </summary>
		private void GenerateColorMatchNotSuit3()
		{
			Debug.Log("GenerateColorMatchNotSuit3");
			intSetIndex = 7;
			List<int> otherSlots = new List<int>();
			otherSlots.Clear();
			for (int i = 0; i < 4; i++)
			{
				if (i != intTargetIndex)
				{
					otherSlots.Add(i);
				}
			}
			COLOR colorValue = GetColorValue(intMultiplier, "none");
			colorOfTarget = colorValue;
			int[] intSuitIndex = otherSlots.ToArray();
			int[] intResultSuitIndex = ShuffleArrayToolInteger(intSuitIndex);
			for (int j = 0; j < intResultSuitIndex.Length; j++)
			{
				Debug.Log("intlist: " + intResultSuitIndex[j]);
				suits[intResultSuitIndex[j]].GetComponentInChildren<Suit>().ChangeToSameSuit(intResultSuitIndex[j], GetColorValue(intMultiplier, colorValue.ToString().ToLower()));
			}
			// The target slot is given the suit index of another slot (intResultSuitIndex[0]) in
			// the card colour, so it is the best match only by colour.
			suits[intTargetIndex].GetComponentInChildren<Suit>().ChangeToSameSuit(intResultSuitIndex[0], colorValue);
			suits[intTargetIndex].GetComponentInChildren<Suit>().ChangeToBest();
		}

		/// <summary>
		/// Set 3. Every item shows its own suit in one shared colour, while the card uses a
		/// different colour. Only the suit can link the card to the target item.
		/// </summary>
		private void GenerateSuitMatchNotColor()
		{
			Debug.Log("GenerateSuitMatchNotColor");
			intSetIndex = 3;
			suits[intTargetIndex].GetComponentInChildren<Suit>().ChangeToBest();
			COLOR colorValue = GetColorValue(intMultiplier, "none");
			colorOfTarget = GetColorValue(intMultiplier, colorValue.ToString().ToLower());
			for (int i = 0; i < suits.Length; i++)
			{
				suits[i].GetComponentInChildren<Suit>().ChangeColor(i, colorValue);
			}
		}

		/// <summary>
		/// Set 6. Every item shows its own suit, each in a separate draw of a colour other than the
		/// card's, so no item shares the card colour.
		/// </summary>
		private void GenerateSuitMatchNotColor2()
		{
			Debug.Log("GenerateSuitMatchNotColor2");
			intSetIndex = 6;
			suits[intTargetIndex].GetComponentInChildren<Suit>().ChangeToBest();
			COLOR colorValue = GetColorValue(intMultiplier, "none");
			colorOfTarget = colorValue;
			for (int i = 0; i < suits.Length; i++)
			{
				suits[i].GetComponentInChildren<Suit>().ChangeColor(i, GetColorValue(intMultiplier, colorValue.ToString().ToLower()));
			}
		}

		/// <summary>
		/// Set 5. Every item shows its own suit in an independent random colour, and
		/// GenerationOfTarget copies the target item's sprite onto the card.
		/// </summary>
		private void GenerateRandomColorEachItem()
		{
			Debug.Log("GenerateRandomColorEachItem");
			intSetIndex = 5;
			suits[intTargetIndex].GetComponentInChildren<Suit>().ChangeToBest();
			int[] intSuitIndex = new int[4] { 0, 1, 2, 3 };
			int[] intResultSuitIndex = ShuffleArrayToolInteger(intSuitIndex);
			for (int i = 0; i < intResultSuitIndex.Length; i++)
			{
				suits[intResultSuitIndex[i]].GetComponentInChildren<Suit>().ChangeColor(intResultSuitIndex[i], GetColorValue(intMultiplier, "none"));
			}
		}

		/// <summary>
		/// Items hidden by a bomb are skipped and keep their earlier value.
		/// </summary>
		private void ChangeSuitValueForFreezePowerup()
		{
			for (int i = 0; i < suits.Length; i++)
			{
				if (suits[i].activeSelf)
				{
					if (suits[i].GetComponentInChildren<Suit>().colorValue == targetGO.GetComponent<Card>().colorValue)
					{
						suits[i].GetComponentInChildren<Suit>().ChangeSuitValue(SUIT.GOODSUIT);
					}
					else
					{
						suits[i].GetComponentInChildren<Suit>().ChangeSuitValue(SUIT.BADSUIT);
					}
				}
			}
		}

		private void ResetToDefaultSprites()
		{
			for (int i = 0; i < suits.Length; i++)
			{
				suits[i].GetComponentInChildren<Suit>().ReturnToDefaultSprite();
			}
		}

		/// <summary>
		/// Moves the card's cat to the swiped slot and picks its facing, render layer and particle
		/// camera depth, then replaces the card. The old card is captured first, because
		/// ChangeTarget assigns a new targetGO. The animation part only runs when the cat's first
		/// child has an Animator.
		/// </summary>
		private IEnumerator HandleOnSwipe(DIRECTIONS swipeDir)
		{
			isCatMoving = true;
			GameObject goTarget = targetGO;
			particleCamera.depth = 1f;
			if (goCat.transform.GetChild(0).gameObject.GetComponent<Animator>() != null)
			{
				switch (swipeDir)
				{
				case DIRECTIONS.LEFT:
					Utilities.ChangeLayerRecursively(goCat, "Cats");
					particleCamera.depth = 1f;
					CatAnimationEvents._instance.intCatDir = 0;
					// Flips the cat horizontally for a left swipe.
					goCat.transform.localScale = new Vector3(goCat.transform.localScale.x * -1f, goCat.transform.localScale.y, goCat.transform.localScale.z);
					goCat.transform.position = new Vector3(suitsParent[0].transform.position.x + 0.5f, suitsParent[0].transform.position.y, suitsParent[0].transform.position.z);
					CatAnimationEvents._instance.GoodBadEvent2();
					break;
				case DIRECTIONS.RIGHT:
					CatAnimationEvents._instance.intCatDir = 2;
					Utilities.ChangeLayerRecursively(goCat, "Game");
					// A lower depth makes the particle camera render before the main view for
					// right swipes, which put the cat on the Game layer.
					particleCamera.depth = -1f;
					goCat.transform.position = new Vector3(suitsParent[1].transform.position.x - 0.5f, suitsParent[1].transform.position.y, suitsParent[1].transform.position.z);
					CatAnimationEvents._instance.GoodBadEvent2();
					break;
				case DIRECTIONS.UP:
					Utilities.ChangeLayerRecursively(goCat, "Cats");
					particleCamera.depth = 1f;
					CatAnimationEvents._instance.intCatDir = 0;
					goCat.transform.position = suitsParent[2].transform.position;
					CatAnimationEvents._instance.GoodBadEvent2();
					break;
				case DIRECTIONS.DOWN:
					Utilities.ChangeLayerRecursively(goCat, "Cats");
					particleCamera.depth = 1f;
					CatAnimationEvents._instance.intCatDir = 1;
					goCat.transform.position = suitsParent[3].transform.position;
					CatAnimationEvents._instance.GoodBadEvent2();
					break;
				}
			}
			StartCoroutine(DestroyTweenGameObject(goTarget));
			ChangeTarget();
			yield return null;
		}

		/// <summary>
		/// Tweens the object to the swiped slot over 0.2 s. Left and right stop 0.4 units short of
		/// the slot centre.
		/// </summary>
		private void MoveGameObject(GameObject GO, DIRECTIONS swipeDir)
		{
			switch (swipeDir)
			{
			case DIRECTIONS.LEFT:
				iTween.MoveTo(GO, iTween.Hash("x", suitsParent[0].transform.position.x + 0.4f, "easetype", iTween.EaseType.easeOutExpo, "time", 0.2f));
				break;
			case DIRECTIONS.RIGHT:
				iTween.MoveTo(GO, iTween.Hash("x", suitsParent[1].transform.position.x - 0.4f, "easetype", iTween.EaseType.easeOutExpo, "time", 0.2f));
				break;
			case DIRECTIONS.UP:
				iTween.MoveTo(GO, iTween.Hash("y", suitsParent[2].transform.position.y, "easetype", iTween.EaseType.easeOutExpo, "time", 0.2f));
				break;
			case DIRECTIONS.DOWN:
				iTween.MoveTo(GO, iTween.Hash("y", suitsParent[3].transform.position.y, "easetype", iTween.EaseType.easeOutExpo, "time", 0.2f));
				break;
			}
		}

		private IEnumerator DestroyGO(GameObject go)
		{
			yield return new WaitForSeconds(0.2f);
			if (go != null)
			{
				UnityEngine.Object.Destroy(go);
			}
		}

		/// <summary>
		/// Unity's Destroy takes effect at the end of the frame, so the old card still exists while
		/// ChangeTarget builds the new one.
		/// </summary>
		private IEnumerator DestroyTweenGameObject(GameObject goTarget)
		{
			if (goTarget != null)
			{
				UnityEngine.Object.Destroy(goTarget);
			}
			yield return null;
		}

		/// <summary>
		/// Judges a swipe. CheckCatEffects first ticks the time and freeze durations, even for a
		/// swipe that the bomb guard then ignores. A toad card skips the judgement and goes
		/// straight to the penalty below.
		/// </summary>
		private void Score(DIRECTIONS swipeDir)
		{
			CheckCatEffects();
			if (!isToad)
			{
				int intIndexTarget = 0;
				switch (swipeDir)
				{
				case DIRECTIONS.LEFT:
					intIndexTarget = 0;
					CatAnimationEvents._instance.intCatDirection = 0;
					break;
				case DIRECTIONS.RIGHT:
					intIndexTarget = 1;
					CatAnimationEvents._instance.intCatDirection = 1;
					break;
				case DIRECTIONS.UP:
					intIndexTarget = 2;
					CatAnimationEvents._instance.intCatDirection = 2;
					break;
				case DIRECTIONS.DOWN:
					intIndexTarget = 3;
					CatAnimationEvents._instance.intCatDirection = 3;
					break;
				}
				// With a bomb active, a swipe at the hidden item is ignored: the cat is sent back
				// and no combo, life or card changes.
				if (!suitsParent[intIndexTarget].transform.GetChild(0).gameObject.activeSelf && boolIsBombPower)
				{
					SwipeControls.instance.BackToStartPos();
					return;
				}
				if (animTimerEffect.gameObject.activeSelf)
				{
					animTimerEffect.Play("timer", 0, 0f);
				}
				fltComboIdleTime = 0f;
				imgShieldFill.fillAmount = 0f;
				if (suitsParent[intIndexTarget].transform.GetChild(0).gameObject != null)
				{
					// Each judged swipe uses up one bomb charge, whether it matches or not.
					if (boolIsBombPower)
					{
						intBombCount++;
						if (intBombCount >= intBombCountSwipe)
						{
							boolIsBombPower = false;
						}
					}
					// A match means the item in the swiped slot carries the same suitValue as the
					// card. For a dog card the card holds BADSUIT, so only a bad item scores.
					if (suitsParent[intIndexTarget].transform.GetChild(0).gameObject.GetComponentInChildren<Suit>().suitValue == targetGO.GetComponent<Card>().suitValue)
					{
						DirLastSwipe = swipeDir;
						ActivateCatEffect();
						intSwipeCount++;
						intComboCount += intComboCountPower;
						if (intComboCount > intHighestCombo)
						{
							intHighestCombo = intComboCount;
						}
						if (intComboCount >= 1)
						{
							goCombo.SetActive(true);
						}
						else
						{
							goCombo.SetActive(false);
						}
						// Score gain is the cat's base points times the multiplier. For example,
						// 20 base points at multiplier 3 add 60.
						intScore += GetBasePoint(targetGO.GetComponent<Card>().type) * Combo();
						CatAnimationEvents._instance.intCatState = 0;
						if (targetGO.GetComponent<Card>().type == CAT.DOG)
						{
							Audio.audioControlInstance.PlaySFX("duhrizzgoodswipe");
						}
						else if (targetGO.GetComponent<Card>().type == CAT.GENERIC)
						{
							Audio.audioControlInstance.PlaySFX("lolagoodswipe");
						}
					}
					else
					{
						RedFlash();
						// In god mode a miss costs nothing. Otherwise it takes a life and resets
						// multiplier, swipe count and combo. Game over is checked before the life
						// display is updated, so both still run on the last life.
						if (!LandingScreen.isGodMode)
						{
							goTimer.SetActive(false);
							intBoostShieldDur--;
							txtShield.text = intBoostShieldDur.ToString();
							intMultiplier = 1;
							intSwipeCount = 0;
							intComboCount = 0;
							txtMultiplier.text = string.Empty + 1;
							if (goCombo.activeSelf)
							{
								animCombo.Play("combopop", 0, 0f);
							}
							goCombo.SetActive(false);
							if (goMultiplier.activeSelf)
							{
								animMultiplier.Play("pop", 0, 0f);
							}
							goMultiplier.SetActive(false);
							if (intBoostShieldDur <= 0)
							{
								GameOver2();
							}
							CatLives("decrease", "nuuh");
						}
						CatAnimationEvents._instance.intCatState = 1;
						if (targetGO.GetComponent<Card>().type == CAT.DOG)
						{
							Audio.audioControlInstance.PlaySFX("duhrizzbadswipe");
						}
						else if (targetGO.GetComponent<Card>().type == CAT.GENERIC)
						{
							Audio.audioControlInstance.PlaySFX("lolabadswipe");
						}
					}
				}
				txtCombo.text = intComboCount.ToString();
				if (intScore > 0)
				{
					txtScore.text = intScore.ToString("N0");
				}
				else
				{
					txtScore.text = "0";
				}
				// The time-limit display appears from tier 6 on while no time power is running.
				if (intMultiplier >= intComboMultiplier[6] && intTimePowerDur <= 0)
				{
					goTimer.SetActive(true);
				}
				StartCoroutine(HandleOnSwipe(swipeDir));
				return;
			}
			// A swipe on a toad card always counts as a miss, with the same penalties as a wrong
			// item, and the toad is then replaced.
			RedFlash();
			if (!LandingScreen.isGodMode)
			{
				goTimer.SetActive(false);
				intBoostShieldDur--;
				txtShield.text = intBoostShieldDur.ToString();
				intMultiplier = 1;
				intSwipeCount = 0;
				intComboCount = 0;
				txtMultiplier.text = string.Empty + 1;
				if (goCombo.activeSelf)
				{
					animCombo.Play("combopop", 0, 0f);
				}
				goCombo.SetActive(false);
				if (goMultiplier.activeSelf)
				{
					animMultiplier.Play("pop", 0, 0f);
				}
				goMultiplier.SetActive(false);
				if (intBoostShieldDur <= 0)
				{
					GameOver2();
				}
				CatLives("decrease", "nuuh");
			}
			txtCombo.text = intComboCount.ToString();
			if (intScore > 0)
			{
				txtScore.text = intScore.ToString("N0");
			}
			else
			{
				txtScore.text = "0";
			}
			if (intMultiplier >= intComboMultiplier[6] && intTimePowerDur <= 0)
			{
				goTimer.SetActive(true);
			}
			CatAnimationEvents._instance.intCatState = 1;
			CatAnimationEvents._instance.GoodBadEvent2();
			StartCoroutine(DestroyTweenGameObject(targetGO));
			ChangeTarget();
		}

		/// <summary>
		/// Base points grow with the cat's level. For example, base 20, level 3 and a CatDictionary
		/// step of 5 give 20 + 2 × 5 = 30. A cat missing from the playground list gives 20.
		/// </summary>
		private int GetBasePoint(CAT catName)
		{
			for (int i = 0; i < CatLookup.CAT_PLAYGROUND_REF.Length; i++)
			{
				if (catName == CatLookup.GetPlaygroundInfo(i).catType)
				{
					return CatLookup.GetPlaygroundInfo(i).basePoints + (CatLookup.GetPlaygroundInfo(i).level - 1) * CatLookup.CatDictionary[CatLookup.GetPlaygroundInfo(i).catType];
				}
			}
			return 20;
		}

		/// <summary>
		/// Refreshes the level before reading it. Power-ups use the result as their length, so a
		/// level-3 bomb lasts three judged swipes. A cat missing from the list counts as level 1.
		/// </summary>
		private int GetCatLevel(CAT catName)
		{
			for (int i = 0; i < CatLookup.CAT_PLAYGROUND_REF.Length; i++)
			{
				if (catName == CatLookup.GetPlaygroundInfo(i).catType)
				{
					CatLookup.GetPlaygroundInfo(i).UpdateLevel();
					return CatLookup.GetPlaygroundInfo(i).level;
				}
			}
			return 1;
		}

		/// <summary>
		/// Returns the first visible item whose value matches the card, or 0 if none does. The
		/// result indexes suits and is used to place the hand guide.
		/// </summary>
		private int GetGoodSuitIndex()
		{
			for (int i = 0; i < suits.Length; i++)
			{
				if (suits[i].activeSelf && suits[i].GetComponentInChildren<Suit>().suitValue == targetGO.GetComponent<Card>().suitValue)
				{
					return i;
				}
			}
			return 0;
		}

		/// <summary>
		/// Scans the tiers from the highest down and takes the first one whose swipe threshold
		/// intSwipeCount meets. For example, thresholds {0, 5, 10} with multipliers {1, 2, 3} and 7
		/// swipes give 2. Rising to 2 plays the enter animation and shows the multiplier 0.5 s
		/// later; rising higher plays add. If no threshold is met, 1 is returned and intMultiplier
		/// is left as it was.
		/// </summary>
		private int Combo()
		{
			goCombo.GetComponent<ComboTween>().Shake();
			for (int i = intComboMultiplier.Length - 1; i >= 0; i--)
			{
				if (intSwipeCount >= intComboMultiplierSwipes[i])
				{
					txtMultiplier.text = intComboMultiplier[i].ToString();
					if (intMultiplier < intComboMultiplier[i])
					{
						if (intComboMultiplier[i] == 2)
						{
							animMultiplier.Play("enter", 0, 0f);
							StartCoroutine(ActivateMultiplierText());
						}
						else if (intComboMultiplier[i] > 2)
						{
							animMultiplier.Play("add", 0, 0f);
							goMultiplier.SetActive(true);
						}
					}
					intMultiplier = intComboMultiplier[i];
					if (intMultiplier < 1)
					{
						goMultiplier.SetActive(false);
					}
					return intComboMultiplier[i];
				}
			}
			return 1;
		}

		private IEnumerator ActivateMultiplierText()
		{
			yield return new WaitForSeconds(0.5f);
			goMultiplier.SetActive(true);
		}

		/// <summary>
		/// Runs only on a successful swipe and dispatches the card's cat type to its power. Some
		/// types only change intBestScore and others have no effect.
		/// </summary>
		private void ActivateCatEffect()
		{
			Debug.Log("ActivatePowerUp" + targetGO.GetComponent<Card>().type);
			switch (targetGO.GetComponent<Card>().type)
			{
			case CAT.GENERIC:
				break;
			case CAT.BOMB:
				PowerUpBomb();
				break;
			case CAT.TIME:
				PowerUpTime();
				break;
			case CAT.ICE:
				PowerUpMagnet();
				break;
			case CAT.DOG:
				break;
			case CAT.EVIL:
				PowerUpBomb();
				break;
			case CAT.POLICE:
				PowerUpNoDog();
				break;
			case CAT.SPACE:
				PowerUpTime();
				break;
			case CAT.ALIEN:
				PowerUpTime();
				break;
			case CAT.WIZARD:
				PowerUpItemMatch();
				break;
			case CAT.GUMMY:
				PowerUpMagnet();
				break;
			case CAT.HOBO:
				PowerUpMagnet();
				break;
			case CAT.DAPPER:
				break;
			case CAT.PIRATE:
				break;
			case CAT.WARRIOR:
				PowerupShield();
				break;
			case CAT.SUPERHERO:
				PowerupShield();
				break;
			case CAT.GRUMPY:
				intBestScore = 24;
				break;
			case CAT.FLAMBOYANT:
				intBestScore = 28;
				break;
			case CAT.LION:
				PowerUpBomb();
				break;
			case CAT.SEXY:
				intBestScore = 32;
				break;
			case CAT.EMPEROR:
				intBestScore = 36;
				break;
			case CAT.SPHYNX:
				intBestScore = 32;
				break;
			case CAT.ZOMBIE:
				PowerUpMagnet();
				break;
			case CAT.MONK:
				break;
			case CAT.BERNARDO3:
				PowerUpBomb();
				break;
			case CAT.MEDIC:
				PowerupShield();
				break;
			}
		}

		/// <summary>
		/// Starts a WIZARD duration of one card per cat level and ends any freeze at once.
		/// </summary>
		private void PowerUpItemMatch()
		{
			intItemMatchDur = GetCatLevel(targetGO.GetComponent<Card>().type);
			boolIsMagnetPower = false;
			intFreezeCount = 0;
		}

		/// <summary>
		/// While the time power lasts (one non-toad swipe per level), Update skips the idle
		/// penalty.
		/// </summary>
		private void PowerUpTime()
		{
			Audio.audioControlInstance.PlaySFX("timeeffect");
			goTimer.SetActive(false);
			intTimePowerDur = GetCatLevel(targetGO.GetComponent<Card>().type);
			isTimePowerActive = true;
		}

		/// <summary>
		/// ChangeTarget runs later in the same swipe, so the very next card already has an item
		/// hidden.
		/// </summary>
		private void PowerUpBomb()
		{
			intBombCountSwipe = GetCatLevel(targetGO.GetComponent<Card>().type);
			Audio.audioControlInstance.PlaySFX("bombeffect");
			Debug.Log("bomb");
			boolIsBombPower = true;
			intBombCount = 0;
		}

		private void PowerUpNoDog()
		{
			isNoDogActive = true;
			intNoDogDur = GetCatLevel(targetGO.GetComponent<Card>().type);
		}

		/// <summary>
		/// Ends the bomb power after intBombPowerDur seconds of scaled time.
		/// </summary>
		private IEnumerator BombTime()
		{
			yield return new WaitForSeconds(intBombPowerDur);
			boolIsBombPower = false;
		}

		/// <summary>
		/// Takes effect on the next card, because ChangeTarget later in the same swipe already sees
		/// the freeze flag.
		/// </summary>
		private void PowerUpMagnet()
		{
			intMagnetFollow = 0;
			intFreezeCountSwipe = GetCatLevel(targetGO.GetComponent<Card>().type);
			boolIsMagnetPower = true;
			intFreezeCount = 0;
		}

		/// <summary>
		/// Caps lives at 3. The display text is refreshed even when the cap blocks the increase.
		/// </summary>
		private void PowerupShield()
		{
			if (intBoostShieldDur < 3)
			{
				intBoostShieldDur++;
				CatLives("increase", "none");
			}
			txtShield.text = intBoostShieldDur.ToString();
		}

		private void PassiveCatEffects()
		{
		}

		/// <summary>
		/// Scans the playground cats whose stored flag is set and returns the first MONK's level ×
		/// 10 as a percentage. With none, it returns 0.
		/// </summary>
		private int PowerUpTimerIncrease()
		{
			for (int i = 0; i < CatLookup.CAT_PLAYGROUND_REF.Length; i++)
			{
				if (ObscuredPrefs.GetBool(CatLookup.GetPlaygroundInfo(i).description))
				{
					CatLookup.GetPlaygroundInfo(i).UpdateLevel();
					switch (CatLookup.GetPlaygroundInfo(i).catType)
					{
					case CAT.MONK:
						return CatLookup.GetPlaygroundInfo(i).level * 10;
					}
				}
			}
			return 0;
		}

		private IEnumerator Doodle()
		{
			yield return new WaitForSeconds(0.5f);
			targetGO.GetComponent<Card>().ChangeToDoodle();
		}

		/// <summary>
		/// Rolls 0–100 and tests three bands in turn, starting with [0, time chance]. Each band
		/// yields its power only when that power's flag is on; otherwise, and for rolls past every
		/// band, the result is GENERIC. A roll is taken by the first band that accepts it.
		/// </summary>
		private CAT PowerupRandomGenerator(float fltTimeChance, float fltBombChance, float fltMagnetChance)
		{
			float[] fltChances = new float[3] { fltTimeChance, fltBombChance, fltMagnetChance };
			float rand = UnityEngine.Random.Range(0f, 100f);
			float bombBound = fltTimeChance + fltBombChance;
			float magnetBound = fltTimeChance + fltBombChance + fltMagnetChance;
			if (rand >= 0f && rand <= fltTimeChance)
			{
				if (isTimePowerActive)
				{
					return CAT.TIME;
				}
				return CAT.GENERIC;
			}
			if (rand > fltChances[0] && rand <= bombBound)
			{
				if (isBombPowerActive)
				{
					return CAT.BOMB;
				}
				return CAT.GENERIC;
			}
			if (rand > fltChances[1] && rand <= magnetBound)
			{
				if (isMagnetPowerActive)
				{
					return CAT.ICE;
				}
				return CAT.GENERIC;
			}
			return CAT.GENERIC;
		}

		/// <summary>
		/// Picks the generator for a normal set from the multiplier tier, checking the highest tier
		/// first. It also sets the dog band width for the next roll and, at tiers 14, 10 and 6, the
		/// idle time. For example, at tier 6 three quarters of the sets are GenerateItemSet1, 15%
		/// colour-not-suit and 10% suit-not-colour.
		/// </summary>
		private void ChallengeMultiplier()
		{
			isDog = false;
			// At tiers 15 and 16, half the sets give each item a random colour. The other half
			// split 35 to 15 between set 7 and set 6.
			if (intMultiplier >= intComboMultiplier[16])
			{
				fltReverseChance = 20f;
				int rand = UnityEngine.Random.Range(0, 2);
				if (rand == 0)
				{
					int rand2 = UnityEngine.Random.Range(0, 50);
					if (rand2 >= 0 && rand2 < 35)
					{
						GenerateColorMatchNotSuit3();
					}
					else if (rand2 >= 35 && rand2 < 50)
					{
						GenerateSuitMatchNotColor2();
					}
				}
				else
				{
					GenerateRandomColorEachItem();
				}
			}
			else if (intMultiplier >= intComboMultiplier[15])
			{
				fltReverseChance = 30f;
				int rand = UnityEngine.Random.Range(0, 2);
				if (rand == 0)
				{
					int rand2 = UnityEngine.Random.Range(0, 50);
					if (rand2 >= 0 && rand2 < 35)
					{
						GenerateColorMatchNotSuit3();
					}
					else if (rand2 >= 35 && rand2 < 50)
					{
						GenerateSuitMatchNotColor2();
					}
				}
				else
				{
					GenerateRandomColorEachItem();
				}
			}
			else if (intMultiplier >= intComboMultiplier[14])
			{
				fltReverseChance = 30f;
				fltIdleTime = 1.7f + 1.7f * fltTimerIncrease;
				int rand = UnityEngine.Random.Range(0, 2);
				if (rand == 0)
				{
					int rand2 = UnityEngine.Random.Range(0, 50);
					if (rand2 >= 0 && rand2 < 35)
					{
						GenerateColorMatchNotSuit3();
					}
					else if (rand2 >= 35 && rand2 < 50)
					{
						GenerateSuitMatchNotColor2();
					}
				}
				else
				{
					GenerateRandomColorEachItem();
				}
			}
			else if (intMultiplier >= intComboMultiplier[13])
			{
				fltReverseChance = 30f;
				int rand = UnityEngine.Random.Range(0, 2);
				if (rand == 0)
				{
					int rand2 = UnityEngine.Random.Range(0, 50);
					if (rand2 >= 0 && rand2 < 35)
					{
						GenerateColorMatchNotSuit3();
					}
					else
					{
						GenerateSuitMatchNotColor2();
					}
				}
				else
				{
					GenerateRandomColorEachItem();
				}
			}
			else if (intMultiplier >= intComboMultiplier[12])
			{
				fltReverseChance = 30f;
				int rand = UnityEngine.Random.Range(0, 2);
				if (rand == 0)
				{
					int rand2 = UnityEngine.Random.Range(0, 50);
					if (rand2 >= 0 && rand2 < 25)
					{
						GenerateItemSet1();
					}
					else if (rand2 >= 25 && rand2 < 40)
					{
						GenerateColorMatchNotSuit2();
					}
					else
					{
						GenerateSuitMatchNotColor2();
					}
				}
				else
				{
					GenerateRandomColorEachItem();
				}
			}
			else if (intMultiplier >= intComboMultiplier[11])
			{
				fltReverseChance = 25f;
				int rand = UnityEngine.Random.Range(0, 2);
				if (rand == 0)
				{
					int rand2 = UnityEngine.Random.Range(0, 50);
					if (rand2 >= 0 && rand2 < 25)
					{
						GenerateItemSet1();
					}
					else if (rand2 >= 25 && rand2 < 40)
					{
						GenerateColorMatchNotSuit2();
					}
					else
					{
						GenerateSuitMatchNotColor2();
					}
				}
				else
				{
					GenerateRandomColorEachItem();
				}
			}
			else if (intMultiplier >= intComboMultiplier[10])
			{
				fltReverseChance = 25f;
				fltIdleTime = 2f + 2f * fltTimerIncrease;
				int rand = UnityEngine.Random.Range(0, 2);
				if (rand == 0)
				{
					int rand2 = UnityEngine.Random.Range(0, 50);
					if (rand2 >= 0 && rand2 < 35)
					{
						GenerateRandomColorEachItem();
					}
					else
					{
						GenerateColorMatchNotSuit2();
					}
				}
				else
				{
					GenerateItemSet1();
				}
			}
			else if (intMultiplier >= intComboMultiplier[9])
			{
				fltReverseChance = 25f;
				int rand = UnityEngine.Random.Range(0, 2);
				if (rand == 0)
				{
					int rand2 = UnityEngine.Random.Range(0, 50);
					if (rand2 >= 0 && rand2 < 35)
					{
						GenerateRandomColorEachItem();
					}
					else
					{
						GenerateColorMatchNotSuit2();
					}
				}
				else
				{
					GenerateItemSet1();
				}
			}
			else if (intMultiplier >= intComboMultiplier[8])
			{
				fltReverseChance = 25f;
				int rand = UnityEngine.Random.Range(0, 100);
				if (rand >= 0 && rand < 35)
				{
					GenerateRandomColorEachItem();
				}
				else
				{
					GenerateItemSet1();
				}
			}
			else if (intMultiplier >= intComboMultiplier[6])
			{
				fltReverseChance = 25f;
				fltIdleTime = 2.5f + 2.5f * fltTimerIncrease;
				int rand = UnityEngine.Random.Range(0, 4);
				if (rand == 0)
				{
					int rand2 = UnityEngine.Random.Range(0, 25);
					if (rand2 >= 0 && rand2 < 15)
					{
						GenerateColorMatchNotSuit();
					}
					else
					{
						GenerateSuitMatchNotColor();
					}
				}
				else
				{
					GenerateItemSet1();
				}
			}
			else if (intMultiplier >= intComboMultiplier[4])
			{
				fltReverseChance = 20f;
				int rand = UnityEngine.Random.Range(0, 4);
				if (rand == 0)
				{
					int rand2 = UnityEngine.Random.Range(0, 25);
					if (rand2 >= 0 && rand2 < 15)
					{
						GenerateColorMatchNotSuit();
					}
					else
					{
						GenerateSuitMatchNotColor();
					}
				}
				else
				{
					GenerateItemSet1();
				}
			}
			else if (intMultiplier >= intComboMultiplier[2])
			{
				fltReverseChance = 20f;
				int rand = UnityEngine.Random.Range(0, 4);
				if (rand == 0)
				{
					GenerateColorMatchNotSuit();
				}
				else
				{
					GenerateItemSet1();
				}
			}
			else
			{
				fltReverseChance = 20f;
				GenerateItemSet1();
			}
		}

		/// <summary>
		/// Layout for a dog card: random colours per item from tier 12, otherwise the two-and-two
		/// colour set.
		/// </summary>
		private void DogItemSets()
		{
			if (intMultiplier >= intComboMultiplier[12])
			{
				GenerateRandomColorEachItem();
			}
			else if (intMultiplier >= intComboMultiplier[8])
			{
				GenerateItemSet1();
			}
			else
			{
				GenerateItemSet1();
			}
		}

		/// <summary>
		/// Runs when the idle time expires. On a toad card, waiting counts as a success: points are
		/// scored at GENERIC base and the card is replaced. Otherwise the player loses a life with
		/// the too-slow dialog, but the card stays for another try.
		/// </summary>
		private void ResetCombo()
		{
			if (isToad)
			{
				intSwipeCount++;
				intComboCount += intComboCountPower;
				intScore += GetBasePoint(CAT.GENERIC) * Combo();
				if (intComboCount > intHighestCombo)
				{
					intHighestCombo = intComboCount;
				}
				if (intComboCount >= 1)
				{
					goCombo.SetActive(true);
				}
				else
				{
					goCombo.SetActive(false);
				}
				if (intScore > 0)
				{
					txtScore.text = intScore.ToString("N0");
				}
				else
				{
					txtScore.text = "0";
				}
				txtCombo.text = intComboCount.ToString();
				imgShieldFill.fillAmount = 0f;
				if (intTimePowerDur > 0)
				{
					goTimer.SetActive(false);
				}
				CatAnimationEvents._instance.intCatState = 0;
				CatAnimationEvents._instance.GoodBadEvent2();
				StartCoroutine(DestroyTweenGameObject(targetGO));
				ChangeTarget();
				return;
			}
			RedFlash();
			if (!LandingScreen.isGodMode)
			{
				intMultiplier = 1;
				intSwipeCount = 0;
				intComboCount = 0;
				txtMultiplier.text = string.Empty + 1;
				txtCombo.text = intComboCount.ToString("N0");
				imgShieldFill.fillAmount = 0f;
				goTimer.SetActive(false);
				if (goCombo.activeSelf)
				{
					animCombo.Play("combopop", 0, 0f);
				}
				goCombo.SetActive(false);
				if (goMultiplier.activeSelf)
				{
					animMultiplier.Play("pop", 0, 0f);
				}
				goMultiplier.SetActive(false);
				if (goLog.activeSelf)
				{
					goLog.SetActive(false);
				}
				if (goLogNoImage.activeSelf)
				{
					goLogNoImage.SetActive(false);
				}
				intBoostShieldDur--;
				txtShield.text = intBoostShieldDur.ToString();
				if (intBoostShieldDur <= 0)
				{
					GameOver2();
				}
				// Multiplier was just set to 1, so the idle tips are shown again whenever tier 1
				// is above 1.
				if (intMultiplier < intComboMultiplier[1])
				{
					for (int i = 0; i < suits.Length; i++)
					{
						if (suits[i].activeSelf)
						{
							suits[i].GetComponentInChildren<Suit>().CheckIdleTip(suits[i].transform.parent.gameObject.tag);
						}
					}
				}
				CatLives("decrease", "too slow");
			}
		}

		/// <summary>
		/// Returns one of the two values with equal chance.
		/// </summary>
		private int RandomBetweenTwoSpecificNumbers(int intNum1, int intNum2)
		{
			int rand = UnityEngine.Random.Range(0, 2);
			if (rand == 0)
			{
				return intNum1;
			}
			return intNum2;
		}

		/// <summary>
		/// Spawns the good-swipe effect at the slot for the direction and removes it after 0.5 s.
		/// The bad-swipe version below does the same with 0.4 s.
		/// </summary>
		private void OnSwipeGoodSfx(DIRECTIONS swipeDir)
		{
			Debug.Log("GOOD SWIPE SFX");
			GameObject go = UnityEngine.Object.Instantiate(goGoodSwipeSfx);
			go.transform.parent = base.gameObject.transform.parent;
			switch (swipeDir)
			{
			case DIRECTIONS.LEFT:
				go.transform.position = suitsParent[0].transform.position;
				break;
			case DIRECTIONS.RIGHT:
				go.transform.position = suitsParent[1].transform.position;
				break;
			case DIRECTIONS.UP:
				go.transform.position = suitsParent[2].transform.position;
				break;
			case DIRECTIONS.DOWN:
				go.transform.position = suitsParent[3].transform.position;
				break;
			}
			StartCoroutine(GoodSwipeSfxDuration(go));
		}

		private IEnumerator GoodSwipeSfxDuration(GameObject GO)
		{
			yield return new WaitForSeconds(0.5f);
			UnityEngine.Object.Destroy(GO);
		}

		private void OnSwipeBadSfx(DIRECTIONS swipeDir)
		{
			Debug.Log("BAD SWIPE SFX");
			GameObject go = UnityEngine.Object.Instantiate(goBadSwipeSfx);
			go.transform.parent = base.gameObject.transform.parent;
			switch (swipeDir)
			{
			case DIRECTIONS.LEFT:
				go.transform.position = suitsParent[0].transform.position;
				break;
			case DIRECTIONS.RIGHT:
				go.transform.position = suitsParent[1].transform.position;
				break;
			case DIRECTIONS.UP:
				go.transform.position = suitsParent[2].transform.position;
				break;
			case DIRECTIONS.DOWN:
				go.transform.position = suitsParent[3].transform.position;
				break;
			}
			StartCoroutine(BadSwipeSfxDuration(go));
		}

		private IEnumerator BadSwipeSfxDuration(GameObject GO)
		{
			yield return new WaitForSeconds(0.4f);
			UnityEngine.Object.Destroy(GO);
		}

		/// <summary>
		/// Places the bomb effect at a fixed world point for each direction, not at the slot's
		/// position, and removes it after 0.2 s.
		/// </summary>
		private void BombEffect(DIRECTIONS swipeDir)
		{
			GameObject go = UnityEngine.Object.Instantiate(goBombEffect);
			go.transform.parent = base.gameObject.transform.parent;
			switch (swipeDir)
			{
			case DIRECTIONS.LEFT:
				go.transform.position = new Vector3(-2f, -0.3f, 0f);
				break;
			case DIRECTIONS.RIGHT:
				go.transform.position = new Vector3(2.37f, -0.5f, 0f);
				break;
			case DIRECTIONS.UP:
				go.transform.position = new Vector3(0.13f, 1.7f, 0f);
				break;
			case DIRECTIONS.DOWN:
				go.transform.position = new Vector3(0.13f, -2.7f, 0f);
				break;
			}
			StartCoroutine(BombEffectDuration(go));
		}

		private IEnumerator BombEffectDuration(GameObject GO)
		{
			yield return new WaitForSeconds(0.2f);
			UnityEngine.Object.Destroy(GO);
		}

		/// <summary>
		/// Uses the tag of the item's current slot to aim the effect, because after shuffling the
		/// item index no longer gives its direction. The item stays hidden until the next
		/// ChangeTarget reactivates it.
		/// </summary>
		private void BombedSuit(int suitIndex)
		{
			Audio.audioControlInstance.PlaySFX("bombeffect");
			switch (suits[suitIndex].transform.parent.gameObject.tag)
			{
			case "left":
				BombEffect(DIRECTIONS.LEFT);
				break;
			case "right":
				BombEffect(DIRECTIONS.RIGHT);
				break;
			case "up":
				BombEffect(DIRECTIONS.UP);
				break;
			case "down":
				BombEffect(DIRECTIONS.DOWN);
				break;
			}
			suits[suitIndex].SetActive(false);
			intBombIndex = suitIndex;
		}

		/// <summary>
		/// Spawns the coins 2.5 units below the slot and removes them after 0.3 s.
		/// </summary>
		private void GoldSfx(DIRECTIONS swipeDir)
		{
			GameObject go = UnityEngine.Object.Instantiate(goGoldCoins);
			go.transform.parent = base.transform.parent;
			switch (swipeDir)
			{
			case DIRECTIONS.LEFT:
				go.transform.position = new Vector3(suitsParent[0].transform.position.x, suitsParent[0].transform.position.y + -2.5f, 0f);
				break;
			case DIRECTIONS.RIGHT:
				go.transform.position = new Vector3(suitsParent[1].transform.position.x, suitsParent[1].transform.position.y + -2.5f, 0f);
				break;
			case DIRECTIONS.UP:
				go.transform.position = new Vector3(suitsParent[2].transform.position.x, suitsParent[2].transform.position.y + -2.5f, 0f);
				break;
			case DIRECTIONS.DOWN:
				go.transform.position = new Vector3(suitsParent[3].transform.position.x, suitsParent[3].transform.position.y + -2.5f, 0f);
				break;
			}
			StartCoroutine(DestroyGoldCoins(go));
		}

		private IEnumerator DestroyGoldCoins(GameObject GO)
		{
			yield return new WaitForSeconds(0.3f);
			UnityEngine.Object.Destroy(GO);
		}

		/// <summary>
		/// Sets the counters and the multiplier text, but not intMultiplier. The next Combo call
		/// recomputes the real multiplier from intSwipeCount.
		/// </summary>
		private void BoostComboUp()
		{
			intComboCount = 10;
			intSwipeCount = 9;
			txtCombo.text = intComboCount.ToString();
			txtMultiplier.text = string.Empty + 3;
		}

		/// <summary>
		/// Starts at index 1, so the first entry keeps its flag; DOG entries also keep theirs.
		/// Every other cat is deactivated and leaves the GenerateCats draw until its flag is set
		/// again.
		/// </summary>
		private void ResetActivation()
		{
			for (int i = 1; i < CatLookup.CAT_REFERENCE.Length; i++)
			{
				if (CatLookup.GetCatInfo(i).catType != CAT.DOG)
				{
					CatLookup.GetCatInfo(i).isActivated = false;
				}
			}
		}

		/// <summary>
		/// Shifts the sorting order of the direct children only. Grandchildren are not touched.
		/// </summary>
		private void ChangeOrderInLayer(GameObject GO, int amount)
		{
			foreach (Transform item in GO.transform)
			{
				if (item.gameObject.GetComponent<SpriteRenderer>() != null)
				{
					item.gameObject.GetComponent<SpriteRenderer>().sortingOrder += amount;
				}
			}
		}

		/// <summary>
		/// Fades the banner in while scaling it to 15× over 0.5 s, then calls GameOver.
		/// </summary>
		private void TimesUp()
		{
			goTimesup.SetActive(true);
			LeanTween.alpha(goTimesup.GetComponent<RectTransform>(), 1f, 0.5f).setOnComplete(GameOver);
			LeanTween.scale(goTimesup.GetComponent<RectTransform>(), new Vector3(15f, 15f, 15f), 0.5f);
		}

		/// <summary>
		/// Fades the flash out over 0.5 s. OnRedFlash then restores full opacity and hides it, so
		/// the next flash starts fully visible.
		/// </summary>
		private void RedFlash()
		{
			goRedFlash.SetActive(true);
			LeanTween.alpha(goRedFlash.GetComponent<RectTransform>(), 0f, 0.5f).setOnComplete(OnRedFlash);
		}

		private void OnRedFlash()
		{
			LeanTween.cancel(goRedFlash);
			goRedFlash.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
			goRedFlash.SetActive(false);
		}

		private void GameOver()
		{
		}

		/// <summary>
		/// Ends the round: Update stops, swipes and pause are blocked and Score is unsubscribed.
		/// The dim fades from transparent to opaque over 1.5 s before OnGameOver shows the panel.
		/// </summary>
		private void GameOver2()
		{
			boolEndTimer = true;
			isSwipeEnabled = false;
			btnPause.enabled = false;
			SwipeControls.OnSwipe -= new SwipeControls.SwipeDirection(Score);
			goDim.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
			LeanTween.alpha(goDim, 1f, 1.5f).setOnComplete(OnGameOver).setEase(LeanTweenType.linear);
			EventManager.RemoveListener(OnClickPause);
		}

		private void OnGameOver()
		{
			Audio.audioControlInstance.PlaySFX("gameover");
			goGameOver.SetActive(true);
		}

		private void onSubmit()
		{
		}

		/// <summary>
		/// Uses true when the key was never saved and writes the value back, so later GetBool calls
		/// in ShowGameTips find the key.
		/// </summary>
		private void GameTipToggleValue()
		{
			toggleTip.isOn = ObscuredPrefs.GetBool("isGameTipsEnabled", true);
			ObscuredPrefs.SetBool("isGameTipsEnabled", ObscuredPrefs.GetBool("isGameTipsEnabled", true));
		}

		/// <summary>
		/// A timeScale of 0 also freezes WaitForSeconds coroutines and the idle timer. Unpause
		/// removes its own listener, so each pause adds it once.
		/// </summary>
		public void OnClickPause()
		{
			EventManager.AddListener(Unpause);
			goPause.SetActive(true);
			isSwipeEnabled = false;
			GameTipToggleValue();
			Time.timeScale = 0f;
		}

		public void Unpause()
		{
			EventManager.RemoveListener(Unpause);
			goPause.SetActive(false);
			isSwipeEnabled = true;
			Time.timeScale = 1f;
		}

		/// <summary>
		/// A retry needs at least one life. With the location flag set it first asks for saved data
		/// and continues in OnGetData; otherwise it reloads the game scene at once. timeScale is
		/// reset by hand because a scene load does not restore it.
		/// </summary>
		public void OnClickRetry()
		{
			if (SaveData.Instance.lifeMechanic > 0)
			{
				if (GeographicLocation.instance.isPhilippines)
				{
                    FennoNor.Instance.OnRequestData += new FennoNor.OnRequestSavedData(OnGetData);
                    LanteviaRegistration.instance.CheckDeviceID();
				}
				else
				{
					Time.timeScale = 1f;
					Audio.audioControlInstance.StopBGM("game");
					SceneManager.LoadScene("game_normal");
				}
			}
			else
			{
				EventManager.AddListener(OnClickCloseNoLife);
				goNoLife.SetActive(true);
			}
		}

		/// <summary>
		/// Unsubscribes first, so the handler fires once per request. The literal "null" answer
		/// stops the retry.
		/// </summary>
		public void OnGetData(string state)
		{
            FennoNor.Instance.OnRequestData -= new FennoNor.OnRequestSavedData(OnGetData);
			if (state != "null")
			{
				Retry();
			}
		}

		/// <summary>
		/// With the location flag set and a stored play count of 5 or more, the game only reloads
		/// through the registration or subscription path. OnLoadGame handles the status answer.
		/// </summary>
		public void Retry()
		{
			if (GeographicLocation.instance.isPhilippines)
			{
				if (ObscuredPrefs.GetInt("timesplayedxurpas") >= 5)
				{
					if (FennoNor.Instance.isRegistered())
					{
						FennoNor.Instance.OnVerifyStatus += new FennoNor.OnVerifySubscriptionStatus(OnLoadGame);
						FennoNor.Instance.VerifySubscriptionStatus();
					}
					else
					{
						LanteviaRegistration.instance.Registration();
					}
				}
				else
				{
					Time.timeScale = 1f;
					Audio.audioControlInstance.StopBGM("game");
					SceneManager.LoadScene("game_normal");
				}
			}
			else
			{
				Time.timeScale = 1f;
				Audio.audioControlInstance.StopBGM("game");
				SceneManager.LoadScene("game_normal");
			}
		}

		/// <summary>
		/// Handles the status answer. An empty answer reloads, "error" and "allerror" do nothing,
		/// and "noload" calls InsufficientLoad. Any other answer is parsed as an integer, so
		/// non-numeric text makes int.Parse throw.
		/// </summary>
		private void OnLoadGame(string data)
		{
            FennoNor.Instance.OnVerifyStatus -= new FennoNor.OnVerifySubscriptionStatus(OnLoadGame);
			if (data != string.Empty)
			{
				if (data != "error")
				{
					if (data != "noload")
					{
						if (data != "allerror")
						{
							int num = int.Parse(data);
							if (num > 0)
							{
								// Files the reward as the next mail item. For example, with
								// MAIL_COUNT 3 and 50 it stores "GEM,50" under MAIL_ITEM_3.
								ObscuredPrefs.SetString("MAIL_ITEM_" + ObscuredPrefs.GetInt("MAIL_COUNT"), "GEM," + num);
								SaveData.UpdateMailCount();
								if (MailBox.instance != null)
								{
									MailBox.instance.UpdateCount();
								}
								else
								{
									// With no mailbox on screen, all stored mail items are
									// serialised into one entry and saved.
									List<string> list = new List<string>();
									for (int i = 0; i < ObscuredPrefs.GetInt("MAIL_COUNT"); i++)
									{
										if (ObscuredPrefs.HasKey("MAIL_ITEM_" + i))
										{
											list.Add(ObscuredPrefs.GetString("MAIL_ITEM_" + i));
										}
									}
									string[] value = list.ToArray();
									ObscuredPrefs.SetString("ALL_MAILBOX_ITEMS", LanteviaSaveDataParams.SerializeSaveData(value));
                                    FennoNor.Instance.SaveData();
								}
                                LanteviaRegistration.instance.DailyReward(num);
							}
							else
							{
								Time.timeScale = 1f;
								Audio.audioControlInstance.StopBGM("game");
								SceneManager.LoadScene("game_normal");
							}
						}
					}
					else
					{
                        LanteviaRegistration.instance.InsufficientLoad();
					}
				}
			}
			else
			{
				Time.timeScale = 1f;
				Audio.audioControlInstance.StopBGM("game");
				SceneManager.LoadScene("game_normal");
			}
		}

		public void OnClickQuit()
		{
			Time.timeScale = 1f;
			SceneManager.LoadScene("landing_screen2");
		}

		public void ToggleGameTips(bool state)
		{
			ObscuredPrefs.SetBool("isGameTipsEnabled", state);
		}

		public void OnBGMVolume(float fltVolume)
		{
			Audio.BGMVolume(fltVolume);
		}

		public void OnSFXVolume(float fltVolume)
		{
			Audio.SFXVolume(fltVolume);
		}

		/// <summary>
		/// From tier 8 four colours are in play; below it only black and red. With "none" any
		/// allowed colour is drawn. With a colour name a different colour is drawn uniformly, for
		/// example "red" at tier 8 gives black, yellow or green, each one third. Below tier 8,
		/// yellow, green or an unknown name falls through to BLACK.
		/// </summary>
		private COLOR GetColorValue(int intMultiplier, string strColorName)
		{
			if (intMultiplier >= intComboMultiplier[8])
			{
				if (strColorName == "none")
				{
					int rand = UnityEngine.Random.Range(0, 4);
					if (rand == 0)
					{
						return COLOR.BLACK;
					}
					if (rand == 1)
					{
						return COLOR.RED;
					}
					if (rand == 2)
					{
						return COLOR.YELLOW;
					}
					if (rand == 3)
					{
						return COLOR.GREEN;
					}
				}
				else if (strColorName == "red")
				{
					int rand = UnityEngine.Random.Range(0, 3);
					if (rand == 0)
					{
						return COLOR.BLACK;
					}
					if (rand == 1)
					{
						return COLOR.YELLOW;
					}
					if (rand == 2)
					{
						return COLOR.GREEN;
					}
				}
				else if (strColorName == "black")
				{
					int rand = UnityEngine.Random.Range(0, 3);
					if (rand == 0)
					{
						return COLOR.RED;
					}
					if (rand == 1)
					{
						return COLOR.YELLOW;
					}
					if (rand == 2)
					{
						return COLOR.GREEN;
					}
				}
				else if (strColorName == "yellow")
				{
					int rand = UnityEngine.Random.Range(0, 3);
					if (rand == 0)
					{
						return COLOR.BLACK;
					}
					if (rand == 1)
					{
						return COLOR.RED;
					}
					if (rand == 2)
					{
						return COLOR.GREEN;
					}
				}
				else if (strColorName == "green")
				{
					int rand = UnityEngine.Random.Range(0, 3);
					if (rand == 0)
					{
						return COLOR.BLACK;
					}
					if (rand == 1)
					{
						return COLOR.YELLOW;
					}
					if (rand == 2)
					{
						return COLOR.RED;
					}
				}
			}
			else if (strColorName == "none")
			{
				int rand = UnityEngine.Random.Range(0, 2);
				if (rand == 0)
				{
					return COLOR.BLACK;
				}
				if (rand == 1)
				{
					return COLOR.RED;
				}
			}
			else
			{
				if (strColorName == "red")
				{
					return COLOR.BLACK;
				}
				if (strColorName == "black")
				{
					return COLOR.RED;
				}
			}
			return COLOR.BLACK;
		}

		public void OnClickCloseNoLife()
		{
			EventManager.RemoveListener(OnClickCloseNoLife);
			goNoLife.SetActive(false);
		}

		/// <summary>
		/// SceneManager.LoadScene finishes on the next frame, so the window calls after it still
		/// run on the current objects.
		/// </summary>
		public void OnClikOkNoLife()
		{
			Time.timeScale = 1f;
			SceneManager.LoadScene("game_normal");
			ScrollViewWindow._instance.UpdateTextValues();
			EventManager.RemoveListener(OnClickCloseNoLife);
			ScrollViewWindow._instance.goCanvas.SetActive(true);
			EventManager.AddListener(ScrollViewWindow._instance.OnClickClose);
			ScrollViewWindow._instance.OnClickAddLife();
			goNoLife.SetActive(false);
		}

		/// <summary>
		/// Called after the life count changes. On a loss, lives 2, 1 and 0 anger icons 0, 1 and 2
		/// and show their pointers. On a gain, lives 2 and 3 cheer icons 1 and 0. Other counts only
		/// show the dialog.
		/// </summary>
		private void CatLives(string strState, string strDialog)
		{
			if (strState == "increase")
			{
				if (intBoostShieldDur == 2)
				{
					goLives[1].Play("happy");
					Audio.audioControlInstance.PlaySFX("increaselife");
				}
				else if (intBoostShieldDur == 3)
				{
					goLives[0].Play("happy");
					Audio.audioControlInstance.PlaySFX("increaselife");
				}
				return;
			}
			DialogAppears(strDialog);
			if (intBoostShieldDur == 2)
			{
				goLives[0].Play("angry");
				goPointers[0].SetActive(true);
			}
			else if (intBoostShieldDur == 1)
			{
				goLives[1].Play("angry");
				goPointers[1].SetActive(true);
				Audio.audioControlInstance.PlaySFX("decreaselife");
			}
			else if (intBoostShieldDur == 0)
			{
				goLives[2].Play("angry");
				goPointers[2].SetActive(true);
				Audio.audioControlInstance.PlaySFX("decreaselife");
			}
		}

		/// <summary>
		/// The text "too slow" picks dialog sprite 0; any other text picks sprite 1. The dialog and
		/// pointers hide after 0.6 s.
		/// </summary>
		private void DialogAppears(string strDialog)
		{
			for (int i = 0; i < goPointers.Length; i++)
			{
				goPointers[i].SetActive(false);
			}
			imgTextDialog.sprite = ((!(strDialog == "too slow")) ? sprtTextDialog[1] : sprtTextDialog[0]);
			goDialog.SetActive(true);
			StartCoroutine(DialogDisappears());
		}

		private IEnumerator DialogDisappears()
		{
			yield return new WaitForSeconds(0.6f);
			for (int i = 0; i < goPointers.Length; i++)
			{
				goPointers[i].SetActive(false);
			}
			goDialog.SetActive(false);
		}

		/// <summary>
		/// Runs at the start of every swipe. It hides the tip panels and guides, ticks the time
		/// power (not on toad cards) and counts the freeze, ending it once intFreezeCountSwipe
		/// swipes have passed.
		/// </summary>
		private void CheckCatEffects()
		{
			if (goLog.activeSelf)
			{
				goLog.SetActive(false);
			}
			if (goLogNoImage.activeSelf)
			{
				goLogNoImage.SetActive(false);
			}
			goArrow.SetActive(false);
			goHandguide.SetActive(false);
			if (!isToad && intTimePowerDur > 0)
			{
				intTimePowerDur--;
			}
			if (boolIsMagnetPower)
			{
				intFreezeCount++;
				if (intFreezeCount >= intFreezeCountSwipe)
				{
					boolIsMagnetPower = false;
				}
			}
		}

		private void StarParticleEffect(Vector3 trans)
		{
			GameObject go = UnityEngine.Object.Instantiate(goStarParticle);
			go.transform.position = trans;
			go.transform.parent = base.gameObject.transform.parent;
		}

		/// <summary>
		/// Waits one frame before spawning the star effect at the object's position.
		/// </summary>
		public IEnumerator ParticleEffect(GameObject go)
		{
			yield return null;
			StarParticleEffect(go.transform.position);
		}

		private void LalaParticleEffect(Vector3 trans)
		{
			GameObject go = UnityEngine.Object.Instantiate(goSkullParticle);
			go.transform.position = trans;
			go.transform.parent = base.gameObject.transform.parent;
		}

		public IEnumerator BadParticleEffect(GameObject go)
		{
			yield return null;
			LalaParticleEffect(go.transform.position);
		}

		private IEnumerator OnStarParticleEffect(GameObject go)
		{
			yield return new WaitForSeconds(0.4f);
			UnityEngine.Object.Destroy(go);
		}

		/// <summary>
		/// Spawns the skull effect and destroys it 0.4 s later.
		/// </summary>
		private void SkullParticleEffect(Vector3 trans)
		{
			GameObject go = UnityEngine.Object.Instantiate(goSkullParticle);
			go.transform.position = trans;
			go.transform.parent = base.gameObject.transform.parent;
			StartCoroutine(OnStarParticleEffect(go));
		}

		private IEnumerator OnSkullParticleEffect(GameObject go)
		{
			yield return new WaitForSeconds(0.4f);
			UnityEngine.Object.Destroy(go);
		}

		/// <summary>
		/// Shows each tip index at most once per round. The flag is cleared even when tips are
		/// switched off, so turning tips on later does not bring back a tip already passed.
		/// </summary>
		private void ShowGameTips(int intTipIndex, int intHandGuideDir)
		{
			if (intTipIndex == 4)
			{
				if (!gameTips[4])
				{
					return;
				}
				gameTips[4] = false;
				if (ObscuredPrefs.GetBool("isGameTipsEnabled"))
				{
					ToolTip(intHandGuideDir);
					GameTipToad();
				}
			}
			else if (intTipIndex == 0)
			{
				if (!gameTips[0])
				{
					return;
				}
				gameTips[0] = false;
				if (ObscuredPrefs.GetBool("isGameTipsEnabled"))
				{
					ToolTip(intHandGuideDir);
					GameTipDog();
				}
			}
			else if (intTipIndex == 1)
			{
				if (!gameTips[1])
				{
					return;
				}
				gameTips[1] = false;
				if (ObscuredPrefs.GetBool("isGameTipsEnabled"))
				{
					ToolTip(intHandGuideDir);
					GameTipColorMatch();
				}
			}
			else if (intTipIndex == 2)
			{
				if (!gameTips[2])
				{
					return;
				}
				gameTips[2] = false;
				if (ObscuredPrefs.GetBool("isGameTipsEnabled"))
				{
					ToolTip(intHandGuideDir);
					GameTipSuitMatch();
				}
			}
			else if (intTipIndex == 3 && gameTips[3])
			{
				gameTips[3] = false;
				if (ObscuredPrefs.GetBool("isGameTipsEnabled"))
				{
					ToolTip(intHandGuideDir);
					GameTipTimer();
				}
			}
		}

		/// <summary>
		/// Shows the dog tip panel with its picture and hides the text-only panel. The other tip
		/// methods below swap the two panels the same way.
		/// </summary>
		private void GameTipDog()
		{
			imgGameTip.sprite = sprtGameTip[0];
			txtLog.text = "<color=#544141>Si <color=#4FA044>Duhrizz</color>! <color=#4FA044>Huwag</color> mong ibigay ang hinahanap nya!</color>";
			goLog.SetActive(true);
			goLogNoImage.SetActive(false);
		}

		private void GameTipColorMatch()
		{
			txtLogNoImage.text = "<color=#544141>Kung <color=#4FA044>wala</color> ang <color=#4FA044>eksaktong item</color>, maaari mong ibigay ang <color=#4FA044>kakulay</color> nito kahit iba ang uri.</color>";
			goLogNoImage.SetActive(true);
			goLog.SetActive(false);
		}

		private void GameTipSuitMatch()
		{
			txtLogNoImage.text = "<color=#544141>Kung <color=#4FA044>wala</color> ang <color=#4FA044>eksaktong item</color>, maaari mong ibigay ang <color=#4FA044>kauri</color> nito kahit iba ang kulay.</color>";
			goLogNoImage.SetActive(true);
			goLog.SetActive(false);
		}

		private void GameTipTimer()
		{
			imgGameTip.sprite = sprtGameTip[1];
			txtLog.text = "<color=#544141>May <color=#4FA044>time limit</color> ka na pagdating ng <color=#4FA044>x8</color> multiplier!</color>";
			goLog.SetActive(true);
			goLogNoImage.SetActive(false);
		}

		private void GameTipToad()
		{
			imgGameTip.sprite = sprtGameTip[2];
			txtLog.text = "<color=#544141><color=#4FA044>Huwag</color> mong pansinin si <color=#4FA044>Lola Babah</color>! Hayaan mo lang syang lumayas.</color>";
			goLog.SetActive(true);
			goLogNoImage.SetActive(false);
		}

		private void ActivateHandGuide(int intIndex)
		{
			suits[intIndex].GetComponentInChildren<Suit>().HandGuideActivate();
		}

		/// <summary>
		/// Restores normal time and swipes after the player taps the tooltip.
		/// </summary>
		private void DisableToolTip()
		{
			Time.timeScale = 1f;
			goLog.SetActive(false);
			goLogNoImage.SetActive(false);
			goArrow.SetActive(false);
			isSwipeEnabled = true;
			goTapToolTip.GetComponent<Button>().enabled = false;
			goTapToolTip.SetActive(false);
		}

		/// <summary>
		/// Blocks swipes and halts the idle timer, then shows the tap overlay with its button
		/// disabled for the first second.
		/// </summary>
		private void ToolTip(int intHandGuideDir)
		{
			isSwipeEnabled = false;
			goTapToolTip.SetActive(true);
			goTapToolTip.GetComponent<Button>().enabled = false;
			boolEndTimer = true;
			StartCoroutine(EnableTapToolTip(intHandGuideDir));
		}

		/// <summary>
		/// After 1 s the overlay can be tapped, the hand guide points at the given item and the
		/// idle timer restarts from zero. timeScale 0.0001 nearly freezes play until OnTapToolTip
		/// restores it.
		/// </summary>
		private IEnumerator EnableTapToolTip(int intHandGuideDir)
		{
			yield return new WaitForSeconds(1f);
			goTapToolTip.GetComponent<Button>().enabled = true;
			if (intHandGuideDir != -1)
			{
				ActivateHandGuide(intHandGuideDir);
			}
			boolEndTimer = false;
			imgShieldFill.fillAmount = 0f;
			Time.timeScale = 0.0001f;
		}

		public void OnTapToolTip()
		{
			Debug.Log("TAPTOOLTIP");
			DisableToolTip();
		}

		/// <summary>
		/// Losing focus mid-game pauses it, which also stops time.
		/// </summary>
		private void OnApplicationFocus(bool isGameFocus)
		{
			if (!isGameFocus && isGameStart)
			{
				OnClickPause();
			}
		}
	}
}
