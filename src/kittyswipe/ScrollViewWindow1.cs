/*
 * Runs the pre-game cat selection window. It builds a scroll list of cats for each of five
 * categories, lets the player add cats to five active slots (the generic list claims the first),
 * and previews the remaining gold as the total cost grows. Coroutines build the lists one item per
 * frame, and each tab builds its list only the first time it is opened. arrActiveBoosterItems is
 * the shared selection state: DisplaySelectedCats mirrors it into the selectedBoosters panel, and
 * UpdateRingoChance derives the leftover appearance percentage from it. Gold and gems are deducted
 * only when OnClickPlay commits the selection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using utilities;
using kittyswipe;
using GameAnalyticsSDK;
using CodeStage.AntiCheat.ObscuredTypes;

namespace kittyswipe{
	public class ScrollViewWindow1 : MonoBehaviour{
		/// <summary>
		/// Set in Awake with no check, so the last window to awaken owns it.
		/// </summary>
		public static ScrollViewWindow1 _instance;

		[SerializeField]
		private Sprite spriteActive;
		[SerializeField]
		private Sprite spriteInActive;

		[SerializeField]
		private GameObject[] goCheck;

		[SerializeField]
		private int[] intGoldPrice;
		[SerializeField]
		private int[] intGemPrice;

		[SerializeField]
		private Text txtGem;
		[SerializeField]
		private Text txtGold;
		[SerializeField]
		private Text txtLife;

		[SerializeField]
		private Text txtDesc;
		[SerializeField]
		private GameObject goToolTip;
		[SerializeField]
		private GameObject goRefCat;
		/// <summary>
		/// Indexed by category: 0 generic, 1 bomb, 2 time, 3 ice, 4 misc; scrollviewCats and
		/// scrollbarCats use the same indexes.
		/// </summary>
		[SerializeField]
		private Transform[] transformCatContentParents;
		/// <summary>
		/// Panel slots for the current selection, matched by index to arrActiveBoosterItems, so at
		/// least five are needed.
		/// </summary>
		[SerializeField]
		private BoosterItem1[] selectedBoosters;
		/// <summary>
		/// Last item built by a generation coroutine; GenerateGenericCats reads it again after its
		/// yield to claim slot 0, so it must still hold the item built before that yield.
		/// </summary>
		private BoosterItem1 boosterRef;

		/// <summary>
		/// Running gold cost of the chosen cats; it is only previewed in the labels until
		/// OnClickPlay deducts it.
		/// </summary>
		private int intTotalGoldPrice;
		private int intTotalGemPrice;
		/// <summary>
		/// Balances cached from SaveData; OnClickItem refreshes them, UpdateTextValues does not.
		/// </summary>
		private int intPlayerGold;
		private int intPlayerGem;

		[SerializeField]
		private Sprite[] spriteTabsActive;
		[SerializeField]
		private Sprite[] spriteTabsInactive;
		[SerializeField]
		private Image[] imgTabsBtn;

        [SerializeField]
        private Text txtTotalExp;

		/* TUTORIAL*/
		[SerializeField]
		private GameObject goPanel;


		[SerializeField]
		private GameObject[] scrollviewCats;
		[SerializeField]
		private GameObject[] scrollbarCats;

		/// <summary>
		/// Share left after subtracting the appearance rates of slots 1 to 4 from 100; see
		/// UpdateRingoChance.
		/// </summary>
		private float fltPercentRingo;

		public Texture2D testSprite;

		/// <summary>
		/// Active selection slots; a null entry is an empty slot.
		/// </summary>
		public BoosterItem1[] arrActiveBoosterItems;

		public GameObject goCanvas;

		[SerializeField]
		private GameObject goNoEnergy;

		private int selectedCount;

        void Awake() {

            _instance = this;
            intTotalGoldPrice = 0;
			intTotalGemPrice = 0;
			intPlayerGold = SaveData.RetrieveGold ();
			intPlayerGem = SaveData.RetrieveGem ();
			txtGem.text = intPlayerGem.ToString ("N0");
			txtGold.text = intPlayerGold.ToString ("N0");
			// Replaces any inspector-assigned array with five empty slots.
			arrActiveBoosterItems = new BoosterItem1[5];
			// Lives come from the obscured "lifeMechanic" preference and are shown out of 9, e.g.
			// 3/9.
			txtLife.text = ObscuredPrefs.GetInt ("lifeMechanic") + "/9";

			fltPercentRingo = 100f;

			//display generic cats only
			StartCoroutine (GenerateGenericCats ());

		}

		/// <summary>
		/// Builds one list entry per generic cat, one per frame. Each entry gets its labels from
		/// the lookup and a sprite made from its texture, is parented under content parent 0, and
		/// is locked unless the cat is unlocked or its description key holds true in ObscuredPrefs.
		/// The first entry also becomes active slot 0.
		/// </summary>
		public IEnumerator GenerateGenericCats(){

			for (int i = 0; i < CatLookup.GENERIC_CAT_REFERENCE.Length; i++) {
				Cats genCat = CatLookup.GetGenericCatById(i);
				GameObject go;

				go = Instantiate (goRefCat);
				boosterRef = go.GetComponent<BoosterItem1> ();
				boosterRef.description.text = genCat.description;
				boosterRef.price.text = genCat.price.ToString ();
				boosterRef.appearance.text = genCat.appearanceRate.ToString() + "%";
				boosterRef.texMain = Resources.Load (genCat.imgPath) as Texture2D;
				// The rect must lie within the loaded texture; a pivot of (0, 0) puts the pivot at
				// the sprite's bottom-left corner.
				boosterRef.spriteMainHolder = Sprite.Create(boosterRef.texMain, new Rect(0, 0 ,256, 256), new Vector2(0, 0));
				boosterRef.spriteMain.sprite = boosterRef.spriteMainHolder;
				boosterRef.catType = genCat.catType;

				go.transform.SetParent (transformCatContentParents [0]);
                if (!genCat.isUnlocked && !ObscuredPrefs.GetBool (genCat.description)) {
					boosterRef.LockedItem ();//die kitty lock
				}

				// StartCoroutine runs up to this yield at once, so the first item is already a
				// child when the caller returns; this keeps a tab's childCount check from starting
				// a second pass.
				yield return null;

				//after creating one item on scrollview panel, check if its the first element to be created
				//if first, add it to the active cats and display it on panel
				if (i == 0)
				{
					// Slot 0 is filled without adding to intTotalGoldPrice, so the first generic
					// cat adds nothing to the cost.
					arrActiveBoosterItems [0] = boosterRef;
					StartCoroutine (DisplaySelectedCats());
					boosterRef.OnActivate ();
				}
			}//end of for loop

			// The panel, scroll view and scrollbar are switched on only after the last item is
			// built.
			transformCatContentParents [0].gameObject.SetActive (true);
			scrollviewCats [0].SetActive (true);
			scrollbarCats [0].SetActive (true);
		}

		//display bomb cats only
		public IEnumerator GenerateBombCats(){
			// Same steps as GenerateGenericCats but under content parent 1, and no slot is
			// claimed.
			for (int i = 0; i < CatLookup.BOMB_CAT_REFERENCE.Length; i++) {
				Cats genCat = CatLookup.GetBombCatById(i);
				GameObject go;

				go = Instantiate (goRefCat);
				boosterRef = go.GetComponent<BoosterItem1> ();
				boosterRef.description.text = genCat.description;
				boosterRef.price.text = genCat.price.ToString ();
				boosterRef.appearance.text = genCat.appearanceRate.ToString() + "%";
				boosterRef.texMain = Resources.Load (genCat.imgPath) as Texture2D;
				boosterRef.spriteMainHolder = Sprite.Create(boosterRef.texMain, new Rect(0, 0 ,256, 256), new Vector2(0, 0));
				boosterRef.spriteMain.sprite = boosterRef.spriteMainHolder;
				boosterRef.catType = genCat.catType;

				go.transform.SetParent (transformCatContentParents [1]);
				if (!genCat.isUnlocked && !ObscuredPrefs.GetBool(genCat.description)) {
					boosterRef.LockedItem ();//die kitty lock
				}
				yield return null;

			}//end of for loop
			transformCatContentParents [1].gameObject.SetActive (true);
			scrollviewCats [1].SetActive (true);
			scrollbarCats [1].SetActive (true);
		}

		//display time cats only
		public IEnumerator GenerateTimeCats(){
			// Built like the bomb list under content parent 2, except the sprite goes straight
			// onto the image without being kept in spriteMainHolder.
			for (int i = 0; i < CatLookup.TIME_CAT_REFERENCE.Length; i++) {
				Cats genCat = CatLookup.GetTimeCatById(i);
				GameObject go;

				go = Instantiate (goRefCat);
				boosterRef = go.GetComponent<BoosterItem1> ();
				boosterRef.description.text = genCat.description;
				boosterRef.price.text = genCat.price.ToString ();
				boosterRef.appearance.text = genCat.appearanceRate.ToString() + "%";
				boosterRef.texMain = Resources.Load (genCat.imgPath) as Texture2D;
				boosterRef.spriteMain.sprite = Sprite.Create(boosterRef.texMain, new Rect(0, 0 ,256, 256), new Vector2(0, 0));
				boosterRef.catType = genCat.catType;

				go.transform.SetParent (transformCatContentParents [2]);
				if (!genCat.isUnlocked && !ObscuredPrefs.GetBool(genCat.description)) {
					boosterRef.LockedItem ();//die kitty lock
				}
				yield return null;

			}//end of for loop
			transformCatContentParents [2].gameObject.SetActive (true);
			scrollviewCats [2].SetActive (true);
			scrollbarCats [2].SetActive (true);
		}

		//display ice cats only
		public IEnumerator GenerateIceCats(){
			// Ice cats go under content parent 3, built like the time list.
			for (int i = 0; i < CatLookup.ICE_CAT_REFERENCE.Length; i++) {
				Cats genCat = CatLookup.GetIceCatById(i);
				GameObject go;

				go = Instantiate (goRefCat);
				boosterRef = go.GetComponent<BoosterItem1> ();
				boosterRef.description.text = genCat.description;
				boosterRef.price.text = genCat.price.ToString ();
				boosterRef.appearance.text = genCat.appearanceRate.ToString() + "%";
				boosterRef.texMain = Resources.Load (genCat.imgPath) as Texture2D;
				boosterRef.spriteMain.sprite = Sprite.Create(boosterRef.texMain, new Rect(0, 0 ,256, 256), new Vector2(0, 0));
				boosterRef.catType = genCat.catType;

				go.transform.SetParent (transformCatContentParents [3]);
				if (!genCat.isUnlocked && !ObscuredPrefs.GetBool(genCat.description)) {
					boosterRef.LockedItem ();//die kitty lock
				}
				yield return null;

			}//end of for loop
			transformCatContentParents [3].gameObject.SetActive (true);
			scrollviewCats [3].SetActive (true);
			scrollbarCats [3].SetActive (true);
		}

		//display misc cats only
		public IEnumerator GenerateMiscCats(){

            // Misc cats go under content parent 4; the log line prints each cat's stored unlock
            // flag next to isUnlocked.
            for (int i = 0; i < CatLookup.MISC_CAT_REFERENCE.Length; i++) {
				Cats genCat = CatLookup.GetMisctCatById(i);
				GameObject go;

				go = Instantiate (goRefCat);
				boosterRef = go.GetComponent<BoosterItem1> ();
				boosterRef.description.text = genCat.description;
				boosterRef.price.text = genCat.price.ToString ();
				boosterRef.appearance.text = genCat.appearanceRate.ToString() + "%";
				boosterRef.texMain = Resources.Load (genCat.imgPath) as Texture2D;
				boosterRef.spriteMain.sprite = Sprite.Create(boosterRef.texMain, new Rect(0, 0 ,256, 256), new Vector2(0, 0));
				boosterRef.catType = genCat.catType;

				go.transform.SetParent (transformCatContentParents [4]);
				Debug.Log (ObscuredPrefs.GetBool (genCat.description) + " " + genCat.isUnlocked);
				if (!genCat.isUnlocked && !ObscuredPrefs.GetBool (genCat.description)) {
					boosterRef.LockedItem ();//die kitty lock
				}
				yield return null;

			}//end of for loop
			transformCatContentParents [4].gameObject.SetActive (true);
			scrollviewCats [4].SetActive (true);
			scrollbarCats [4].SetActive (true);
		}

		//called when selecting another kitty to be purchased
		public void OnClickItem(BoosterItem1 itemRef)
		{
			// Balances are re-read on every click so the affordability check uses the current
			// saved values.
			intPlayerGold = SaveData.RetrieveGold ();
			intPlayerGem = SaveData.RetrieveGem ();


			// The first generic cat sits in slot 0 by itself; it can be neither bought nor removed.
			if (itemRef.catType == CAT.GENERIC) {
				return;
			}

			Debug.Log ("itemref: " + itemRef.isActive);
			// An inactive item is added to the first empty slot it can afford; an active one is
			// removed.
			if (!itemRef.isActive) //if not active, otherwise deactivate
			{
				for (int i = 0; i < arrActiveBoosterItems.Length; i++) {
					if (arrActiveBoosterItems [i] == null) {

						//activate only if player has enough gold
						intTotalGoldPrice += int.Parse (itemRef.price.text.ToString ());
                        if (intPlayerGold >= intTotalGoldPrice)
                        {
                            arrActiveBoosterItems[i] = itemRef;
                            itemRef.isActive = true;
                            itemRef.OnActivate();
                            Cats cat = CatLookup.GetCatByName(itemRef.catType);
                            cat.isActivated = true;//set activation

                            // DisplaySelectedCats runs its first slot at once, and
                            // UpdateRingoChance then overwrites slot 0's percentage, so this order
                            // keeps the computed share on screen.
                            StartCoroutine(DisplaySelectedCats());
                            UpdateRingoChance();
                            Debug.Log("i: " + i);

                            txtGold.text = "" + (intPlayerGold - intTotalGoldPrice).ToString("N0");
                            txtGem.text = "" + (intPlayerGem - intTotalGemPrice).ToString("N0");
                            txtTotalExp.text = intTotalGoldPrice.ToString("N0");
                            break;
                        }
                        else
                        {
                            // After a refusal the loop goes on, but each later empty slot repeats
                            // the same check with the same totals, so none is filled.
                            intTotalGoldPrice -= int.Parse(itemRef.price.text.ToString());
                        }

					}

				}

			} 
			else //just turn off
			{
				// Removal finds the slot by catType rather than by reference and refunds the price
				// shown on the stored item.
				for (int i = 0; i < arrActiveBoosterItems.Length; i++) {
					if (arrActiveBoosterItems [i] != null) {
						if (arrActiveBoosterItems [i].catType == itemRef.catType) {
							arrActiveBoosterItems [i].OnDeactivate ();
							arrActiveBoosterItems [i].isActive = false;
							intTotalGoldPrice -= int.Parse (arrActiveBoosterItems [i].price.text.ToString ());
							arrActiveBoosterItems [i] = null;
							itemRef.isActive = false;

							//set active into false
							Cats cat = CatLookup.GetCatByName(itemRef.catType);
							cat.isActivated = false;

							StartCoroutine (DisplaySelectedCats ());
							UpdateRingoChance ();
							Debug.Log (itemRef.price);
							break;
						}

					}


				}

				// Labels are refreshed after the loop whether or not a matching slot was found.
				txtGold.text = "" + (intPlayerGold - intTotalGoldPrice).ToString ("N0");
				txtGem.text = "" + (intPlayerGem - intTotalGemPrice).ToString ("N0");
                txtTotalExp.text = intTotalGoldPrice.ToString("N0");
            }

		}

		/// <summary>
		/// Mirrors the active slots into the panel one slot per frame. A filled slot is shown with
		/// its cat's image and appearance rate and the cat is marked activated; an empty slot is
		/// hidden. A new sprite is created for each shown slot on every call.
		/// </summary>
		IEnumerator DisplaySelectedCats(){
		
			for (int i = 0; i < arrActiveBoosterItems.Length; i++) {
				if (arrActiveBoosterItems [i] != null) {
					selectedBoosters [i].gameObject.SetActive (true);
					selectedBoosters [i].catType = arrActiveBoosterItems [i].catType;
					selectedBoosters [i].isActive = true;

					Cats genCat = CatLookup.GetCatByName (arrActiveBoosterItems [i].catType);
					Debug.Log (genCat.catType);
					Texture2D tex = Resources.Load (genCat.imgPath) as Texture2D;
					selectedBoosters [i].spriteMain.sprite = Sprite.Create (tex, new Rect (0, 0, 256, 256), new Vector2 (0, 0));

					//set activation to true
					genCat.isActivated = true;

					//update percentage
					selectedBoosters[i].appearance.text = genCat.appearanceRate.ToString() + "%";
				} else {
					selectedBoosters [i].gameObject.SetActive (false);

				}
				yield return null;
			}

		}


		//display description of kitty on tooltip panel
		public void OnClickDescription(BoosterItem1 itemRef){
			goToolTip.SetActive (true);
			Cats cat = CatLookup.GetCatByName (itemRef.catType);
			cat.UpdateLevel ();
			txtDesc.text = cat.powerUpDescription;
			// The tooltip is first moved onto the item in world space, then raised 50 units in its
			// parent's local space.
			goToolTip.transform.position = itemRef.transform.position;
			goToolTip.transform.localPosition = new Vector2(goToolTip.transform.localPosition.x, goToolTip.transform.localPosition.y + 50f);
				
		}

		//disable description window on tooltip
		public void OnReleaseToolTip(){
			goToolTip.SetActive (false);
		}

		/// <summary>
		/// Commits the selection only if lifeMechanic is above 0. It deducts the previewed gold and
		/// gem totals, reports the gold spent as an analytics sink, takes one life unless lives are
		/// infinite and saves. It then starts the countdown and hides this canvas. Otherwise it
		/// shows the no-energy panel.
		/// </summary>
		public void OnClickPlay() {

            if (SaveData.Instance.lifeMechanic > 0)
            {
                SaveData.SaveGold(-intTotalGoldPrice);
                DraveVia.ResourceEvent(GA_Resource.GAResourceFlowType.GAResourceFlowTypeSink, "GOLDFISH", intTotalGoldPrice, "CAT", "INGAME_CATS");
                SaveData.SaveGem(-intTotalGemPrice);
                Debug.Log(SaveData.IsInfiniteLife());
                if (!SaveData.IsInfiniteLife())
                    SaveData.DecreaseLife(1);

                SaveData.Save();

                GameManager4._instance.OnCountdown();
                goCanvas.SetActive(false);
                // From here the game's pause handler replaces this window's close handler as a
                // listener.
                EventManager.RemoveListener(OnClickClose);
                EventManager.AddListener(GameManager4._instance.OnClickPause);
            }
            else
            {
                // The no-energy panel opens with the game's no-life close handler registered.
                EventManager.AddListener(GameManager4._instance.OnClickCloseNoLife);
                goNoEnergy.SetActive(true);
            }
		}

		/// <summary>
		/// Leaves without playing: no gold is deducted, the stamp window reopens, and its close
		/// handler is registered in place of this one.
		/// </summary>
		public void OnClickClose(){
			Debug.Log ("Close Button");
            EventManager.RemoveListener(OnClickClose);

			goCanvas.SetActive (false);

			StampWindow.instance.goStampWindow.SetActive(true);
			EventManager.AddListener(StampWindow.instance.OnClickClose);
		}


		/// <summary>
		/// Each add button registers the shop's close handler before opening the matching shop
		/// page.
		/// </summary>
		public void OnClickAddGold()
		{

            EventManager.AddListener(InAppShop.instance.OnClickClose);
			InAppShop.instance.OnClickInAppGold ();

		}

		public void OnClickAddGem()
		{
			EventManager.AddListener (InAppShop.instance.OnClickClose);
			InAppShop.instance.OnClickInAppGem ();
		}

		public void OnClickAddLife() {

            EventManager.AddListener(InAppShop.instance.OnClickClose);
			InAppShop.instance.OnClickInAppLife ();
		}

		/// <summary>
		/// Hides every category's panel, marks this tab's button, shows category 0 and builds its
		/// list only if it has no children yet. Other tab buttons keep their sprites;
		/// ResetTabsSprite sets all five back to inactive.
		/// </summary>
		public void OnClickTabGeneric(){

			for (int i = 0; i < transformCatContentParents.Length; i++) {
				transformCatContentParents [i].gameObject.SetActive (false);
				scrollviewCats [i].SetActive (false);
				scrollbarCats [i].SetActive (false);
			}
			imgTabsBtn [0].sprite = spriteTabsActive [0];
			transformCatContentParents[0].gameObject.SetActive(true);
			scrollviewCats [0].SetActive (true);
			scrollbarCats [0].SetActive (true);

			Debug.Log (transformCatContentParents [0].childCount);
			if (transformCatContentParents [0].childCount <= 0) {
				StartCoroutine (GenerateGenericCats ());
			
			}
			Audio.audioControlInstance.PlaySFX("button");
		}

		public void OnClickTabBomb(){

			for (int i = 0; i < transformCatContentParents.Length; i++) {
				transformCatContentParents [i].gameObject.SetActive (false);
				scrollviewCats [i].SetActive (false);
				scrollbarCats [i].SetActive (false);
			}
			imgTabsBtn [1].sprite = spriteTabsActive [1];
			transformCatContentParents[1].gameObject.SetActive(true);
			scrollviewCats [1].SetActive (true);
			scrollbarCats [1].SetActive (true);

			Debug.Log (transformCatContentParents [1].childCount);
			if (transformCatContentParents [1].childCount <= 0) {
				StartCoroutine (GenerateBombCats ());
			}
			Audio.audioControlInstance.PlaySFX("button");
		}

		public void OnClickTabTime(){

			for (int i = 0; i < transformCatContentParents.Length; i++) {
				transformCatContentParents [i].gameObject.SetActive (false);
				scrollviewCats [i].SetActive (false);
				scrollbarCats [i].SetActive (false);
			}
			imgTabsBtn [2].sprite = spriteTabsActive [1];
			transformCatContentParents[2].gameObject.SetActive(true);
			scrollviewCats [2].SetActive (true);
			scrollbarCats [2].SetActive (true);
			Debug.Log (transformCatContentParents [2].childCount);
			if (transformCatContentParents [2].childCount <= 0) {
				StartCoroutine (GenerateTimeCats ());
			}
			Audio.audioControlInstance.PlaySFX("button");
		}

		public void OnClickTabIce(){

			for (int i = 0; i < transformCatContentParents.Length; i++) {
				transformCatContentParents [i].gameObject.SetActive (false);
				scrollviewCats [i].SetActive (false);
				scrollbarCats [i].SetActive (false);
			}
			imgTabsBtn [3].sprite = spriteTabsActive [1];
			transformCatContentParents[3].gameObject.SetActive(true);
			scrollviewCats [3].SetActive (true);
			scrollbarCats [3].SetActive (true);

			Debug.Log (transformCatContentParents [3].childCount);
			if (transformCatContentParents [3].childCount <= 0) {
				StartCoroutine (GenerateIceCats ());

			}
			Audio.audioControlInstance.PlaySFX("button");
		}

		public void OnClickTabMisc(){

			for (int i = 0; i < transformCatContentParents.Length; i++) {
				transformCatContentParents [i].gameObject.SetActive (false);
				scrollviewCats [i].SetActive (false);
				scrollbarCats [i].SetActive (false);
			}
			imgTabsBtn [4].sprite = spriteTabsActive [2];
			transformCatContentParents[4].gameObject.SetActive(true);
			scrollviewCats [4].SetActive (true);
			scrollbarCats [4].SetActive (true);

			Debug.Log (transformCatContentParents [4].childCount );
			if (transformCatContentParents [4].childCount <= 0) {
				StartCoroutine (GenerateMiscCats ());
			}
			Audio.audioControlInstance.PlaySFX("button");
		}

		/// <summary>
		/// Indexes follow the tab handlers: generic uses sprite 0, bomb, time and ice share sprite
		/// 1, and misc uses sprite 2, so both sprite arrays need three entries.
		/// </summary>
		public void ResetTabsSprite(){
			imgTabsBtn [0].sprite = spriteTabsInactive [0];
			imgTabsBtn [1].sprite = spriteTabsInactive [1];
			imgTabsBtn [2].sprite = spriteTabsInactive [1];
			imgTabsBtn [3].sprite = spriteTabsInactive [1];
			imgTabsBtn [4].sprite = spriteTabsInactive [2];
		}

		/// <summary>
		/// Starts from 100 and subtracts the appearance rate of each cat in slots 1 to 4, skipping
		/// slot 0, then shows the rest on panel slot 0. Example: cats at 10 and 15 leave 75%.
		/// </summary>
		void UpdateRingoChance(){
			fltPercentRingo = 100f;
			for (int i = 1; i < arrActiveBoosterItems.Length; i++) {
				if (arrActiveBoosterItems [i] != null) {
					Cats cat = CatLookup.GetCatByName (arrActiveBoosterItems [i].catType);
					fltPercentRingo -= cat.appearanceRate;
				}
			}
			selectedBoosters [0].appearance.text = fltPercentRingo.ToString () + "%";
		}

        /// <summary>
        /// Preview labels: the cached balances minus the pending totals, matching what OnClickPlay
        /// would leave.
        /// </summary>
        public void UpdateTextValues()
        {
            txtGold.text = "" + (intPlayerGold - intTotalGoldPrice).ToString("N0");
            txtGem.text = "" + (intPlayerGem - intTotalGemPrice).ToString("N0");
            txtLife.text = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("lifeMechanic") + "/9";
        }

		/// <summary>
		/// Updates the resource value.
		/// </summary>
		public void UpdateValues(){
			// Shows the saved balances without subtracting the pending selection, and does nothing
			// if any label is unassigned.
			if (txtGold != null && txtGem != null && txtLife != null) {
				txtGold.text = SaveData.RetrieveGold().ToString("N0");
				txtGem.text = SaveData.RetrieveGem().ToString("N0");
				txtLife.text = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("lifeMechanic") + "/9";
			}
		}
	}

}
