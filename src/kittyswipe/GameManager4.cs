/*
 * Runs one timed round of a swipe-matching game. A card shows a cat and a wanted item, four items
 * sit in left, right, up and down slots, and each swipe that SwipeControlsTimed reports is judged
 * by whether the item in that direction matches the card. Awake and OnStart prepare the state,
 * Countdown plays the intro, and Update drives the round clock and the idle timer that can cost a
 * shield. Each swipe goes through Score, which applies cat powers and combo scoring, and then
 * HandleOnSwipe, which moves the cat, destroys the old card and calls ChangeTarget to deal the
 * next layout. ChangeTarget works in a fixed order (target, item reset, shuffle, layout by
 * multiplier tier, card, cat) and shares fields such as intTargetIndex, intSetIndex, colorOfTarget
 * and the power-up counters, while the round ends through TimesUp or, when shields run out,
 * GameOver2.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using utilities;

namespace kittyswipe
{
    /// <summary>
    /// Keeps the whole round's state in fields rather than passing it between methods, so most
    /// methods read values that an earlier step of ChangeTarget or Score wrote, and the order of
    /// calls matters throughout.
    /// </summary>
    public class GameManager4 : MonoBehaviour
    {
        /// <summary>
        /// Shared generator for ShuffleArrayToolInteger, TargetGenerator and
        /// SuitGeneratorColorMatch; several methods replace it with a new instance just before
        /// using it.
        /// </summary>
        private System.Random _random = new System.Random();

        /// <summary>
        /// Filled by InitializeSuits with the same objects as suits, in the same order, so
        /// itemList[i] and suits[i] are one item; ShuffleSuits and BombedSuit reach the items
        /// through this list.
        /// </summary>
        List<GameObject> itemList = new List<GameObject>();
        /// <summary>
        /// Scratch list rebuilt with 0 to 3 on every TargetGenerator call.
        /// </summary>
        List<int> targetList = new List<int>();
        /// <summary>
        /// Scratch list rebuilt on every SuitGeneratorColorMatch call with the three indices other
        /// than the one passed.
        /// </summary>
        List<int> suitList = new List<int>();

        /// <summary>
        /// Set in Awake so other scripts can reach the running manager.
        /// </summary>
        public static GameManager4 _instance;

        /// <summary>
        /// The four items. The code indexes them 0 to 3 everywhere and depends on there being four,
        /// one per slot. An index into this array names an item, not a direction, because
        /// ShuffleSuits moves items between slots.
        /// </summary>
        [SerializeField] private GameObject[] suits;

        /// <summary>
        /// The four slots, indexed by direction: 0 left, 1 right, 2 up, 3 down, the same mapping
        /// Score, HandleOnSwipe and the effect spawners use. A slot's first child is the item
        /// currently placed in it.
        /// </summary>
        [SerializeField] public GameObject[] suitsParent;

        /// <summary>
        /// Card prefab that GenerationOfTarget clones for every new target.
        /// </summary>
        [SerializeField] private GameObject target;

        [SerializeField] private Transform targetParent;

        [SerializeField] private int badtargetIndex;

        [SerializeField] private Vector3 startingPos;

        [SerializeField] private int intBestScore;

        [SerializeField] private int intGoodScore;

        [SerializeField] private int intBadScore;

        public  bool   isGameStart;
        public  bool   isGameEnded;
        public  int    intHighestCombo;
        public  int    intGoldAcquired;
        public  int    intGoldValue;
        /// <summary>
        /// Index into suits of the item the current card wants, drawn by TargetGenerator at the
        /// start of ChangeTarget and read by every layout generator.
        /// </summary>
        private int    intTargetIndex;
        private int    intTimer;
        /// <summary>
        /// Seconds left in the round. Update lowers it by one per full second, so it holds whole
        /// numbers from OnStart on.
        /// </summary>
        private float  fltTimer;
        private int    intSwipeCount;
        private int    intComboCount;
        private int    intBombPowerDur   = 10;
        private int    intMagnetPowerQuan= 10;
        private DIRECTIONS DirLastSwipe;
        private          int  intMagnetFollow;
        /// <summary>
        /// Gates read by PowerupRandomGenerator: a rolled power is returned only when its flag is
        /// set. isTimePowerActive is also set by PowerUpTime.
        /// </summary>
        public           bool isBombPowerActive;
        public           bool isMagnetPowerActive;
        public           bool isTimePowerActive;
        public           bool isBoostShieldActive;
        public           bool isBoostGoldActive;
        public           bool isBoostComboActive;
        /// <summary>
        /// Remaining shields, shown in txtShield. PowerupShield raises it to at most 3, each idle
        /// timeout in ResetCombo removes one, and reaching 0 or less calls GameOver2.
        /// </summary>
        public           int  intBoostShieldDur;
        /// <summary>
        /// Live bomb state. While it is true, ChangeTarget hides one non-target item per card, and
        /// Score ends the power after intBombCountSwipe counted swipes.
        /// </summary>
        private          bool boolIsBombPower;
        /// <summary>
        /// Live freeze state. While it is true, items are not reshuffled or regenerated between
        /// cards, IcePowerChecker rebuilds each card from the frozen items, and CheckCatEffects
        /// clears the flag after intFreezeCountSwipe swipes.
        /// </summary>
        private          bool boolIsMagnetPower;
        private          bool boolEndTimer;
        /// <summary>
        /// Round length in seconds. It is also the divisor for the timer fill step in Update, so it
        /// must not be zero.
        /// </summary>
        [SerializeField] private int  intStartingTime;
        /// <summary>
        /// Overwritten by PowerUpBomb with the bomb cat's level, so the inspector value only holds
        /// until the first bomb.
        /// </summary>
        [SerializeField] private int  intBombCountSwipe;
        private          int  intBombCount;
        public           float floatGoldCardChance;
        /// <summary>
        /// Multiplier for each tier, read at indices up to 16, so the array needs at least 17
        /// entries. Combo() scans it from the end, and the tier checks elsewhere compare
        /// intMultiplier with fixed entries such as [1], [6], [8] and [16].
        /// </summary>
        [SerializeField] private int[] intComboMultiplier;
        /// <summary>
        /// Swipe count needed for the multiplier at the same index. It must be at least as long as
        /// intComboMultiplier, because Combo() reads both arrays with one index.
        /// </summary>
        [SerializeField] private int[] intComboMultiplierSwipes;
        private COLOR colorVal;
        public float floatRandTime  = 15;
        public float floatRandBomb  = 5;
        public float floatRandMagnet= 50;
        /// <summary>
        /// Cleared by the reset steps in ChangeTarget, so the bomb loop there hides exactly one
        /// item per card.
        /// </summary>
        private bool hasBombedSuit;
        private int  intBombIndex;
        /// <summary>
        /// Holds the fraction of a second that has built up since the last clock tick.
        /// </summary>
        private float fltCurrentTime;
        private float fltDeltaTime;
        private int   intCountdown;
        private int   intFreezeCount;
        /// <summary>
        /// Records which generator built the last layout: 1 GenerateItemSet1, 2
        /// GenerateColorMatchNotSuit, 3 GenerateSuitMatchNotColor, 4 GenerateColorMatchNotSuit2, 5
        /// GenerateRandomColorEachItem, 6 GenerateSuitMatchNotColor2, 7 GenerateColorMatchNotSuit3.
        /// GenerationOfTarget and IcePowerChecker switch on it, and under the freeze power it keeps
        /// the value of the layout that was frozen.
        /// </summary>
        private int   intSetIndex;
        private bool  isStopTweening;
        private float fltTweenDuration;
        private bool  boolisReversed;
        /// <summary>
        /// Seconds since the last swipe or idle check. Update adds to it, and CheckCatEffects sets
        /// it back to zero on every swipe.
        /// </summary>
        private float fltComboIdleTime;
        [SerializeField] private float fltTimeChance;
        [SerializeField] private float fltBombChance;
        [SerializeField] private float fltMagnetChance;
        /// <summary>
        /// Width in percent of the roll band that can turn the next card into a dog.
        /// ChallengeMultiplier rewrites it by tier, so a value set while building one card sizes
        /// the band for the following card.
        /// </summary>
        [SerializeField] private float fltReverseChance;
        /// <summary>
        /// Width of the band right after the dog band, which can produce a toad card.
        /// </summary>
        [SerializeField] private float fltPoisonChance;
        private bool                 isTweenOnce;
        [SerializeField] private GameObject goGameOver;
        [SerializeField] private SuitAsset  suitAsset;

        public static bool  isCatMoving;
        private      bool  hasCat;
        /// <summary>
        /// Current combo multiplier. Combo() raises it from intSwipeCount, and a wrong swipe or an
        /// idle reset puts it back to 1. The tier checks across the class compare it with
        /// intComboMultiplier entries.
        /// </summary>
        public       int   intMultiplier;
        /// <summary>
        /// Makes the first plain layout of a round come from GenerateItemSet1. It is cleared after
        /// that layout is built.
        /// </summary>
        private      bool  isFirstItemSet;
        public       Text  applicationLog;
        public bool isSwipeEnabled;
        private      COLOR targetColorVal;
        /// <summary>
        /// Swipes left under the time power. While it is above zero, an idle timeout does not reset
        /// the combo and the timer indicator stays hidden.
        /// </summary>
        private      int   intTimePowerDur;
        private bool  isNoDogActive;
        public  Vector3    catStartPos;
        /// <summary>
        /// Current card instance. GenerationOfTarget replaces it and each swipe destroys the
        /// previous one.
        /// </summary>
        public  GameObject targetGO;
        public  int        intScore;
        /// <summary>
        /// Cat object inside the current card, cached by CatAndDogGeneration for HandleOnSwipe.
        /// </summary>
        public  GameObject goCat;
        public  GameObject goGoodItem;
        private string     strTipPrefs;
        /// <summary>
        /// Colour the current card should show, written by generators that pick a separate card
        /// colour and read by GenerationOfTarget and IcePowerChecker.
        /// </summary>
        private COLOR      colorOfTarget;

        #region UNITY ELEMENTS

        [SerializeField] GameObject goBadSwipeSfx;
        [SerializeField] GameObject goGoodSwipeSfx;
        [SerializeField] GameObject goBombEffect;
        [SerializeField] GameObject goMagnetIndicator;
        [SerializeField] GameObject goGoldCoins;

        [SerializeField] Image imgTimerFiller;
        [SerializeField] Image imgCountdown;
        [SerializeField] Sprite[] sprtCountdown;
        [SerializeField] GameObject goCountdown;
        [SerializeField] GameObject goCountdownImage;
        [SerializeField] GameObject goCountdownImageGo;
        [SerializeField] public GameObject goBox;
        [SerializeField] GameObject[] goCats;
        [SerializeField] float fltCatMoveSpeed;
        [SerializeField] GameObject goPause;
        [SerializeField] GameObject goBorder;
        [SerializeField] Button btnRetry;
        [SerializeField] Slider sfxSlider;
        [SerializeField] Slider bgmSlider;
        [SerializeField] GameObject goTimesup;
        [SerializeField] Button btnPause;
        [SerializeField] Text txtTimer;
        [SerializeField] Text txtCombo;
        [SerializeField] Text txtScore;
        [SerializeField] Text txtMultiplier;
        [SerializeField] Text txtGoldEarned;
        [SerializeField] int intTimePowerAdd;
        [SerializeField] int intFreezeCountSwipe;
        /// <summary>
        /// Amount added to intComboCount for each correct swipe.
        /// </summary>
        [SerializeField] int intComboCountPower;

        [SerializeField] GameObject goRedFlash;

        //ARROW
        [SerializeField] GameObject[] goArrows;

        [SerializeField] GameObject goArrowParent;

        //SHIELD
        [SerializeField] Text       txtShield;

        [SerializeField] GameObject goCombo;
        [SerializeField] GameObject goMultiplier;
        [SerializeField] Image      imgShieldFill;
        /// <summary>
        /// Seconds a player may wait before the idle check in Update. ChallengeMultiplier
        /// overwrites it at some tiers, and the new value stays until another such tier writes it
        /// again.
        /// </summary>
        [SerializeField] private float    fltIdleTime;

        [SerializeField] GameObject goNoLife;

        [SerializeField] GameObject goTimer;
        [SerializeField] GameObject[] goLives;
        [SerializeField] public GameObject goHandguide;

        //PARTICLE
        [SerializeField] public GameObject goStarParticle;

        [SerializeField] public GameObject goSkullParticle;

        //DIALOG
        [SerializeField] public GameObject            goDialog;

        [SerializeField] public GameObject[]          goPointers;
        [SerializeField] public Sprite[]              sprtTextDialog;
        [SerializeField] public SpriteRenderer        imgTextDialog;
        [SerializeField] private GameObject           goDim;
        [SerializeField] private Text                 txtLog;
        [SerializeField] private GameObject           goArrow;
        [SerializeField] private GameObject           goLog;
        [SerializeField] private Sprite[]             sprtStages;
        [SerializeField] private SpriteRenderer sprtrndrCurrentStage;
        [SerializeField] private GameObject           goSmoke;
        [SerializeField] private Animator             animTimerEffect;
        [SerializeField] private Toggle               toggleTip;
        [SerializeField] private GameObject           goUnicorn;
        /// <summary>
        /// Set to 0 in OnStart and raised by ChangeTarget when the score passes its thresholds.
        /// Being static, it keeps its value beyond this instance.
        /// </summary>
        public static            int intStage;

        [SerializeField] private Animator animMultiplier;
        [SerializeField] private Animator animCombo;

        #endregion
        public bool isDragEnabled;
        private int intGameTipIndex;
        public bool isToad;
        private int intCurrentStage;

        private bool isDog;
        /// <summary>
        /// Cards left that must use GenerateItemSet1, set from the wizard cat's level.
        /// </summary>
        private int  intItemMatchDur;
        /// <summary>
        /// One flag per tip in ShowGameTips. A flag is cleared the first time its tip comes up, so
        /// each tip appears at most once per round.
        /// </summary>
        private bool[] gameTips;

        /// <summary>
        /// Dog rolls left that turn into plain cards instead, set from the police cat's level.
        /// </summary>
        private int intNoDogDur;

        /// <summary>
        /// Fraction added to idle limits, from PowerUpTimerIncrease divided by 100: a bonus of 20
        /// gives 0.2, which stretches a 2.5 s limit to 3.0 s.
        /// </summary>
        private float fltTimerIncrease;

        /// <summary>
        /// Runs before OnStart. It publishes this instance through _instance, shows the full
        /// starting time, stops the menu music, restores the slider positions and switches off cat
        /// activation through ResetActivation.
        /// </summary>
        private void Awake()
        {
            _instance                   = this;
            txtTimer.text               = string.Empty + intStartingTime;        

            Audio.audioControlInstance.StopBGM("menu");
            // PlayerPrefs.GetFloat returns 0 for a missing key, so on a first run both sliders
            // start at zero.
            bgmSlider.value             = PlayerPrefs.GetFloat("BGMVolume");
            sfxSlider.value             = PlayerPrefs.GetFloat("SFXVolume");

            ResetActivation();
        }

        /// <summary>
        /// Resets the step index before starting, because Countdown reads it to pick the sound and
        /// sprite and keeps restarting itself until the index passes 3.
        /// </summary>
        public void OnCountdown()
        {
            intCountdown                  =  0;
            StartCoroutine(Countdown());
        }

        /// <summary>
        /// Starts the round. It subscribes Score to the swipe event, resets the counters and
        /// clocks, and deals the first card. InitializeSuits has to run before ChangeTarget,
        /// because the shuffle in ChangeTarget reaches the items through itemList.
        /// </summary>
        public void OnStart()
        {            
            // The event is static, so TimesUp, GameOver2 and OnDestroy each remove this
            // subscription. Removing a handler that is not subscribed has no effect, so
            // overlapping removals are harmless.
            SwipeControlsTimed.OnSwipe += Score;
            
            intStage                    =0;
            isSwipeEnabled              = true;
            boolIsMagnetPower           = false;
            boolIsBombPower             = false;
            intSwipeCount               = 0;
            intTimer                    = intStartingTime;
            fltTimer                    = intTimer;
            boolEndTimer                = false;
            intHighestCombo             = 0;
            intGoldValue                = 5;
            hasBombedSuit               = false;
            fltComboIdleTime            = 0;
            isTweenOnce                 = false;
            isFirstItemSet              = true;
            txtShield.text              = intBoostShieldDur.ToString();
            intScore                    = 0;
            intTimePowerDur             = 0;
            gameTips                    = new bool[] { true,true,true,true };
            // Turns the MONK bonus percent into a fraction: a bonus of 30 becomes 0.3.
            fltTimerIncrease            = PowerUpTimerIncrease() / 100f;

            InitializeSuits();
            // With isFirstItemSet set, the first plain layout of the round comes from
            // GenerateItemSet1.
            ChangeTarget();
            TweenArrow();
            GameTipToggleValue();
            Audio.audioControlInstance.PlayBGM("game");
        }

        void Loading() {
        }
        /// <summary>
        /// Detaches from the static event so it stops holding a delegate to this destroyed
        /// instance.
        /// </summary>
        void OnDestroy()
        {
            SwipeControlsTimed.OnSwipe -= Score;
        }

        /// <summary>
        /// Runs the round clock and the idle timer. Both advance by Time.deltaTime, which is zero
        /// while OnClickPause holds timeScale at 0, so pausing freezes both. Nothing runs before
        /// isGameStart is set or after the clock has ended.
        /// </summary>
        private void Update()
        {
            if (!isGameStart || boolEndTimer)
            {
                return;
            }

            fltDeltaTime        =  Time.deltaTime;

            // Counts whole seconds. The fraction builds up in fltCurrentTime, and each time it
            // reaches 1 the clock drops by one and the fill grows by 1/intStartingTime. With
            // intStartingTime 60, each tick adds about 0.0167, and 60 ticks take the fill from 0
            // to 1.
            if (fltTimer > 0)
            {
                fltCurrentTime  += fltDeltaTime * 1;

                if (fltCurrentTime >= 1)
                {
                    imgTimerFiller.fillAmount   += 1.0f / intStartingTime;
                    // Setting the accumulator to 0, rather than subtracting 1, drops the
                    // overshoot, so each tick lasts at least one second of game time.
                    fltCurrentTime              =  0;
                    fltTimer--;
                }
            }
            else
            {
                TimesUp();

                imgTimerFiller.fillAmount = 1;

                // This makes the guard at the top of Update return on every later frame, so
                // TimesUp runs only once.
                boolEndTimer    =  true;
                isSwipeEnabled  = false;
                btnPause.enabled = false;
                SwipeControlsTimed.OnSwipe   -= Score;
            }

            // Shown by truncating to an int; fltTimer only changes in whole steps.
            txtTimer.text               = string.Empty + (int)fltTimer;

            // Combo Idle
            fltComboIdleTime            += Time.deltaTime * 1;

            // When the idle limit passes, the combo is reset only if a combo exists, the
            // multiplier has reached the tier at intComboMultiplier[6], and no time power is
            // running. Below that tier idling costs nothing. The idle counter restarts in every
            // case.
            if (fltComboIdleTime >= fltIdleTime)
            {
                if (intComboCount > 0 && intMultiplier >= intComboMultiplier[6] && intTimePowerDur <= 0)
                {
                    ResetCombo();
                }

                fltComboIdleTime        = 0;
            }
            else
            {
                if (intComboCount > 0)
                {
                    // The fill grows at 1/fltIdleTime per second, so it nears 1 as the limit
                    // approaches; with fltIdleTime 2.5 it gains 0.4 per second.
                    imgShieldFill.fillAmount    += Time.deltaTime / fltIdleTime;
                }
                else
                {
                    imgShieldFill.fillAmount    = 0;
                }
            }
        }


        /// <summary>
        /// Plays one countdown step per call and starts a new copy of itself a second later, four
        /// steps in all. Steps 0 to 2 show a number sprite and step 3 swaps in the go image. After
        /// the fourth step the box drops and the countdown hides. intCountdown must be 0 on the
        /// first call, which OnCountdown ensures.
        /// </summary>
        private IEnumerator Countdown()
        {
            string[] strCountSfx            = { "3", "2", "1", "swipe" };
            Audio.audioControlInstance.PlaySFX(strCountSfx[intCountdown]);

            if (intCountdown < 4)
            {
                if (intCountdown < 3)
                {
                    imgCountdown.sprite     =  sprtCountdown[intCountdown];
                }

                if (intCountdown == 3)
                {
                    goCountdownImage.SetActive(false);
                    goCountdownImageGo.SetActive(true);
                }
            }

            intCountdown++;

            // WaitForSeconds uses scaled time, so a pause during the countdown stretches it.
            yield return                    new WaitForSeconds(1);

            if (intCountdown < 4)
            {
                StartCoroutine(Countdown());
            }
            else
            {
                goBox.SetActive(true);
                goBox.GetComponentInChildren<Animator>().Play("boxdrop");
                goCountdown.SetActive(false);
                Audio.audioControlInstance.PlaySFX("box");
            }


        }

        /// <summary>
        /// Shows all four items and appends them to itemList in suits order, which makes
        /// itemList[i] the same object as suits[i] for ShuffleSuits and BombedSuit.
        /// </summary>
        private void InitializeSuits()
        {
             _random                                    = new System.Random();
            int[] intSuitIndex                          = { 0, 1, 2, 3 };
            int[] intResultSuitIndex                    = ShuffleArrayToolInteger(intSuitIndex);

            for (int i = 0; i < suits.Length; i++)
            {
                suits[i].SetActive(true);
                itemList.Add(suits[i]);
            }
        }

        /// <summary>
        /// Bounces the four direction arrows 0.2 units back and forth in 0.2 s legs: arrows 0 and 1
        /// along x in opposite senses, arrows 2 and 3 along y in opposite senses. TweenArrowStop
        /// hides the whole group after 1.5 s.
        /// </summary>
        void TweenArrow()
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
        /// Moves the items into a random slot order unless the freeze power holds them. Because
        /// StartCoroutine runs the body straight away up to its yield, the moves are done before
        /// ChangeTarget goes on to build the layout.
        /// </summary>
        private IEnumerator ShuffleSuits()
        {
            if (!boolIsMagnetPower)
            {
                _random = new System.Random();
                int[] intSuitIndex      = {0,1,2,3};
                int[] intResultSuitIndex= ShuffleArrayToolInteger(intSuitIndex);

                for (int i = 0; i < suits.Length; i++)
                {
                    // Item shuffled[i] goes under slot i, is centred there and takes the slot's
                    // tag. For a shuffle of {2,0,3,1}, item 2 lands in slot 0 (left) and item 1 in
                    // slot 3 (down).
                    itemList[intResultSuitIndex[i]].transform.parent     = suitsParent[i].transform;
                    itemList[intResultSuitIndex[i]].transform.localPosition     = Vector3.zero;
                    itemList[intResultSuitIndex[i]].tag                    = suitsParent[i].tag;

                    suits[i].GetComponent<Animator>().SetTrigger("flipTrigger");
                }
            }
            else
            {
                // Frozen items keep their slots and visuals and only return to their idle
                // animation.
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
        /// Builds a random permutation by sort key: each value is paired with a random int and the
        /// pairs are ordered by that key. For {0,1,2,3} with keys 90, 15, 60, 15 the result is
        /// {1,3,2,0}, since OrderBy is stable and equal keys keep their input order. The input
        /// array is left unchanged, and an empty array gives an empty result.
        /// </summary>
        private int[] ShuffleArrayToolInteger(int[] arr)
        {
            List<KeyValuePair<int, int>> listOfKeyValues = new List<KeyValuePair<int, int>>();

            foreach (var key in arr)
            {
                listOfKeyValues.Add(new KeyValuePair<int, int>(_random.Next(), key));
            }

            var listOfSortedKeyValues   = listOfKeyValues.OrderBy(item => item.Key);
            int[] finalArray            = new int[arr.Length];
            int j                       = 0;

            foreach (KeyValuePair<int, int> entry in listOfSortedKeyValues)
            {
                finalArray[j]           = entry.Value;
                j++;
            }

            return finalArray;
        }

        /// <summary>
        /// Deals the next card. The target index comes first because every later step reads it.
        /// Items are then re-enabled and all marked bad, so only the generator's ChangeToBest calls
        /// make an item correct, and default sprites and a reshuffle follow unless the freeze power
        /// holds. After that come the layout, the card, its cat and the freeze adjustment, in that
        /// order, each reading fields the step before it wrote.
        /// </summary>
        private void ChangeTarget()
        {
            intTargetIndex                              = TargetGenerator();

            // The stage rises at 5000 and 40000 points. Below 5000 it keeps its value, which
            // OnStart set to 0.
            if (intScore >= 40000)
            {
                intStage = 2;
            }
            else if (intScore >= 5000)
            {
                intStage = 1;
            }

            ResetActiveValue();
            ResetSuitValue();
            if (!boolIsMagnetPower)
            {
                ResetToDefaultSprites();
            }
            StartCoroutine(ShuffleSuits());
            
            ItemSetGeneration();
            GenerationOfTarget();
            CatAndDogGeneration();
            IcePowerChecker();
            StartCoroutine(Stages());

            //PRIME
            while (!hasBombedSuit && boolIsBombPower)
            {
                // Under the bomb power, draws item indices until one differs from the target, then
                // hides that item. Each draw succeeds with probability 3/4. hasBombedSuit was
                // cleared by the reset steps above, so one item is hidden per card.
                intBombIndex                            = UnityEngine.Random.Range(0, 4);

                if (intBombIndex != intTargetIndex)
                {
                    hasBombedSuit                       = true;
                    BombedSuit(intBombIndex);
                    break;
                }
            }

            // From the tier at intComboMultiplier[15], the card switches to its doodle look half a
            // second later.
            if (intMultiplier >= intComboMultiplier[15])
            {
                StartCoroutine(Doodle());
            }

            // Below the first multiplier tier, each visible item is asked for an idle tip, using
            // the tag of the slot it now sits in.
            if (intMultiplier < intComboMultiplier[1])
            {
                for (int i = 0; i < suits.Length; i++)
                {
                    if (suits[i].activeSelf)
                    {
                        suits[i].GetComponentInChildren<Suit1>().CheckIdleTip(suits[i].transform.parent.gameObject.tag);
                    }
                }
            }

            Audio.audioControlInstance.PlaySFX("popout");
        }

        /// <summary>
        /// Swaps the background stage sprite when the score passes a threshold, with a puff of
        /// smoke first. The sprite comparison makes each swap happen once, even though ChangeTarget
        /// starts this for every card. At 40000 points it also shows the unicorn object.
        /// </summary>
        private IEnumerator Stages()
        {
            if (intScore >= 40000)
            {
                if (sprtrndrCurrentStage.sprite != sprtStages[1])
                {
                    SmokeEffect();
                    yield return new WaitForSeconds(0.01f);
                    sprtrndrCurrentStage.sprite             = sprtStages[1];
                    goUnicorn.SetActive(true);
                }
            }
            else if (intScore >= 5000 && sprtrndrCurrentStage.sprite != sprtStages[0])
            {
                SmokeEffect();
                yield return new WaitForSeconds(0.01f);
                sprtrndrCurrentStage.sprite                 = sprtStages[0];
            }
        }

        /// <summary>
        /// Spawns the smoke prefab at the world origin, beside this object in the hierarchy, and
        /// removes it after 0.5 s.
        /// </summary>
        private void SmokeEffect()
        {
            GameObject goHolder         = Instantiate(goSmoke) as GameObject;
            goHolder.transform.parent   = gameObject.transform.parent;
            goHolder.transform.position = Vector3.zero;
            StartCoroutine(SmokeEffectDuration(goHolder));
        }

        private IEnumerator SmokeEffectDuration(GameObject go)
        {
            yield return new WaitForSeconds(0.5f);
            Destroy(go);
        }

        /// <summary>
        /// Chooses what kind of layout the next card gets. While intItemMatchDur lasts,
        /// GenerateItemSet1 is forced, even under the freeze power. Otherwise a roll from 0 to 100
        /// picks a band: [0, fltReverseChance] can give a dog, the next fltPoisonChance points can
        /// give a toad, and the rest is a plain card. With chances of 20 and 10, a roll of 15 is in
        /// the dog band, 25 in the toad band and 50 plain.
        /// </summary>
        private void ItemSetGeneration()
        {
            isToad                      = false;

            if (intItemMatchDur <= 0)
            {
                float rand              = UnityEngine.Random.Range(0f, 100f);

                if (rand >= 0 && rand <= fltReverseChance)
                {
                    // A dog needs the multiplier at tier [1] or above and no police protection
                    // left.
                    if (intMultiplier >= intComboMultiplier[1])
                    {
                        if (intNoDogDur <= 0)
                        {
                            // Under the freeze power no new layout is built, so the frozen items
                            // stay as they are.
                            if (!boolIsMagnetPower)
                            {
                                isDog                   = true;
                                isToad                  = false;
                                DogItemSets();
                            }
                        }
                        else
                        {
                            // Police protection uses up this dog roll and counts down by one.
                            intNoDogDur--;

                            if (!boolIsMagnetPower)
                            {
                                // The first plain layout of the round comes from GenerateItemSet1,
                                // and later ones come from ChallengeMultiplier by tier.
                                if (!isFirstItemSet)
                                {
                                    ChallengeMultiplier();
                                }
                                else
                                {
                                    GenerateItemSet1();
                                    isFirstItemSet          = false;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (!boolIsMagnetPower)
                        {
                            if (!isFirstItemSet)
                            {
                                ChallengeMultiplier();
                            }
                            else
                            {
                                GenerateItemSet1();
                                isFirstItemSet              = false;
                            }
                        }
                    }
                }
                else if (rand > fltReverseChance && rand <= fltReverseChance + fltPoisonChance)
                {
                    // A toad needs the tier at intComboMultiplier[16]; below it, this roll gives a
                    // plain card.
                    if (intMultiplier >= intComboMultiplier[16])
                    {
                        isToad                      = true;
                        isDog                       = false;

                        if (!boolIsMagnetPower)
                        {
                            if (!isFirstItemSet)
                            {
                                ChallengeMultiplier();
                            }
                            else
                            {
                                GenerateItemSet1();
                                isFirstItemSet          = false;
                            }
                        }
                    }
                    else
                    {
                        if (!boolIsMagnetPower)
                        {
                            if (!isFirstItemSet)
                            {
                                ChallengeMultiplier();
                            }
                            else
                            {
                                GenerateItemSet1();
                                isFirstItemSet          = false;
                            }
                        }
                    }
                }
                else
                {
                    isToad                              = false;
                    isDog                               = false;

                    if (!boolIsMagnetPower)
                    {
                        if (!isFirstItemSet)
                        {
                            ChallengeMultiplier();
                        }
                        else
                        {
                            GenerateItemSet1();
                            isFirstItemSet              = false;
                        }
                    }

                }
            }
            else
            {
                // Wizard power: counts down one card and forces the exact-item layout.
                intItemMatchDur--;

                GenerateItemSet1();
            }

        }

        /// <summary>
        /// Gives the new card its creature. On a dog card suitValue is set to BADSUIT, so the
        /// equality test in Score counts a swipe onto a bad item as the match and a swipe onto the
        /// best item as the miss. This must run after GenerationOfTarget, since it works on
        /// targetGO, and it caches goCat and catStartPos for HandleOnSwipe.
        /// </summary>
        private void CatAndDogGeneration()
        {
            if (isDog)
            {
                targetGO.GetComponent<Card1>().PowerUp(CAT.DOG);
                targetGO.GetComponent<Card1>().suitValue    = SUIT.BADSUIT;
            }
            else if (isToad)
            {
                targetGO.GetComponent<Card1>().PowerUp(CAT.TOAD);

            }
            else
            {
                GenerateCats();
            }

            goCat                                       = targetGO.GetComponent<Card1>().goCat;
            catStartPos                                 = targetGO.GetComponent<Card1>().catStartPos;
        }

        /// <summary>
        /// Clones the card prefab under targetParent and dresses it according to intSetIndex. Sets
        /// 1 and 5 copy the target item's sprite; 2 and 4 call ChangeToSameSuit and 3, 6 and 7 call
        /// ChangeToSuitMatchNotColor, all with colorOfTarget. Any other value leaves the card as
        /// the prefab made it.
        /// </summary>
        private void GenerationOfTarget()
        {
            targetGO                                    = Instantiate(target) as GameObject;
            targetGO.transform.parent                   = targetParent;

            switch(intSetIndex)
            {
                case 1: targetGO.GetComponent<Card1>().ChangeItem(suits[intTargetIndex].GetComponentInChildren<Suit1>().suitSprite);
                        break;

                case 2: targetGO.GetComponent<Card1>().ChangeToSameSuit(intTargetIndex, colorOfTarget);
                        break;

                case 3: targetGO.GetComponent<Card1>().ChangeToSuitMatchNotColor(intTargetIndex, colorOfTarget);
                        break;

                case 4: targetGO.GetComponent<Card1>().ChangeToSameSuit(intTargetIndex, colorOfTarget);
                        break;

                case 5: targetGO.GetComponent<Card1>().ChangeItem(suits[intTargetIndex].GetComponentInChildren<Suit1>().suitSprite);
                        break;

                case 6: targetGO.GetComponent<Card1>().ChangeToSuitMatchNotColor(intTargetIndex, colorOfTarget);
                        break;

                case 7: targetGO.GetComponent<Card1>().ChangeToSuitMatchNotColor(intTargetIndex, colorOfTarget);
                        break;
            }
        }

        /// <summary>
        /// Picks a cat by a weighted roll over the activated, non-generic cats, whose appearance
        /// rates act as percent bands. With rates of 30 and 20 in that order, rolls 0 to 30 give
        /// the first cat, 31 to 50 the second, and 51 to 99 the generic cat. When no cat is
        /// activated, the card gets the generic cat.
        /// </summary>
        private void GenerateCats()
        {
            List<float>                                 appearanceRate = new List<float>();
            List<CAT>                                   catTypes       = new List<CAT>();
            appearanceRate.Clear();
            catTypes.Clear();

            for (int i = 0; i < CatLookup.CAT_REFERENCE.Length; i++)
            {
                Cats                                    catInfo = CatLookup.GetCatInfo(i);

                if (catInfo.isActivated && catInfo.catType != CAT.GENERIC)
                {
                    appearanceRate.Add(catInfo.appearanceRate);
                    catTypes.Add(catInfo.catType);
                }
            }

            if (appearanceRate.Count > 0)
            {
                // Range with int arguments excludes the maximum, so rolls run from 0 to 99.
                int rand                                = UnityEngine.Random.Range(0, 100);
                // leftSide starts at -1 so that a roll of 0 falls inside the first band.
                float                                   leftSide        = -1;
                float                                   rightSide       = appearanceRate[0];
                CAT                                     powerup         = catTypes[0];

                for (int i = 0; i < appearanceRate.Count; i++)
                {
                    if (rand > leftSide && rand <= rightSide)
                    {
                        hasCat                          = true;

                        targetGO.GetComponent<Card1>().PowerUp(powerup);
                        break;
                    }
                    else
                    {
                        hasCat                          = false;
                        leftSide                        = rightSide;

                        // Advances to the next band only while one exists. After the last band,
                        // rightSide stops growing, so any roll above the running total falls through
                        // to the generic cat.
                        if (catTypes.IndexOf(catTypes[i]) + 1 < catTypes.Count)
                        {
                            rightSide                   += appearanceRate[i + 1];
                            powerup                     = catTypes[i + 1];
                        }
                    }
                }

                if (!hasCat)
                {
                    targetGO.GetComponent<Card1>().PowerUp(CAT.GENERIC);
                }
            }
            else
            {
                targetGO.GetComponent<Card1>().PowerUp(CAT.GENERIC);
            }
        }

        /// <summary>
        /// Under the freeze power the items keep the last layout, so this works out the new card
        /// and the good items from them by intSetIndex. Sets 1 and 5 copy the target item's current
        /// sprite onto the card and mark that item best. Sets 2, 4 and 7 give the card the target
        /// item's colour and then mark every item good or bad by colour. Set 3 marks the target
        /// best and gives the card a different colour, and set 6 marks it best and reuses
        /// colorOfTarget.
        /// </summary>
        private void IcePowerChecker()
        {
            if (boolIsMagnetPower)
            {
                if (intSetIndex == 1)
                {
                    targetGO.GetComponent<Card1>().ChangeSprite(suits[intTargetIndex].GetComponentInChildren<Suit1>().gameObject.GetComponent<SpriteRenderer>().sprite);
                    suits[intTargetIndex].GetComponentInChildren<Suit1>().ChangeToBest();
                }

                if (intSetIndex == 2)
                {
                    // intTargetOnIcePower is the target index saved when the frozen layout was
                    // built, not the newly drawn intTargetIndex.
                    targetGO.GetComponent<Card1>().ChangeToSameSuit(intTargetOnIcePower, suits[intTargetIndex].GetComponentInChildren<Suit1>().colorValue);
                    ChangeSuitValueForFreezePowerup();

                }

                if (intSetIndex == 3)
                {
                    suits[intTargetIndex].GetComponentInChildren<Suit1>().ChangeToBest();
                    targetGO.GetComponent<Card1>().ChangeToSuitMatchNotColor(intTargetIndex, GetColorValue(intMultiplier, suits[intTargetIndex].GetComponentInChildren<Suit1>().colorValue.ToString().ToLower()));

                }

                if (intSetIndex == 4)
                {
                    targetGO.GetComponent<Card1>().ChangeToSameSuit(intTargetOnIcePower, suits[intTargetIndex].GetComponentInChildren<Suit1>().colorValue);
                    ChangeSuitValueForFreezePowerup();
                }

                if (intSetIndex == 5)
                {
                    targetGO.GetComponent<Card1>().ChangeSprite(suits[intTargetIndex].GetComponentInChildren<Suit1>().gameObject.GetComponent<SpriteRenderer>().sprite);
                    suits[intTargetIndex].GetComponentInChildren<Suit1>().ChangeToBest();

                }

                if (intSetIndex == 6)
                {
                    suits[intTargetIndex].GetComponentInChildren<Suit1>().ChangeToBest();
                    targetGO.GetComponent<Card1>().ChangeToSuitMatchNotColor(intTargetIndex, colorOfTarget);
                }

                if (intSetIndex == 7)
                {
                    targetGO.GetComponent<Card1>().ChangeToSameSuit(intTargetOnIcePower, suits[intTargetIndex].GetComponentInChildren<Suit1>().colorValue);
                    ChangeSuitValueForFreezePowerup();
                }
            }
        }

        /// <summary>
        /// Target index recorded by the set 2, 4 and 7 layouts and read by IcePowerChecker.
        /// </summary>
        private int intTargetOnIcePower;

        /// <summary>
        /// Returns a uniform pick from 0 to 3; Random.Next(n) returns values below n.
        /// </summary>
        private int TargetGenerator()
        {
            _random                             = new System.Random();
            targetList.Clear();
            int[] intSuitIndex                  = { 0, 1, 2, 3 };

            for (int i = 0; i < intSuitIndex.Length; i++)
            {
                targetList.Add(intSuitIndex[i]);
            }

            return targetList[_random.Next(targetList.Count)];
        }

        /// <summary>
        /// Returns a uniform pick among the three indices other than the one given: for 2 it
        /// chooses from {0,1,3}.
        /// </summary>
        private int SuitGeneratorColorMatch(int intTargetIndex)
        {
            _random                         = new System.Random();
            suitList.Clear();
            int[] intSuitIndex              = { 0, 1, 2, 3 };

            for (int i = 0; i < intSuitIndex.Length; i++)
            {
                if (intTargetIndex!=intSuitIndex[i])
                {
                    suitList.Add(intSuitIndex[i]);
                }
            }

            return suitList[_random.Next(suitList.Count)];
        }

        /// <summary>
        /// Marks every item bad, so only the current generator's ChangeToBest calls decide which
        /// items are correct. It also clears hasBombedSuit for the bomb step.
        /// </summary>
        private void ResetSuitValue()
        {
            for (int i = 0; i < suits.Length; i++)
            {
                suits[i].SetActive(true);
                suits[i].GetComponentInChildren<Suit1>().ChangeToBad();
            }

            hasBombedSuit                   =  false;
        }

        /// <summary>
        /// Brings back any item a bomb hid on the previous card.
        /// </summary>
        private void ResetActiveValue()
        {
            for (int i = 0; i < suits.Length; i++)
            {
                suits[i].SetActive(true);
            }

            hasBombedSuit                   =  false;
        }

        /// <summary>
        /// Set 1: the target item is marked best, and the card later shows its exact sprite.
        /// Colours come in pairs: all four items get one colour, then the first two of a shuffle
        /// get a second, different colour. Below tier [8] only black and red exist, so the result
        /// is two black and two red items.
        /// </summary>
        private void GenerateItemSet1()
        {
            Debug.Log("GenerateItemSet1");
            intSetIndex                     =  1;
            suits[intTargetIndex].GetComponentInChildren<Suit1>().ChangeToBest();
            COLOR colorValue                = GetColorValue(intMultiplier, "none");
            COLOR secondColor               = GetColorValue(intMultiplier, colorValue.ToString().ToLower());

            int[] intSuitIndex              = { 0, 1, 2, 3 };
            int[] intResultSuitIndex        = ShuffleArrayToolInteger(intSuitIndex);

            for (int i = 0; i < intResultSuitIndex.Length; i++)
            {
                suits[intResultSuitIndex[i]].GetComponentInChildren<Suit1>().ChangeColor(intResultSuitIndex[i], colorValue);
            }

            // Recolouring only two indices is what produces the two-and-two split.
            for (int i = 0; i < 2; i++)
            {
                suits[intResultSuitIndex[i]].GetComponentInChildren<Suit1>().ChangeColor(intResultSuitIndex[i], secondColor);
            }
        }

        /// <summary>
        /// Set 2: every item gets ChangeToSameSuit with the target index and one colour, then the
        /// first two of a shuffle get a second colour and are marked best. colorOfTarget is that
        /// second colour, so the card's colour matches exactly the two recoloured items.
        /// </summary>
        private void GenerateColorMatchNotSuit()
        {
            Debug.Log("GenerateColorMatchNotSuit");
            intSetIndex                     =  2;
            COLOR colorValue                = GetColorValue(intMultiplier, "none");
            COLOR secondColor               = GetColorValue(intMultiplier, colorValue.ToString().ToLower());
            colorOfTarget                   = secondColor;

            int[] intSuitIndex              = { 0, 1, 2, 3 };
            int[] intResultSuitIndex        = ShuffleArrayToolInteger(intSuitIndex);

            for (int i = 0; i < intResultSuitIndex.Length; i++)
            {
                suits[intResultSuitIndex[i]].GetComponentInChildren<Suit1>().ChangeToSameSuit(intTargetIndex, colorValue);
            }

            for (int i = 0; i < 2; i++)
            {
                suits[intResultSuitIndex[i]].GetComponentInChildren<Suit1>().ChangeToSameSuit(intTargetIndex, secondColor);
                suits[intResultSuitIndex[i]].GetComponentInChildren<Suit1>().ChangeToBest();
            }

            // Saved so that IcePowerChecker can rebuild this kind of card under the freeze power.
            intTargetOnIcePower             = intTargetIndex;
        }

        /// <summary>
        /// Set 4: each item gets its own colour, drawn to differ from colorValue, then one shuffled
        /// item is given colorValue and marked best. colorOfTarget is colorValue, so exactly that
        /// item shares the card's colour. Below tier [8] the draw can only return the one other
        /// colour, so the other three items all share it.
        /// </summary>
        private void GenerateColorMatchNotSuit2()
        {
            Debug.Log("GenerateColorMatchNotSuit2");
            intSetIndex                     =  4;
            COLOR colorValue                = GetColorValue(intMultiplier, "none");
            colorOfTarget                   = colorValue;

            int[] intSuitIndex              = { 0, 1, 2, 3 };
            int[] intResultSuitIndex        = ShuffleArrayToolInteger(intSuitIndex);

            for (int i = 0; i < intResultSuitIndex.Length; i++)
            {
                suits[intResultSuitIndex[i]].GetComponentInChildren<Suit1>().ChangeToSameSuit(intTargetIndex, GetColorValue(intMultiplier, colorValue.ToString().ToLower()));
            }

            suits[intResultSuitIndex[0]].GetComponentInChildren<Suit1>().ChangeToSameSuit(intTargetIndex, colorValue);
            suits[intResultSuitIndex[0]].GetComponentInChildren<Suit1>().ChangeToBest();

            intTargetOnIcePower             = intTargetIndex;
        }

        /// <summary>
        /// Set 7: the three non-target items each get ChangeToSameSuit with their own index and a
        /// colour other than colorValue. The target item gets colorValue, with the index of the
        /// first shuffled other item, and is marked best. The card uses colorValue, which no other
        /// item has.
        /// </summary>
        private void GenerateColorMatchNotSuit3()
        {
            Debug.Log("GenerateColorMatchNotSuit3");
            intSetIndex                     =  7;
            List<int> otherSlots            = new List<int>();
            otherSlots.Clear();

            for (int i = 0; i < 4; i++)
            {
                if (i != intTargetIndex)
                {
                    otherSlots.Add(i);
                }
            }

            COLOR colorValue                = GetColorValue(intMultiplier, "none");
            colorOfTarget                   = colorValue;

            int[] intSuitIndex              = otherSlots.ToArray();
            int[] intResultSuitIndex        = ShuffleArrayToolInteger(intSuitIndex);

            for (int i = 0; i < intResultSuitIndex.Length; i++)
            {
                Debug.Log("intlist: " + intResultSuitIndex[i]);
                suits[intResultSuitIndex[i]].GetComponentInChildren<Suit1>().ChangeToSameSuit(intResultSuitIndex[i], GetColorValue(intMultiplier, colorValue.ToString().ToLower()));
            }

            suits[intTargetIndex].GetComponentInChildren<Suit1>().ChangeToSameSuit(intResultSuitIndex[0], colorValue);
            suits[intTargetIndex].GetComponentInChildren<Suit1>().ChangeToBest();

            intTargetOnIcePower             = intTargetIndex;
        }

        //Suit Match not Color
        private void GenerateSuitMatchNotColor()
        {
            // Set 3: the target item is marked best and every item takes the same colour, while
            // colorOfTarget is drawn to differ from it. The card's colour therefore matches no
            // item, and only the target item counts.
            Debug.Log("GenerateSuitMatchNotColor");
            intSetIndex                     =  3;
            suits[intTargetIndex].GetComponentInChildren<Suit1>().ChangeToBest();
            COLOR colorValue                = GetColorValue(intMultiplier, "none");
            colorOfTarget                   = GetColorValue(intMultiplier, colorValue.ToString().ToLower());

            for (int i = 0; i < suits.Length; i++)
            {
                suits[i].GetComponentInChildren<Suit1>().ChangeColor(i, colorValue);
            }
        }

        private void GenerateSuitMatchNotColor2()
        {
            // Set 6: the target item is marked best and each item gets its own colour different
            // from colorValue. The card uses colorValue, so its colour again matches no item.
            Debug.Log("GenerateSuitMatchNotColor2");
            intSetIndex                     =  6;
            suits[intTargetIndex].GetComponentInChildren<Suit1>().ChangeToBest();
            COLOR colorValue                = GetColorValue(intMultiplier, "none");
            colorOfTarget                   = colorValue;

            for (int i = 0; i < suits.Length; i++)
            {
                suits[i].GetComponentInChildren<Suit1>().ChangeColor(i, GetColorValue(intMultiplier, colorValue.ToString().ToLower()));
            }
        }

        private void GenerateRandomColorEachItem()
        {
            // Set 5: each item gets an independent colour from the tier's palette, and repeats are
            // allowed. Only the target item is best, and the card shows its exact sprite.
            Debug.Log("GenerateRandomColorEachItem");
            intSetIndex                     =  5;
            suits[intTargetIndex].GetComponentInChildren<Suit1>().ChangeToBest();
            int[] intSuitIndex              = { 0, 1, 2, 3 };
            int[] intResultSuitIndex        = ShuffleArrayToolInteger(intSuitIndex);

            for (int i = 0; i < intResultSuitIndex.Length; i++)
            {
                suits[intResultSuitIndex[i]].GetComponentInChildren<Suit1>().ChangeColor(intResultSuitIndex[i], GetColorValue(intMultiplier, "none"));
            }
        }

        /// <summary>
        /// Marks each visible item good when its colour equals the card's and bad otherwise. A
        /// hidden, bombed item keeps its earlier value.
        /// </summary>
        private void ChangeSuitValueForFreezePowerup()
        {
            for (int i = 0; i < suits.Length; i++)
            {
                if (suits[i].activeSelf)
                {
                    if (suits[i].GetComponentInChildren<Suit1>().colorValue == targetGO.GetComponent<Card1>().colorValue)
                    {
                        suits[i].GetComponentInChildren<Suit1>().ChangeSuitValue(SUIT.GOODSUIT);
                    }
                    else
                    {
                        suits[i].GetComponentInChildren<Suit1>().ChangeSuitValue(SUIT.BADSUIT);
                    }
                }
            }
        }

        private void ResetToDefaultSprites()
        {
            for (int i = 0; i < suits.Length; i++)
            {
                suits[i].GetComponentInChildren<Suit1>().ReturnToDefaultSprite();
            }
        }

        /// <summary>
        /// Finishes a swipe. It places the card's cat beside the chosen slot and triggers its
        /// animation, whose good or bad state Score has already set through intCatState, then
        /// destroys the old card and deals the next one. goTarget is taken before ChangeTarget
        /// replaces targetGO, and since the body runs synchronously up to its yield, the new card
        /// exists by the time Score returns.
        /// </summary>
        private IEnumerator HandleOnSwipe(DIRECTIONS swipeDir)
        {
            isCatMoving                     = true;
            GameObject goTarget             = targetGO;

            // The cat is moved and animated only when its first child carries an Animator.
            if (!(goCat.transform.GetChild(0).gameObject.GetComponent<Animator>() == null))
            {
                switch (swipeDir)
                {
                    case DIRECTIONS.LEFT:
                        Utilities.ChangeLayerRecursively(goCat, "Cats");
                        CatAnimationEvents._instance.intCatDir = 0;
                        // Mirrors the cat by flipping x for a left swipe; y and z are kept.
                        goCat.transform.localScale                = new Vector3(goCat.transform.localScale.x * -1, goCat.transform.localScale.y, goCat.transform.localScale.z);
                        // Left and right stop 0.5 units inside the slot (right of the left slot,
                        // left of the right slot), while up and down land exactly on the slot
                        // position.
                        goCat.transform.position                = new Vector3(suitsParent[0].transform.position.x + 0.5f, suitsParent[0].transform.position.y, suitsParent[0].transform.position.z);
                        CatAnimationEvents._instance.GoodBadEvent2();

                        break;
                    case DIRECTIONS.RIGHT:
                        CatAnimationEvents._instance.intCatDir   = 2;
                        goCat.transform.position                = new Vector3(suitsParent[1].transform.position.x - 0.5f, suitsParent[1].transform.position.y, suitsParent[1].transform.position.z);
                        CatAnimationEvents._instance.GoodBadEvent2();
                        break;
                    case DIRECTIONS.UP:
                        Utilities.ChangeLayerRecursively(goCat, "Cats");
                        CatAnimationEvents._instance.intCatDir   = 0;
                        goCat.transform.position                = suitsParent[2].transform.position;
                        CatAnimationEvents._instance.GoodBadEvent2();
                        break;
                    case DIRECTIONS.DOWN:
                        Utilities.ChangeLayerRecursively(goCat, "Cats");
                        CatAnimationEvents._instance.intCatDir   = 1;
                        goCat.transform.position                = suitsParent[3].transform.position;
                        CatAnimationEvents._instance.GoodBadEvent2();
                        break;
                }


            }

            StartCoroutine                      (DestroyTweenGameObject(goTarget));

            ChangeTarget();
            yield return null;
        }

        /// <summary>
        /// Tweens an object toward a slot over 0.2 s. Only x changes for left and right, stopping
        /// 0.4 units short, and only y changes for up and down.
        /// </summary>
        private void MoveGameObject(GameObject GO, DIRECTIONS swipeDir)
        {
            switch (swipeDir)
            {
                case DIRECTIONS.LEFT:   iTween.MoveTo(GO, iTween.Hash("x", suitsParent[0].transform.position.x + 0.4f, "easetype", iTween.EaseType.easeOutExpo, "time", 0.2f));
                                        break;

                case DIRECTIONS.RIGHT:  iTween.MoveTo(GO, iTween.Hash("x", suitsParent[1].transform.position.x - 0.4f, "easetype", iTween.EaseType.easeOutExpo, "time", 0.2f));
                                        break;

                case DIRECTIONS.UP:     iTween.MoveTo(GO, iTween.Hash("y", suitsParent[2].transform.position.y, "easetype", iTween.EaseType.easeOutExpo, "time", 0.2f));
                                        break;

                case DIRECTIONS.DOWN:   iTween.MoveTo(GO, iTween.Hash("y", suitsParent[3].transform.position.y, "easetype", iTween.EaseType.easeOutExpo, "time", 0.2f));
                                        break;
            }
        }

        /// <summary>
        /// The null check also catches an object that Unity destroyed during the 0.2 s wait.
        /// </summary>
        private IEnumerator DestroyGO(GameObject go)
        {
            yield return new WaitForSeconds(0.2f);

            if (go != null)
            {
                Destroy(go);
            }
        }

        /// <summary>
        /// Unity's Destroy removes the object at the end of the frame, so the old card stays
        /// readable for the rest of the current frame.
        /// </summary>
        private IEnumerator DestroyTweenGameObject(GameObject goTarget)
        {
            if (goTarget != null)
            {
                Destroy(goTarget);
            }

            yield return null;
        }

        /// <summary>
        /// Handles one swipe. CheckCatEffects runs first, so the per-swipe counters tick on every
        /// swipe, including a swipe at a bombed slot that is then turned away. A toad card makes
        /// any swipe a miss. Otherwise the item in the swiped slot is compared with the card by
        /// suitValue: a match adds intComboCountPower to the combo and GetBasePoint × Combo() to
        /// the score, and a mismatch resets the multiplier, swipe count and combo.
        /// </summary>
        private void Score(DIRECTIONS swipeDir)//on swiped
        {
            //Effect of powerups/debuffs
            CheckCatEffects();

            if (!isToad)
            {
                int intIndexTarget      = 0;

                // intIndexTarget is the slot for the swipe direction, in the same 0 left, 1 right,
                // 2 up, 3 down order as suitsParent, and intCatDirection gets the same number.
                switch (swipeDir)
                {
                    case DIRECTIONS.LEFT : intIndexTarget                       = 0; //index of the direction
                                           CatAnimationEvents._instance.intCatDirection   = 0;
                                           break;

                    case DIRECTIONS.RIGHT: intIndexTarget                       = 1;
                                           CatAnimationEvents._instance.intCatDirection   = 1;
                                           break;

                    case DIRECTIONS.UP   : intIndexTarget                       = 2;
                                           CatAnimationEvents._instance.intCatDirection   = 2;
                                           break;

                    case DIRECTIONS.DOWN : intIndexTarget                       = 3;
                                           CatAnimationEvents._instance.intCatDirection   = 3;
                                           break;

                    default              : break;
                }

                // A swipe at a slot whose item the bomb hid sends the cat back and ends here. It
                // does not count toward the bomb's swipe total and does not replace the card.
                if (!suitsParent[intIndexTarget].transform.GetChild(0).gameObject.activeSelf && boolIsBombPower)
                {
                    SwipeControlsTimed.instance.BackToStartPos();
                    return;
                }

                if (suitsParent[intIndexTarget].transform.GetChild(0).gameObject != null)
                {
                    if (boolIsBombPower)
                    {
                        // Each counted swipe uses up the bomb. A level-2 bomb cat sets
                        // intBombCountSwipe to 2, so the power ends on the second counted swipe.
                        intBombCount++;

                        if (intBombCount >= intBombCountSwipe)
                        {
                            boolIsBombPower                     = false;
                        }
                    }

                    // The slot's first child is the item shuffled into it, and the swipe is
                    // correct when that item's suitValue equals the card's.
                    if (suitsParent[intIndexTarget].transform.GetChild(0).gameObject.GetComponentInChildren<Suit1>().suitValue == targetGO.GetComponent<Card1>().suitValue)
                    {
                        DirLastSwipe                                    = swipeDir;
                        // Cat powers apply only on a correct swipe, using the cat of the card that
                        // is about to be replaced.
                        ActivateCatEffect();
                        intSwipeCount++;
                        intComboCount                               +=  intComboCountPower;

                        if (intComboCount                           > intHighestCombo)
                        {
                            intHighestCombo                         = intComboCount;
                        }

                        if (intComboCount                           >= 1)
                        {
                            goCombo.SetActive                       (true);
                        }
                        else
                        {
                            goCombo.SetActive                       (false);
                        }
                        
                        // Points are the base value times the multiplier. With a base of 30 and a
                        // multiplier of 2, a correct swipe adds 60. Combo() also updates
                        // intMultiplier and its label as a side effect.
                        intScore += GetBasePoint(targetGO.GetComponent<Card1>().type) * Combo();
                        CatAnimationEvents._instance.intCatState    =   0; //Correct Swipe

                        if (targetGO.GetComponent<Card1>().type     ==  CAT.DOG)
                        {
                            Audio.audioControlInstance.PlaySFX("dogcorrect");
                        }
                        else
                        {
                            Audio.audioControlInstance.PlaySFX("correctswipe");
                        }

                        StarParticleEffect(suitsParent[intIndexTarget].transform.position);
                    }
                    else
                    {
                        RedFlash();
                        goTimer.SetActive(false);
                        // A wrong swipe clears the combo but costs no shield; only the idle
                        // timeout in ResetCombo removes shields.
                        intMultiplier                               =   1;
                        intSwipeCount                               =   0;
                        intComboCount                               =   0;
                        txtMultiplier.text                          =   string.Empty + 1;

                        if (goCombo.activeSelf)
                        {
                            animCombo.Play("combopop", 0, 0);
                        }

                        goCombo.SetActive                           (false);

                        if (goMultiplier.activeSelf)
                        {
                            animMultiplier.Play("pop", 0, 0);
                        }

                        goMultiplier.SetActive                      (false);
                        CatAnimationEvents._instance.intCatState    = 1; //Wrong Swipe

                        if (targetGO.GetComponent<Card1>().type     == CAT.DOG)
                        {
                            Audio.audioControlInstance.PlaySFX("dogwrong");
                        }
                        else
                        {
                            Audio.audioControlInstance.PlaySFX("wrongswipe");
                        }

                        SkullParticleEffect(suitsParent[intIndexTarget].transform.position);
                    }
                }

                txtCombo.text                                       = intComboCount.ToString();

                // N0 formats with group separators and no decimals. A score at or below zero is
                // shown as plain 0.
                if (intScore > 0)
                {
                    txtScore.text                                   = intScore.ToString("N0");
                }
                else
                {
                    txtScore.text                                   = "0";
                }

                // From tier [6] on, the idle timer indicator comes back after each swipe unless
                // the time power is running.
                if (intMultiplier >= intComboMultiplier[6] && intTimePowerDur <= 0)
                {
                    goTimer.SetActive(true);
                }

                StartCoroutine(HandleOnSwipe(swipeDir));
            }
            else
            {
                // Toad card: any swipe counts as a miss, and the card is replaced directly without
                // moving the cat.
                RedFlash();
                goTimer.SetActive                           (false);
                intMultiplier                               =   1;
                intSwipeCount                               =   0;
                intComboCount                               =   0;
                txtMultiplier.text                          =   string.Empty + 1;

                if (goCombo.activeSelf)
                {
                    animCombo.Play("combopop", 0, 0);
                }

                goCombo.SetActive                           (false);

                if (goMultiplier.activeSelf)
                {
                    animMultiplier.Play("pop", 0, 0);
                }

                goMultiplier.SetActive                      (false);
                CatAnimationEvents._instance.intCatState    = 1;
                CatAnimationEvents._instance.GoodBadEvent2();

                StartCoroutine                              (DestroyTweenGameObject(targetGO));

                ChangeTarget();
            }
        }

        /// <summary>
        /// Points for a card's cat: basePoints plus (level − 1) times the per-level bonus from
        /// CatDictionary. A cat with 20 base points, level 3 and a bonus of 5 scores 30. A cat
        /// missing from the playground list scores 20.
        /// </summary>
        private int GetBasePoint(CAT catName)
        {
            for (int i =0; i < CatLookup.CAT_PLAYGROUND_REF.Length;i++)
            {
                if ((catName==CatLookup.GetPlaygroundInfo(i).catType))
                {
                    return CatLookup.GetPlaygroundInfo(i).basePoints                                                                                                      //basePoint
                            + ((CatLookup.GetPlaygroundInfo(i).level - 1) * CatLookup.CatDictionary[CatLookup.GetPlaygroundInfo(i).catType]);                              //level
                }
            }

            return 20;
        }

        /// <summary>
        /// Refreshes and returns the playground level of a cat. The power-ups use this level as a
        /// duration in swipes or cards, and a cat missing from the list counts as level 1.
        /// </summary>
        private int GetCatLevel(CAT catName)
        {
            for (int i = 0; i < CatLookup.CAT_PLAYGROUND_REF.Length; i++)
            {
                if ((catName == CatLookup.GetPlaygroundInfo(i).catType))
                {
                    CatLookup.GetPlaygroundInfo(i).UpdateLevel();
                    return CatLookup.GetPlaygroundInfo(i).level;
                }
            }

            return 1;
        }

        /// <summary>
        /// Returns the first item whose suitValue equals the card's, or 0 when none does.
        /// </summary>
        private int GetGoodSuitIndex()
        {
            for (int i = 0; i < suits.Length; i++)
            {
                if (suits[i].GetComponentInChildren<Suit1>().suitValue == targetGO.GetComponent<Card1>().suitValue)
                {
                    return i;
                }
            }

            return 0;
        }

        /// <summary>
        /// Finds the highest tier whose swipe threshold intSwipeCount meets, scanning from the last
        /// index down, and sets intMultiplier to that tier's multiplier. With thresholds 0, 3, 6
        /// and multipliers 1, 2, 3, a swipe count of 4 gives 2. The enter animation plays on
        /// reaching exactly 2 and the add animation on any higher rise. When no threshold is met, 1
        /// is returned and intMultiplier is left unchanged.
        /// </summary>
        private int Combo()
        {
            goCombo.GetComponent<ComboTween>().Shake();

            for (int i = intComboMultiplier.Length - 1; i >= 0; i--)
            {
                if (intSwipeCount >= intComboMultiplierSwipes[i])
                {
                    txtMultiplier.text                          =   intComboMultiplier[i].ToString();

                    if (intMultiplier                           < intComboMultiplier[i])
                    {
                        if (intComboMultiplier[i]               == 2)
                        {
                            animMultiplier.Play("enter", 0, 0);
                            StartCoroutine(ActivateMultiplierText());
                        }
                        else if (intComboMultiplier[i]          > 2)
                        {
                            animMultiplier.Play("add", 0, 0);
                            goMultiplier.SetActive(true);
                        }
                    }

                    intMultiplier                               =   intComboMultiplier[i];

                    if (intMultiplier                           <   1)
                    {
                        goMultiplier.SetActive                  (false);
                    }

                    return                                          intComboMultiplier[i];
                }
            }

            return                                              1;
        }

        //Added delay for the multiplier text to shows; this is a temporary workaround because enter animation isn't having the fade effect for the multiplier
        private IEnumerator ActivateMultiplierText()
        {
            yield return new WaitForSeconds(0.5f);
            goMultiplier.SetActive(true);
        }
        /// <summary>
        /// Applies the power of the matched card's cat. Several cat types share one power (bomb,
        /// time, freeze or shield), the types that set intBestScore only change that field, and the
        /// remaining types do nothing here.
        /// </summary>
        private void ActivateCatEffect()
        {
            Debug.Log("ActivatePowerUp" + targetGO.GetComponent<Card1>().type);

            switch(targetGO.GetComponent<Card1>().type)
            {
                case CAT.GENERIC: break;

                case CAT.BOMB:    PowerUpBomb();
                                  break;

                case CAT.TIME:    PowerUpTime();

                                  break;

                case CAT.ICE:     PowerUpMagnet();

                                  break;

                case CAT.DOG:     break;

                case CAT.EVIL:    PowerUpBomb();
                                  break;

                case CAT.POLICE:  PowerUpNoDog();
                                  break;

                case CAT.SPACE:   PowerUpTime();
                                  break;

                case CAT.ALIEN:   PowerUpTime();
                                  break;

                case CAT.WIZARD:  PowerUpItemMatch();
                                  break;

                case CAT.GUMMY:   PowerUpMagnet();
                                  break;

                case CAT.HOBO:    PowerUpMagnet();
                                  break;

                case CAT.DAPPER:  break;

                case CAT.PIRATE:  break;

                case CAT.WARRIOR: PowerupShield();
                                  break;

                case CAT.SUPERHERO:
                                  PowerupShield();
                                  break;

                case CAT.GRUMPY:  intBestScore                = 24;
                                  break;

                case CAT.FLAMBOYANT:
                                  intBestScore                = 28;
                                  break;

                case CAT.LION:    PowerUpBomb();
                                  break;

                case CAT.SEXY:    intBestScore                = 32;
                                  break;

                case CAT.EMPEROR: intBestScore                = 36;
                                  break;

                case CAT.SPHYNX:  intBestScore                = 32;
                                  break;

                case CAT.ZOMBIE:  PowerUpMagnet();
                                  break;

                case CAT.MONK:    break;
            }
        }

        /// <summary>
        /// Wizard: the next cards, as many as the cat's level, use the exact-item layout.
        /// </summary>
        private void PowerUpItemMatch()
        {
            intItemMatchDur                 = GetCatLevel(targetGO.GetComponent<Card1>().type);
        }

        /// <summary>
        /// The time power lasts as many swipes as the cat's level, counted down in CheckCatEffects.
        /// </summary>
        private void PowerUpTime()
        {
            Audio.audioControlInstance.PlaySFX("timeeffect");
            goTimer.SetActive                           (false);
            intTimePowerDur                             = GetCatLevel(targetGO.GetComponent<Card1>().type);
            isTimePowerActive                           = true;
        }

        /// <summary>
        /// Sets intBombCount back to 0, so a second bomb cat matched while one is running gives a
        /// fresh full duration.
        /// </summary>
        private void PowerUpBomb()
        {
            intBombCountSwipe                           = GetCatLevel(targetGO.GetComponent<Card1>().type);
            Audio.audioControlInstance.PlaySFX("bombeffect");
            Debug.Log("bomb");
            boolIsBombPower                             = true;
            intBombCount                                = 0;
        }

        /// <summary>
        /// Police: the next dog rolls, as many as the cat's level, turn into plain cards.
        /// </summary>
        private void PowerUpNoDog()
        {
            isNoDogActive                               = true;
            intNoDogDur                                 = GetCatLevel(targetGO.GetComponent<Card1>().type);
        }

        /// <summary>
        /// Ends the bomb after intBombPowerDur seconds of scaled time.
        /// </summary>
        private IEnumerator BombTime()
        {
            yield return new WaitForSeconds(intBombPowerDur);
            boolIsBombPower                             = false;
        }

        /// <summary>
        /// Setting intFreezeCount back to 0 gives a full duration even if a freeze was already
        /// running.
        /// </summary>
        private void PowerUpMagnet()
        {
            intMagnetFollow                             = 0;
            intFreezeCountSwipe                         = GetCatLevel(targetGO.GetComponent<Card1>().type);
            boolIsMagnetPower                           = true;
            intFreezeCount                              = 0;
        }

        /// <summary>
        /// Adds a shield up to a cap of 3 and refreshes the label.
        /// </summary>
        private void PowerupShield()
        {
            if (intBoostShieldDur < 3)
            {
                intBoostShieldDur++;
            }

            txtShield.text                              = intBoostShieldDur.ToString();
        }

        #region ACTIVATE PASSIVE ITEM IN PLAYGROUND

        private void PassiveCatEffects()
        {
        }

        #endregion

        /// <summary>
        /// Scans the playground for entries whose description key is set in ObscuredPrefs,
        /// refreshing each one's level. The first such entry that is a MONK returns its level × 10,
        /// for example 30 at level 3. When none is found it returns 0.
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
                            {
                                return CatLookup.GetPlaygroundInfo(i).level * 10;
                            }
                    }

                }
            }

            return 0;
        }

        /// <summary>
        /// targetGO is read after the 0.5 s wait, so this acts on whichever card is current at that
        /// moment.
        /// </summary>
        private IEnumerator Doodle()
        {
            yield return new WaitForSeconds(0.5F);
            targetGO.GetComponent<Card1>().ChangeToDoodle();
        }

        /// <summary>
        /// Rolls 0 to 100 against consecutive percent bands for time, bomb and freeze, and returns
        /// that power only if its public gate flag is set, otherwise GENERIC. With chances of 15, 5
        /// and 50, a roll of 10 falls in the time band, 18 in the bomb band, 40 in the freeze band,
        /// and 90 gives GENERIC.
        /// </summary>
        private CAT PowerupRandomGenerator(float fltTimeChance, float fltBombChance, float fltMagnetChance)
        {
            float[] fltChances              = {fltTimeChance, fltBombChance, fltMagnetChance};
            float   rand                    = UnityEngine.Random.Range(0f,100f);
            float   bombBound               = fltTimeChance + fltBombChance;
            float   magnetBound             = fltTimeChance + fltBombChance + fltMagnetChance;

            if (rand >= 0 && rand <= fltTimeChance)
            {
                if (isTimePowerActive)
                {
                    return CAT.TIME;
                }
                else
                {
                    return CAT.GENERIC;
                }
            }
            else if (rand > fltChances[0] && rand <= bombBound)
            {
                if (isBombPowerActive)
                {
                    return CAT.BOMB;
                }
                else
                {
                    return CAT.GENERIC;
                }
            }
            else if (rand > fltChances[1] && rand <= magnetBound)
            {
                if (isMagnetPowerActive)
                {
                    return CAT.ICE;
                }
                else
                {
                    return CAT.GENERIC;
                }
            }
            else
            {
                return CAT.GENERIC;
            }
        }

        /// <summary>
        /// Chooses the layout for a plain card from the multiplier tier, checking tiers from [16]
        /// downward. Each tier also sets fltReverseChance, which sizes the dog band for the next
        /// card, and tiers [14], [10] and [6] set fltIdleTime to 1.7, 2.0 or 2.5 s, stretched by
        /// fltTimerIncrease.
        /// </summary>
        private void ChallengeMultiplier()
        {
            isDog                           = false;

            // Tiers [13] to [16] give set 5 half the time; otherwise 35 in 50 give set 7 and 15 in
            // 50 give set 6, for 50%, 35% and 15% overall.
            if (intMultiplier >= intComboMultiplier[16])
            {
                fltReverseChance            = 20;
                int rand                    = UnityEngine.Random.Range(0, 2);

                if (rand == 0)
                {
                    int rand2               = UnityEngine.Random.Range(0, 50);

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
                fltReverseChance            = 30;
                int rand                    = UnityEngine.Random.Range(0, 2);

                if (rand == 0)
                {
                    int rand2               = UnityEngine.Random.Range(0, 50);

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
                fltReverseChance            = 30;
                // With fltTimerIncrease at 0.2 this gives 1.7 × 1.2 = 2.04 s.
                fltIdleTime                 = 1.7f + 1.7f * fltTimerIncrease;
                int rand                    = UnityEngine.Random.Range(0, 2);

                if (rand == 0)
                {
                    int rand2               = UnityEngine.Random.Range(0, 50);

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
                fltReverseChance            = 30;
                int rand                    = UnityEngine.Random.Range(0, 2);

                if (rand == 0)
                {
                    int rand2               = UnityEngine.Random.Range(0, 50);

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
                // Tiers [11] and [12]: 50% set 5, 25% set 1, 15% set 4 and 10% set 6.
                fltReverseChance            = 30;
                int rand                    = UnityEngine.Random.Range(0, 2);

                if (rand == 0)
                {
                    int rand2               = UnityEngine.Random.Range(0, 50);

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
                fltReverseChance            = 25;
                int rand                    = UnityEngine.Random.Range(0, 2);

                if (rand == 0)
                {
                    int rand2               = UnityEngine.Random.Range(0, 50);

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
                // Tiers [9] and [10]: 50% set 1, 35% set 5 and 15% set 4.
                fltReverseChance            = 25;
                fltIdleTime                 = 2f + 2f * fltTimerIncrease;
                int rand                    = UnityEngine.Random.Range(0, 2);

                if (rand == 0)
                {
                    int rand2               = UnityEngine.Random.Range(0, 50);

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
                fltReverseChance            = 25;
                int rand                    = UnityEngine.Random.Range(0, 2);

                if (rand == 0)
                {
                    int rand2               = UnityEngine.Random.Range(0, 50);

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
                // Tier [8]: 35% set 5, otherwise set 1.
                fltReverseChance            = 25;
                int rand                    = UnityEngine.Random.Range(0, 100);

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
                // From tier [4] up to just below tier [8], a 1-in-4 roll picks the rarer layouts,
                // split 15 in 25 for set 2 and 10 in 25 for set 3. Overall that is 15% set 2, 10%
                // set 3 and 75% set 1.
                fltReverseChance            = 25;
                // Without a MONK bonus this is exactly 2.5 s.
                fltIdleTime                 = 2.5f + 2.5f * fltTimerIncrease;
                int rand                    = UnityEngine.Random.Range(0, 4);

                if (rand == 0)
                {
                    int rand2               = UnityEngine.Random.Range(0, 25);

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
                fltReverseChance            = 20;
                int rand                    = UnityEngine.Random.Range(0, 4);

                if (rand == 0)
                {
                    int rand2               = UnityEngine.Random.Range(0, 25);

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
                // Tier [2]: 25% set 2, 75% set 1.
                fltReverseChance            = 20;
                int rand                    = UnityEngine.Random.Range(0, 4);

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
                // Below tier [2], every plain card uses set 1.
                fltReverseChance            = 20;
                GenerateItemSet1();
            }
        }



        /// <summary>
        /// Layout for a dog card: set 5 from tier [12] upward, set 1 below it.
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
        /// Called by Update when the idle limit passes under the conditions checked there. A toad
        /// left waiting is the success case: the card is replaced with a good cat animation and no
        /// penalty. Otherwise the combo and multiplier drop back to 1, one shield is lost, and
        /// GameOver2 runs once no shields remain.
        /// </summary>
        private void ResetCombo()
        {
            if (isToad)
            {
                imgShieldFill.fillAmount                    =   0;
                CatAnimationEvents._instance.intCatState    =   0;
                CatAnimationEvents._instance.GoodBadEvent2();

                StartCoroutine(DestroyTweenGameObject(targetGO));

                ChangeTarget();
            }
            else
            {
                RedFlash();
                intMultiplier                               =   1;
                intSwipeCount                               =   0;
                intComboCount                               =   0;
                txtMultiplier.text                          =   string.Empty + 1;
                txtCombo.text                               =   intComboCount.ToString("N0");
                goCombo.SetActive(false);
                goMultiplier.SetActive(false);
                imgShieldFill.fillAmount                    =   0;
                goTimer.SetActive                           (false);



                if (goLog.activeSelf)
                {
                    goLog.SetActive(false);
                }

                intBoostShieldDur--;
                txtShield.text = intBoostShieldDur.ToString();

                // The <= test means a count that has gone below zero still ends the game.
                if (intBoostShieldDur <= 0)
                {
                    GameOver2();
                }

                // intMultiplier was just set to 1, so the idle tips show whenever 1 is below tier
                // [1].
                if (intMultiplier                           <   intComboMultiplier[1])
                {
                    for (int i = 0; i < suits.Length; i++)
                    {
                        suits[i].GetComponentInChildren<Suit1>().CheckIdleTip(suits[i].transform.parent.gameObject.tag);
                    }
                }
            }
        }

        /// <summary>
        /// Returns either argument with equal chance; Range(0, 2) yields 0 or 1.
        /// </summary>
        private int RandomBetweenTwoSpecificNumbers(int intNum1, int intNum2)
        {
            int rand                            = UnityEngine.Random.Range(0, 2);

            if (rand                            == 0)
            {
                return intNum1;
            }

            return intNum2;
        }

        /// <summary>
        /// Spawns the good-swipe effect on the slot for the swipe direction and removes it after
        /// 0.5 s; the bad-swipe version below does the same with 0.4 s.
        /// </summary>
        private void OnSwipeGoodSfx(DIRECTIONS swipeDir)
        {
            Debug.Log("GOOD SWIPE SFX");
            GameObject goHolder             = Instantiate(goGoodSwipeSfx) as GameObject;
            goHolder.transform.parent       = gameObject.transform.parent;

            switch (swipeDir)
            {
                case DIRECTIONS.LEFT:  goHolder.transform.position      = suitsParent[0].transform.position;
                                       break;

                case DIRECTIONS.RIGHT: goHolder.transform.position      = suitsParent[1].transform.position;
                                       break;

                case DIRECTIONS.UP:    goHolder.transform.position      = suitsParent[2].transform.position;
                                       break;

                case DIRECTIONS.DOWN:  goHolder.transform.position      = suitsParent[3].transform.position;
                                       break;
            }

            StartCoroutine(GoodSwipeSfxDuration(goHolder));
        }

        private IEnumerator GoodSwipeSfxDuration(GameObject GO)
        {
            yield return new WaitForSeconds(0.5f);
            Destroy(GO);
        }

        private void OnSwipeBadSfx(DIRECTIONS swipeDir)
        {
            Debug.Log("BAD SWIPE SFX");
            GameObject goHolder             = Instantiate(goBadSwipeSfx) as GameObject;
            goHolder.transform.parent       = gameObject.transform.parent;

            switch (swipeDir)
            {
                case DIRECTIONS.LEFT:  goHolder.transform.position      = suitsParent[0].transform.position;
                                       break;

                case DIRECTIONS.RIGHT: goHolder.transform.position      = suitsParent[1].transform.position;
                                       break;

                case DIRECTIONS.UP:    goHolder.transform.position      = suitsParent[2].transform.position;
                                       break;

                case DIRECTIONS.DOWN:  goHolder.transform.position      = suitsParent[3].transform.position;
                                       break;
            }

            StartCoroutine(BadSwipeSfxDuration(goHolder));
        }

        private IEnumerator BadSwipeSfxDuration(GameObject GO)
        {
            yield return new WaitForSeconds(0.4f);
            Destroy(GO);
        }

        /// <summary>
        /// Places the blast at fixed world positions for each direction rather than at the slot
        /// objects, and removes it after 0.2 s.
        /// </summary>
        private void BombEffect(DIRECTIONS swipeDir)
        {
            GameObject goHolder             = Instantiate(goBombEffect) as GameObject;
            goHolder.transform.parent       = gameObject.transform.parent;

            switch (swipeDir)
            {
                case DIRECTIONS.LEFT:  goHolder.transform.position      = new Vector3(-2f, -0.3f, 0);
                                       break;

                case DIRECTIONS.RIGHT: goHolder.transform.position      = new Vector3(2.37f, -0.5f, 0);
                                       break;

                case DIRECTIONS.UP:    goHolder.transform.position      = new Vector3(0.13f, +1.7f, 0);
                                       break;

                case DIRECTIONS.DOWN:  goHolder.transform.position      = new Vector3(0.13f, -2.7f, 0f);
                                       break;
            }

            StartCoroutine(BombEffectDuration(goHolder));
        }

        private IEnumerator BombEffectDuration(GameObject GO)
        {
            yield return new WaitForSeconds(0.2f);
            Destroy(GO);
        }

        /// <summary>
        /// Works out the item's direction from the tag of its parent slot, plays the blast there
        /// and hides the item. Score then sees the hidden first child and turns away swipes toward
        /// it. An unmatched tag skips the blast but still hides the item.
        /// </summary>
        private void BombedSuit(int suitIndex)
        {
            Audio.audioControlInstance.PlaySFX("bombeffect");

            switch (itemList[suitIndex].transform.parent.gameObject.tag)
            {
                case "left":    
                                BombEffect(DIRECTIONS.LEFT);
                                break;

                case    "right":
                                BombEffect(DIRECTIONS.RIGHT);
                                break;

                case    "up":
                                BombEffect(DIRECTIONS.UP);
                                break;

                case    "down":
                                BombEffect(DIRECTIONS.DOWN);
                                break;
            }

            itemList[suitIndex].SetActive(false);
            intBombIndex            = suitIndex;
        }

        /// <summary>
        /// Drops the coin effect 2.5 units below the chosen slot, at z 0, and removes it after 0.3
        /// s.
        /// </summary>
        private void GoldSfx(DIRECTIONS swipeDir)
        {
            GameObject GO           = Instantiate(goGoldCoins) as GameObject;
            GO.transform.parent     = transform.parent;

            switch (swipeDir)
            {
                case DIRECTIONS.LEFT:   GO.transform.position   = new Vector3(suitsParent[0].transform.position.x, (suitsParent[0].transform.position.y + -2.5f), 0);
                                        break;

                case DIRECTIONS.RIGHT:  GO.transform.position   = new Vector3(suitsParent[1].transform.position.x, (suitsParent[1].transform.position.y + -2.5f), 0);
                                        break;

                case DIRECTIONS.UP:     GO.transform.position   = new Vector3(suitsParent[2].transform.position.x, (suitsParent[2].transform.position.y + -2.5f), 0);
                                        break;

                case DIRECTIONS.DOWN:   GO.transform.position   = new Vector3(suitsParent[3].transform.position.x, (suitsParent[3].transform.position.y + -2.5f), 0);
                                        break;
            }

            StartCoroutine(DestroyGoldCoins(GO));
        }

        private IEnumerator DestroyGoldCoins(GameObject GO)
        {
            yield return new WaitForSeconds(0.3f);
            Destroy(GO);
        }

        /// <summary>
        /// Sets the combo to 10 and the swipe count to 9 and shows x3, but leaves intMultiplier
        /// alone; the next Combo() call recomputes it from the swipe count.
        /// </summary>
        private void BoostComboUp()
        {
            intComboCount               = 10;
            intSwipeCount               = 9;
            txtCombo.text               = intComboCount.ToString();
            txtMultiplier.text          = string.Empty + 3;
        }

        /// <summary>
        /// Turns off every cat except DOG, starting at index 1 so entry 0 keeps its state.
        /// GenerateCats only offers activated cats.
        /// </summary>
        private void ResetActivation()
        {
            for (int i = 1; i < CatLookup.CAT_REFERENCE.Length; i++)
            {
                if ((CatLookup.GetCatInfo(i).catType != CAT.DOG))
                {
                    CatLookup.GetCatInfo(i).isActivated = false;
                }
            }
        }

        /// <summary>
        /// Shifts the sorting order by amount on the direct children that have a SpriteRenderer,
        /// since iterating a Transform yields only its immediate children. GO itself and deeper
        /// descendants are left alone. An amount of −2 on an order of 5 gives 3.
        /// </summary>
        private void ChangeOrderInLayer(GameObject GO, int amount)
        {
            foreach (Transform item in GO.transform)
            {
                if (item.gameObject.GetComponent<SpriteRenderer>() != null)
                {
                    SpriteRenderer render               = item.gameObject.GetComponent<SpriteRenderer>();
                    render.sortingOrder                 = render.sortingOrder + amount;
                }
            }
        }

        /// <summary>
        /// Ends the round on the clock. It blocks swipes and pause, detaches Score, then fades the
        /// Times Up banner in while scaling it to 15× over 0.5 s, and opens the game-over screen
        /// when the fade finishes.
        /// </summary>
        private void TimesUp()
        {
            boolEndTimer                                = true;
            isSwipeEnabled                              = false;
            btnPause.enabled                            = false;
            SwipeControlsTimed.OnSwipe                  -= Score;
            EventManager.RemoveListener(OnClickPause);
            goTimesup.SetActive                         (true);

            LeanTween.alpha(goTimesup.GetComponent<RectTransform>(), 1.0f, 0.5f).setOnComplete(OnGameOver).setEase(LeanTweenType.linear);
            LeanTween.scale(goTimesup.GetComponent<RectTransform>(), new Vector3(15.0f, 15.0f, 15.0f), 0.5f).setEase(LeanTweenType.linear);
        }

        /// <summary>
        /// Fades the red overlay to transparent over 0.5 s. OnRedFlash then restores full opacity
        /// and hides it, so the next flash starts visible.
        /// </summary>
        private void RedFlash()
        {
            goRedFlash.SetActive(true);
            LeanTween.alpha(goRedFlash.GetComponent<RectTransform>(), 0, 0.5f).setOnComplete(OnRedFlash);
        }

        private void OnRedFlash()
        {
            LeanTween.cancel(goRedFlash);
            goRedFlash.GetComponent<Image>().color      = new Color(1, 1, 1, 1);
            goRedFlash.SetActive                        (false);
        }

        private void GameOver()
        {
            OnGameOver();
        }

        /// <summary>
        /// Ends the round when the shields run out. It shuts off input the same way TimesUp does,
        /// fades a dim sprite from alpha 0 to 1 over 1.5 s before OnGameOver, and submits intScore
        /// through the leaderboard proxy, which the time-up path does not do.
        /// </summary>
        private void GameOver2()
        {
            boolEndTimer                                =  true;
            isSwipeEnabled                              =  false;
            btnPause.enabled                            =  false;
            SwipeControlsTimed.OnSwipe                  -= Score;
            goDim.GetComponent<SpriteRenderer>().color  =  new Color(1, 1, 1, 0);
            LeanTween.alpha(goDim, 1, 1.5f).setOnComplete(OnGameOver).setEase(LeanTweenType.linear);

            KS_GameSparksLeaderboardUIProxy.instance.SubmitScore(intScore, null, null);
            EventManager.RemoveListener(OnClickPause);
        }

        private void OnGameOver()
        {
            Audio.audioControlInstance.PlaySFX("gameover");
            goGameOver.SetActive(true);
        }

        /// <summary>
        /// Reads the tips setting with true as the default and writes it back, so the key exists
        /// afterwards for ShowGameTips to read.
        /// </summary>
        private void GameTipToggleValue()
        {
            toggleTip.isOn                              = ObscuredPrefs.GetBool("isGameTipsEnabled", true);
            ObscuredPrefs.SetBool("isGameTipsEnabled", ObscuredPrefs.GetBool("isGameTipsEnabled", true));
        }

        /// <summary>
        /// A timeScale of 0 stops the deltaTime-driven clocks in Update and any WaitForSeconds
        /// waits until Unpause sets it back to 1.
        /// </summary>
        public void OnClickPause()
        {
            EventManager.AddListener(Unpause);
            goPause.SetActive               ( true);
            isSwipeEnabled                  = false;
            GameTipToggleValue              ();
            Time.timeScale                  = 0;
        }

        public void Unpause()
        {
            EventManager.RemoveListener(Unpause);
            goPause.SetActive               (false);
            isSwipeEnabled                  = true;
            Time.timeScale                  = 1;
        }

        /// <summary>
        /// Reloads the scene only while lives remain, restoring timeScale first because it carries
        /// over across scene loads. Otherwise it opens the no-life panel.
        /// </summary>
        public void OnClickRetry()
        {
            if (SaveData.Instance.lifeMechanic > 0)
            {
                Time.timeScale              = 1;
                Audio.audioControlInstance.StopBGM("game");
                Application.LoadLevel("game_timed");
                return;
            }

            EventManager.AddListener(OnClickCloseNoLife);
            goNoLife.SetActive(true);
        }

        public void OnClickQuit()
        {
            Time.timeScale                  = 1;
            Application.LoadLevel("game_timed");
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
        /// Returns a random colour, or one different from the lowercase colour name passed in. From
        /// tier [8] the palette is black, red, yellow and green; below it only black and red exist,
        /// so "red" returns black and "black" returns red. Callers build the name with
        /// ToString().ToLower(), and any name outside the current palette falls through to BLACK.
        /// </summary>
        private COLOR GetColorValue(int intMultiplier, string strColorName)
        {
            if (intMultiplier >= intComboMultiplier[8])
            {
                if (strColorName == "none")
                {
                    int rand    = UnityEngine.Random.Range(0, 4);

                    if (rand    == 0)
                    {
                        return COLOR.BLACK;
                    }
                    else if (rand == 1)
                    {
                        return COLOR.RED;
                    }
                    else if (rand == 2)
                    {
                        return COLOR.YELLOW;
                    }
                    else if (rand == 3)
                    {
                        return COLOR.GREEN;
                    }
                }
                else if (strColorName == "red")
                {
                    int rand    = UnityEngine.Random.Range(0, 3);

                    if (rand    == 0)
                    {
                        return COLOR.BLACK;
                    }
                    else if (rand == 1)
                    {
                        return COLOR.YELLOW;
                    }
                    else if (rand == 2)
                    {
                        return COLOR.GREEN;
                    }
                }
                else if (strColorName == "black")
                {
                    int rand    = UnityEngine.Random.Range(0, 3);

                    if (rand    == 0)
                    {
                        return COLOR.RED;
                    }
                    else if (rand == 1)
                    {
                        return COLOR.YELLOW;
                    }
                    else if (rand == 2)
                    {
                        return COLOR.GREEN;
                    }
                }
                else if (strColorName == "yellow")
                {
                    int rand    = UnityEngine.Random.Range(0, 3);

                    if (rand    == 0)
                    {
                        return COLOR.BLACK;
                    }
                    else if (rand == 1)
                    {
                        return COLOR.RED;
                    }
                    else if (rand == 2)
                    {
                        return COLOR.GREEN;
                    }
                }
                else if (strColorName == "green")
                {
                    int rand    = UnityEngine.Random.Range(0, 3);

                    if (rand    == 0)
                    {
                        return COLOR.BLACK;
                    }
                    else if (rand == 1)
                    {
                        return COLOR.YELLOW;
                    }
                    else if (rand == 2)
                    {
                        return COLOR.RED;
                    }
                }
            }
            else
            {
                if (strColorName == "none")
                {
                    int rand        = UnityEngine.Random.Range(0, 2);

                    if (rand        == 0)
                    {
                        return COLOR.BLACK;
                    }
                    else if (rand   == 1)
                    {
                        return COLOR.RED;
                    }
                }
                else if (strColorName == "red")
                {
                    return COLOR.BLACK;
                }
                else if (strColorName == "black")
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

            if ((Audio.audioControlInstance != null))
            {
                Audio.audioControlInstance.PlaySFX("button");
            }
        }

        /// <summary>
        /// Restores timeScale, reloads the scene, then opens ScrollViewWindow1's canvas, registers
        /// its close handler and calls its OnClickAddLife.
        /// </summary>
        public void OnClikOkNoLife()
        {
            Time.timeScale = 1;
            Application.LoadLevel("game_timed");
            ScrollViewWindow1._instance.UpdateTextValues();
            EventManager.RemoveListener(OnClickCloseNoLife);
            ScrollViewWindow1._instance.goCanvas.SetActive(true);
            EventManager.AddListener(ScrollViewWindow1._instance.OnClickClose);
            ScrollViewWindow1._instance.OnClickAddLife();
            goNoLife.SetActive(false);

            if ((Audio.audioControlInstance != null))
            {
                Audio.audioControlInstance.PlaySFX("button");
            }
        }

        /// <summary>
        /// Animates the life icons for a shield change. On a gain it uses the new count: 2 cheers
        /// goLives[1] and 3 cheers goLives[0]. On a loss it shows a dialog first, then marks the
        /// icon for the new count (2 → goLives[0], 1 → goLives[1], 0 → goLives[2]) along with its
        /// pointer; the loss sound plays only at 1 and 0.
        /// </summary>
        private void CatLives(string strState, string strDialog)
        {
            if (strState == "increase")
            {
                if (intBoostShieldDur == 2)
                {
                    goLives[1].GetComponentInChildren<Animator>().Play("happy");
                    Audio.audioControlInstance.PlaySFX("increaselife");
                }
                else if (intBoostShieldDur == 3)
                {
                    goLives[0].GetComponentInChildren<Animator>().Play("happy");
                    Audio.audioControlInstance.PlaySFX("increaselife");
                }
            }
            else
            {
                DialogAppears(strDialog);

                if (intBoostShieldDur == 2)
                {
                    goLives[0].GetComponentInChildren<Animator>().Play("angry");
                    // DialogAppears hid all pointers just before, so only this one is visible.
                    goPointers[0].SetActive(true);
                }
                else if (intBoostShieldDur == 1)
                {
                    goLives[1].GetComponentInChildren<Animator>().Play("angry");
                    goPointers[1].SetActive(true);
                    Audio.audioControlInstance.PlaySFX("decreaselife");
                }
                else if (intBoostShieldDur == 0)
                {
                    goLives[2].GetComponentInChildren<Animator>().Play("angry");
                    goPointers[2].SetActive(true);
                    Audio.audioControlInstance.PlaySFX("decreaselife");
                }

                if (strDialog           == "too slow")
                {
                    Audio.audioControlInstance.PlaySFX("tooslow");
                }
                else
                {
                    Audio.audioControlInstance.PlaySFX("nuuh");
                }
            }
        }

        /// <summary>
        /// Picks the dialog sprite by text, the first for "too slow" and the second for anything
        /// else, and hides the dialog and all pointers after 0.6 s.
        /// </summary>
        private void DialogAppears(string strDialog)
        {
            for (int i = 0; i < goPointers.Length; i++)
            {
                goPointers[i].SetActive(false);
            }

            if (strDialog               == "too slow")
            {
                imgTextDialog.sprite    = sprtTextDialog[0];
            }
            else
            {
                imgTextDialog.sprite    = sprtTextDialog[1];
            }

            goDialog.SetActive          (true);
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
        /// Per-swipe bookkeeping run at the start of Score. It hides the tips and guides, restarts
        /// the idle timer and its fill, counts down the time power, and counts swipes under the
        /// freeze. With intFreezeCountSwipe at 2, the freeze ends on the second swipe after the
        /// freeze cat was matched.
        /// </summary>
        private void CheckCatEffects()
        {
            if (goLog.activeSelf)
            {
                goLog.SetActive(false);
            }

            if (animTimerEffect.gameObject.activeSelf)
            {
                animTimerEffect.Play("timer", 0, 0);
            }

            goArrow.SetActive(false);
            fltComboIdleTime    = 0;
            imgShieldFill.fillAmount = 0;
            goHandguide.SetActive(false);

            if (intTimePowerDur > 0)
            {
                intTimePowerDur--;
            }

            if (boolIsMagnetPower)
            {
                intFreezeCount++;

                if (intFreezeCount >= intFreezeCountSwipe)
                {
                    boolIsMagnetPower   = false;
                }
            }
        }

        /// <summary>
        /// The world position is set before reparenting; assigning Transform.parent keeps the world
        /// position, so the effect stays at trans. It is removed after 0.4 s.
        /// </summary>
        private void StarParticleEffect(Vector3 trans)
        {
            GameObject GO       = Instantiate(goStarParticle) as GameObject;
            GO.transform.position   = trans;
            GO.transform.parent = gameObject.transform.parent;
            StartCoroutine(OnStarParticleEffect(GO));
        }

        private IEnumerator OnStarParticleEffect(GameObject go)
        {
            yield return new WaitForSeconds(0.4f);
            Destroy(go);
        }

        /// <summary>
        /// Same pattern for the skull effect, which is also removed after 0.4 s.
        /// </summary>
        private void SkullParticleEffect(Vector3 trans)
        {
            GameObject GO       = Instantiate(goSkullParticle) as GameObject;
            GO.transform.position   = trans;
            GO.transform.parent = gameObject.transform.parent;
            StartCoroutine(OnStarParticleEffect(GO));
        }

        private IEnumerator OnSkullParticleEffect(GameObject go)
        {
            yield return new WaitForSeconds(0.4f);
            Destroy(go);
        }

        #region TIP

        /// <summary>
        /// Shows tip intTipIndex (0 dog, 1 colour match, 2 shape match, 3 timer) at most once per
        /// round. The gameTips flag is cleared even when tips are switched off, so switching them
        /// on later does not replay that tip. intHandGuideDir is an index into suits for the hand
        /// guide.
        /// </summary>
        private void ShowGameTips(int intTipIndex, int intHandGuideDir)
        {
            switch (intTipIndex)
            {
                case 0: if (gameTips[0])
                        {
                            gameTips[0] = false;
                            // GameTipToggleValue, run in OnStart, has already written this key.
                            if (ObscuredPrefs.GetBool("isGameTipsEnabled"))
                            {
                                GameTipDog();
                                ActivateHandGuide(intHandGuideDir);
                            }
                        }
                        break;

                case 1: if (gameTips[1])
                        {
                            gameTips[1] = false;
                            if (ObscuredPrefs.GetBool("isGameTipsEnabled"))
                            {
                                GameTipColorMatch();
                                ActivateHandGuide(intHandGuideDir);
                            }
                        }
                        break;

                case 2: if (gameTips[2])
                        {
                            gameTips[2] = false;
                            if (ObscuredPrefs.GetBool("isGameTipsEnabled"))
                            {
                                GameTipSuitMatch();
                                ActivateHandGuide(intHandGuideDir);
                            }
                        }
                        break;

                case 3:if (gameTips[3])
                        {
                            gameTips[3] = false;
                            if (ObscuredPrefs.GetBool("isGameTipsEnabled"))
                            {
                                GameTipTimer();
                                ActivateHandGuide(intHandGuideDir);
                            }
                        }
                        break;
            }
        }

        private void GameTipDog()
        {
            txtLog.text = "A dog! Do not bring it to the item it wants.";
            goLog.SetActive(true);
        }

        private void GameTipColorMatch()
        {
            txtLog.text = "If the exact item is missing, you may bring the cat to an item with the same color.";
            goLog.SetActive(true);
        }

        private void GameTipSuitMatch()
        {
            txtLog.text = "If the exact item is missing, you may bring the cat to an item with the same shape.";
            goLog.SetActive(true);
        }

        /// <summary>
        /// Bounces the arrow 5 units up and back in 0.1 s legs and shows the timer tip;
        /// CheckCatEffects hides both on the next swipe.
        /// </summary>
        private void GameTipTimer()
        {
            LeanTween.move(goArrow.GetComponent<RectTransform>(), new Vector3(goArrow.transform.localPosition.x, goArrow.transform.localPosition.y + 5, goArrow.transform.localPosition.z), 0.1f)
                .setEase(LeanTweenType.linear).setLoopType(LeanTweenType.pingPong);
            goArrow.SetActive(true);
            txtLog.text = "You have a limited time to satisfy a cat starting at x8 multiplier!";
            goLog.SetActive(true);
        }

        /// <summary>
        /// intIndex indexes suits, so the guide follows an item wherever the shuffle placed it.
        /// </summary>
        private void ActivateHandGuide(int intIndex)
        {
            suits[intIndex].GetComponentInChildren<Suit1>().HandGuideActivate();
        }

        #endregion
    }
}
