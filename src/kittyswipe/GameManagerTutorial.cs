/*
 * Runs the scripted swipe tutorial. Four suit piles sit in left, right, up and down slots, one
 * target card is shown per step, and each swipe is scored by comparing the card's suitValue with
 * that of the pile in the swiped slot. OnCountdown plays a four-tick countdown, and OnStart
 * subscribes Score to SwipeControlsTutorial.OnSwipe and builds step 1 through ChangeTarget. For
 * each step, ChangeTarget reactivates and resets the piles, moves them with a fixed permutation,
 * instantiates the card and recolors the piles. Score rejects any swipe but the one direction a
 * gated tutorial part expects, then updates combo, multiplier, gold and score and starts
 * HandleOnSwipe, which moves the cat, destroys the card and advances the Tutorial part. The score
 * lives only in txtScore's text, which Score and StartPowerUpMagnet parse and write back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using System.Linq;
using utilities;

namespace kittyswipe
{
    public class GameManagerTutorial : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake, so it refers to whichever instance woke last.
        /// </summary>
        public static GameManagerTutorial _instance;

        /// <summary>
        /// The four pile objects in a fixed order. InitializeSuits copies them into itemList. Code
        /// that indexes suits by intTargetIndex reaches a pile by identity, not by the slot it sits
        /// in after a shuffle.
        /// </summary>
        [SerializeField] private GameObject[] suits;
        /// <summary>
        /// Slot objects indexed as Score maps directions: 0 left, 1 right, 2 up, 3 down. Each
        /// slot's tag is copied onto whichever pile moves into it, and the pile in a slot is read
        /// back with GetChild(0).
        /// </summary>
        [SerializeField] public GameObject[] suitsParent;
        /// <summary>
        /// Card prefabs, indexed by intTargetIndex when ChangeTarget or StartPowerUpMagnet
        /// instantiates a card.
        /// </summary>
        [SerializeField] private GameObject[] target;
        [SerializeField] private Transform targetParent;
        [SerializeField] private int badtargetIndex;
        [SerializeField] private Vector3 startingPos;
        [SerializeField] private int intBestScore;
        [SerializeField] private int intGoodScore;
        [SerializeField] private int intBadScore;
        [SerializeField] private Text txtTimer;
        [SerializeField] private Text txtCombo;
        [SerializeField] private Text txtScore;
        [SerializeField] private Text txtMultiplier;
        [SerializeField] private Text txtGoldEarned;
        [SerializeField] private int intStartingTime;
        /// <summary>
        /// Number of matched swipes the bomb power lasts. Score turns the power off once
        /// intBombCount has reached this value before being incremented.
        /// </summary>
        [SerializeField] private int intBombCountSwipe;
        public float floatRandTime = 15f;
        public float floatRandBomb = 5f;
        public float floatRandMagnet = 50f;
        /// <summary>
        /// Parallel to intComboMultiplierSwipes: entry i is the multiplier Combo returns once
        /// intSwipeCount reaches intComboMultiplierSwipes[i]. ChallengeMultiplierx3 reads entries 0
        /// and 3, so it needs at least four.
        /// </summary>
        [SerializeField] private int[] intComboMultiplier;
        /// <summary>
        /// Swipe-count thresholds that Combo scans from the end, so they are expected in ascending
        /// order.
        /// </summary>
        [SerializeField] private int[] intComboMultiplierSwipes;
        [SerializeField] private float fltTimeChance;
        [SerializeField] private float fltBombChance;
        [SerializeField] private float fltMagnetChance;
        [SerializeField] private float fltReverseChance;
        [SerializeField] private GameObject goGameOver;
        [SerializeField] private GameObject goBadSwipeSfx;
        [SerializeField] private GameObject goGoodSwipeSfx;
        [SerializeField] private GameObject goBombEffect;
        [SerializeField] private GameObject goMagnetIndicator;
        [SerializeField] private GameObject goGoldCoins;
        [SerializeField] private Image imgTimerFiller;
        [SerializeField] private Image imgCountdown;
        [SerializeField] private Sprite[] sprtCountdown;
        [SerializeField] private GameObject goCountdown;
        [SerializeField] private GameObject goCountdownImage;
        [SerializeField] private GameObject goCountdownImageGo;
        [SerializeField] private GameObject goBox;
        [SerializeField] private GameObject[] goCats;
        [SerializeField] private float fltCatMoveSpeed;
        [SerializeField] private GameObject goCombo;
        [SerializeField] private GameObject goMultiplier;
        [SerializeField] public GameObject goStarParticle;
        [SerializeField] public GameObject goSkullParticle;


        /// <summary>
        /// Several methods replace this with a new instance before use. ShuffleArrayToolInteger
        /// draws its sort keys from whichever instance is current.
        /// </summary>
        private System.Random _random = new System.Random();

        /// <summary>
        /// Index into suits and target for the current step. Which slot that pile occupies depends
        /// on the permutation ChangeTarget applied.
        /// </summary>
        int intTargetIndex;
        /// <summary>
        /// Static, so it is shared by every instance. HandleOnSwipe sets it true when it starts
        /// moving the cat.
        /// </summary>
        public static bool isCatMoving;

        /// <summary>
        /// InitializeSuits fills this in the same order as suits, so on the first fill itemList[i]
        /// is suits[i]. ShuffleSuits and ResetShuffledSuits index it, which makes each permutation
        /// absolute rather than relative to the previous arrangement.
        /// </summary>
        private List<GameObject> itemList = new List<GameObject>();
        private List<int> targetList = new List<int>();
        private List<int> suitList = new List<int>();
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
        /// Seconds that PowerUpTime adds to fltTimer.
        /// </summary>
        int intTimePowerAdd = 2;
        /// <summary>
        /// Seconds BombTime waits before ending the bomb power.
        /// </summary>
        int intBombPowerDur = 10;
        /// <summary>
        /// Upper bound on the automatic cards StartPowerUpMagnet plays before it stops.
        /// </summary>
        int intMagnetPowerQuan = 10;
        /// <summary>
        /// Counts misses absorbed by the shield. Score clears the shield when this reaches 3.
        /// </summary>
        public int intBoostShieldDur;

        GameObject targetGO;

        int intTimer;
        float fltTimer;
        /// <summary>
        /// Matched swipes since the last unshielded miss. Combo compares it against
        /// intComboMultiplierSwipes.
        /// </summary>
        int intSwipeCount;
        /// <summary>
        /// Shown in txtCombo and tracked into intHighestCombo. It is reset together with
        /// intSwipeCount on an unshielded miss.
        /// </summary>
        int intComboCount;
        DIRECTIONS DirLastSwipe;
        /// <summary>
        /// Counts automatic cards played by StartPowerUpMagnet. ActivatePowerUp resets it to 0 for
        /// an ICE card.
        /// </summary>
        int intMagnetFollow;
        /// <summary>
        /// While true, Score refuses swipes into a hidden pile and counts matched swipes in
        /// intBombCount.
        /// </summary>
        bool boolIsBombPower;
        bool boolIsMagnetPower;
        bool boolEndTimer;
        bool boolisReversed;
        int intMultiplier;
        /// <summary>
        /// Raised by matched swipes while the bomb power is on, and also by every unshielded miss.
        /// </summary>
        int intBombCount;
        /// <summary>
        /// Color of the target pile after the last GenerateItems1, 2 or 3 or
        /// GenerateColorMatchNotSuit call. StartPowerUpMagnet paints its cards with it.
        /// </summary>
        COLOR colorVal;
        bool hasBombedSuit;
        /// <summary>
        /// Index in itemList of the pile BombedSuit last hid.
        /// </summary>
        int intBombIndex;

        float fltCurrentTime;
        float fltDeltaTime;

        /// <summary>
        /// Index into the countdown sounds and sprites. Countdown raises it once per tick.
        /// </summary>
        int intCountdown;
        /// <summary>
        /// Swipes counted while the magnet power is on. Score ends the power once this has reached
        /// 4.
        /// </summary>
        int intFreezeCount;
        /// <summary>
        /// GenerateItems1 to 4 set this to 0, and ChallengeMultiplierx3 sets it to 1 or 2.
        /// </summary>
        int intSameSuit;

        public bool isSwipeEnabled;

        public Vector3 catStartPos;
        public GameObject goCat;
        /// <summary>
        /// Shows intStartingTime in txtTimer from the first frame and swaps the menu music for the
        /// game music.
        /// </summary>
        private void Awake()
        {
            _instance = this;
            txtTimer.text = "" + intStartingTime;
            Audio.audioControlInstance.StopBGM("menu");
            Audio.audioControlInstance.PlayBGM("game");
        }

        /// <summary>
        /// Restarts the countdown from the first tick. The reset matters because Countdown uses
        /// intCountdown as its index and stops only once it reaches 4.
        /// </summary>
        public void OnCountdown()
        {
            intCountdown = 0;
            StartCoroutine(Countdown());
        }

        /// <summary>
        /// Prepares the tutorial round: it resets counters and timers, registers Score for swipes,
        /// builds step 1 and shows tutorial part 2. Score must be subscribed before the first swipe
        /// arrives.
        /// </summary>
        public void OnStart()
        {
            // Each call adds another subscription to the static event, and OnDestroy removes one.
            SwipeControlsTutorial.OnSwipe += Score;
            boolIsMagnetPower = false;
            boolIsBombPower = false;
            intSwipeCount = 0;
            intTimer = intStartingTime;
            fltTimer = intTimer;
            boolEndTimer = false;
            intHighestCombo = 0;
            intGoldValue = 5;
            hasBombedSuit = false;
            // Must come before ChangeTarget, because ShuffleSuits reads itemList, which stays
            // empty until this call fills it.
            InitializeSuits();
            ChangeTarget(1);

            // With the combo boost on, the round starts at combo 10 and swipe count 9.
            if (isBoostComboActive)
            {
                BoostComboUp();
            }
            Tutorial.instance.ShowTutorialPart(2);
        }

        /// <summary>
        /// Removes the handler from the static event so it stops calling this manager once it is
        /// destroyed.
        /// </summary>
        private void OnDestroy()
        {
            SwipeControlsTutorial.OnSwipe -= Score;
        }

        private void Update()
        {
        }



        /// <summary>
        /// Plays one tick per call and chains itself through a new coroutine one second later, so
        /// four calls run. Indexes 0 to 2 show the number sprites; index 3 hides them, shows the go
        /// image and plays the swipe sound. After the fourth tick, about four seconds after
        /// OnCountdown, it shows the box, plays its car_arrive animation and hides the countdown.
        /// </summary>
        IEnumerator Countdown()
        {
            string[] strCountSfx = new string[] { "3", "2", "1", "swipe" };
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

            // Incremented before the wait, so the check below sees the next index. After the
            // fourth tick it is 4 and the chain stops, which also keeps the array read above in
            // range.
            intCountdown++;
            yield return new WaitForSeconds(1f);

            if (intCountdown < 4)
            {
                StartCoroutine(Countdown());
            }
            else
            {
                goBox.SetActive(true);
                goBox.GetComponentInChildren<Animator>().Play("car_arrive");
                goCountdown.SetActive(false);
            }
        }

        /// <summary>
        /// Activates every pile and appends each one to itemList in suits order. It appends without
        /// clearing, so itemList[i] equals suits[i] only after the first call.
        /// </summary>
        void InitializeSuits()
        {
            _random = new System.Random();
            int[] suitIndexes = new int[] { 0, 1, 2, 3 };
            int[] shuffledarray = ShuffleArrayToolInteger(suitIndexes);
            for (int i = 0; i < suits.Length; i++)
            {
                suits[i].SetActive(true);
                itemList.Add(suits[i]);
            }
        }

        /// <summary>
        /// Plays the squeeze clip on every pile at the same time.
        /// </summary>
        public void SqueezeAnimation()
        {
            for (int i = 0; i < suits.Length; i++)
            {
                suits[i].GetComponent<Animator>().Play("squeeze");
            }
        }

        /// <summary>
        /// Moves the pile objects into slots according to a fixed permutation for each step. For
        /// example, {1,0,3,2} puts item 1 in slot 0 and item 0 in slot 1, which swaps left with
        /// right and up with down. Each moved item takes the direction tag of the slot it moves
        /// to. BombedSuit reads the tag of the parent slot to pick its effect position.
        /// </summary>
        IEnumerator ShuffleSuits(int intPart)
        {
            // Every move happens before the final yield, so the StartCoroutine call in
            // ChangeTarget completes them before it returns. GenerateItems2 and GenerateItems3
            // then find the new pile in each slot. Cases 1 and 3 use the same permutation.
            switch (intPart)
            {
                case 1:
                    _random = new System.Random();
                    int[] intSuitIndex0 = new int[] { 1, 0, 3, 2 };

                    for (int i = 0; i < suits.Length; i++)
                    {
                        // Setting parent keeps the world position, so localPosition is zeroed next
                        // to snap the pile onto its slot. When the loop ends, each of the four
                        // piles sits in a different slot, which GetChild(0) readers rely on.
                        itemList[intSuitIndex0[i]].transform.parent = suitsParent[i].transform;
                        itemList[intSuitIndex0[i]].transform.localPosition = Vector3.zero;
                        itemList[intSuitIndex0[i]].tag = suitsParent[i].tag;
                        // The trigger goes to suits[i] by loop index, not to the pile just moved.
                        // Since i covers every pile, all four flip.
                        suits[i].GetComponent<Animator>().SetTrigger("flipTrigger");
                    }
                    break;
                case 2:
                    _random = new System.Random();
                    // Trace: item 2 goes to slot 0 (left), item 1 stays in slot 1 (right), item 3
                    // goes to slot 2 (up) and item 0 goes to slot 3 (down).
                    int[] intSuitIndex1 = new int[] { 2, 1, 3, 0 };

                    for (int i = 0; i < suits.Length; i++)
                    {
                        itemList[intSuitIndex1[i]].transform.parent = suitsParent[i].transform;
                        itemList[intSuitIndex1[i]].transform.localPosition = Vector3.zero;
                        itemList[intSuitIndex1[i]].tag = suitsParent[i].tag;
                        suits[i].GetComponent<Animator>().SetTrigger("flipTrigger");
                    }
                    break;
                case 3:
                    _random = new System.Random();
                    int[] intSuitIndex2 = new int[] { 1, 0, 3, 2 };
                    for (int i = 0; i < suits.Length; i++)
                    {
                        itemList[intSuitIndex2[i]].transform.parent = suitsParent[i].transform;
                        itemList[intSuitIndex2[i]].transform.localPosition = Vector3.zero;
                        itemList[intSuitIndex2[i]].tag = suitsParent[i].tag;
                        suits[i].GetComponent<Animator>().SetTrigger("flipTrigger");
                    }
                    break;
                case 4:
                    _random = new System.Random();
                    // Item 3 goes to the left slot and item 0 to the down slot. Items 1 and 2 keep
                    // the right and up slots.
                    int[] intSuitIndex3 = new int[] { 3, 1, 2, 0 };
                    for (int i = 0; i < suits.Length; i++)
                    {
                        itemList[intSuitIndex3[i]].transform.parent = suitsParent[i].transform;
                        itemList[intSuitIndex3[i]].transform.localPosition = Vector3.zero;
                        itemList[intSuitIndex3[i]].tag = suitsParent[i].tag;
                        suits[i].GetComponent<Animator>().SetTrigger("flipTrigger");
                    }
                    break;
            }

            yield return null;
        }

        /// <summary>
        /// Undoes any permutation by putting item i back in slot i and giving it that slot's tag.
        /// After this, suits[i] is again the pile in slot i, which is the layout that
        /// GenerateItems1 and GenerateSameSuits address.
        /// </summary>
        void ResetShuffledSuits()
        {
            _random = new System.Random();
            int[] suitIndexes = new int[] { 0, 1, 2, 3 };
            for (int i = 0; i < suits.Length; i++)
            {
                itemList[suitIndexes[i]].transform.parent = suitsParent[i].transform;
                itemList[suitIndexes[i]].transform.localPosition = Vector3.zero;
                itemList[suitIndexes[i]].tag = suitsParent[i].tag;
            }
        }

        /// <summary>
        /// Returns a new array with the same values in random order and leaves arr unchanged. Each
        /// value gets a random key, and the values are read back in key order. LINQ orderby is
        /// stable, so equal keys keep their input order. Example: {0,1,2,3} with keys 40, 7, 91, 7
        /// comes back as {1,3,0,2}.
        /// </summary>
        int[] ShuffleArrayToolInteger(int[] arr)
        {
            // This function takes an array as an argument and then creates a
            // new KeyValuePair list equal to the number of elements in the array.

            List<KeyValuePair<int, int>> newList = new List<KeyValuePair<int, int>>();
            foreach (int s in arr)
            {
                // The variable "s" takes on each value of the arr array in succession
                // for each iteration of the foreach loop.

                newList.Add(new KeyValuePair<int, int>(
                    _random.Next(), s));
            }

            // Using Linq, sort the new list by the KeyPair's Key.
            var sorted = from item in newList
                         orderby item.Key
                         select item;

            // Now return the array in its new jumbled state.
            int[] result = new int[arr.Length];
            int i = 0;
            foreach (KeyValuePair<int, int> pair in sorted)
            {
                result[i] = pair.Value;
                i++;
            }
            return result;
        }

        /// <summary>
        /// Builds one scripted tutorial step. Most cases follow the same order: reactivate the
        /// piles and mark them bad, reset sprites, arrange the slots, instantiate the card under
        /// targetParent, set its color and power type, mark the target pile best, recolor, and show
        /// the next tutorial text. Marking best must follow ResetSuitValue, which marks every pile
        /// bad. Step 4 instead restores the unshuffled layout and lets GenerateSameSuits choose the
        /// best piles.
        /// </summary>
        public void ChangeTarget(int intPart)
        {
            switch (intPart)
            {
                case 1:
                    // Step 1 trace: intTargetIndex is 1, and ShuffleSuits(1) moves item 1 into
                    // slot 0. The pile marked best below therefore sits in the slot that a LEFT
                    // swipe reads in Score.
                    intTargetIndex = 1;
                    ResetActiveValue();
                    ResetSuitValue();
                    ResetToDefaultSprites();
                    // The coroutine's moves finish before StartCoroutine returns, so
                    // GenerateItems2 below sees the shuffled slots.
                    StartCoroutine(ShuffleSuits(1));
                    targetGO = Instantiate(target[intTargetIndex]);
                    targetGO.transform.parent = targetParent;
                    targetGO.GetComponent<Card>().colorValue = COLOR.RED;
                    targetGO.GetComponent<Card>().PowerUp(CAT.GENERIC);
                    targetGO.GetComponent<Card>().ChangeToSuitMatchNotColor(1, COLOR.RED);
                    goCat = targetGO.GetComponent<Card>().goCat;
                    suits[intTargetIndex].GetComponentInChildren<Suit>().ChangeToBest();
                    // Colors by slot: the piles now in slots 0 and 1 turn red and the others
                    // black. colorVal is then read from the target pile.
                    GenerateItems2();
                    break;
                case 2:
                    intTargetIndex = 0;
                    ResetActiveValue();
                    ResetSuitValue();
                    ResetToDefaultSprites();
                    StartCoroutine(ShuffleSuits(2));
                    // Step 2: permutation {2,1,3,0} moves pile 0 into slot 3, so the best pile
                    // lies under a DOWN swipe.
                    targetGO = Instantiate(target[intTargetIndex]);
                    targetGO.transform.parent = targetParent;
                    targetGO.GetComponent<Card>().colorValue = COLOR.BLACK;
                    targetGO.GetComponent<Card>().PowerUp(CAT.GENERIC);
                    goCat = targetGO.GetComponent<Card>().goCat;
                    suits[intTargetIndex].GetComponentInChildren<Suit>().ChangeToBest();
                    GenerateItems2();
                    Tutorial.instance.ShowTutorialPart(4);
                    break;
                case 3:
                    intTargetIndex = 2;
                    ResetActiveValue();
                    ResetSuitValue();
                    ResetToDefaultSprites();
                    StartCoroutine(ShuffleSuits(3));
                    targetGO = Instantiate(target[intTargetIndex]);
                    targetGO.transform.parent = targetParent;
                    targetGO.GetComponent<Card>().colorValue = COLOR.RED;
                    targetGO.GetComponent<Card>().PowerUp(CAT.DOG);
                    // Score compares this value with the swiped pile's suitValue. In this step, a
                    // pile holding BADSUIT counts as the match, not the best-marked one.
                    targetGO.GetComponent<Card>().suitValue = SUIT.BADSUIT;
                    targetGO.GetComponent<Card>().ChangeToSuitMatchNotColor(2, COLOR.RED);
                    goCat = targetGO.GetComponent<Card>().goCat;
                    suits[intTargetIndex].GetComponentInChildren<Suit>().ChangeToBest();
                    GenerateItems2();
                    Tutorial.instance.ShowTutorialPart(6);
                    break;
                case 4:
                    intTargetIndex = 3;
                    ResetActiveValue();
                    ResetSuitValue();
                    // Step 4 puts every pile back in its own slot before recoloring, because
                    // GenerateItems1 and GenerateSameSuits address piles through suits.
                    ResetShuffledSuits();
                    ResetToDefaultSprites();
                    GenerateItems1();
                    targetGO = Instantiate(target[intTargetIndex]);
                    targetGO.transform.parent = targetParent;
                    targetGO.GetComponent<Card>().colorValue = COLOR.BLACK;
                    targetGO.GetComponent<Card>().PowerUp(CAT.GENERIC);
                    goCat = targetGO.GetComponent<Card>().goCat;
                    // Black target: every pile gets suit 1 in black and is marked bad. Then piles
                    // 0 and 1, the left and right slots after the reset, switch to red and best.
                    GenerateSameSuits(1, COLOR.BLACK);
                    Tutorial.instance.ShowTutorialPart(8);
                    break;
                case 5:
                    intTargetIndex = 3;
                    ResetActiveValue();
                    ResetSuitValue();
                    ResetToDefaultSprites();
                    // Step 5: permutation {3,1,2,0} leaves pile 1 in slot 1, so BombedSuit(1)
                    // below hides the pile in the right slot and plays the right-side effect.
                    StartCoroutine(ShuffleSuits(4));
                    targetGO = Instantiate(target[intTargetIndex]);
                    targetGO.transform.parent = targetParent;
                    targetGO.GetComponent<Card>().colorValue = COLOR.BLACK;
                    targetGO.GetComponent<Card>().PowerUp(CAT.GENERIC);
                    goCat = targetGO.GetComponent<Card>().goCat;
                    suits[intTargetIndex].GetComponentInChildren<Suit>().ChangeToBest();
                    // GenerateItems3 turns all four piles black.
                    GenerateItems3();
                    // The pile stays hidden until the next ChangeTarget call, whose
                    // ResetActiveValue shows it again.
                    BombedSuit(1);
                    Tutorial.instance.ShowTutorialPart(10);
                    break;
                case 6:
                    intTargetIndex = 0;
                    ResetActiveValue();
                    ResetSuitValue();
                    ResetToDefaultSprites();
                    // Permutations index itemList, so step 6 gets exactly the same layout as step
                    // 5 rather than a further shuffle.
                    StartCoroutine(ShuffleSuits(4));
                    targetGO = Instantiate(target[intTargetIndex]);
                    targetGO.transform.parent = targetParent;
                    targetGO.GetComponent<Card>().colorValue = COLOR.RED;
                    targetGO.GetComponent<Card>().PowerUp(CAT.GENERIC);
                    targetGO.GetComponent<Card>().ChangeToSuitMatchNotColor(2, COLOR.RED);
                    goCat = targetGO.GetComponent<Card>().goCat;
                    suits[intTargetIndex].GetComponentInChildren<Suit>().ChangeToBest();
                    GenerateItems3();
                    Tutorial.instance.ShowTutorialPart(10);
                    break;
            }

            // Runs after the switch for every step. For a step number outside 1 to 6, no card is
            // made and targetGO is still the previous card.
            catStartPos = targetGO.GetComponent<Card>().catStartPos;

            Audio.audioControlInstance.PlaySFX("popout");
        }

        /// <summary>
        /// Rebuilds targetList on each call and returns a uniformly chosen entry from 0 to 3.
        /// </summary>
        int TargetGenerator()
        {
            _random = new System.Random();
            targetList.Clear();
            int[] suitIndexes = new int[] { 0, 1, 2, 3 };
            for (int i = 0; i < suitIndexes.Length; i++)
            {
                targetList.Add(suitIndexes[i]);
            }

            return targetList[_random.Next(targetList.Count)];
        }

        /// <summary>
        /// Returns a random index from 0 to 3 other than intTargetIndex; the parameter hides the
        /// field of the same name. For 2 it picks among {0,1,3}. A value outside 0 to 3 excludes
        /// nothing.
        /// </summary>
        int SuitGeneratorColorMatch(int intTargetIndex)
        {
            _random = new System.Random();
            suitList.Clear();
            int[] suitIndexes = new int[] { 0, 1, 2, 3 };
            for (int i = 0; i < suitIndexes.Length; i++)
            {
                if (intTargetIndex != suitIndexes[i])
                {
                    suitList.Add(suitIndexes[i]);
                }
            }

            return suitList[_random.Next(suitList.Count)];
        }

        /// <summary>
        /// Reactivates every pile, marks each bad and clears hasBombedSuit. ChangeTarget calls it
        /// before marking the one target pile best.
        /// </summary>
        void ResetSuitValue()
        {
            for (int i = 0; i < suits.Length; i++)
            {
                suits[i].SetActive(true);
                suits[i].GetComponentInChildren<Suit>().ChangeToBad();
            }
            hasBombedSuit = false;
        }

        /// <summary>
        /// Shows every pile again, undoing a BombedSuit hide from an earlier step, without touching
        /// suit values.
        /// </summary>
        void ResetActiveValue()
        {
            for (int i = 0; i < suits.Length; i++)
            {
                suits[i].SetActive(true);
            }
            hasBombedSuit = false;
        }

        /// <summary>
        /// Colors by pile identity: all four black, then suits 0 and 1 red. colorVal is read
        /// afterwards, so it reflects the target pile's color after these calls.
        /// </summary>
        void GenerateItems1()
        {
            intSameSuit = 0;
            int[] suitIndexes = new int[] { 0, 1, 2, 3 };
            for (int i = 0; i < suitIndexes.Length; i++)
            {
                suits[i].GetComponentInChildren<Suit>().ChangeToBlack2();
            }
            for (int j = 0; j < 2; j++)
            {
                suits[suitIndexes[j]].GetComponentInChildren<Suit>().ChangeToRed2();
            }
            colorVal = suits[intTargetIndex].GetComponentInChildren<Suit>().colorValue;
        }

        /// <summary>
        /// Same coloring as GenerateItems1, but by slot. It reaches the piles now in slots 0 and 1
        /// (left and right) through suitsParent, so it must run after the shuffle.
        /// </summary>
        void GenerateItems2()
        {
            intSameSuit = 0;
            int[] suitIndexes = new int[] { 0, 1, 2, 3 };
            for (int i = 0; i < suitIndexes.Length; i++)
            {
                suitsParent[suitIndexes[i]].transform.GetChild(0).gameObject.GetComponentInChildren<Suit>().ChangeToBlack2();
            }
            for (int j = 0; j < 2; j++)
            {
                suitsParent[suitIndexes[j]].transform.GetChild(0).gameObject.GetComponentInChildren<Suit>().ChangeToRed2();
            }
            colorVal = suits[intTargetIndex].GetComponentInChildren<Suit>().colorValue;
        }

        /// <summary>
        /// Both loops apply ChangeToBlack2, so all four piles end black; the first two slots are
        /// painted twice.
        /// </summary>
        void GenerateItems3()
        {
            intSameSuit = 0;
            int[] suitIndexes = new int[] { 0, 1, 2, 3 };
            for (int i = 0; i < suitIndexes.Length; i++)
            {
                suitsParent[i].transform.GetChild(0).gameObject.GetComponentInChildren<Suit>().ChangeToBlack2();
            }
            for (int j = 0; j < 2; j++)
            {
                suitsParent[j].transform.GetChild(0).gameObject.GetComponentInChildren<Suit>().ChangeToBlack2();
            }
            colorVal = suits[intTargetIndex].GetComponentInChildren<Suit>().colorValue;
        }

        /// <summary>
        /// Colors by slot like GenerateItems2 but leaves colorVal as it was.
        /// </summary>
        void GenerateItems4()
        {
            intSameSuit = 0;
            int[] suitIndexes = new int[] { 0, 1, 2, 3 };
            for (int i = 0; i < suitIndexes.Length; i++)
            {
                suitsParent[i].transform.GetChild(0).gameObject.GetComponentInChildren<Suit>().ChangeToBlack2();
            }
            for (int j = 0; j < 2; j++)
            {
                suitsParent[j].transform.GetChild(0).gameObject.GetComponentInChildren<Suit>().ChangeToRed2();
            }
        }

        /// <summary>
        /// Gives every pile the same suit index and splits the colors. The first loop paints all
        /// four in one color and marks them bad; the second repaints piles 0 and 1 in the other
        /// color and marks them best. For a black colorVal the best piles are red, and for any
        /// other value they are black. The parameter hides the colorVal field, which is not
        /// changed.
        /// </summary>
        void GenerateSameSuits(int intSuitIndex, COLOR colorVal)
        {
            Debug.Log(intSuitIndex);
            int[] suitIndexes = new int[] { 0, 1, 2, 3 };
            switch (colorVal)
            {
                case COLOR.BLACK:
                    for (int i = 0; i < suitIndexes.Length; i++)
                    {
                        suits[suitIndexes[i]].GetComponentInChildren<Suit>().ChangeToSameSuit(intSuitIndex, COLOR.BLACK);
                        suits[suitIndexes[i]].GetComponentInChildren<Suit>().ChangeToBad();
                    }
                    for (int j = 0; j < 2; j++)
                    {
                        suits[suitIndexes[j]].GetComponentInChildren<Suit>().ChangeToSameSuit(intSuitIndex, COLOR.RED);
                        suits[suitIndexes[j]].GetComponentInChildren<Suit>().ChangeToBest();
                    }
                    break;
                default:
                    for (int i = 0; i < suitIndexes.Length; i++)
                    {
                        suits[suitIndexes[i]].GetComponentInChildren<Suit>().ChangeToSameSuit(intSuitIndex, COLOR.RED);
                        suits[suitIndexes[i]].GetComponentInChildren<Suit>().ChangeToBad();
                    }
                    for (int j = 0; j < 2; j++)
                    {
                        suits[suitIndexes[j]].GetComponentInChildren<Suit>().ChangeToSameSuit(intSuitIndex, COLOR.BLACK);
                        suits[suitIndexes[j]].GetComponentInChildren<Suit>().ChangeToBest();
                    }
                    break;
            }
        }

        /// <summary>
        /// Works like GenerateSameSuits, with two differences. The suit index is one that differs
        /// from intSuitIndex, and the two best piles are the first two of a shuffled order. The
        /// target pile's color, stored into the colorVal field, makes the best piles the opposite
        /// color. Example: with a shuffled order {2,0,3,1}, piles 2 and 0 become best.
        /// </summary>
        void GenerateColorMatchNotSuit(int intSuitIndex)
        {
            colorVal = suits[intSuitIndex].GetComponentInChildren<Suit>().colorValue;
            int intRandVal = SuitGeneratorColorMatch(intSuitIndex);
            int[] suitIndexes = new int[] { 0, 1, 2, 3 };
            int[] suitRandIndex = ShuffleArrayToolInteger(suitIndexes);

            switch (colorVal)
            {
                case COLOR.BLACK:
                    for (int i = 0; i < suitRandIndex.Length; i++)
                    {
                        suits[suitRandIndex[i]].GetComponentInChildren<Suit>().ChangeToSameSuit(intRandVal, COLOR.BLACK);
                        suits[suitRandIndex[i]].GetComponentInChildren<Suit>().ChangeToBad();
                    }
                    for (int j = 0; j < 2; j++)
                    {
                        suits[suitRandIndex[j]].GetComponentInChildren<Suit>().ChangeToSameSuit(intRandVal, COLOR.RED);
                        suits[suitRandIndex[j]].GetComponentInChildren<Suit>().ChangeToBest();
                    }
                    break;
                default:
                    for (int i = 0; i < suitRandIndex.Length; i++)
                    {
                        suits[suitRandIndex[i]].GetComponentInChildren<Suit>().ChangeToSameSuit(intRandVal, COLOR.RED);
                        suits[suitRandIndex[i]].GetComponentInChildren<Suit>().ChangeToBad();
                    }
                    for (int j = 0; j < 2; j++)
                    {
                        suits[suitRandIndex[j]].GetComponentInChildren<Suit>().ChangeToSameSuit(intRandVal, COLOR.BLACK);
                        suits[suitRandIndex[j]].GetComponentInChildren<Suit>().ChangeToBest();
                    }
                    break;
            }
        }

        /// <summary>
        /// Marks each visible pile GOODSUIT when its color equals the card's and BADSUIT otherwise.
        /// Hidden piles keep their current value.
        /// </summary>
        void ChangeSuitValueForFreezePowerup()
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

        /// <summary>
        /// Restores every pile's default sprite so a step's recoloring starts from the same look.
        /// </summary>
        void ResetToDefaultSprites()
        {
            for (int i = 0; i < suits.Length; i++)
            {
                suits[i].GetComponentInChildren<Suit>().ReturnToDefaultSprite();
            }
        }

        /// <summary>
        /// Runs to completion in the frame it starts, since its only yield is last. It places the
        /// cat beside the swiped slot, destroys the card, then moves the Tutorial on: parts 2, 4, 6
        /// and 8 go to the next part, and parts 10 and 12 both go to 13. Score starts it only after
        /// the direction and bomb checks pass, so a refused swipe never advances the tutorial.
        /// </summary>
        IEnumerator HandleOnSwipe(DIRECTIONS swipeDir)
        {
            isCatMoving = true;
            GameObject goTarget = targetGO;
            // The cat is moved only when its first child has an Animator. Without one, the card is
            // still destroyed and the tutorial still advances.
            if (goCat.transform.GetChild(0).gameObject.GetComponent<Animator>() != null)
            {
                switch (swipeDir)
                {
                    case DIRECTIONS.LEFT:
                        Utilities.ChangeLayerRecursively(goCat, "Cats");

                        CatAnimationEvents._instance.intCatDir = 0;
                        // Flipping the x scale mirrors the cat toward the left pile; y and z are
                        // kept.
                        goCat.transform.localScale = new Vector3(goCat.transform.localScale.x * -1, goCat.transform.localScale.y, goCat.transform.localScale.z);
                        // Placed 0.5 units to the right of the left slot, toward the middle. The
                        // RIGHT case mirrors this with -0.5.
                        goCat.transform.position = new Vector3(suitsParent[0].transform.position.x + 0.5f, suitsParent[0].transform.position.y, suitsParent[0].transform.position.z);

                        CatAnimationEvents._instance.GoodBadEvent2();
                        break;
                    case DIRECTIONS.RIGHT:
                        CatAnimationEvents._instance.intCatDir = 2;
                        goCat.transform.position = new Vector3(suitsParent[1].transform.position.x - 0.5f, suitsParent[1].transform.position.y, suitsParent[1].transform.position.z);

                        CatAnimationEvents._instance.GoodBadEvent2();
                        break;
                    case DIRECTIONS.UP:
                        Utilities.ChangeLayerRecursively(goCat, "Cats");

                        CatAnimationEvents._instance.intCatDir = 0;
                        goCat.transform.position = suitsParent[2].transform.position;

                        CatAnimationEvents._instance.GoodBadEvent2();
                        break;
                    case DIRECTIONS.DOWN:
                        Utilities.ChangeLayerRecursively(goCat, "Cats");

                        CatAnimationEvents._instance.intCatDir = 1;
                        goCat.transform.position = suitsParent[3].transform.position;

                        CatAnimationEvents._instance.GoodBadEvent2();
                        break;
                }
            }
            StartCoroutine(DestroyTweenGameObject(goTarget));
            if (Tutorial.intPart == 2)
            {
                Tutorial.instance.ShowTutorialPart(3);
            }
            else if (Tutorial.intPart == 4)
            {
                Tutorial.instance.ShowTutorialPart(5);
            }
            else if (Tutorial.intPart == 6)
            {
                Tutorial.instance.ShowTutorialPart(7);
            }
            else if (Tutorial.intPart == 8)
            {
                Tutorial.instance.ShowTutorialPart(9);
            }
            else if (Tutorial.intPart == 10)
            {
                Tutorial.instance.ShowTutorialPart(13);
            }
            else if (Tutorial.intPart == 12)
            {
                Tutorial.instance.ShowTutorialPart(13);
            }
            yield return null;
        }

        /// <summary>
        /// Tweens GO over 0.2 seconds along one axis only: x to the left or right slot, or y to the
        /// up or down slot. The other axis keeps its value.
        /// </summary>
        void MoveGameObject(GameObject GO, DIRECTIONS swipeDir)
        {
            switch (swipeDir)
            {
                case DIRECTIONS.LEFT:
                    iTween.MoveTo(GO, iTween.Hash(
                        "x", suitsParent[0].transform.position.x,
                        "easetype", iTween.EaseType.easeInQuad,
                        "time", 0.2f));
                    break;
                case DIRECTIONS.RIGHT:
                    iTween.MoveTo(GO, iTween.Hash(
                        "x", suitsParent[1].transform.position.x,
                        "easetype", iTween.EaseType.easeInQuad,
                        "time", 0.2f));
                    break;
                case DIRECTIONS.UP:
                    iTween.MoveTo(GO, iTween.Hash(
                        "y", suitsParent[2].transform.position.y,
                        "easetype", iTween.EaseType.easeInQuad,
                        "time", 0.2f));
                    break;
                case DIRECTIONS.DOWN:
                    iTween.MoveTo(GO, iTween.Hash(
                        "y", suitsParent[3].transform.position.y,
                        "easetype", iTween.EaseType.easeInQuad,
                        "time", 0.2f));
                    break;
            }
        }

        /// <summary>
        /// Destroys go after 0.2 seconds. Unity's != null is false for an object that is already
        /// destroyed, so a second Destroy is skipped.
        /// </summary>
        IEnumerator DestroyGO(GameObject go)
        {
            yield return new WaitForSeconds(.2f);
            if (go != null)
            {
                Destroy(go);
            }
        }

        /// <summary>
        /// Destroys at once. StartPowerUpMagnet names this as iTween's oncomplete handler, with the
        /// tweened card as the parameter.
        /// </summary>
        IEnumerator DestroyTweenGameObject(GameObject goTarget)
        {
            if (goTarget != null)
            {
                Destroy(goTarget);
            }
            yield return null;
        }

        /// <summary>
        /// Handles each swipe from SwipeControlsTutorial.OnSwipe. In order, it counts the swipe
        /// toward ending the magnet power and maps the direction to a slot. It then refuses swipes
        /// the current tutorial part does not expect, and swipes into a hidden pile under bomb
        /// power. Finally it scores a match or a miss, writes the texts and starts HandleOnSwipe.
        /// Refused swipes call BackToStartPos and leave score and combo untouched.
        /// </summary>
        void Score(DIRECTIONS swipeDir)
        {
            // Runs before the direction check, so refused swipes count too. After PowerUpMagnet
            // resets the count to 0, calls see 0, 1, 2 and 3 and keep the power; the fifth sees 4
            // and ends it.
            if (boolIsMagnetPower)
            {
                if (intFreezeCount >= 4)
                {
                    boolIsMagnetPower = false;
                }
                intFreezeCount++;
            }

            // The score is kept only as txtScore's text, and int.Parse throws on text that is not
            // a whole number.
            int finalScore = int.Parse(txtScore.text);
            int intIndex = 0;
            // Slot index and cat direction both follow the suitsParent order: left 0, right 1, up
            // 2, down 3.
            switch (swipeDir)
            {
                case DIRECTIONS.LEFT:
                    intIndex = 0;
                    CatAnimationEvents._instance.intCatDirection = 0;
                    break;
                case DIRECTIONS.RIGHT:
                    intIndex = 1;
                    CatAnimationEvents._instance.intCatDirection = 1;
                    break;
                case DIRECTIONS.UP:
                    intIndex = 2;
                    CatAnimationEvents._instance.intCatDirection = 2;
                    break;
                case DIRECTIONS.DOWN:
                    intIndex = 3;
                    CatAnimationEvents._instance.intCatDirection = 3;
                    break;
            }


            // Gated parts accept one direction each: part 2 left, 4 down, 6 left, 8 right, 10 and
            // 12 down. Any other part accepts every direction.
            if (swipeDir != DIRECTIONS.LEFT && Tutorial.intPart == 2)
            {
                SwipeControlsTutorial.instance.BackToStartPos();
                return;
            }
            else if (swipeDir != DIRECTIONS.DOWN && Tutorial.intPart == 4)
            {
                SwipeControlsTutorial.instance.BackToStartPos();
                return;
            }
            else if (swipeDir != DIRECTIONS.LEFT && Tutorial.intPart == 6)
            {
                SwipeControlsTutorial.instance.BackToStartPos();
                return;
            }
            else if (swipeDir != DIRECTIONS.RIGHT && Tutorial.intPart == 8)
            {
                SwipeControlsTutorial.instance.BackToStartPos();
                return;
            }
            else if (swipeDir != DIRECTIONS.DOWN && Tutorial.intPart == 10)
            {
                SwipeControlsTutorial.instance.BackToStartPos();
                return;
            }
            else if (swipeDir != DIRECTIONS.DOWN && Tutorial.intPart == 12)
            {
                SwipeControlsTutorial.instance.BackToStartPos();
                return;
            }

            // With bomb power on, a swipe into a hidden pile is refused rather than scored.
            if (!suitsParent[intIndex].transform.GetChild(0).gameObject.activeSelf && boolIsBombPower)
            {
                SwipeControlsTutorial.instance.BackToStartPos();
                return;
            }

            if (suitsParent[intIndex].transform.GetChild(0).gameObject != null)
            {
                // A match means the pile and the card have equal suitValue, not equal color.
                if (suitsParent[intIndex].transform.GetChild(0).gameObject.GetComponentInChildren<Suit>().suitValue == targetGO.GetComponent<Card>().suitValue)
                {
                    if (boolIsBombPower)
                    {
                        // The power stays on while the count is below intBombCountSwipe before
                        // incrementing. With intBombCountSwipe 3, it ends on the fourth matched
                        // swipe after PowerUpBomb, sooner if misses raised the count.
                        if (intBombCount >= intBombCountSwipe)
                        {
                            boolIsBombPower = false;
                        }
                        intBombCount++;
                    }

                    intSwipeCount++;
                    intComboCount++;
                    if (intComboCount > intHighestCombo)
                    {
                        intHighestCombo = intComboCount;
                    }

                    // intComboCount was just incremented, so it is at least 1 here and goCombo is
                    // shown.
                    if (intComboCount >= 1)
                    {
                        goCombo.SetActive(true);
                    }
                    else
                    {
                        goCombo.SetActive(false);
                    }

                    // Combo() runs after intSwipeCount is raised, so the swipe that reaches a
                    // threshold already earns its multiplier. Example: intBestScore 10 with
                    // multiplier 2 adds 20.
                    finalScore += intBestScore * Combo();
                    intGoldAcquired += targetGO.GetComponent<Card>().goldValue;
                    txtGoldEarned.text = intGoldAcquired.ToString();
                    Debug.Log(targetGO.GetComponent<Card>().type);
                    // Only non-GENERIC cards trigger a power. The direction is saved first because
                    // StartPowerUpMagnet sends its cards along DirLastSwipe.
                    if (targetGO.GetComponent<Card>().type != CAT.GENERIC)
                    {
                        DirLastSwipe = swipeDir;
                        ActivatePowerUp();
                    }

                    if (targetGO.GetComponent<Card>().goldValue > 0)
                    {
                        GoldSfx(swipeDir);
                    }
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

                    // Without the shield, a miss resets the multiplier, swipe count and combo,
                    // adds intBadScore and raises intBombCount. With the shield, the miss costs
                    // nothing, and the third absorbed miss uses the shield up.
                    if (!isBoostShieldActive)
                    {
                        intBombCount++;
                        intMultiplier = 1;
                        intSwipeCount = 0;
                        intComboCount = 0;
                        finalScore += intBadScore;
                        txtMultiplier.text = "" + 1;
                    }
                    else
                    {
                        intBoostShieldDur++;
                        if (intBoostShieldDur >= 3)
                        {
                            intBoostShieldDur = 0;
                            isBoostShieldActive = false;
                        }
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

            // Negative totals are shown as 0, so the next parse starts from 0.
            txtCombo.text = "" + intComboCount;
            if (finalScore > 0)
            {
                txtScore.text = "" + finalScore;
            }
            else
            {
                txtScore.text = "0";
            }
            StartCoroutine(HandleOnSwipe(swipeDir));
        }

        /// <summary>
        /// Scans thresholds from the highest index down and returns the multiplier for the first
        /// one intSwipeCount meets, also writing it to txtMultiplier and intMultiplier. With
        /// thresholds {0,5,10} and multipliers {1,2,3}, a count of 7 fails 10, meets 5 and returns
        /// 2. If no threshold is met, it returns 1 and leaves the text and intMultiplier as they
        /// were.
        /// </summary>
        int Combo()
        {
            for (int i = intComboMultiplierSwipes.Length - 1; i >= 0; i--)
            {
                if (intSwipeCount >= intComboMultiplierSwipes[i])
                {
                    txtMultiplier.text = intComboMultiplier[i].ToString();
                    intMultiplier = intComboMultiplier[i];
                    if (intMultiplier >= 1)
                    {
                        goMultiplier.SetActive(true);
                    }
                    else
                    {
                        goMultiplier.SetActive(false);
                    }
                    return intComboMultiplier[i];
                }
            }
            return 1;
        }

        /// <summary>
        /// Dispatches on the card's type; a type with no case, such as GENERIC, does nothing. For
        /// ICE the follow counter is zeroed before the magnet starts.
        /// </summary>
        void ActivatePowerUp()
        {
            Debug.Log("ActivatePowerUp" + targetGO.GetComponent<Card>().type);
            switch (targetGO.GetComponent<Card>().type)
            {
                case CAT.TIME:
                    PowerUpTime();
                    break;
                case CAT.BOMB:
                    PowerUpBomb();
                    break;
                case CAT.ICE:
                    intMagnetFollow = 0;
                    PowerUpMagnet(DirLastSwipe);
                    break;
                case CAT.DOG:
                    PowerupReverse();
                    break;
            }
        }

        /// <summary>
        /// The cast keeps the division in floating point; as integers, 2 / 60 would be 0 and the
        /// filler would not move. With intStartingTime 60, the filler drops by about 0.033.
        /// </summary>
        void PowerUpTime()
        {
            Audio.audioControlInstance.PlaySFX("timeeffect");
            fltTimer += intTimePowerAdd;
            imgTimerFiller.fillAmount -= (float)intTimePowerAdd / intStartingTime;
        }

        /// <summary>
        /// Restarts the count from 0, so a later bomb card renews the full number of swipes.
        /// </summary>
        void PowerUpBomb()
        {
            Audio.audioControlInstance.PlaySFX("bombeffect");
            Debug.Log("bomb");
            boolIsBombPower = true;
            intBombCount = 0;
        }

        /// <summary>
        /// Ends the bomb power after intBombPowerDur seconds, however many swipes have passed.
        /// </summary>
        IEnumerator BombTime()
        {
            yield return new WaitForSeconds(intBombPowerDur);

            boolIsBombPower = false;
        }

        /// <summary>
        /// Turns the magnet on and restarts the swipe count that Score uses to end it.
        /// </summary>
        void PowerUpMagnet(DIRECTIONS swipeDir)
        {
            boolIsMagnetPower = true;
            intFreezeCount = 0;
        }

        /// <summary>
        /// Plays automatic matched cards one after another. Each call raises intMagnetFollow, and
        /// while it is at most intMagnetPowerQuan the call does three things. It spawns a card in
        /// colorVal, waits 0.15 seconds, then sends the card 2 units along DirLastSwipe while
        /// fading it out over 0.25 seconds. It then starts the next call and scores its own card.
        /// With intMagnetFollow reset to 0 and intMagnetPowerQuan 10, calls 1 to 10 spawn cards,
        /// and the 11th ends the power and destroys the indicator.
        /// </summary>
        IEnumerator StartPowerUpMagnet(GameObject goMagnetIndicator)
        {
            boolIsMagnetPower = true;
            Debug.Log("magnet");
            intMagnetFollow++;
            if (intMagnetFollow <= intMagnetPowerQuan)
            {
                suits[intTargetIndex].GetComponentInChildren<Suit>().ChangeToBest();
                GameObject magnetGO = Instantiate(target[intTargetIndex]);
                magnetGO.transform.parent = targetParent;
                magnetGO.GetComponent<Card>().colorValue = colorVal;
                magnetGO.GetComponent<Card>().ChangeColor(magnetGO.GetComponent<Card>().colorValue);
                GameObject goTween = magnetGO;

                yield return new WaitForSeconds(.15f);
                switch (DirLastSwipe)
                {
                    case DIRECTIONS.LEFT:
                        // The tween targets fixed coordinates of plus or minus 2 on one axis, not
                        // the slot positions that MoveGameObject uses.
                        iTween.MoveTo(goTween, iTween.Hash(
                            "x", -2f,
                            "easetype", iTween.EaseType.easeInQuad,
                            "time", 0.2f));
                        break;
                    case DIRECTIONS.RIGHT:
                        iTween.MoveTo(goTween, iTween.Hash(
                            "x", 2f,
                            "easetype", iTween.EaseType.easeInQuad,
                            "time", 0.2f));
                        break;
                    case DIRECTIONS.UP:
                        iTween.MoveTo(goTween, iTween.Hash(
                            "y", 2f,
                            "easetype", iTween.EaseType.easeInQuad,
                            "time", 0.2f));
                        break;
                    case DIRECTIONS.DOWN:
                        iTween.MoveTo(goTween, iTween.Hash(
                            "y", -2f,
                            "easetype", iTween.EaseType.easeInQuad,
                            "time", 0.2f));
                        break;
                }
                iTween.FadeTo(goTween, iTween.Hash(
                    "alpha", 0f,
                    "easetype", iTween.EaseType.easeInQuad,
                    "time", 0.25f,
                    "oncomplete", "DestroyTweenGameObject",
                    "oncompletetarget", this.gameObject,
                    "oncompleteparams", goTween));
                // The next call runs up to its own wait before this returns, so its card is
                // already spawned when this one is scored.
                StartCoroutine(StartPowerUpMagnet(goMagnetIndicator));

                // Scored with the same combo lookup as a matched swipe in Score.
                int intScore = int.Parse(txtScore.text);
                intSwipeCount++;
                intComboCount++;
                intScore += intBestScore * Combo();
                txtScore.text = intScore.ToString();
                txtCombo.text = intComboCount.ToString();
            }
            else
            {
                boolIsMagnetPower = false;
                Destroy(goMagnetIndicator);
            }
        }

        void PowerupReverse()
        {
        }

        /// <summary>
        /// Rolls 0 to 100 and splits the roll into cumulative bands. With chances 15, 5 and 50: up
        /// to 15 is TIME, above 15 to 20 is BOMB, above 20 to 70 is ICE, and the rest is GENERIC.
        /// The else-if chain reaches each later band only when the roll exceeds the previous upper
        /// bound. A roll in the band of a power whose active flag is off returns GENERIC instead of
        /// trying another band.
        /// </summary>
        CAT PowerupRandomGenerator(float fltTimeChance, float fltBombChance, float fltMagnetChance)
        {
            float[] fltChance = { fltTimeChance, fltBombChance, fltMagnetChance };
            // UnityEngine.Random.Range with float arguments includes both ends.
            float fltRandNum = UnityEngine.Random.Range(0.0f, 100.0f);
            float fltTime = fltTimeChance;
            float fltBomb = fltTimeChance + fltBombChance;
            float fltMagnet = fltTimeChance + fltBombChance + fltMagnetChance;

            if (fltRandNum >= 0f && fltRandNum <= fltTime)
            {
                if (isTimePowerActive)
                {
                    return CAT.TIME;
                }
            }
            else if (fltRandNum > fltChance[0] && fltRandNum <= fltBomb)
            {
                if (isBombPowerActive)
                {
                    return CAT.BOMB;
                }
            }
            else if (fltRandNum > fltChance[1] && fltRandNum <= fltMagnet)
            {
                if (isMagnetPowerActive)
                {
                    return CAT.ICE;
                }
            }
            return CAT.GENERIC;
        }

        /// <summary>
        /// Chooses the challenge for the current multiplier through intSameSuit. At or above
        /// intComboMultiplier[3], half the time nothing changes. Otherwise a coin flip either sets
        /// 1, or builds a color-match layout with GenerateColorMatchNotSuit and sets 2. At or above
        /// intComboMultiplier[0], a coin flip sets 1 or leaves it. Below both it is always 1.
        /// </summary>
        void ChallengeMultiplierx3()
        {
            if (intMultiplier >= intComboMultiplier[3])
            {
                // Random.Range with int arguments excludes the upper bound, so this is 0 or 1.
                int intRandSame = UnityEngine.Random.Range(0, 2);
                if (intRandSame == 0)
                {
                    int intSuitType = UnityEngine.Random.Range(0, 2);
                    if (intSuitType == 0)
                    {
                        intSameSuit = 1;
                    }
                    else
                    {
                        GenerateColorMatchNotSuit(intTargetIndex);
                        intSameSuit = 2;
                    }
                }
            }
            else if (intMultiplier >= intComboMultiplier[0])
            {
                int intRandSame = UnityEngine.Random.Range(0, 2);
                if (intRandSame == 0)
                {
                    intSameSuit = 1;
                }
            }
            else
            {
                intSameSuit = 1;
            }

        }
        void ChallengeMultiplierx5()
        {
        }

        /// <summary>
        /// The int overload excludes 2, so each argument comes back half the time.
        /// </summary>
        int RandomBetweenTwoSpecificNumbers(int intNum1, int intNum2)
        {
            int intRand = UnityEngine.Random.Range(0, 2);
            if (intRand == 0)
            {
                return intNum1;
            }
            else
            {
                return intNum2;
            }
        }

        /// <summary>
        /// Spawns the good-swipe effect on the swiped slot, under this object's parent, and removes
        /// it after 0.5 seconds.
        /// </summary>
        void OnSwipeGoodSfx(DIRECTIONS swipeDir)
        {
            Debug.Log("GOOD SWIPE SFX");
            GameObject goGoodSwipeSfxInstance = Instantiate(goGoodSwipeSfx);
            goGoodSwipeSfxInstance.transform.parent = gameObject.transform.parent;
            switch (swipeDir)
            {
                case DIRECTIONS.LEFT:
                    goGoodSwipeSfxInstance.transform.position = suitsParent[0].transform.position;
                    break;
                case DIRECTIONS.RIGHT:
                    goGoodSwipeSfxInstance.transform.position = suitsParent[1].transform.position;
                    break;
                case DIRECTIONS.UP:
                    goGoodSwipeSfxInstance.transform.position = suitsParent[2].transform.position;
                    break;
                case DIRECTIONS.DOWN:
                    goGoodSwipeSfxInstance.transform.position = suitsParent[3].transform.position;
                    break;

            }
            StartCoroutine(GoodSwipeSfxDuration(goGoodSwipeSfxInstance));
        }

        IEnumerator GoodSwipeSfxDuration(GameObject GO)
        {
            yield return new WaitForSeconds(0.5f);
            Destroy(GO);
        }

        /// <summary>
        /// Spawns the bad-swipe effect on the swiped slot, under this object's parent, and removes
        /// it after 0.4 seconds.
        /// </summary>
        void OnSwipeBadSfx(DIRECTIONS swipeDir)
        {
            Debug.Log("BAD SWIPE SFX");
            GameObject goBadSwipeSfxInstance = Instantiate(goBadSwipeSfx);
            goBadSwipeSfxInstance.transform.parent = gameObject.transform.parent;
            switch (swipeDir)
            {
                case DIRECTIONS.LEFT:
                    goBadSwipeSfxInstance.transform.position = suitsParent[0].transform.position;
                    break;
                case DIRECTIONS.RIGHT:
                    goBadSwipeSfxInstance.transform.position = suitsParent[1].transform.position;
                    break;
                case DIRECTIONS.UP:
                    goBadSwipeSfxInstance.transform.position = suitsParent[2].transform.position;
                    break;
                case DIRECTIONS.DOWN:
                    goBadSwipeSfxInstance.transform.position = suitsParent[3].transform.position;
                    break;

            }
            StartCoroutine(BadSwipeSfxDuration(goBadSwipeSfxInstance));
        }


        IEnumerator BadSwipeSfxDuration(GameObject GO)
        {
            yield return new WaitForSeconds(0.4f);
            Destroy(GO);
        }

        /// <summary>
        /// Places the explosion at fixed world coordinates for each side rather than at the slot
        /// position, and removes it after 0.2 seconds.
        /// </summary>
        void BombEffect(DIRECTIONS swipeDir)
        {
            GameObject goBombEffectInstance = Instantiate(goBombEffect);
            goBombEffectInstance.transform.parent = gameObject.transform.parent;
            switch (swipeDir)
            {
                case DIRECTIONS.LEFT:
                    goBombEffectInstance.transform.position = new Vector3(-2f, -0.3f, 0);
                    break;
                case DIRECTIONS.RIGHT:
                    goBombEffectInstance.transform.position = new Vector3(2.37f, -0.5f, 0f);
                    break;
                case DIRECTIONS.UP:
                    goBombEffectInstance.transform.position = new Vector3(0.13f, 1.7f, 0f);
                    break;
                case DIRECTIONS.DOWN:
                    goBombEffectInstance.transform.position = new Vector3(0.13f, -2.7f, 0f);
                    break;

            }
            StartCoroutine(BombEffectDuration(goBombEffectInstance));
        }

        IEnumerator BombEffectDuration(GameObject GO)
        {
            yield return new WaitForSeconds(0.2f);
            Destroy(GO);
        }

        /// <summary>
        /// Finds the side from the tag of the slot the pile is parented to, plays the explosion
        /// there and hides the pile. Score then refuses swipes into that slot while bomb power is
        /// on. ShuffleSuits keeps the pile and slot tags equal. A tag outside the four names plays
        /// no effect, but the pile is still hidden.
        /// </summary>
        void BombedSuit(int suitIndex)
        {
            switch (itemList[suitIndex].transform.parent.gameObject.tag)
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
            itemList[suitIndex].SetActive(false);
            intBombIndex = suitIndex;
        }

        /// <summary>
        /// Places coins 2.5 units below the swiped slot at z 0 and removes them after 0.3 seconds.
        /// Score calls it only for cards with goldValue above 0.
        /// </summary>
        void GoldSfx(DIRECTIONS swipeDir)
        {
            GameObject goGoldCoinsInstance = Instantiate(goGoldCoins);
            goGoldCoinsInstance.transform.parent = transform.parent;
            switch (swipeDir)
            {
                case DIRECTIONS.LEFT:
                    goGoldCoinsInstance.transform.position = new Vector3(suitsParent[0].transform.position.x, suitsParent[0].transform.position.y + -2.5f, 0f);
                    break;
                case DIRECTIONS.RIGHT:
                    goGoldCoinsInstance.transform.position = new Vector3(suitsParent[1].transform.position.x, suitsParent[1].transform.position.y + -2.5f, 0f);
                    break;
                case DIRECTIONS.UP:
                    goGoldCoinsInstance.transform.position = new Vector3(suitsParent[2].transform.position.x, suitsParent[2].transform.position.y + -2.5f, 0f);
                    break;
                case DIRECTIONS.DOWN:
                    goGoldCoinsInstance.transform.position = new Vector3(suitsParent[3].transform.position.x, suitsParent[3].transform.position.y + -2.5f, 0f);
                    break;

            }
            StartCoroutine(DestroyGoldCoins(goGoldCoinsInstance));
        }

        IEnumerator DestroyGoldCoins(GameObject GO)
        {
            yield return new WaitForSeconds(0.3f);
            Destroy(GO);
        }

        /// <summary>
        /// Starts the round with combo 10 and swipe count 9, so the first matched swipe raises the
        /// count to 10 before Combo runs. The multiplier text shows 3 until Combo overwrites it.
        /// </summary>
        void BoostComboUp()
        {
            intComboCount = 10;
            intSwipeCount = 9;
            txtCombo.text = intComboCount.ToString();
            txtMultiplier.text = "" + 3;
        }

        /// <summary>
        /// Shifts sortingOrder by amount on each direct child of GO that has a SpriteRenderer. GO
        /// itself and deeper descendants are left alone.
        /// </summary>
        private void ChangeOrderInLayer(GameObject GO, int amount)
        {
            foreach (Transform t in GO.transform)
            {
                if (t.gameObject.GetComponent<SpriteRenderer>() != null)
                {
                    SpriteRenderer spr = (t.gameObject.GetComponent<SpriteRenderer>());
                    spr.sortingOrder += amount; //increase or decrease
                }
            }
        }

        /// <summary>
        /// Position is set before parenting; since assigning parent keeps world position, the
        /// effect stays where it was placed.
        /// </summary>
        void StarParticleEffect(Vector3 trans)
        {
            GameObject goInstance = Instantiate(goStarParticle);
            goInstance.transform.position = trans;
            goInstance.transform.parent = gameObject.transform.parent;
        }

        /// <summary>
        /// Waits one frame, then spawns the star effect at go's position at that moment.
        /// </summary>
        public IEnumerator ParticleEffect(GameObject go)
        {
            yield return null;
            StarParticleEffect(go.transform.position);
        }

        void LalaParticleEffect(Vector3 trans)
        {
            GameObject goInstance = Instantiate(goSkullParticle);
            goInstance.transform.position = trans;
            goInstance.transform.parent = gameObject.transform.parent;
        }

        /// <summary>
        /// Waits one frame, then spawns the skull effect at go's position at that moment.
        /// </summary>
        public IEnumerator BadParticleEffect(GameObject go)
        {
            yield return null;
            LalaParticleEffect(go.transform.position);
        }
    }
}
