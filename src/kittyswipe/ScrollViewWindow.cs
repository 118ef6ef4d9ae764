/*
 * Runs a pre-game cat selection screen. It shows the player's gold, gems and lives, fills five
 * tabbed scroll lists with cat entries, lets the player fill up to five slots with cats, and on
 * play charges the chosen total and starts the game. Awake builds the generic list at once, and
 * each other list is built the first time its tab finds its content parent empty. OnClickItem
 * keeps arrActiveBoosterItems, intTotalGoldPrice and the shown balances in step, then refreshes
 * the slot views and the slot-0 percentage. Saved gold is only reduced in Play, so the balance
 * text shown before that is a preview.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

namespace kittyswipe
{
	/// <summary>
	/// Scene-level singleton reachable through _instance, which Awake assigns.
	/// </summary>
	public class ScrollViewWindow : MonoBehaviour 
	{
		public static ScrollViewWindow _instance;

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
		/// Indexed by tab: 0 generic, 1 bomb, 2 time, 3 ice, 4 misc. scrollviewCats and
		/// scrollbarCats share these indices and must be at least as long, because the tab handlers
		/// loop over this array's length and index the other two with it.
		/// </summary>
		[SerializeField]
		private Transform[] transformCatContentParents;

		/// <summary>
		/// Slot views parallel to arrActiveBoosterItems; DisplaySelectedCats indexes them by slot,
		/// so at least five are needed.
		/// </summary>
		[SerializeField]
		private BoosterItem[] selectedBoosters;

		[SerializeField]
		private Sprite[] spriteTabsActive;

		[SerializeField]
		private Sprite[] spriteTabsInactive;

		[SerializeField]
		private Image[] imgTabsBtn;

		[SerializeField]
		private Text txtTotalExp;

		[SerializeField]
		private GameObject goPanel;

		[SerializeField]
		private GameObject[] scrollviewCats;

		[SerializeField]
		private GameObject[] scrollbarCats;

		[SerializeField]
		private GameObject goNoEnergy;

		/// <summary>
		/// Shared scratch reference to the entry most recently built by a generate coroutine.
		/// </summary>
		private BoosterItem boosterRef;

		/// <summary>
		/// Running sum of the prices of cats placed in slots by OnClickItem. It grows when a cat is
		/// added and shrinks when one is removed, and Play charges it.
		/// </summary>
		private int intTotalGoldPrice;

		private int intTotalGemPrice;

		/// <summary>
		/// Balances read from SaveData in Awake and again at the start of OnClickItem; shown
		/// balances are these minus the running totals.
		/// </summary>
		private int intPlayerGold;
		private int intPlayerGem;

		/// <summary>
		/// Percentage shown on slot 0: 100 minus the appearance rates of the cats in slots 1 to 4.
		/// </summary>
		private float fltPercentRingo;

		public Texture2D testSprite;

		/// <summary>
		/// Five slots, with null meaning empty. Slot 0 receives the first generic cat, and slots 1
		/// to 4 receive cats picked in OnClickItem.
		/// </summary>
		public BoosterItem[] arrActiveBoosterItems;

		public GameObject goCanvas;

		public GameObject goBlocker;

		private int selectedCount;

		private void Awake()
		{
			_instance = this;

			intTotalGoldPrice = 0;
			intTotalGemPrice = 0;

			intPlayerGold = SaveData.RetrieveGold ();
			intPlayerGem = SaveData.RetrieveGem ();

			txtGem.text = intPlayerGem.ToString ("N0");
			txtGold.text = intPlayerGold.ToString ("N0");



			// Created before the coroutine starts, because GenerateGenericCats writes slot 0 into
			// it.
			arrActiveBoosterItems = new BoosterItem[5];
			// The life count is read from ObscuredPrefs and shown out of 9.
			txtLife.text = ObscuredPrefs.GetInt("lifeMechanic") + "/9";
			fltPercentRingo = 100.0f;

			StartCoroutine( GenerateGenericCats() );
			// Play removes this listener when the game starts, and OnClickClose removes it when
			// the screen closes.
			EventManager.AddListener (OnClickClose);
		}

		private void Start()
		{

		}

		/// <summary>
		/// Builds one entry per generic cat from the goRefCat template under content parent 0. The
		/// yield spreads the work at one entry per frame.
		/// </summary>
		public IEnumerator GenerateGenericCats()
		{
			for(int i = 0; i < CatLookup.GENERIC_CAT_REFERENCE.Length; i++)
			{
				Cats genCat = CatLookup.GetGenericCatById(i);
				GameObject go = Instantiate(goRefCat);
				boosterRef = go.GetComponent<BoosterItem>();
				boosterRef.description.text = genCat.description;
				boosterRef.price.text = genCat.price.ToString();
				boosterRef.appearance.text = genCat.appearanceRate + "%";

				boosterRef.texMain = Resources.Load(genCat.imgPath) as Texture2D;
				// The fixed 256 by 256 rect means each texture loaded from imgPath must be at
				// least that size; a zero pivot anchors the sprite at its bottom-left corner.
				boosterRef.spriteMainHolder = Sprite.Create(boosterRef.texMain,new Rect(0,0,256,256),Vector2.zero);

				boosterRef.spriteMain.sprite = boosterRef.spriteMainHolder;



				boosterRef.catType = genCat.catType;
				go.transform.SetParent(transformCatContentParents[0]);

				// An entry is locked only when the cat is not unlocked in CatLookup and no
				// ObscuredPrefs flag exists under its description text.
				if(!genCat.isUnlocked && !ObscuredPrefs.GetBool(genCat.description))
				{
					boosterRef.LockedItem();
				}
					
				yield return null;

				// After the first entry is built and a frame has passed, it goes into slot 0, the
				// slot views refresh and the entry is activated. This is the fixed generic cat
				// that OnClickItem refuses to touch.
				if(i == 0)
				{
					arrActiveBoosterItems[0] = boosterRef;
					StartCoroutine(DisplaySelectedCats());
					boosterRef.OnActivate();
				}
			}

			// The list and its scroll parts become visible only once every entry exists.
			transformCatContentParents[0].gameObject.SetActive(true);
			scrollviewCats[0].SetActive(true);
			scrollbarCats[0].SetActive(true);
		}

		/// <summary>
		/// Same steps as the generic list but under content parent 1, with no slot-0 assignment.
		/// </summary>
		public IEnumerator GenerateBombCats()
		{
			for(int i = 0; i < CatLookup.BOMB_CAT_REFERENCE.Length; i++)
			{
				Cats genCat = CatLookup.GetBombCatById(i);
				GameObject go = Instantiate(goRefCat);
				boosterRef = go.GetComponent<BoosterItem>();
				boosterRef.description.text = genCat.description;
				boosterRef.price.text = genCat.price.ToString();
				boosterRef.appearance.text = genCat.appearanceRate + "%";

				boosterRef.texMain = Resources.Load(genCat.imgPath) as Texture2D;
				boosterRef.spriteMainHolder = Sprite.Create(boosterRef.texMain,new Rect(0,0,256,256),Vector2.zero);

				boosterRef.spriteMain.sprite = boosterRef.spriteMainHolder;

				boosterRef.catType = genCat.catType;
				go.transform.SetParent(transformCatContentParents[1]);

				if(!genCat.isUnlocked && !ObscuredPrefs.GetBool(genCat.description))
				{
					boosterRef.LockedItem();
				}

				yield return null;
			}

			transformCatContentParents[1].gameObject.SetActive(true);

			scrollviewCats[1].SetActive(true);
			scrollbarCats[1].SetActive(true);
		}

		/// <summary>
		/// Same as the bomb list under parent 2; the sprite goes straight to spriteMain without
		/// being kept in spriteMainHolder.
		/// </summary>
		public IEnumerator GenerateTimeCats()
		{
			for(int i = 0; i < CatLookup.TIME_CAT_REFERENCE.Length; i++)
			{
				Cats genCat = CatLookup.GetTimeCatById(i);
				GameObject go = Instantiate(goRefCat);
				boosterRef = go.GetComponent<BoosterItem>();
				boosterRef.description.text = genCat.description;
				boosterRef.price.text = genCat.price.ToString();
				boosterRef.appearance.text = genCat.appearanceRate + "%";

				boosterRef.texMain = Resources.Load(genCat.imgPath) as Texture2D;
				boosterRef.spriteMain.sprite = Sprite.Create(boosterRef.texMain,new Rect(0,0,256,256),Vector2.zero);

				boosterRef.catType = genCat.catType;
				go.transform.SetParent(transformCatContentParents[2]);

				if(!genCat.isUnlocked && !ObscuredPrefs.GetBool(genCat.description))
				{
					boosterRef.LockedItem();
				}
				yield return null;
			}

			transformCatContentParents[2].gameObject.SetActive(true);

			scrollviewCats[2].SetActive(true);
			scrollbarCats[2].SetActive(true);
		}

		/// <summary>
		/// Same as the time list, under content parent 3.
		/// </summary>
		public IEnumerator GenerateIceCats()
		{
			for(int i = 0; i < CatLookup.ICE_CAT_REFERENCE.Length; i++)
			{
				Cats genCat = CatLookup.GetIceCatById(i);
				GameObject go = Instantiate(goRefCat);
				boosterRef = go.GetComponent<BoosterItem>();
				boosterRef.description.text = genCat.description;
				boosterRef.price.text = genCat.price.ToString();
				boosterRef.appearance.text = genCat.appearanceRate + "%";

				boosterRef.texMain = Resources.Load(genCat.imgPath) as Texture2D;
				boosterRef.spriteMain.sprite = Sprite.Create(boosterRef.texMain,new Rect(0,0,256,256),Vector2.zero);


				boosterRef.catType = genCat.catType;
				go.transform.SetParent(transformCatContentParents[3]);

				if(!genCat.isUnlocked && !ObscuredPrefs.GetBool(genCat.description))
				{
					boosterRef.LockedItem();
				}
				yield return null;
			}

			transformCatContentParents[3].gameObject.SetActive(true);
			scrollviewCats[3].SetActive(true);
			scrollbarCats[3].SetActive(true);
		}

		/// <summary>
		/// Same as the time list, under content parent 4.
		/// </summary>
		public IEnumerator GenerateMiscCats()
		{
			for(int i = 0; i < CatLookup.MISC_CAT_REFERENCE.Length; i++)
			{
				Cats genCat = CatLookup.GetMisctCatById(i);
				GameObject go = Instantiate(goRefCat);
				boosterRef = go.GetComponent<BoosterItem>();
				boosterRef.description.text = genCat.description;
				boosterRef.price.text = genCat.price.ToString();
				boosterRef.appearance.text = genCat.appearanceRate + "%";

				boosterRef.texMain = Resources.Load(genCat.imgPath) as Texture2D;
				boosterRef.spriteMain.sprite = Sprite.Create(boosterRef.texMain,new Rect(0,0,256,256),Vector2.zero);

				// The wizard image is raised 7 units in local space within its entry.
				if(genCat.catType == CAT.WIZARD)
				{
					boosterRef.spriteMain.gameObject.transform.localPosition = new Vector3(boosterRef.spriteMain.gameObject.transform.localPosition.x,boosterRef.spriteMain.gameObject.transform.localPosition.y + 7.0f,boosterRef.spriteMain.gameObject.transform.localPosition.z);
				}

				boosterRef.catType = genCat.catType;
				go.transform.SetParent(transformCatContentParents[4]);
				Debug.Log(ObscuredPrefs.GetBool(genCat.description) + " " + genCat.isUnlocked);
				if(!genCat.isUnlocked && !ObscuredPrefs.GetBool(genCat.description))
				{
					boosterRef.LockedItem();
				}


				yield return null;
			}

			transformCatContentParents[4].gameObject.SetActive(true);

			scrollviewCats[4].SetActive(true);
			scrollbarCats[4].SetActive(true);
		}
		/// <summary>
		/// Toggles a cat in or out of the slots. Balances are re-read from SaveData first, so shop
		/// purchases made since Awake count toward affordability.
		/// </summary>
		public void OnClickItem(BoosterItem itemRef)
		{
			intPlayerGold = SaveData.RetrieveGold ();
			intPlayerGem = SaveData.RetrieveGem ();

			// The first generic cat sits in slot 0 by itself; it can be neither bought nor removed.
			if(itemRef.catType == CAT.GENERIC)
			{
				return;
			}

			Debug.Log("itemref: " + itemRef.isActive);
			// Adding places the cat in the first empty slot. The break ensures only that slot is
			// tried, and when all five are full nothing changes.
			if(!itemRef.isActive)
			{
				for(int i = 0; i < arrActiveBoosterItems.Length; i++)
				{
					if(arrActiveBoosterItems[i] == null)
					{	
						// The price is parsed from the entry's displayed text, so that text must
						// hold a plain integer or int.Parse throws.
						intTotalGoldPrice += int.Parse(itemRef.price.text.ToString());

						// Example: gold 500 with 120 already committed. A 100-price cat raises the
						// total to 220 and fits. A 400-price cat raises it to 520, which is over
						// 500, so it is rolled back to 120 and the shop's not-enough-gold response
						// is shown.
						if(intPlayerGold >= intTotalGoldPrice)
						{
							arrActiveBoosterItems[i] = itemRef;
							itemRef.isActive = true;
							itemRef.OnActivate();
							Cats cat = CatLookup.GetCatByName(itemRef.catType);
							cat.isActivated = true;

							StartCoroutine(DisplaySelectedCats());

							UpdateRingoChance();
							Debug.Log("i: " + i);

							// The shown balance is the saved gold minus everything committed so
							// far.
							txtGold.text = string.Empty + (intPlayerGold - intTotalGoldPrice).ToString("N0");
							txtGem.text = string.Empty + (intPlayerGem - intTotalGemPrice).ToString("N0");
							txtTotalExp.text = intTotalGoldPrice.ToString ("N0");
						}
						else
						{
							intTotalGoldPrice -= int.Parse(itemRef.price.text.ToString());

							InAppShop.instance.OnNotEnoughGold();
						}
	
						break;
					}
				}
			}
			else
			{
				// Removal finds the first slot holding the same cat type and subtracts the price
				// shown on that slot's own entry.
				for(int i = 0; i < arrActiveBoosterItems.Length; i++)
				{
					if(arrActiveBoosterItems[i] != null && arrActiveBoosterItems[i].catType == itemRef.catType)
					{
						arrActiveBoosterItems[i].OnDeactivate();
						arrActiveBoosterItems[i].isActive = false;
						intTotalGoldPrice -= int.Parse(arrActiveBoosterItems[i].price.text.ToString());

						arrActiveBoosterItems[i] = null;
						itemRef.isActive = false;

						Cats cat = CatLookup.GetCatByName(itemRef.catType);

						cat.isActivated = false;

						StartCoroutine(DisplaySelectedCats());
						UpdateRingoChance();
						Debug.Log (itemRef.price);
						break;
					}
				}

				// The labels refresh even when no slot matched.
				txtGold.text = string.Empty + (intPlayerGold - intTotalGoldPrice).ToString("N0");
				txtGem.text = string.Empty + (intPlayerGem - intTotalGemPrice).ToString("N0");
				txtTotalExp.text = intTotalGoldPrice.ToString ("N0");
			}
		}

		/// <summary>
		/// Walks all five slots, one per frame. A filled slot copies its cat type, reloads the
		/// image from imgPath, marks the cat activated and shows its rate; an empty slot's view is
		/// hidden.
		/// </summary>
		private IEnumerator DisplaySelectedCats()
		{
			for(int i = 0; i < arrActiveBoosterItems.Length; i++)
			{
				if(arrActiveBoosterItems[i]!= null)
				{
					selectedBoosters[i].gameObject.SetActive(true);
					selectedBoosters[i].catType = arrActiveBoosterItems[i].catType;
					selectedBoosters[i].isActive = true;
					Cats genCat = CatLookup.GetCatByName(arrActiveBoosterItems[i].catType);

					Debug.Log(genCat.catType);

					Texture2D tex = Resources.Load(genCat.imgPath) as Texture2D;
					selectedBoosters[i].spriteMain.sprite = Sprite.Create(tex,new Rect(0,0,256,256),Vector2.zero);

					genCat.isActivated = true;

					selectedBoosters[i].appearance.text = genCat.appearanceRate + "%";
				}

				else
				{
					selectedBoosters[i].gameObject.SetActive(false);
				}

				yield return null;
			}
		}

		/// <summary>
		/// Shows the tooltip with the cat's description after calling UpdateLevel on it.
		/// </summary>
		public void OnClickDescription(BoosterItem itemRef)
		{
			goToolTip.SetActive(true);

			Cats genCat = CatLookup.GetCatByName(itemRef.catType);
			genCat.UpdateLevel();
			txtDesc.text = genCat.powerUpDescription;
			// The tooltip is first moved to the item's world position, and the next line then
			// raises it 50 units from the local position that move produced.
			goToolTip.transform.position = itemRef.transform.position;
			goToolTip.transform.localPosition = new Vector2(goToolTip.transform.localPosition.x,goToolTip.transform.localPosition.y + 50.0f) ;
		}

		public void OnReleaseToolTip()
		{
			goToolTip.SetActive(false);
		}

		/// <summary>
		/// When lives remain and isPhilippines is set, Play waits for the OnRequestData callback
		/// started by CheckDeviceID; otherwise Play runs at once. With no lives, the no-energy
		/// panel opens and GameManager3's close handler is registered.
		/// </summary>
		public void OnClickPlay()
		{	
			if(SaveData.Instance.lifeMechanic > 0)
			{
				if(GeographicLocation.instance.isPhilippines)
				{
					fennonor.FennoNor.Instance.OnRequestData += OnGetData;
					fennonor.LanteviaRegistration.instance.CheckDeviceID ();
				}
				else
					Play ();
			}
			else
			{
				EventManager.AddListener(GameManager3._instance.OnClickCloseNoLife);
				goNoEnergy.SetActive(true);
			}
		}

		/// <summary>
		/// Charges the committed totals by passing negative amounts to SaveData, reports the gold
		/// as a GameAnalytics sink, and uses one life unless lives are infinite. SaveData.Save
		/// persists all of this before the countdown starts.
		/// </summary>
		public void Play()
		{
			
			SaveData.SaveGold(-intTotalGoldPrice);
			utilities.DraveVia.ResourceEvent(GameAnalyticsSDK.GA_Resource.GAResourceFlowType.GAResourceFlowTypeSink,"GOLDFISH",intTotalGoldPrice,"CAT","INGAME_CATS");
			SaveData.SaveGem(-intTotalGemPrice);
			Debug.Log(SaveData.IsInfiniteLife());
			if(!SaveData.IsInfiniteLife())
			{
				SaveData.DecreaseLife(1);
			}

			// The counter stops rising once it passes 5: at 5 it becomes 6, and then the test
			// fails.
			if(ObscuredPrefs.GetInt("timesplayedxurpas") <= 5)
			{
				ObscuredPrefs.SetInt("timesplayedxurpas", ObscuredPrefs.GetInt("timesplayedxurpas") + 1);
			}
			SaveData.Save();

			GameManager3._instance.OnCountdown();
			goCanvas.SetActive(false);
			// Hands the EventManager slot over from closing this screen to pausing the game.
			EventManager.RemoveListener(OnClickClose);
			EventManager.AddListener(GameManager3._instance.OnClickPause);
			PlayerPrefs.SetInt ("timesplayed", PlayerPrefs.GetInt ("timesplayed") + 1);
		}

		/// <summary>
		/// Unsubscribes first so each request triggers at most one Play. The check is against the
		/// literal text "null", not a null reference.
		/// </summary>
		public void OnGetData(string state)
		{
			//This will enable the player to continue their game. 
			fennonor.FennoNor.Instance.OnRequestData -= OnGetData;
			if(state != "null")
			{
				Play ();
			}
		}

		/// <summary>
		/// Removes its own listener, then loads the scene named landing_screen2 through the older
		/// Application.LoadLevel call.
		/// </summary>
		public void OnClickClose()
		{
			Debug.Log("Close Button");
			EventManager.RemoveListener(OnClickClose);			
			Application.LoadLevel("landing_screen2");
		}

		/// <summary>
		/// Each add-currency button registers the shop's close handler with EventManager before
		/// opening the matching shop page.
		/// </summary>
		public void OnClickAddGold()
		{
			EventManager.AddListener(InAppShop.instance.OnClickClose);
			InAppShop.instance.OnClickInAppGold();
		}

		public void OnClickAddGem()
		{
			EventManager.AddListener(InAppShop.instance.OnClickClose);
			InAppShop.instance.OnClickInAppGem();
		}

		public void OnClickAddLife()
		{
			EventManager.AddListener(InAppShop.instance.OnClickClose);
			InAppShop.instance.OnClickInAppLife();
		}

		/// <summary>
		/// Each tab handler hides every list, marks its own button active, shows its list, and
		/// builds the list on first visit. spriteTabsActive index 1 serves tabs 1 to 3, and index 2
		/// serves the misc tab.
		/// </summary>
		public void OnClickTabGeneric()
		{
			for(int i = 0; i < transformCatContentParents.Length; i++)
			{
				transformCatContentParents[i].gameObject.SetActive(false);
				scrollviewCats[i].SetActive(false);
				scrollbarCats[i].SetActive(false);
			}
			imgTabsBtn[0].sprite = spriteTabsActive[0];


			transformCatContentParents[0].gameObject.SetActive(true);
			scrollviewCats[0].SetActive(true);
			scrollbarCats[0].SetActive(true);
			Debug.Log(transformCatContentParents[0].childCount);

			// The first entry is parented before the coroutine's first yield, so once
			// StartCoroutine returns the count is already nonzero and a repeat click does not
			// start a second build.
			if(transformCatContentParents[0].childCount <= 0)
			{
				StartCoroutine(GenerateGenericCats());
			}

			Audio.audioControlInstance.PlaySFX("button");
		}

			
		public void OnClickTabBomb()
		{
			for(int i = 0; i < transformCatContentParents.Length; i++)
			{
				transformCatContentParents[i].gameObject.SetActive(false);
				scrollviewCats[i].SetActive(false);
				scrollbarCats[i].SetActive(false);
			}

			imgTabsBtn[1].sprite = spriteTabsActive[1];

			transformCatContentParents[1].gameObject.SetActive(true);
			scrollviewCats[1].SetActive(true);
			scrollbarCats[1].SetActive(true);
			Debug.Log(transformCatContentParents[1].childCount);

			if(transformCatContentParents[1].childCount <= 0)
			{
				StartCoroutine(GenerateBombCats());
			}

			Audio.audioControlInstance.PlaySFX("button");
		}

		public void OnClickTabTime()
		{
			for(int i = 0; i < transformCatContentParents.Length; i++)
			{
				transformCatContentParents[i].gameObject.SetActive(false);
				scrollviewCats[i].SetActive(false);
				scrollbarCats[i].SetActive(false);
			}
			imgTabsBtn[2].sprite = spriteTabsActive[1];

			transformCatContentParents[2].gameObject.SetActive(true);
			scrollviewCats[2].SetActive(true);
			scrollbarCats[2].SetActive(true);

			Debug.Log(transformCatContentParents[2].childCount);

			if(transformCatContentParents[2].childCount <= 0)
			{
				StartCoroutine(GenerateTimeCats());
			}

			Audio.audioControlInstance.PlaySFX("button");
		}

		public void OnClickTabIce()
		{
			for(int i = 0; i < transformCatContentParents.Length; i++)
			{
				transformCatContentParents[i].gameObject.SetActive(false);
				scrollviewCats[i].SetActive(false);
				scrollbarCats[i].SetActive(false);
			}
			imgTabsBtn[3].sprite = spriteTabsActive[1];

			transformCatContentParents[3].gameObject.SetActive(true);
			scrollviewCats[3].SetActive(true);
			scrollbarCats[3].SetActive(true);
			Debug.Log(transformCatContentParents[3].childCount);

			if(transformCatContentParents[3].childCount <= 0)
			{
				StartCoroutine(GenerateIceCats());
			}

			Audio.audioControlInstance.PlaySFX("button");
		}

		public void OnClickTabMisc()
		{
			for(int i = 0; i < transformCatContentParents.Length; i++)
			{
				transformCatContentParents[i].gameObject.SetActive(false);
				scrollviewCats[i].SetActive(false);
				scrollbarCats[i].SetActive(false);
			}
			imgTabsBtn[4].sprite = spriteTabsActive[2];

			transformCatContentParents[4].gameObject.SetActive(true);
			scrollviewCats[4].SetActive(true);
			scrollbarCats[4].SetActive(true);
			Debug.Log(transformCatContentParents[4].childCount);

			if(transformCatContentParents[4].childCount <= 0)
			{
				StartCoroutine(GenerateMiscCats());
			}
			Audio.audioControlInstance.PlaySFX("button");
		}

		/// <summary>
		/// The tab handlers set only their own button, so this is what returns every button to its
		/// inactive sprite.
		/// </summary>
		public void ResetTabsSprite()
		{
			imgTabsBtn[0].sprite = spriteTabsInactive[0];
			imgTabsBtn[1].sprite = spriteTabsInactive[1];
			imgTabsBtn[2].sprite = spriteTabsInactive[1];
			imgTabsBtn[3].sprite = spriteTabsInactive[1];
			imgTabsBtn[4].sprite = spriteTabsInactive[2];
		}

		/// <summary>
		/// Example: slots 1 and 2 hold cats with rates 10 and 15, giving 100 − 10 − 15 = 75%. The
		/// loop starts at 1, so the slot-0 cat's own rate is not subtracted.
		/// </summary>
		private void UpdateRingoChance()
		{
			fltPercentRingo = 100.0f;
			for(int i = 1; i < arrActiveBoosterItems.Length; i++)
			{
				if(arrActiveBoosterItems[i] != null)
				{
					Cats cat = CatLookup.GetCatByName(arrActiveBoosterItems[i].catType);

					fltPercentRingo -= cat.appearanceRate;
				}
			}

			selectedBoosters[0].appearance.text = fltPercentRingo.ToString() + "%";
		}

		/// <summary>
		/// Uses the cached balances minus the committed totals, unlike UpdateValues, which shows
		/// the saved balances directly.
		/// </summary>
		public void UpdateTextValues()
		{
			txtGold.text = string.Empty + (intPlayerGold - intTotalGoldPrice).ToString("N0");
			txtGem.text = string.Empty + (intPlayerGem - intTotalGemPrice).ToString("N0");
			txtLife.text = ObscuredPrefs.GetInt("lifeMechanic") + "/9";
		}
		public void UpdateValues()
		{
			// Does nothing if any of the three labels is missing.
			if(txtGold != null && txtGem != null && txtLife != null)
			{
				txtGold.text = SaveData.RetrieveGold ().ToString ("N0");
				txtGem.text = SaveData.RetrieveGem ().ToString ("N0");
				txtLife.text = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("lifeMechanic") + "/9";			
			}
		}

		/// <summary>
		/// Removes its own listener and hides the no-energy panel.
		/// </summary>
		public void OnClickCloseNoLife()
		{
			EventManager.RemoveListener(OnClickCloseNoLife);
			if(Audio.audioControlInstance != null)
			{
				Audio.audioControlInstance.PlaySFX("button");			
			}

			goNoEnergy.SetActive(false);
		}

		/// <summary>
		/// Restores normal time, loads the scene named game_normal, then refreshes the labels,
		/// shows this canvas again, swaps the EventManager listener back to OnClickClose and opens
		/// the life shop.
		/// </summary>
		public void OnClikOkNoLife()
		{
			Time.timeScale = 1.0f;
			Application.LoadLevel("game_normal");

			UpdateTextValues();
			EventManager.RemoveListener(OnClickCloseNoLife);
			goCanvas.SetActive(true);
			EventManager.AddListener(_instance.OnClickClose);
			OnClickAddLife();
			goNoEnergy.SetActive(false);
			if(Audio.audioControlInstance != null)
			{
				Audio.audioControlInstance.PlaySFX("button");			
			}
		}
	}
}
