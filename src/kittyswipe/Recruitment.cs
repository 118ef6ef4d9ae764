/*
 * Runs the cat-luring screen, where a gem-priced lure opens a confirmation, plays the door and
 * character animations, and a tap then draws a weighted random cat or a gold prize, or goes to a
 * mystery box. OnClickLure and OnClickTap branch on GeographicLocation.instance.isPhilippines, and
 * that path goes through FennoNor requests instead of acting directly. A drawn cat flows through
 * CatRandomizer and SpawnCat. LuredCatAttributes then shows its stars, new-or-owned state and
 * level progress, and saves them in ObscuredPrefs under keys built from the cat's description. The
 * gem cost is checked in Lure and deducted only once the outcome is known: in the gold branch, in
 * LuredCatAttributes or in CreateMysteryBox.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using GameAnalyticsSDK;
using utilities;
using fennonor;

namespace kittyswipe
{
	public class Recruitment : MonoBehaviour
	{
		/// <summary>
		/// Set in Awake to the instance that woke last, so other scripts can reach this screen.
		/// </summary>
		public static Recruitment _instance;
		[SerializeField] private GameObject goLureButton;
		[SerializeField] private GameObject goLureConfirmation;
		[SerializeField] private GameObject goDoor;
		[SerializeField] private GameObject goDoorAnim;
		[SerializeField] private GameObject goCat;
		[SerializeField] private GameObject goNew;
		[SerializeField] private GameObject goOld;
		[SerializeField] private GameObject goCatUI;
		[SerializeField] public GameObject goBackButton;
		[SerializeField] private Image imgCat;
		[SerializeField] private Image[] imgStars;
		[SerializeField] private Sprite starFull;
		[SerializeField] private Sprite starEmpty;
		[SerializeField] private Slider sliderLevel;
		[SerializeField] private Text txtLevel;
		[SerializeField] private Text txtCatname;
		[SerializeField] private Text txtDescription;
		[SerializeField] private GameObject goLevelUp;
		[SerializeField] private GameObject goWhiteFlash;

		/// <summary>
		/// Gem price of one lure: Lure compares it with the balance, and it is deducted once per
		/// outcome.
		/// </summary>
		[SerializeField] private int intLureCost;

		/// <summary>
		/// Spots the character walks between, indexed in OnOpenDoor by CatAnimationEvents' current
		/// and next location numbers.
		/// </summary>
		public Transform[] transLocations;
		public GameObject goLolaNidora;
		public GameObject goTapToOpen;
		public GameObject menuCam;
		public Button btnTap;
		public GameObject starParticleReward;

		public Cats catPublic;
		/// <summary>
		/// True from LureAnimation until OnOpenDoor.
		/// </summary>
		public bool isStopTween = false;

		/// <summary>
		/// Rebuilt on each draw with the cats whose drop rate is not -1, in lookup order, which is
		/// the order the weight buckets are laid out in.
		/// </summary>
		private List<Cats> catList = new List<Cats>();
		private Texture2D textureCat;
		private Sprite spriteCat;

		/// <summary>
		/// Both flags keep LuredCatAttributes from showing the cat panel and charging gems when the
		/// lure ended in a mystery box or gold, because those paths charge on their own.
		/// </summary>
		private bool isMysteryBox;
		private bool isGoldReward;

		void Awake ()
		{
			_instance = this;
		}

		void Start ()
		{
			GetRandomNidoraIdleAnim ();
		}
	
		void Update ()
		{
		}

		public void OnPanShop ()
		{
			goLureButton.SetActive (true);

			AndroidGoogleAnalytics.instance.SendView ("Recruitment Screen");
		}

		private void CatRandomizer ()
		{
			// While the tutorial pref is 0, the draw always yields a cat and never gold.
			if (ObscuredPrefs.GetInt ("tutorial") == 0) {
				isGoldReward = false;

				catList.Clear ();

				int intMaxPercentage = 0;

				for (int i = 0; i < CatLookup.CAT_PLAYGROUND_REF.Length; i++) {
					Cats cat = CatLookup.GetPlaygroundInfo (i);
					// The rate is refreshed before it is read, and a rate of -1 leaves the cat out
					// of both the total and the list, so it can never be picked.
					cat.UpdateDropRate ();
					if (cat.dropRate != -1) {
						intMaxPercentage += cat.dropRate;
						catList.Add (cat);
					}
				}

				Debug.Log ("intMaxPercentage: " + intMaxPercentage);
	
				if (catList.Count > 0) {
					int rndValue = Random.Range (0, intMaxPercentage);
					// Buckets are half-open (min, max]. Starting min at -1 lets a roll of 0 land
					// in the first cat. With rates 10, 30 (total 40), rolls 0..9 pick the first
					// cat and 10..39 the second, so each cat gets as many rolls as its rate.
					int minPercentage = -1;
					int maxPercentage = catList [0].dropRate - 1;
					Debug.Log ("RANDOM CAT: " + rndValue);
					for (int i = 0; i < catList.Count; i++) {
						if (rndValue > minPercentage && rndValue <= maxPercentage) {
							SpawnCat (catList [i]);
							catPublic = catList [i];
							break;
						} else {
							minPercentage = maxPercentage;
							if ((i + 1) < catList.Count) {
								maxPercentage += catList [i + 1].dropRate;
							}
						}
					}
				}
			} else {
				// Integer Random.Range excludes the upper bound, so rndValue is 0..99: 0..79 (80%)
				// draws a cat and 80..99 goes to gold.
				int rndValue = Random.Range (0, 100);
				if (rndValue >= 0 && rndValue < 80) {
					isGoldReward = false;

					catList.Clear ();

					int intMaxPercentage = 0;

					for (int i = 0; i < CatLookup.CAT_PLAYGROUND_REF.Length; i++) {
						Cats cat = CatLookup.GetPlaygroundInfo (i);
						cat.UpdateDropRate ();
						if (cat.dropRate != -1) {
							intMaxPercentage += cat.dropRate;
							catList.Add (cat);
						}
					}

					Debug.Log ("intMaxPercentage: " + intMaxPercentage);
		
					if (catList.Count > 0) {
						int rndCatValue = Random.Range (0, intMaxPercentage);
						// Same half-open bucket walk as the tutorial branch, on a second roll.
						int minPercentage = -1;
						int maxPercentage = catList [0].dropRate - 1;
						Debug.Log ("RANDOM CAT: " + rndCatValue);
						for (int i = 0; i < catList.Count; i++) {
							if (rndCatValue > minPercentage && rndCatValue <= maxPercentage) {
								SpawnCat (catList [i]);
								catPublic = catList [i];
								break;
							} else {
								minPercentage = maxPercentage;
								if ((i + 1) < catList.Count) {
									maxPercentage += catList [i + 1].dropRate;
								}
							}
						}
					}
				} else {
					// Set before the payout so a later LuredCatAttributes call skips the cat panel
					// and its gem charge.
					isGoldReward = true;

					// 80..84 (5%) gives 2000, 85..94 (10%) gives 5000 and 95..99 (5%) gives 10000.
					if (rndValue >= 80 && rndValue < 85) {
						SaveData.SaveGold(2000);
						LandingScreen.Instance.UpdateTextValues();
						StartCoroutine(GoldReward2000());

					} else if (rndValue >= 85 && rndValue < 95) {
						SaveData.SaveGold(5000);
						LandingScreen.Instance.UpdateTextValues();
						StartCoroutine (GoldReward5000 ());

					} else if (rndValue >= 95 && rndValue < 100) {
						SaveData.SaveGold(10000);
						LandingScreen.Instance.UpdateTextValues();
						StartCoroutine (GoldReward10000 ());
					}

					// The lure is paid for here because LuredCatAttributes does nothing while
					// isGoldReward is set.
					SaveData.SaveGem(-intLureCost);
					LandingScreen.Instance.UpdateTextValues();
				}
			}
		}

		/// <summary>
		/// The gold is already saved by CatRandomizer; this coroutine only shows the prize panel
		/// after a short delay and then persists.
		/// </summary>
		IEnumerator GoldReward2000 ()
		{
			yield return new WaitForSeconds (0.3f);
			LanteviaRegistration.instance.goGoldReward.SetActive(true);
			LanteviaRegistration.instance.txtGoldReward.text = "2,000 gold";

			FennoNor.Instance.SaveData ();
		}

		IEnumerator GoldReward5000 ()
		{
			yield return new WaitForSeconds (0.3f);
			LanteviaRegistration.instance.goGoldReward.SetActive(true);
			LanteviaRegistration.instance.txtGoldReward.text = "5,000 gold";

			FennoNor.Instance.SaveData ();
		}

		IEnumerator GoldReward10000 ()
		{
			yield return new WaitForSeconds (0.3f);
			LanteviaRegistration.instance.goGoldReward.SetActive(true);
			LanteviaRegistration.instance.txtGoldReward.text = "10,000 gold";

			FennoNor.Instance.SaveData ();
		}

		private void SpawnCat (Cats cat)
		{
			goCat.SetActive (true);

			textureCat = Resources.Load (cat.imgPath) as Texture2D;
	
			// Frees the sprite from the previous draw so repeated lures do not pile up sprite
			// objects.
			Destroy (spriteCat);
			// The rect takes the lower-left 256 by 256 pixels with the pivot at the bottom-left
			// corner, so the loaded texture must be at least that size.
			spriteCat = Sprite.Create (textureCat, new Rect (0, 0, 256, 256), new Vector2 (0, 0));

			imgCat.sprite = spriteCat;
		}

		public void LuredCatAttributes (Cats cat)
		{
			if (!isMysteryBox && !isGoldReward) {
				goCatUI.SetActive (true);

				// Called before level and levelProgress are read below.
				cat.UpdateLevel ();

				txtCatname.text = cat.description;
				txtDescription.text = cat.powerUpDescription;

				for (int i = 0; i < imgStars.Length; i++) {
					// rarity is the count of filled stars: rarity 3 with five star images gives
					// three full and two empty.
					if (i < cat.rarity) {
						imgStars [i].sprite = starFull;
					} else {
						imgStars [i].sprite = starEmpty;
					}
				}

				// This bool marks the cat as owned, so a first pull shows the new badge with no
				// progress and a repeat pull shows the level and adds progress.
				if (ObscuredPrefs.GetBool (cat.description)) {
					goNew.SetActive (false);
					goOld.SetActive (true);

					txtLevel.text = cat.level + "/5";
					sliderLevel.value = cat.levelProgress / 100f;
					StartCoroutine (LevelSlider (cat));
				} else {
					goNew.SetActive (true);
					goOld.SetActive (false);
				}

				// Set only after the check above, so a cat's first pull still reads as new.
				ObscuredPrefs.SetBool (cat.description, true);
				
				SaveData.SaveGem (-intLureCost);
				LandingScreen.Instance.UpdateTextValues ();

				FennoNor.Instance.SaveData ();
			}
		}

		private IEnumerator LevelSlider (Cats cat)
		{
			// Each repeat pull adds 25 progress, and the new values are stored before the
			// animation runs. Level 2 at 75 becomes level 3 at 0, level 4 at 80 becomes level 5 at
			// 100, and level 5 stays 5 at 100.
			if ((cat.levelProgress + 25) >= 100) {
				if ((cat.level + 1) < 5) {
					ObscuredPrefs.SetInt (cat.description + "level", (cat.level + 1));
					ObscuredPrefs.SetInt (cat.description + "progress", 0);
				} else {
					ObscuredPrefs.SetInt (cat.description + "level", 5);
					ObscuredPrefs.SetInt (cat.description + "progress", 100);
				}
			} else {
				ObscuredPrefs.SetInt (cat.description + "progress", (cat.levelProgress + 25));
			}

			// Animation target only, so the in-memory levelProgress may pass 100; for example, 80
			// climbs to 105.
			int intCatProg = cat.levelProgress + 25;

			FennoNor.Instance.SaveData ();

			// Steps one point and 0.01 of slider every 0.02 s, so 25 points take about half a
			// second.
			while (cat.levelProgress < intCatProg) {
				cat.levelProgress++;
				sliderLevel.value = sliderLevel.value + 0.01f;
				yield return new WaitForSeconds (0.02f);
			}

			// cat.level is not changed in memory, so cat.level + 1 is the level just saved. At
			// level 5 the slider stays full and no level-up tween plays.
			if (cat.levelProgress >= 100) {
				if ((cat.level + 1) < 5) {
					sliderLevel.value = 0f;
					txtLevel.text = (cat.level + 1) + "/5";
				} else {
					txtLevel.text = "5/5";
				}
				if (cat.level < 5) {
					LevelUpTween (); 
				}
			}
		}

		private void LevelUpTween ()
		{
			goLevelUp.SetActive (true);
			// The start position goes to the completion callback, so the badge returns there after
			// rising 3 units and fading out over one second.
			Vector3 vec = goLevelUp.transform.localPosition;
			// Alpha is reset to full because the previous tween ended at 0.
			goLevelUp.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
			LeanTween.move (goLevelUp.GetComponent<RectTransform> (), new Vector2 (goLevelUp.transform.localPosition.x, goLevelUp.transform.localPosition.y + 3f), 1f);
			LeanTween.alpha (goLevelUp.GetComponent<RectTransform> (), 0f, 1f).setOnCompleteParam (vec).setOnComplete (FinishLevelUpTween);
		}

		private void FinishLevelUpTween (object pos)
		{
			goLevelUp.transform.localPosition = (Vector3)pos;
			goLevelUp.SetActive (false);
		}

		private void InitiateLure ()
		{
			goDoorAnim.SetActive (true);
			goDoor.SetActive (false);
			LureAnimation ();

			EventManager.Clear ();
		}

		private void LureAnimation ()
		{
			isStopTween = true;
			// Restarts "New State" at time 0 on layer 0, so each lure starts the door from the
			// same frame.
			goDoorAnim.GetComponentInChildren<Animator> ().Play ("New State", 0, 0f);
			if (goLolaNidora != null) {
				// Stops the "lolawalk" move started in OnOpenDoor, so the character halts where
				// she is.
				iTween.StopByName (goLolaNidora, "lolawalk");
			}
			// At or left of x 5.7 the x scale is negated to mirror her; to the right it is
			// multiplied by 1 and stays unchanged. OnOpenDoor undoes any negative scale.
			if (goLolaNidora.transform.localPosition.x <= 5.7) {
				goLolaNidora.transform.localScale = new Vector3 (goLolaNidora.transform.localScale.x * -1, goLolaNidora.transform.localScale.y, goLolaNidora.transform.localScale.z);
			} else {
				goLolaNidora.transform.localScale = new Vector3 (goLolaNidora.transform.localScale.x * 1, goLolaNidora.transform.localScale.y, goLolaNidora.transform.localScale.z);
			}

			goLolaNidora.GetComponentInChildren<Animator> ().Play ("megaphone");
		}

		public void ShakeDoor ()
		{
			goDoorAnim.GetComponentInChildren<Animator> ().Play ("shake", 0, 0f);
		}

		public void ResetEverything ()
		{
			goDoor.SetActive (true);
			goBackButton.SetActive (true);
			goDoorAnim.SetActive (false);
			goLureButton.SetActive (true);

			// During the tutorial a reset moves the walkthrough on to Part5.
			if (ObscuredPrefs.GetInt ("tutorial") == 0) {
				if (WalkthroughTutorial.instance != null) {
					WalkthroughTutorial.instance.Part5 ();
				}
			}
		}

		/// <summary>
		/// Unlike ResetEverything, this leaves the door animation object active and skips the
		/// tutorial step.
		/// </summary>
		public void Reset ()
		{
			goDoor.SetActive (true);
			goBackButton.SetActive (true);
			goLureButton.SetActive (true);
		}

		public void OnClickTap ()
		{
			// On this path no draw runs here, and FennoNor is asked for a mystery box instead.
			if (GeographicLocation.instance.isPhilippines) {
				FennoNor.Instance.AskForMysteryBox ();
			} else {
				CatRandomizer ();
				OnOpenDoor ();
			}
		}

		public void OpenDoor ()
		{
			// The flash starts at 0.7 alpha and fades to 0 over one second, and then
			// WhiteFlashDisable hides it.
			goWhiteFlash.SetActive (true);
			goWhiteFlash.GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, 0.7f);
			LeanTween.alpha (goWhiteFlash, 0f, 1f).setOnComplete (WhiteFlashDisable);
		}

		public void OnOpenDoor ()
		{
			isStopTween = false;
			btnTap.enabled = false;
			goTapToOpen.SetActive(false);
			LobbyCatAnimations.instance.DeactivateCats ();
			
			goDoorAnim.GetComponentInChildren<Animator> ().Play ("open");
			// Undoes the mirroring from LureAnimation so the walk animations play with a positive
			// x scale.
			if (goLolaNidora.transform.localScale.x < 0) {
				goLolaNidora.transform.localScale = new Vector3 (goLolaNidora.transform.localScale.x * -1, goLolaNidora.transform.localScale.y, goLolaNidora.transform.localScale.z);
			}
			// Vertical movement wins: going from y 2 to y -1 plays walkdown whatever x does. Only
			// with equal y does x choose right or left, and equal x and y falls to walksideleft.
			if (transLocations [CatAnimationEvents._instance.intLolaLocation].localPosition.y
				> transLocations [CatAnimationEvents._instance.intNextLolaLocation].localPosition.y) {
				goLolaNidora.GetComponentInChildren<Animator> ().Play ("walkdown", 0, 0f);
			} else if (transLocations [CatAnimationEvents._instance.intLolaLocation].localPosition.y
					   < transLocations [CatAnimationEvents._instance.intNextLolaLocation].localPosition.y) {
				goLolaNidora.GetComponentInChildren<Animator> ().Play ("walkup", 0, 0f);
			} else if (transLocations [CatAnimationEvents._instance.intLolaLocation].localPosition.x
					   < transLocations [CatAnimationEvents._instance.intNextLolaLocation].localPosition.x) {
				goLolaNidora.GetComponentInChildren<Animator> ().Play ("walksideright", 0, 0f);
			} else {
				goLolaNidora.GetComponentInChildren<Animator> ().Play ("walksideleft", 0, 0f);
			}
			// The 2-second move is named "lolawalk" so LureAnimation can stop it; when it ends,
			// iTween calls LolaReachDestination by name on CatAnimationEvents' object.
			iTween.MoveTo (goLolaNidora, iTween.Hash ("islocal", true, 
				"position", transLocations [CatAnimationEvents._instance.intNextLolaLocation].localPosition, 
				"oncompletetarget", CatAnimationEvents._instance.gameObject,
				"oncomplete", "LolaReachDestination", 
				"time", 2f, "easetype", iTween.EaseType.easeInOutExpo, "name", "lolawalk"));
		}

		public void LolaReachDestination ()
		{
			// The next spot becomes the current one, so the next OnOpenDoor compares from here.
			CatAnimationEvents._instance.intLolaLocation = CatAnimationEvents._instance.intNextLolaLocation;
			GetRandomNidoraIdleAnim ();
		}

		public void GetRandomNidoraIdleAnim ()
		{
			// Integer Random.Range excludes 4, so each of the four idle animations has a
			// one-in-four chance.
			int rnd = Random.Range (0, 4);
			if (rnd == 0) {
				goLolaNidora.GetComponentInChildren<Animator> ().Play ("idle", 0, 0f);
			} else if (rnd == 1) {
				goLolaNidora.GetComponentInChildren<Animator> ().Play ("pabebe", 0, 0f);
			} else if (rnd == 2) {
				goLolaNidora.GetComponentInChildren<Animator> ().Play ("bulaga", 0, 0f);
			} else if (rnd == 3) {
				goLolaNidora.GetComponentInChildren<Animator> ().Play ("raise", 0, 0f);
			}
		}

		public void MysteryBox (bool state)
		{
			// During the tutorial a true state is overridden to false, so a cat is drawn and
			// LuredCatAttributes still charges the gems.
			isMysteryBox = state;
			if (state) {
				if (ObscuredPrefs.GetInt ("tutorial") == 0) {
					isMysteryBox = false;
					CatRandomizer ();
				} else {
					StartCoroutine (CreateMysteryBox ());
				}
			} else {
				CatRandomizer ();

				// Google Analytics
				AndroidGoogleAnalytics.instance.SendView("Got Character");
			}

			Audio.audioControlInstance.PlaySFX ("lolaopenmystery");
		}

		public IEnumerator CreateMysteryBox ()
		{
			yield return new WaitForSeconds (0.3f);
			// The gems are charged here because isMysteryBox keeps LuredCatAttributes from
			// charging.
			LanteviaRegistration.instance.MysteryBox ();

			SaveData.SaveGem (-intLureCost);
			LandingScreen.Instance.UpdateTextValues ();

			FennoNor.Instance.SaveData ();

			// Google Analytics
			AndroidGoogleAnalytics.instance.SendView ("Got Mystery Box");
		}

		public void OpenMysteryBox ()
		{
		}

		private void WhiteFlashDisable ()
		{
			goWhiteFlash.SetActive (false);
		}

		public void OnClickLure ()
		{
			if (ObscuredPrefs.GetInt ("tutorial") == 0) {
				if (WalkthroughTutorial.instance != null) {
					// During the tutorial the guide arrow moves to a fixed spot and is turned 50
					// degrees from its reset rotation.
					WalkthroughTutorial.instance.goArrow.transform.localPosition = new Vector3 (-8, 11.5f, 0);
					WalkthroughTutorial.instance.goArrow.transform.localRotation = Quaternion.identity;
					WalkthroughTutorial.instance.goArrow.transform.Rotate (new Vector3 (0, 0, 50));
				}
			}

			if (GeographicLocation.instance.isPhilippines) {
				// The handler is added once before the request and removed in OnGetData, so one
				// response runs Lure once however often the button was tapped. Lure runs only if
				// the response is not the string "null".
				FennoNor.Instance.OnRequestData -= OnGetData;
				FennoNor.Instance.OnRequestData += OnGetData;
				LanteviaRegistration.instance.CheckDeviceID ();
				return;
			} else {
				Lure ();
			}
		}

		public void OnGetData (string state)
		{
			FennoNor.Instance.OnRequestData -= OnGetData;
			if (state != "null") {
				Lure ();
			}
		}

		public void Lure ()
		{
			// Only checks the balance; nothing is deducted until the outcome is known.
			if (SaveData.RetrieveGem () >= intLureCost) {
				goLureConfirmation.SetActive (true);
				EventManager.AddListener (OnClickClose);
			} else {
				InAppShop.instance.OnNotEnoughCurrency ();
				EventManager.AddListener (InAppShop.instance.OnClickCloseNoCurrency);
			}
		}

		public void OnClickOk ()
		{
			if (ObscuredPrefs.GetInt ("tutorial") == 0) {
				if (WalkthroughTutorial.instance != null) {
					WalkthroughTutorial.instance.ArrowDeactivate ();
				}
			}

			// Fades the background music out for the lure; OnFadeInVolume is the matching restore.
			StartCoroutine (FadeOutVolume ());
			goLureButton.SetActive (false);
			goLureConfirmation.SetActive (false);
			goBackButton.SetActive (false);
			LandingScreen.Instance.UpdateTextValues ();
			InitiateLure ();

			// Reports 25 gems both spent and gained under CAT_LURE; this amount is fixed and does
			// not follow intLureCost.
			DraveVia.ResourceEvent (GameAnalyticsSDK.GA_Resource.GAResourceFlowType.GAResourceFlowTypeSink, 
			                            "GEM", 25f, "CAT", "CAT_LURE");
			DraveVia.ResourceEvent (GameAnalyticsSDK.GA_Resource.GAResourceFlowType.GAResourceFlowTypeSource, 
			                            "GEM", 25f, "CAT", "CAT_LURE");
		}

		public void OnClickOkCat ()
		{
			// Registered here so the next back event leaves the recruitment screen.
			EventManager.AddListener (OnClickBack);
			goCatUI.SetActive (false);
			goCat.SetActive (false);
			goDoorAnim.GetComponentInChildren<Animator> ().Play ("close");
			LobbyCatAnimations.instance.ReactivateCats ();
		}

		public void OnClickClose ()
		{
			EventManager.RemoveListener (OnClickClose);
			// During the tutorial the confirmation stays open, though this handler is still
			// removed.
			if (ObscuredPrefs.GetInt ("tutorial") == 0) {
				return;
			} else {
				goLureConfirmation.SetActive (false);
			}
		}

		public void OnClickBack ()
		{
			// Events stay blocked while the camera slides back, and OnCompleteBackToMain allows
			// them again when the 0.5 s tween ends.
			EventManager.canDoEvent = false;

			EventManager.RemoveListener (OnClickBack);
			Reset ();
			// When the menu camera reaches x 0, iTween calls OnCompleteBackToMain by name on this
			// object.
			iTween.MoveTo (menuCam, iTween.Hash (
								"islocal", true,
								"x", 0f,
								"easetype", iTween.EaseType.easeOutExpo,
								"time", 0.5f,
								"oncomplete", "OnCompleteBackToMain",
								"oncompletetarget", gameObject));

			for (int i = 0; i < LandingScreen.Instance.catCam.Length; i++) {
				iTween.MoveTo (LandingScreen.Instance.catCam [i], iTween.Hash ("islocal", true, "x", 0f, "easetype", iTween.EaseType.easeOutExpo, "time", 0.5f));
			}

			goLureButton.SetActive (false);
			goLureConfirmation.SetActive (false);

			LandingScreen.Instance.OnClickBack ();

			Audio.audioControlInstance.PlaySFX ("panback");
		}

		void OnCompleteBackToMain ()
		{
			// The quit-window handler and the buttons come back only after the camera has arrived.
			EventManager.AddListener (LandingScreen.Instance.OnShowQuitWindow);

			EventManager.canDoEvent = true;
			LandingScreen.Instance.OnEnableButtons ();
		}

		IEnumerator FadeOutVolume ()
		{
			// Reads the saved volume but never writes it, so FadeInVolume can return to it.
			// Starting at 0.25 it sets 0.15, 0.05 and -0.05, then stops once below 0.
			float fltVolume = PlayerPrefs.GetFloat ("BGMVolume");
			Debug.Log (fltVolume);
			while (fltVolume >= 0) {
				fltVolume -= 0.1f;
				Audio.audioControlInstance.ChangeBGMVolume (fltVolume);
				yield return new WaitForSeconds (0.1f);
			}
		}

		public void OnFadeInVolume ()
		{
			StartCoroutine (FadeInVolume ());
		}

		IEnumerator FadeInVolume ()
		{
			// Starts from silence, where FadeOutVolume left it, and steps up by 0.1 every 0.1 s to
			// the saved volume.
			float fltVolume = 0f;
			while (fltVolume < PlayerPrefs.GetFloat ("BGMVolume")) {
				fltVolume += 0.1f;
				Audio.audioControlInstance.ChangeBGMVolume (fltVolume);
				yield return new WaitForSeconds (0.1f);
			}
			// The steps can overshoot, so the exact saved value is set last: 0.25 climbs through
			// 0.1, 0.2 and 0.3 and is then set back to 0.25.
			Audio.audioControlInstance.ChangeBGMVolume (PlayerPrefs.GetFloat ("BGMVolume"));
			Debug.Log (PlayerPrefs.GetFloat ("BGMVolume"));
		}

	}
}
