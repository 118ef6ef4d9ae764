/*
 * Runs one round of a four-direction swipe matching game. A countdown coroutine plays first; then
 * OnStart subscribes Score to SwipeControls.OnSwipe, lays out the four suits and builds the first
 * target card through ChangeTarget. Each swipe maps its direction to one of four slot parents and
 * compares that slot's suit value with the card's. Score then updates score, combo, multiplier and
 * gold, and HandleOnSwipe destroys the card and calls ChangeTarget for the next one. ChangeTarget
 * marks suits best or bad, may apply a harder layout as the multiplier rises, rolls a cat power-up
 * onto the card, reshuffles suits among the slots and, while bomb power is on, hides one
 * non-target suit. Update counts the timer down and ends the round, and the power-up flags and
 * intSameSuit carry state from one swipe to the next card.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using utilities;

namespace kittyswipe{

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake, so it points at whichever manager woke last.
	/// </summary>
	public static GameManager _instance;

		/// <summary>
		/// Set to true by HandleOnSwipe at the start of each swipe.
		/// </summary>
		public static bool isCatMoving;
		public bool isGameStart;
		public bool isGameEnded;

		[SerializeField]
		private GameObject[] suits;
		[SerializeField]
		public GameObject[] suitsParent;

		[SerializeField]
		private GameObject[] target;
		[SerializeField]
		private Transform targetParent;
		[SerializeField]
		private int badtargetIndex; //replace with target color variable
		[SerializeField]
		private Vector3 startingPos;

		 //Score
		[SerializeField]
		private int intBestScore; // increment this score if target = suit
		[SerializeField]
		private int intGoodScore; // increment this score if (target = suit type with same color)
		[SerializeField]
		private int intBadScore; // increment this score if target has red and suit has black or vise versa

		[Header("UI Elements???")]
		[SerializeField]
		private Text txtTimer;
		[SerializeField]
		private Text txtCombo; //(number of consecutive suits (no wrong(bad) suit in between)) ex  "good" "good" +++"bad" *** "good"  > combo is four
		[SerializeField]
		private Text txtScore;
		[SerializeField]
		private Text txtMultiplier;
		[SerializeField]
		private Text txtGoldEarned;

		[Header("TIMER") ]
		[SerializeField]
		private int intStartingTime; // in seconds
		[SerializeField]
		public int intHighestCombo;

		[Header("GOLD")]
		[SerializeField]
		public int intGoldAcquired; // how many gold card does player acquire within their current game
		[SerializeField]
		public int intGoldValue; // how many gold the player will receive if player get a Gold Card
		public float floatGoldCardChance;

		[Header("POWER UPS")]
		public bool isBombPowerActive;
		public bool isMagnetPowerActive;
		public bool isTimePowerActive;
		[SerializeField]
		private int intBombCountSwipe; //How many Times the bomb power will activate
		public bool isBoostShieldActive;
		public bool isBoostGoldActive;
		public bool isBoostComboActive;
		public int intBoostShieldDur;

		[Header("COMBO")]
		[SerializeField]
		private int[] intComboMultiplier;
		[SerializeField]
		private int[] intComboMultiplierSwipes;

		public bool isSwipeEnabled;

		[Header("Powerup Generate Chance")]
		[SerializeField]
		private float fltTimeChance;
		[SerializeField]
		private float fltBombChance;
		[SerializeField]
		private float fltMagnetChance;
		[SerializeField]
		private float fltReverseChance;

		[Header("GAME OBJECTS")]
		public float floatRandTime = 15;
		public float floatRandBomb = 5;
		public float floatRandMagnet = 50;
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

	[Header("COUNTDOWN ELEMENTS") ]
	[SerializeField] private Image imgTimerFiller;
	[SerializeField] private Image imgCountdown;
	[SerializeField] private Sprite[] sprtCountdown;
	[SerializeField] private GameObject goCountdown;
	[SerializeField] private GameObject goCountdownImage;
	[SerializeField] private GameObject goCountdownImageGo;
	[SerializeField] private GameObject goBox;

		[Header("CATS")]
		[SerializeField] private GameObject[] goCats;

		[SerializeField]
		private float fltCatMoveSpeed;

		[SerializeField]
		private GameObject goPause;

		/// <summary>
		/// Index shared by suits and target, picked by TargetGenerator for the current card.
		/// </summary>
		private int intTargetIndex;
		private GameObject targetGO;

		private int intTimer;
		/// <summary>
		/// Remaining seconds that the timer shows; intTimer only seeds it in OnStart.
		/// </summary>
		private float fltTimer;
		private int intSwipeCount;
		private int intComboCount;
		public Vector3 catStartPos;
		private DIRECTIONS DirLastSwipe;
		/// <summary>
		/// Counts StartPowerUpMagnet steps and is compared with intMagnetPowerQuan to end the
		/// chain.
		/// </summary>
		private int intMagnetFollow;

		/// <summary>
		/// While true, ChangeTarget hides one non-target suit per card and Score rejects swipes at
		/// the hidden slot.
		/// </summary>
		private bool boolIsBombPower; //if player gets Bomb Pick Up
		/// <summary>
		/// While true, ChangeTarget keeps the current suit colours and positions and skips the
		/// challenge layouts; Score counts intFreezeCount toward its end.
		/// </summary>
		private bool boolIsMagnetPower; // if player gets Magnet Pick Up
		private bool boolEndTimer;
		private bool boolisReversed;

		/// <summary>
		/// Written by Combo, Score and ResetCombo; its value against the intComboMultiplier entries
		/// picks the border pulse and challenge tier.
		/// </summary>
		private int intMultiplier;
		private int intBombCount = 0;
		private COLOR colorVal;
	[SerializeField]
	private GameObject goBorder;

	private bool hasBombedSuit;

		private int intBombIndex;

	public Text applicationLog;

	private System.Random _random = new System.Random();

		private List<GameObject> itemList = new List<GameObject>();
	// Get Random List for target 
	private List<int> targetList = new List<int>(); 
	private List<int> suitList = new List<int>();

	private float fltCurrentTime;
	private float fltDeltaTime; 

		private int intCountdown;

		private int intBombPowerDur = 10;
		private int intMagnetPowerQuan = 10;

		private GameObject goCat;
		private int intFreezeCount = 0;
		/// <summary>
		/// Layout mode: 0 normal, 1 same suit shape, 2 shared colour with another shape, 3 all
		/// suits in the card's colour. GenerateRedAndBlackSuit sets it back to 0.
		/// </summary>
		private int intSameSuit = 0;
		[SerializeField] private Button btnRetry;
		[SerializeField] private Slider sfxSlider;
		[SerializeField] private Slider bgmSlider;
		[SerializeField] GameObject goTimesup;
		[SerializeField] Button btnPause;
		[SerializeField] private int intTimePowerAdd; // add this to timer.timevalue when hit a timer coin

		[Header("FREEZE POWERUP")]
		[SerializeField] private int intFreezeCountSwipe; // How many swipes until the freeze powerup wears off
		private bool isStopTweening;
		private float fltTweenDuration;

		/// <summary>
		/// Reset by Score on each swipe and wrapped to 0 by Update after two seconds.
		/// </summary>
		private float fltComboIdleTime; //after 2 seconds this combo disappears
		[SerializeField]
		private int intComboCountPower; // how many combo point you can add when you can get a bad suit
		private bool isTweenOnce; //for now used for combo 6 to tween once
		private bool hasCat;
		[SerializeField] private GameObject goRedFlash;

		[SerializeField] private GameObject[] goArrows;
		[SerializeField] private GameObject goArrowParent;

		[SerializeField] private Text txtShield;
		[SerializeField] private GameObject goCombo;
		[SerializeField] private GameObject goMultiplier;
		/// <summary>
		/// Lets the first card of a round skip ChallengeMultiplier.
		/// </summary>
		private bool isFirstItemSet;
		[SerializeField] GameObject goNoLife;

	void Awake () 
	{
		_instance = this;
			txtTimer.text = "" + intStartingTime;
			Audio.audioControlInstance.StopBGM("menu");
			bgmSlider.value = PlayerPrefs.GetFloat("BGMVolume");
			sfxSlider.value = PlayerPrefs.GetFloat("SFXVolume");
			// Clears the activated flag on cat entries before any card rolls a cat, so
			// GenerateCats sees only entries activated after this point.
			ResetActivation();
	}

		/// <summary>
		/// Resets the step index so Countdown starts from the first sprite.
		/// </summary>
		public void OnCountdown()
		{
			intCountdown = 0;
			StartCoroutine(Countdown());
		}

	/// <summary>
	/// Starts play once the countdown is done. Each call adds another Score subscription, and two
	/// subscriptions would score every swipe twice.
	/// </summary>
	public void OnStart()
	{	
		SwipeControls.OnSwipe += Score;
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
		fltComboIdleTime = 0;
		isTweenOnce = false;
		isFirstItemSet = true;
		// itemList must be filled before ChangeTarget, because ShuffleSuits and BombedSuit index
		// into it.
		InitializeSuits();
		ChangeTarget();
		if(isBoostComboActive){
			// Pre-seeds combo counters after the first card is built; intMultiplier is left as it
			// is.
			BoostComboUp ();
		}
		Audio.audioControlInstance.PlayBGM("game");
		TweenArrow();
	}

		private void Loading()
		{

		}

	void OnDestroy()
	{
		// Detaches the static event so a destroyed manager no longer receives swipes.
		SwipeControls.OnSwipe -= Score;
	}

	void Update()
	{	
		if(isGameStart){
			if(!boolEndTimer){
				// Time.deltaTime is 0 while paused, so the countdown halts with timeScale 0.
				fltDeltaTime = Time.deltaTime;
				if(fltTimer > 0){
					fltCurrentTime += fltDeltaTime * 1f;
					// Each full second of accumulated time removes one second and advances the
					// filler by 1/intStartingTime. With 60 starting seconds the filler fills after
					// 60 ticks. Any overshoot past one second is dropped when the accumulator is
					// reset to 0.
					if(fltCurrentTime >= 1f){
						imgTimerFiller.fillAmount += 1f / intStartingTime;
						fltCurrentTime = 0f;
						fltTimer--;
					}
				}else{
						// Runs once, because boolEndTimer then blocks this branch. Removing the
						// Score handler stops any late swipe from scoring.
						TimesUp();
						imgTimerFiller.fillAmount = 1f;
						boolEndTimer = true;
						isSwipeEnabled = false;
						btnPause.enabled = false;
						SwipeControls.OnSwipe -= Score;
				}
				// The text shows the remaining time truncated to whole seconds.
				txtTimer.text = ""  + (int)fltTimer;
				fltComboIdleTime += Time.deltaTime * 1f;
				if(fltComboIdleTime >= 2f ){
						fltComboIdleTime = 0;
				}
			}
		}


	}

	/// <summary>
	/// Calls itself once per second. Steps 0 to 2 show sprtCountdown[0..2], so that array needs
	/// three sprites. Step 3 swaps in the go image. After the fourth wait the box drops and the
	/// countdown panel hides.
	/// </summary>
	private IEnumerator Countdown()
	{
		if(intCountdown < 4 ){
			if(intCountdown < 3){
				imgCountdown.sprite = sprtCountdown[intCountdown];
			}
			if(intCountdown == 3){
				goCountdownImage.SetActive(false);
				goCountdownImageGo.SetActive(true);
			}
		}
		intCountdown ++;
		yield return new WaitForSeconds(1f);
		if(intCountdown < 4){
			StartCoroutine(Countdown());
		}else{
			goBox.SetActive(true);
			goBox.GetComponentInChildren<Animator>().Play("boxdrop");
			goCountdown.SetActive(false);
		
		}

	}

		 //This method instantiates the list of 4 suits and suit position
		 private void InitializeSuits()
		 {
			 _random = new System.Random();
			 int[] suitsresult = new int[] {0,1,2,3}; //the purpose od this suitresult is to shuffle the suits position randomly
			 int[] result = ShuffleArrayToolInteger(suitsresult); //. CALLING THE SHUFFLE ON PURPOSE

			 // Appends the suits in array order, so itemList[k] is suits[k]. ShuffleSuits later
			 // moves these objects between parents without reordering the list.
			 for(int i = 0; i < suits.Length; i++){
				 suits[i].SetActive(true);
				 itemList.Add(suits[i]);
			 }
		 }
	/// <summary>
	/// Arrows 0 and 1 bob 0.2 along x and arrows 2 and 3 bob along y, each in a 0.2 s ping-pong;
	/// TweenArrowStop hides the parent after 1.5 s.
	/// </summary>
	private void TweenArrow(){
		goArrowParent.SetActive(true);
		iTween.MoveTo(goArrows[0], iTween.Hash("islocal", true, "x", goArrows[0].transform.localPosition.x + 0.2f, "easetype", iTween.EaseType.linear, "time", 0.2f, "looptype", iTween.LoopType.pingPong));
		iTween.MoveTo(goArrows[1], iTween.Hash("islocal", true, "x", goArrows[1].transform.localPosition.x - 0.2f, "easetype", iTween.EaseType.linear, "time", 0.2f, "looptype", iTween.LoopType.pingPong));
		iTween.MoveTo(goArrows[2], iTween.Hash("islocal", true, "y", goArrows[2].transform.localPosition.y - 0.2f, "easetype", iTween.EaseType.linear, "time", 0.2f, "looptype", iTween.LoopType.pingPong));
		iTween.MoveTo(goArrows[3], iTween.Hash("islocal", true, "y", goArrows[3].transform.localPosition.y + 0.2f, "easetype", iTween.EaseType.linear, "time", 0.2f, "looptype", iTween.LoopType.pingPong));
		StartCoroutine(TweenArrowStop());
	}

	private IEnumerator TweenArrowStop(){
		yield return new WaitForSeconds(1.5f);
		goArrowParent.SetActive(false);
	}

		private IEnumerator ShuffleSuits()
	{	
		
		// Skipped under freeze, so the slots keep the same suits while it lasts.
		if(!boolIsMagnetPower){
			_random = new System.Random(); 
			int[] intSuitIndex = new int[] { 0, 1, 2, 3 };
			int[] intResultSuitIndex = ShuffleArrayToolInteger(intSuitIndex); //. CALLING THE SHUFFLE

			for (int i = 0; i < suits.Length; i++)
			{	
				// Slot i receives itemList[perm[i]], reset to the slot's local origin and given
				// the slot's tag. For example, perm {2,0,3,1} puts itemList[2] on the left. The
				// loop assumes four suits and four parents.
				itemList[intResultSuitIndex[i]].transform.parent = suitsParent[i].transform;
				itemList[intResultSuitIndex[i]].transform.localPosition = Vector3.zero;
				itemList[intResultSuitIndex[i]].tag = suitsParent[i].tag;
				suits[i].GetComponent<Animator>().SetTrigger("flipTrigger");
			}
		}

		// The work runs before this yield, so a StartCoroutine call finishes the reshuffle in the
		// same call.
		yield return null;
	}

	public void SqueezeAnimation(){
		for (int i = 0; i < suits.Length; i++)
		{	
			suits[i].GetComponent<Animator>().Play("squeeze");
		}
	}

	

		/// <summary>
		/// Pairs each value with a random key from _random.Next() and sorts by key. OrderBy is
		/// stable, so tied keys keep input order. It returns a new array and leaves the input
		/// unchanged; empty input gives an empty array.
		/// </summary>
		private int[] ShuffleArrayToolInteger(int[] arr)
	{
		var list = new List<KeyValuePair<int, int>>();
		// Add new random int each time
		foreach (var s in arr)  
		{
			list.Add(new KeyValuePair<int, int>(_random.Next(), s));
		}
		var result = list.OrderBy(item => item.Key);
		// Return results
		int[] shuffledResult = new int[arr.Length];
		int index = 0;
		foreach (var kvp in result)
		{
			shuffledResult[index] = kvp.Value;
			index++;
		}
		return shuffledResult;
	}
		
		private void ChangeTarget()
	{
		// At or above tier 4 the border pulses every 0.3 s, started once per isTweenOnce. At or
		// above tier 1 it is shown with a 0.6 s pulse when hidden. Below that the tween is
		// cancelled, alpha restored and the border hidden.
		if(intMultiplier >= intComboMultiplier[4]){
			if(!isTweenOnce){
				goBorder.GetComponent<Image>().color = new Color(1f,1f,1f,1f);
				LeanTween.alpha(goBorder.GetComponent<RectTransform>(), 0f, 0.3f).setLoopType(LeanTweenType.pingPong);	
				isTweenOnce = true;
			} 
		}else if(intMultiplier >= intComboMultiplier[1]){
			if(!goBorder.activeSelf){
				goBorder.SetActive(true);
					goBorder.GetComponent<Image>().color = new Color(1f,1f,1f,1f);
					LeanTween.alpha(goBorder.GetComponent<RectTransform>(), 0f, 0.6f).setLoopType(LeanTweenType.pingPong);	
					isTweenOnce = false;
				}
			}else{
				LeanTween.cancel(goBorder);
				goBorder.GetComponent<Image>().color = new Color(1f,1f,1f,1f);
				goBorder.SetActive(false);
		}
		
		intTargetIndex = TargetGenerator();

		// Re-shows every suit and clears hasBombedSuit, so a suit hidden for the last card returns
		// and a new one can be picked below.
		ResetActiveValue();

		//Generate Suits

		if(intSameSuit == 0){
			ResetSuitValue();
		}

		// Outside freeze this recolours the suits and sets intSameSuit to 0, so the check below
		// always marks the target suit best. Under freeze the mark depends on the kept layout.
		if(!boolIsMagnetPower){
			ResetToDefaultSprites();
			  GenerateRedAndBlackSuit();
				Debug.Log("HELLO");
		}
			if(intSameSuit ==0 || intSameSuit ==3){
		suits[intTargetIndex].GetComponentInChildren<Suit>().ChangeToBest();
	}

		//CREATE THE IMAGE TARGET!!

		targetGO = Instantiate(target[intTargetIndex]) as GameObject;
		targetGO.transform.parent = targetParent;

		// The card copies the target suit's colour as it is now, before ChallengeMultiplier may
		// repaint the suits.
		targetGO.GetComponent<Card>().colorValue = suits[intTargetIndex].GetComponentInChildren<Suit>().colorValue;

		
		// Challenge layouts start from the second card and are skipped under freeze. They can
		// overwrite the best and bad marks set above and set intSameSuit for the freeze cards that
		// follow.
		if(!boolIsMagnetPower){
			if(!isFirstItemSet){
				ChallengeMultiplier();
			}else{
				isFirstItemSet = false;
			}
		}

		// fltReverseChance is a percentage, set by ChallengeMultiplier just above. For example, at
		// 30 a roll of 25.4 with the multiplier at tier 1 or higher gives a DOG card with BADSUIT;
		// any other roll goes to GenerateCats.
		float randomVal = UnityEngine.Random.Range(0f,100f);
		if(randomVal >= 0 && randomVal <= fltReverseChance){
			if(intMultiplier >= intComboMultiplier[1]){
				targetGO.GetComponent<Card>().PowerUp(CAT.DOG);
				targetGO.GetComponent<Card>().suitValue = SUIT.BADSUIT;
			}else{
				GenerateCats();
			}
		}else{
			GenerateCats();
		}


		// Under freeze the card is fitted to the kept layout. Mode 1 copies the target suit's
		// sprite and regrades suits by colour, mode 2 only regrades, and mode 3 repaints every
		// suit in the card's colour.
		if(boolIsMagnetPower){
			if(intSameSuit == 1){
				targetGO.GetComponent<Card>().ChangeSprite(suits[intTargetIndex].GetComponentInChildren<Suit>().gameObject.GetComponent<SpriteRenderer>().sprite);
				ChangeSuitValueForFreezePowerup();
			}
			if(intSameSuit == 2){
				ChangeSuitValueForFreezePowerup();
			}
			if(intSameSuit == 3){
				GenerateSuitMatchNotColor();
			}
		}
		// Cached for HandleOnSwipe, which animates this cat on the next swipe.
		goCat = targetGO.GetComponent<Card>().goCat;
		catStartPos = targetGO.GetComponent<Card>().catStartPos;

		float fltRandVal = UnityEngine.Random.Range(0f, 100f);
		// A percentage roll: floatGoldCardChance 10 makes about one card in ten gold.
		if(fltRandVal < floatGoldCardChance){
			targetGO.GetComponent<Card>().GoldCard();
		}

		StartCoroutine(ShuffleSuits());

		// Rolls slots 0 to 3 until one differs from the target; three of the four values qualify,
		// so the loop ends. Because itemList[k] is suits[k], the hidden suit is never the target.
		while(!hasBombedSuit && boolIsBombPower) 
		{
			intBombIndex = UnityEngine.Random.Range(0,4);
			if(intBombIndex != intTargetIndex){
				hasBombedSuit = true;
				BombedSuit(intBombIndex);
				break;
			}
		}
	}

	private void GenerateCats(){
		// Builds parallel lists of activated non-generic cats, then walks cumulative ranges (prev,
		// next] with an integer roll from 0 to 100. For example, rates {20, 30}: roll 0 or 15
		// gives the first cat, 42 the second (20 to 50], and 70 neither, so the card gets GENERIC.
		List<float>  appearanceRateList = new List<float>();
		List<CAT> powerTypeList = new List<CAT>();

		appearanceRateList.Clear();
		powerTypeList.Clear();

		for(int i = 0; i < CatLookup.CAT_REFERENCE.Length; i ++){
			Cats cat = CatLookup.GetCatInfo(i);
			if(cat.isActivated && cat.catType != CAT.GENERIC){
				appearanceRateList.Add(cat.appearanceRate);
				powerTypeList.Add(cat.catType);
			}
		}

		if(appearanceRateList.Count > 0){
			int intRoll = UnityEngine.Random.Range(0, 101);
			float prevProb = -1;
			float nextProb = appearanceRateList[0];
			CAT pType = powerTypeList[0];
			Debug.Log("RANDOM: " + intRoll);
			for(int i = 0; i < appearanceRateList.Count; i ++){
				if(intRoll > prevProb && intRoll <= nextProb){
					hasCat = true;
					// Under bomb power, a BOMB or EVIL roll becomes GENERIC, so no new bomb power
					// starts while one is running.
					if(boolIsBombPower){
						if(pType == CAT.BOMB || pType == CAT.EVIL){
							targetGO.GetComponent<Card>().PowerUp(CAT.GENERIC);
						}else{
							targetGO.GetComponent<Card>().PowerUp(pType);
						}
					}else if(!boolIsBombPower){
						targetGO.GetComponent<Card>().PowerUp(pType);
					}else{
						targetGO.GetComponent<Card>().PowerUp(CAT.GENERIC);
					}
					break;
				}else{
					hasCat = false;
					prevProb = nextProb;
					// Moves the upper bound on to the next entry's rate when there is a next
					// entry.
					if(powerTypeList.IndexOf(powerTypeList[i]) + 1 < powerTypeList.Count){
						nextProb += appearanceRateList[i + 1];
						pType = powerTypeList[i + 1];
					}
					
					
				}
			}

			if(!hasCat){
				targetGO.GetComponent<Card>().PowerUp(CAT.GENERIC);
			}
		}else {
			targetGO.GetComponent<Card>().PowerUp(CAT.GENERIC);
		}
	}

	/// <summary>
	/// Fades the image out and back in, each half taking fltTweenDuration, then restarts itself.
	/// </summary>
	private IEnumerator ImageTweenAlpha(Image img){
		
			img.CrossFadeAlpha(0f, fltTweenDuration, false);
			yield return new WaitForSeconds(fltTweenDuration);
			img.CrossFadeAlpha(1f, fltTweenDuration, false);
			yield return new WaitForSeconds(fltTweenDuration);
			StartCoroutine(ImageTweenAlpha(img));
		
	}

		
	/// <summary>
	/// Returns 0 to 3 with equal chance.
	/// </summary>
	private	int TargetGenerator(){	
		_random = new System.Random(); 
		targetList.Clear();
		int[] targetresult = new int[] {0,1,2,3};
		for (int i = 0; i < targetresult.Length; i ++)
		{
			targetList.Add(targetresult[i]);
		}
		return targetList[_random.Next(targetList.Count)];
	}

		/// <summary>
		/// Returns one of the three indices other than the argument. For example, 2 gives 0, 1 or 3
		/// with equal chance.
		/// </summary>
		private int SuitGeneratorColorMatch(int intTargetIndex)
		{
			_random = new System.Random(); 
			suitList.Clear();
			int[] suitresult = new int[] {0,1,2,3};
			for (int i = 0; i < suitresult.Length; i ++)
			{
				if(intTargetIndex != suitresult[i])
				{
					suitList.Add(suitresult[i]);
				}
			}
			return suitList[_random.Next(suitList.Count)];	
		}

		private void ResetSuitValue()
		{
			// Also marks every suit bad, unlike ResetActiveValue, so exactly the suits marked best
			// afterwards will score.
			for (int i = 0; i < suits.Length; i ++)
			{
			suits[i].SetActive(true);
			suits[i].GetComponentInChildren<Suit>().ChangeToBad ();
			}
			hasBombedSuit = false;
		} 

		private void ResetActiveValue()
		{
			for (int i = 0; i < suits.Length; i ++)
			{
				suits[i].SetActive(true);
			}	
			hasBombedSuit = false;
		}

		private void GenerateRedAndBlackSuit()
		{
			intSameSuit = 0;
			int[] suitsresult = new int[] {0,1,2,3};
			int[] result = ShuffleArrayToolInteger(suitsresult);
			// Paints every suit black with its own index, then repaints the first two shuffled
			// indices red. This leaves exactly two red and two black; for example, a shuffle of
			// {3,1,0,2} turns suits 3 and 1 red.
			for (int i = 0; i < result.Length; i ++)
			{	
				suits[i].GetComponentInChildren<Suit>().ChangeToBlack(i);
			}

			for (int i = 0; i < 2; i ++)
			{	
			suits[result[i]].GetComponentInChildren<Suit>().ChangeToRed(result[i]);
			}
			// colorVal must be read after the recolouring, with intTargetIndex already set by
			// ChangeTarget.
			colorVal = suits[intTargetIndex].GetComponentInChildren<Suit>().colorValue;
		}
			
	
			/// <summary>
			/// Gives all four suits the shape of intSuitIndex. Two random suits take the colour
			/// opposite the target suit's previous colour and are marked best; the other two keep
			/// that colour and are marked bad.
			/// </summary>
			private void GenerateSameSuits(int intSuitIndex)
			{
				Debug.Log(intSuitIndex);
			colorVal = suits[intSuitIndex].GetComponentInChildren<Suit>().colorValue;
			int[] suitsresult = new int[] {0,1,2,3};
			int[] result = ShuffleArrayToolInteger(suitsresult);

			if(colorVal == COLOR.BLACK) 
			{
				for (int i = 0; i < result.Length; i ++)
				{	
					suits[result[i]].GetComponentInChildren<Suit>().ChangeToSameSuit(intSuitIndex, COLOR.BLACK);
					suits[result[i]].GetComponentInChildren<Suit>().ChangeToBad();
				}
				for (int i = 0; i < 2; i ++)
				{	
				suits[result[i]].GetComponentInChildren<Suit>().ChangeToSameSuit(intSuitIndex, COLOR.RED);
				suits[result[i]].GetComponentInChildren<Suit>().ChangeToBest();
				}
			}

			else
			{
				for (int i = 0; i < result.Length; i ++)
				{	
					suits[result[i]].GetComponentInChildren<Suit>().ChangeToSameSuit(intSuitIndex, COLOR.RED);
					suits[result[i]].GetComponentInChildren<Suit>().ChangeToBad();
				}
				for (int i = 0; i < 2; i ++)
				{	
				suits[result[i]].GetComponentInChildren<Suit>().ChangeToSameSuit(intSuitIndex, COLOR.BLACK);
				suits[result[i]].GetComponentInChildren<Suit>().ChangeToBest();
				}
			}
			}

	/// <summary>
	/// Same pattern as GenerateSameSuits, but the shared shape is a different index drawn by
	/// SuitGeneratorColorMatch, so no suit keeps the target's shape.
	/// </summary>
	private void GenerateColorMatchNotSuit(int intSuitIndex){
		colorVal = suits[intSuitIndex].GetComponentInChildren<Suit>().colorValue;
		int intTargetGen = SuitGeneratorColorMatch(intSuitIndex);
		int[] suitsresult = new int[] {0,1,2,3};
		int[] result = ShuffleArrayToolInteger(suitsresult);

		if(colorVal == COLOR.BLACK) 
		{
			for (int i = 0; i < result.Length; i ++)
			{	
				suits[result[i]].GetComponentInChildren<Suit>().ChangeToSameSuit(intTargetGen, COLOR.BLACK);
				suits[result[i]].GetComponentInChildren<Suit>().ChangeToBad();
			}
			for (int i = 0; i < 2; i ++)
			{	
				suits[result[i]].GetComponentInChildren<Suit>().ChangeToSameSuit(intTargetGen, COLOR.RED);
				suits[result[i]].GetComponentInChildren<Suit>().ChangeToBest();
			}
		}

		else
		{
			for (int i = 0; i < result.Length; i ++)
			{	
				suits[result[i]].GetComponentInChildren<Suit>().ChangeToSameSuit(intTargetGen, COLOR.RED);
				suits[result[i]].GetComponentInChildren<Suit>().ChangeToBad();
			}
			for (int i = 0; i < 2; i ++)
			{	
				suits[result[i]].GetComponentInChildren<Suit>().ChangeToSameSuit(intTargetGen, COLOR.BLACK);
				suits[result[i]].GetComponentInChildren<Suit>().ChangeToBest();
			}
		}

	}

	/// <summary>
	/// Repaints each suit in the card's colour with its own index and leaves the best and bad marks
	/// as they were.
	/// </summary>
	private void GenerateSuitMatchNotColor(){
		colorVal = targetGO.GetComponent<Card>().colorValue;
		if(colorVal == COLOR.BLACK) 
		{
			for (int i = 0; i < suits.Length; i ++)
			{	
				suits[i].GetComponentInChildren<Suit>().ChangeToBlack(i);
			}
		}else
		{
			for (int i = 0; i < suits.Length; i ++)
			{	
				suits[i].GetComponentInChildren<Suit>().ChangeToRed(i);
			}
		}
	}

		/// <summary>
		/// Hidden suits are skipped. A suit scores as good only when its colour equals the card's.
		/// </summary>
		private void ChangeSuitValueForFreezePowerup(){
			for(int i =0; i < suits.Length; i ++){
				if(suits[i].activeSelf){
					if(suits[i].GetComponentInChildren<Suit>().colorValue == targetGO.GetComponent<Card>().colorValue){
						suits[i].GetComponentInChildren<Suit>().ChangeSuitValue(SUIT.GOODSUIT);
					}else{
						suits[i].GetComponentInChildren<Suit>().ChangeSuitValue(SUIT.BADSUIT);
					}
			}
		}
	}

	private void ResetToDefaultSprites()
	{
		for (int i = 0; i < suits.Length; i ++)
		{
			suits[i].GetComponentInChildren<Suit>().ReturnToDefaultSprite();
		}
	}

		private IEnumerator HandleOnSwipe(DIRECTIONS swipeDir)
	{
		isCatMoving = true;
		// Captured before ChangeTarget replaces targetGO, so the old card is the one destroyed.
		GameObject goTarget = targetGO;

		if(goCat.transform.GetChild(0).gameObject.GetComponent<Animator>() != null){
			switch(swipeDir)
			{
			case DIRECTIONS.LEFT: //REVERSE FOR LEFT
				Utilities.ChangeLayerRecursively(goCat, "Cats");
				CatAnimationEvents._instance.intCatDir = 0;
				// The left swipe mirrors the cat by negating its x scale. Down sets direction 1;
				// the other directions set 0.
				goCat.transform.localScale = new Vector3(goCat.transform.localScale.x * -1,goCat.transform.localScale.y, goCat.transform.localScale.z);
				CatAnimationEvents._instance.GoodBadEvent2();	
				break;
			case DIRECTIONS.RIGHT:
				CatAnimationEvents._instance.intCatDir = 0;
				CatAnimationEvents._instance.GoodBadEvent2();
				break;
			case DIRECTIONS.UP:
				Utilities.ChangeLayerRecursively(goCat, "Cats");
				CatAnimationEvents._instance.intCatDir = 0;
				CatAnimationEvents._instance.GoodBadEvent2();
				break;
			case DIRECTIONS.DOWN:
				Utilities.ChangeLayerRecursively(goCat, "Cats");
				CatAnimationEvents._instance.intCatDir = 1;
				CatAnimationEvents._instance.GoodBadEvent2();
				break;
			}
		}

		// DestroyTweenGameObject runs up to its yield at once, so the old card is gone before the
		// next one is built.
		StartCoroutine(DestroyTweenGameObject(goTarget));
		ChangeTarget ();
		yield return null;
	}

	/// <summary>
	/// Tweens the card over 0.2 s toward the swiped slot: x is 0.4 inside the left or right slot, y
	/// matches the up or down slot exactly.
	/// </summary>
	private void MoveGameObject(GameObject GO, DIRECTIONS swipeDir){ //THIS IS FOR THE HANDLEONSWIPE TO MOVE THE TARGETGO
		switch(swipeDir){
		case DIRECTIONS.LEFT:
			iTween.MoveTo(GO, iTween.Hash("x", (suitsParent[0].transform.position.x + 0.4f),"easetype", iTween.EaseType.easeOutExpo, "time", 0.2f));
			break;
		case DIRECTIONS.RIGHT:
			iTween.MoveTo(GO, iTween.Hash("x", (suitsParent[1].transform.position.x - 0.4f), "easetype", iTween.EaseType.easeOutExpo, "time", 0.2f));
			break;
		case DIRECTIONS.UP:
			iTween.MoveTo(GO, iTween.Hash("y", (suitsParent[2].transform.position.y) , "easetype", iTween.EaseType.easeOutExpo, "time", 0.2f));
			break;
		case DIRECTIONS.DOWN:
			iTween.MoveTo(GO, iTween.Hash("y", (suitsParent[3].transform.position.y) , "easetype", iTween.EaseType.easeOutExpo, "time", 0.2f));
			break;
		}
	}

	private IEnumerator DestroyGO(GameObject go){
		yield return new WaitForSeconds(0.2f);
		if(go != null){
			Destroy(go);
		}
	}

	/// <summary>
	/// Also named as the iTween oncomplete callback in StartPowerUpMagnet.
	/// </summary>
	private IEnumerator DestroyTweenGameObject(GameObject goTarget){
		if(goTarget != null){
			Destroy(goTarget);
		}
		yield return null;
	}

		private void Score(DIRECTIONS swipeDir)
	{
		fltComboIdleTime = 0;
		// Freeze ends on a count check. With intFreezeCountSwipe 4, the four swipes after pickup
		// see counts 0 to 3 and keep freeze. The fifth sees 4 and clears it before ChangeTarget
		// runs.
		if(boolIsMagnetPower){
			if(intFreezeCount >= intFreezeCountSwipe){
				boolIsMagnetPower = false;
			}
			intFreezeCount++;
		}
		// The running total lives in the label text. It must stay a plain integer string, because
		// Int32.Parse throws on anything else.
		int intScore = System.Int32.Parse(txtScore.text);
		int intSuitIndex = 0; //declaring the value before the switch function


		//THIS IS WORK ON TARGET IMAGE NOT SUIT

		switch(swipeDir)
		{	
		case DIRECTIONS.LEFT:
			intSuitIndex = 0;
				CatAnimationEvents._instance.intCatDirection = 0;
			break;
		case DIRECTIONS.RIGHT:
			intSuitIndex = 1;
	   	 CatAnimationEvents._instance.intCatDirection = 1;
			break;
		case DIRECTIONS.UP:
			intSuitIndex = 2;
			 CatAnimationEvents._instance.intCatDirection = 2;
			break;
		case DIRECTIONS.DOWN:
			intSuitIndex = 3;
			CatAnimationEvents._instance.intCatDirection = 3;
				break;
		}

		// A swipe at the hidden slot under bomb power returns the swipe control and exits. Score,
		// combo, bomb count and card stay as they were.
		if(!suitsParent[intSuitIndex].transform.GetChild(0).gameObject.activeSelf&& boolIsBombPower){ 
			SwipeControls.instance.BackToStartPos();
			return;
		}

		if(suitsParent[intSuitIndex].transform.GetChild(0).gameObject != null)
		{
				Audio.audioControlInstance.PlaySFX("meow");
				if(boolIsBombPower)
				{
					// ActivateCatEffect runs later in this call, so a bomb picked up now starts
					// counting from the next swipe. With intBombCountSwipe 5 the power ends on the
					// fifth swipe after pickup.
					intBombCount++;
					if(intBombCount >= intBombCountSwipe)
					{
						boolIsBombPower = false;
					}
				}
			// A swipe counts as good only when the slot's suit value equals the card's suit value.
			if(suitsParent[intSuitIndex].transform.GetChild(0).gameObject.GetComponentInChildren<Suit>().suitValue == targetGO.GetComponent<Card>().suitValue)
			{

					DirLastSwipe = swipeDir; //cache the last swipe
					// Runs before scoring, so the cat's intBestScore applies to this swipe. For
					// example, GRUMPY sets 23, which with multiplier 3 adds 69.
					ActivateCatEffect();
						
					intSwipeCount++;
					intComboCount += intComboCountPower;
					if(intComboCount > intHighestCombo){
						intHighestCombo = intComboCount;
					}

					if(intComboCount >= 1){
						goCombo.SetActive(true);
					}else{
						goCombo.SetActive(false);
					}

					// Combo also sets intMultiplier and the multiplier label for the next
					// ChangeTarget.
					intScore += intBestScore * Combo();
					intGoldAcquired += targetGO.GetComponent<Card>().goldValue;
					txtGoldEarned.text = intGoldAcquired.ToString();

					Debug.Log(targetGO.GetComponent<Card>().type);

					if(targetGO.GetComponent<Card>().goldValue > 0){
						GoldSfx(swipeDir);
					}
					CatAnimationEvents._instance.intCatState = 0;
			}
				else{
					RedFlash();

				// With no shield a miss resets multiplier, swipe and combo counts and adds
				// intBadScore. With a shield one charge is spent and the combo survives.
				if(intBoostShieldDur <= 0){

					intMultiplier = 1;
					intSwipeCount = 0;
					intComboCount = 0;
													intScore += intBadScore;
													txtMultiplier.text = "" + 1;
		
													goCombo.SetActive(false);
													goMultiplier.SetActive(false);
					
											} else {
													intBoostShieldDur--;
													txtShield.text = intBoostShieldDur.ToString();
											}

						CatAnimationEvents._instance.intCatState = 1;
					} 
		}

		txtCombo.text = intComboCount.ToString();

		// A total below zero is shown as 0, so the next parse starts from 0.
		if(intScore > 0){
			txtScore.text = intScore.ToString();
		}else{
			txtScore.text = "0";
		}
			
		// HandleOnSwipe runs to its yield at once, so the next card exists when Score returns.
		StartCoroutine(HandleOnSwipe(swipeDir));
	}

	private int Combo(){

		// Scans tiers from the highest down and takes the first whose swipe threshold is met. For
		// example, thresholds {0,3,6,9,12} with multipliers {1,2,3,4,5} and 7 swipes give 3. It
		// returns 1 without touching the label when no threshold is met.
		for(int i = intComboMultiplier.Length - 1; i >= 0; i -- ){
			if(intSwipeCount >= intComboMultiplierSwipes[i]){
				txtMultiplier.text = intComboMultiplier[i].ToString();

				intMultiplier = intComboMultiplier[i];

				if(int.Parse(txtMultiplier.text) >= 1){
					goMultiplier.SetActive(true);
				}else{
					goMultiplier.SetActive(false);
				}
			return intComboMultiplier[i];
			}
		}
		return 1;
	}

	private void ActivateCatEffect(){
	

		Debug.Log("ActivatePowerUp" + targetGO.GetComponent<Card>().type);

		// intBestScore is only changed by the score cats, so a power cat leaves the previous base
		// score in place. Bomb cats set a length in swipes, time cats set seconds, and freeze cats
		// set swipes.
		switch(targetGO.GetComponent<Card>().type){
			
			//DEFAULT CATS
			case CAT.GENERIC:
				intBestScore = 20;
				break;
			case CAT.BOMB:
			intBombCountSwipe = 5;
				PowerUpBomb();
				break;
			case CAT.TIME:
				intTimePowerAdd = 1;
				PowerUpTime();
				break;
			case CAT.ICE:
				intMagnetFollow = 0;
				intFreezeCountSwipe = 4;
				PowerUpMagnet(DirLastSwipe);

				break;
			case CAT.DOG:
				PowerupReverse();
				break;

			//SPECIAL CATS
			case CAT.EVIL:
			intBombCountSwipe = 7;
			PowerUpBomb();
				break;
			case CAT.POLICE:
			intBombCountSwipe = 10;
			PowerUpBomb();
				break;
			case CAT.SPACE:
				intTimePowerAdd = 2;
				PowerUpTime();
				break;
			case CAT.WIZARD:
				intTimePowerAdd = 3;
				PowerUpTime();
				break;
			case CAT.GUMMY:
				intMagnetFollow = 0;
				intFreezeCountSwipe = 8;
				PowerUpMagnet(DirLastSwipe);
				break;
			case CAT.HOBO:
			intMagnetFollow = 0;
			intFreezeCountSwipe = 6;
			PowerUpMagnet(DirLastSwipe);
				break;

			//SPECIAL CATS
			case CAT.DAPPER:
				break;
			case CAT.PIRATE:
				break;
			case CAT.WARRIOR:
				intBoostShieldDur ++;
				txtShield.text = intBoostShieldDur.ToString();
				break;
			case CAT.SUPERHERO:
				break;

			case CAT.GRUMPY:
				intBestScore = 23;
				break;

			case CAT.FLAMBOYANT:
				intBestScore = 26;
				break;

			case CAT.LION:
				intBestScore = 29;
				break;

			case CAT.SEXY:
				intBestScore = 32;
				break;

			case CAT.EMPEROR:
				intBestScore = 35;
				break;

		}
	}

	/// <summary>
	/// Adds seconds and moves the filler back by the same fraction. With 60 starting seconds, a
	/// bonus of 2 takes 2/60 off the fill.
	/// </summary>
	private void PowerUpTime(){
			fltTimer += intTimePowerAdd;
			imgTimerFiller.fillAmount -= (float)intTimePowerAdd / intStartingTime;
			
		}

		private void PowerUpBomb()
		{
		Debug.Log ("bomb");

			// The count restarts from zero, and the next ChangeTarget hides a suit.
			boolIsBombPower = true;
			intBombCount = 0;
		}

		/// <summary>
		/// Ends bomb power after intBombPowerDur seconds of scaled time once started.
		/// </summary>
		private IEnumerator BombTime(){
			yield return new WaitForSeconds(intBombPowerDur);
			boolIsBombPower = false;
		}

	/// <summary>
	/// Turns freeze on and restarts the swipe count checked in Score.
	/// </summary>
	private void PowerUpMagnet(DIRECTIONS swipeDir){
		boolIsMagnetPower = true;
		intFreezeCount = 0;
	}
		/// <summary>
		/// Calls itself once per step. Each step raises intMagnetFollow; while it is at most
		/// intMagnetPowerQuan, the step spawns a copy of the target card and after 0.15 s tweens it
		/// 2 units off in the last swipe direction. It fades the copy over 0.25 s and scores one
		/// good swipe. With the count starting at 0 and a quantity of 10, ten copies appear; the
		/// eleventh call turns freeze off, builds a new card and destroys the indicator.
		/// </summary>
		private IEnumerator StartPowerUpMagnet(GameObject goMagnetIndicator)
		{	
			boolIsMagnetPower = true;
			Debug.Log ("magnet");
				intMagnetFollow ++;

				if(intMagnetFollow <= intMagnetPowerQuan)
				{

			suits[intTargetIndex].GetComponentInChildren<Suit>().ChangeToBest();

			
			//INSTANTIATE HERE AGAIN
			GameObject magnetGO = Instantiate(target[intTargetIndex]) as GameObject;
			magnetGO.transform.parent = targetParent;
			magnetGO.GetComponent<Card>().colorValue = colorVal;
			magnetGO.GetComponent<Card>().ChangeColor(magnetGO.GetComponent<Card>().colorValue);

			GameObject goTween = magnetGO;

			yield return new WaitForSeconds(0.15f);
				switch(DirLastSwipe)
				{
				case DIRECTIONS.LEFT:
					
				iTween.MoveTo(goTween, iTween.Hash("x", -2f, "easetype", iTween.EaseType.easeOutExpo, "time", 0.2f));
					break;
					case DIRECTIONS.RIGHT: 
					iTween.MoveTo(goTween, iTween.Hash("x", 2f,"easetype", iTween.EaseType.easeOutExpo, "time", 0.2f));
					 break;	
					
					case DIRECTIONS.UP: 
					iTween.MoveTo(goTween, iTween.Hash("y", 2f,"easetype", iTween.EaseType.easeOutExpo, "time", 0.2f));
					 break;
					
					case DIRECTIONS.DOWN: 
					iTween.MoveTo(goTween, iTween.Hash("y", -2f,"easetype", iTween.EaseType.easeOutExpo, "time", 0.2f));
					 break;	
				}

				iTween.FadeTo(goTween, iTween.Hash("alpha", 0f, "easetype",iTween.EaseType.easeOutExpo, "time",0.25f, "oncomplete", "DestroyTweenGameObject", "oncompletetarget", this.gameObject,"oncompleteparams", goTween));

				StartCoroutine(StartPowerUpMagnet(goMagnetIndicator));

					int intScore = System.Int32.Parse(txtScore.text);

					intSwipeCount ++;
					intComboCount ++;

					intScore += intBestScore * Combo();
					txtScore.text = intScore.ToString();
					txtCombo.text = intComboCount.ToString();

				}else{
					boolIsMagnetPower = false;
					ChangeTarget();
				Destroy(goMagnetIndicator);
				}
			
		}

	private void PowerupReverse(){
	}

		private void PowerupShield(){
			// Adds one shield charge, which Score spends on a miss.
			intBoostShieldDur ++;
		}

		/// <summary>
		/// The parameters hide the fields of the same names. Ranges are cumulative: with 15, 5 and
		/// 50, a roll up to 15 gives TIME, above 15 to 20 BOMB, above 20 to 70 ICE, and above 70
		/// GENERIC. Each range falls back to GENERIC when its power flag is off.
		/// </summary>
		private CAT PowerupRandomGenerator(float fltTimeChance, float fltBombChance, float fltMagnetChance) 
	{
		
		
			float[] fltPowerChance = new float[]{ fltTimeChance, fltBombChance, fltMagnetChance };
			float fltRandomVal = UnityEngine.Random.Range(0f, 100f); //generate random float between 0 - 100

			float fltMin = fltTimeChance;
			float fltMax = fltTimeChance + fltBombChance;
			float fltMaxMax = fltTimeChance + fltBombChance + fltMagnetChance; 

			if (fltRandomVal >= 0 && fltRandomVal <= fltMin) 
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
			else if (fltRandomVal > fltPowerChance[0] && fltRandomVal <= fltMax) 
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
			else if (fltRandomVal > fltPowerChance[1] && fltRandomVal <= fltMaxMax) 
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
	/// Sets fltReverseChance, which ChangeTarget reads right after this call, so it applies to the
	/// current card. At tier 4 one of four outcomes is picked equally, the last of them keeping the
	/// normal layout. At tier 2 a layout comes half the time. Below tier 2, mode 1 comes half the
	/// time at tier 0 and on every card below tier 0.
	/// </summary>
	private void ChallengeMultiplier(){
		
			if(intMultiplier >= intComboMultiplier[4]){ //last multipler


				fltReverseChance = 40;

				int intRandVal = UnityEngine.Random.Range(0, 4);

			switch(intRandVal){
			case 0:
				GenerateSameSuits(intTargetIndex);
				intSameSuit = 1;

				break;
			case 1:
				GenerateColorMatchNotSuit(intTargetIndex);
				intSameSuit = 2;

				break;
			case 2:
				GenerateSuitMatchNotColor();
				intSameSuit = 3;

				break;
			case 3:
				break; 
			}



			}else if(intMultiplier >= intComboMultiplier[2]){

				fltReverseChance = 30;

				int intRandVal = UnityEngine.Random.Range(0, 2);

				if(intRandVal == 0){
					int intRandVal2 = UnityEngine.Random.Range(0, 2);
					if(intRandVal2 == 0){
						GenerateSameSuits(intTargetIndex);
						intSameSuit = 1;
					}else{
						GenerateColorMatchNotSuit(intTargetIndex);
						intSameSuit = 2;
					}
				}
			}else{
				fltReverseChance = 30;

				if(intMultiplier >= intComboMultiplier[0]){ 
					int intRandVal = UnityEngine.Random.Range(0, 2);
					if(intRandVal == 0){
						GenerateSameSuits(intTargetIndex);
						intSameSuit = 1;
					}
				}else{
					GenerateSameSuits(intTargetIndex);
					intSameSuit = 1;
				}
						
				}
			
	}


		private void ResetCombo() 
	{	
			// The red flash plays only when a combo was running.
			if(intComboCount > 0){
			RedFlash();
			}

			intMultiplier = 1;
			intSwipeCount = 0;
			intComboCount = 0;
			txtMultiplier.text = "" + 1;
			txtCombo.text = intComboCount.ToString("N0");

			goCombo.SetActive(false);
			goMultiplier.SetActive(false);

			// Stops the border pulse started in ChangeTarget and restores full alpha, so a later
			// pulse starts from a visible border.
			if(goBorder.activeSelf){
				LeanTween.cancel(goBorder);
				goBorder.GetComponent<Image>().color = new Color(1f,1f,1f,1f);
				goBorder.SetActive(false);
			}
		
	}

		private int RandomBetweenTwoSpecificNumbers(int intNum1, int intNum2) //THIS IS FOR THE MAGNET STUFF    HOW RANDOM BETWEEN 2 NUMBERS
		{
			// Returns either argument with equal chance.
			int intRandVal = UnityEngine.Random.Range(0, 2);
			if(intRandVal == 0)
			{
				return intNum1;
			}
			else
			{
				return intNum2;
			}
		}
	
		private void OnSwipeGoodSfx(DIRECTIONS swipeDir) //THIS IS THE PARTICLE FOR THE SWIPE
	{
			Debug.Log ("GOOD SWIPE SFX");
	
		
		// The particle shares the manager's parent, sits on the swiped slot and is destroyed after
		// 0.5 s.
		GameObject Go = Instantiate(goGoodSwipeSfx);
			Go.transform.parent = this.gameObject.transform.parent;
			switch(swipeDir){
			case DIRECTIONS.LEFT:
				Go.transform.position = suitsParent[0].transform.position;
				break;
			case DIRECTIONS.RIGHT:
				Go.transform.position = suitsParent[1].transform.position;
				break;
			case DIRECTIONS.UP:
				Go.transform.position = suitsParent[2].transform.position;
				break;
			case DIRECTIONS.DOWN:
				Go.transform.position = suitsParent[3].transform.position;
				break;
			}
			StartCoroutine(GoodSwipeSfxDuration(Go));
	}
		private IEnumerator GoodSwipeSfxDuration(GameObject GO){
			yield return new WaitForSeconds(0.5f);
			Destroy(GO);
		}
	
		///BAD SWIPE SFX
		private void OnSwipeBadSfx(DIRECTIONS swipeDir) //THIS IS THE PARTICLE FOR THE SWIPE
		{
			Debug.Log("BAD SWIPE SFX");
	
			
			// Same as the good-swipe particle, but destroyed after 0.4 s.
			GameObject Go = Instantiate(goBadSwipeSfx);
			Go.transform.parent = this.gameObject.transform.parent;
			switch(swipeDir){
			case DIRECTIONS.LEFT:
				Go.transform.position = suitsParent[0].transform.position;
				break;
			case DIRECTIONS.RIGHT:
				Go.transform.position = suitsParent[1].transform.position;
				break;
			case DIRECTIONS.UP:
				Go.transform.position = suitsParent[2].transform.position;
				break;
			case DIRECTIONS.DOWN:
				Go.transform.position = suitsParent[3].transform.position;
				break;
			}
			
			StartCoroutine(BadSwipeSfxDuration(Go));
	}
		private IEnumerator BadSwipeSfxDuration(GameObject GO){
			yield return new WaitForSeconds(0.4f);
			Destroy(GO);
		}
	
		private void BombEffect(DIRECTIONS swipeDir){
			//THIS IS BOMBSFX

			GameObject GO = Instantiate(goBombEffect);
			GO.transform.parent = this.gameObject.transform.parent;
			switch(swipeDir){
			case DIRECTIONS.LEFT:
				GO.transform.position = new Vector3(-2f, -0.3f, 0);
				break;
			case DIRECTIONS.RIGHT:
				GO.transform.position = new Vector3(2.37f, -0.5f, 0);
				break;
			case DIRECTIONS.UP:
				GO.transform.position = new Vector3(0.13f, 1.7f, 0);
				break;
			case DIRECTIONS.DOWN:
				GO.transform.position = new Vector3(0.13f, -2.7f, 0);// 1 unit from cam z is 8

				break;
			}
			
			StartCoroutine(BombEffectDuration(GO));
		}
		
		private IEnumerator BombEffectDuration(GameObject GO){
			yield return new WaitForSeconds(0.2f);
			Destroy(GO);
		}
	
		private void BombedSuit(int suitIndex){
			// Reads the slot parent's tag. Tags other than left, right, up and down play no
			// effect, but the suit is still hidden.
			switch(itemList[suitIndex].transform.parent.gameObject.tag){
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

		private void GoldSfx(DIRECTIONS swipeDir){
			// Spawned 2.5 units below the swiped slot at z 0 and destroyed after 0.3 s.
			GameObject GO = Instantiate(goGoldCoins);
			GO.transform.parent = this.transform.parent;
			switch(swipeDir){
			case DIRECTIONS.LEFT:
				GO.transform.position = new Vector3(suitsParent[0].transform.position.x, suitsParent[0].transform.position.y + (-2.5f), 0);
				break;
			case DIRECTIONS.RIGHT:
				GO.transform.position = new Vector3(suitsParent[1].transform.position.x, suitsParent[1].transform.position.y + (-2.5f), 0);
				break;
			case DIRECTIONS.UP:
				GO.transform.position = new Vector3(suitsParent[2].transform.position.x, suitsParent[2].transform.position.y + (-2.5f), 0);
				break;
			case DIRECTIONS.DOWN:
				GO.transform.position = new Vector3(suitsParent[3].transform.position.x, suitsParent[3].transform.position.y + (-2.5f), 0);
				break;
			}	

			StartCoroutine(DestroyGoldCoins(GO));
		}

			private IEnumerator DestroyGoldCoins(GameObject GO){
				yield return new WaitForSeconds(0.3f);
				Destroy(GO);
			}

		private void BoostComboUp(){//if boost combo is purchased. The player will have an advantage on the combo
			// Seeds combo 10 and swipe count 9 and shows multiplier 3; intMultiplier itself is
			// only updated on the next Combo call.
			intComboCount = 10;
			intSwipeCount = 9;
			txtCombo.text = intComboCount.ToString();
			txtMultiplier.text = "" + 3;
		} 

		private void ResetActivation(){
			// Starts at index 1, so entry 0 and every DOG entry keep their activation.
			for(int i = 1; i < CatLookup.CAT_REFERENCE.Length; i ++){
				if(CatLookup.GetCatInfo(i).catType != CAT.DOG){
					CatLookup.GetCatInfo(i).isActivated = false;
				}
			}
		}

	private void ChangeOrderInLayer(GameObject GO, int amount)
	{
		// Only direct children are visited; grandchildren keep their sorting order.
		foreach (Transform trans in GO.transform)
		{
			if(trans.gameObject.GetComponent<SpriteRenderer>() != null)
			{
				SpriteRenderer _sprRender = trans.gameObject.GetComponent<SpriteRenderer>();
				_sprRender.sortingOrder += amount;
			}
		}
	}
		private void TimesUp(){
			goTimesup.SetActive(true);
			// Fades and scales the times-up banner to 15x over 0.5 s. GameOver then shows the
			// game-over panel 0.3 s later.
			LeanTween.alpha(goTimesup.GetComponent<RectTransform>(), 1f, 0.5f).setOnComplete(GameOver);
			LeanTween.scale(goTimesup.GetComponent<RectTransform>(), new Vector3(15f, 15f, 15f), 0.5f);
		}

		private void RedFlash(){
			goRedFlash.SetActive(true);
			// Fades to transparent over 0.5 s. OnRedFlash then restores full alpha and hides the
			// overlay so the next flash starts visible.
			LeanTween.alpha(goRedFlash.GetComponent<RectTransform>(), 0, 0.5f).setOnComplete(OnRedFlash);
		}

		private void OnRedFlash(){
			LeanTween.cancel(goRedFlash);
			goRedFlash.GetComponent<Image>().color = new Color(1f,1f,1f,1f);
			goRedFlash.SetActive(false);
		}

		private void  GameOver() //invoke after wait time
			{
			StartCoroutine(OnGameOver());
			}

			private IEnumerator OnGameOver()
			{
				yield return new WaitForSeconds(0.3f);
				goGameOver.SetActive (true);
			}

	public void OnClickPause () //On PausePanel Assignment
	{
		goPause.SetActive(true);
		isSwipeEnabled = false;
		// timeScale 0 stops the timer in Update and delays every WaitForSeconds coroutine until
		// Unpause restores 1.
		Time.timeScale = 0;
	}

		public void Unpause()
		{
			goPause.SetActive (false);
			isSwipeEnabled = true;
			Time.timeScale = 1;
		}

	public void OnClickRetry()
	{
		// Reloads the game scene only while lives remain; otherwise the no-life panel is shown.
		// timeScale is reset first because it is global and would carry a pause into the new
		// scene.
		if(SaveData.Instance.lifeMechanic > 0){

			Time.timeScale = 1;
			Audio.audioControlInstance.StopBGM("game");
			Application.LoadLevel(	"main");

		}else {
			goNoLife.SetActive(true);
		}

	}
	public void OnClickQuit()
	{
		Time.timeScale = 1;
		// Restores timeScale before leaving, for the same reason as retry.
		Application.LoadLevel("landing_screen2");

		}
	public void OnBGMVolume(float fltVolume){
		// Passes the slider value straight to the static audio volume setter.
		Audio.BGMVolume(fltVolume);
	}

	public void OnSFXVolume(float fltVolume){
		Audio.SFXVolume(fltVolume);
	}

	public void OnClickNoLife(){
		goNoLife.SetActive(false);
	}
	}
}
