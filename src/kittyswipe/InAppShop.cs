/*
 * Runs the shop overlay: it shows the gold, gem and life counts, switches between the three shop
 * tabs, offers a rewarded ad on a cooldown, and plays short fade popups that show how much a
 * purchase added and spent. The first instance to run Start is kept across scene loads through the
 * static instance field, and other scripts call it directly. Each tab opener reloads SaveData and
 * calls AssignValues, which starts the once-per-second AdTickTimer while a cooldown remains. Pause
 * and focus callbacks measure time spent minimized and pass it to SaveData. AnimateGold or
 * AnimateLife runs a fade-in, then OnCompleteAnim waits and runs FadeOut; fadeInOnce stops a
 * second fade-in from starting over a running one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using UnityEngine.UI;
using UnityEngine.Advertisements;

namespace kittyswipe
{

	public class InAppShop : MonoBehaviour 
	{
		/// <summary>
		/// Set by the first Start to run; any later copy destroys its own GameObject.
		/// </summary>
		public static InAppShop instance;

		public Text lifeText;
		public Text lifeTimerText;
		public Text goldText;
		public Text gemText;
		public Text txtAdGemTimer;

		public Text txtGoldAnim;
		public Text txtGemAnim;
		public Text txtLifeAnim;
		/// <summary>
		/// Gem and gold balances taken when a purchase panel opens and again after FadeOut or
		/// CloseInAppWindow; each popup shows the change since then.
		/// </summary>
		public int prevGem;
		public int prevGold;


		public Color greenColor;
		public Color redColor;
		public Color greenColorSolid;
		public Color redColorSolid;
		public Color solid;
		public Color transparent;
		/// <summary>
		/// Index 0 fades with the gold popup, 1 with the gem popup and 2 with the life popup, so at
		/// least three entries are required.
		/// </summary>
		public Image[] currencyBg;

		[SerializeField]
		private GameObject goCanvas;
		[SerializeField]
		private GameObject goInAppShop;
		[SerializeField]
		private GameObject goNotEnough;
		[SerializeField]
		private GameObject goNotEnoughGold;

		[SerializeField]
		private GameObject[] tabHeaderInApp;
		[SerializeField]
		private GameObject[] tabContentInApp;

		[SerializeField]
		private Sprite[] spriteActiveTab;
		[SerializeField]
		private Sprite[] spriteInactiveTab;

		[SerializeField]
		private GameObject goBtnFree;
		/// <summary>
		/// False while an ad cooldown runs. It blocks OnClickAds, keeps AssignValues from starting
		/// a second ticker, and turns on pause and focus timing.
		/// </summary>
		private bool canViewAds;

		private int counterValue;
		private int pauseCounter;
		/// <summary>
		/// GoToMaximize acts only at 2 and then resets this to 1, so the first focus gain during a
		/// cooldown is ignored and each later one is measured.
		/// </summary>
		private int focusCounter;
		/// <summary>
		/// Stays DateTime.MinValue until the first pause during a cooldown; GoToMaximize skips the
		/// measurement while it holds that value.
		/// </summary>
		private DateTime lastMinimize;
		private double minimizedSeconds;
		/// <summary>
		/// True from the start of a fade-in until FadeOut ends or CloseInAppWindow resets it.
		/// </summary>
		bool fadeInOnce;
		List<Color> colorToAnim;

		void Start () 
		{
			canViewAds = true;

			if (instance == null)
			{
				instance = this;
				DontDestroyOnLoad(this);
			}
			else if(instance != this)
			{
				Destroy(gameObject);
			}

			// Lets the player loop, and with it the coroutines, keep running while the app is
			// unfocused on platforms that honour this setting.
			Application.runInBackground=true;
			colorToAnim = new List<Color>();

		}
		
		void Update () 
		{
		}

		void OnDestroy()
		{
		}

		/// <summary>
		/// Each pass spends one second of the cooldown through SaveData, shows what remains, waits
		/// one second and starts a new copy of itself. When no time remains it marks ads available
		/// again and shows "Free".
		/// </summary>
		public IEnumerator AdTickTimer()
		{
			if (SaveData.Instance.adsRemainingTime > 0)
			{
				SaveData.UpdateAdsForTimeElapsed(1);
				TimeSpan ts = TimeSpan.FromSeconds((double)SaveData.Instance.adsRemainingTime);
				// Only minutes and seconds are shown, so hours drop out: 3700 seconds displays as
				// "01:40".
				txtAdGemTimer.text = string.Format ("{0:D2}:{1:D2}", ts.Minutes, ts.Seconds);
				yield return new WaitForSeconds(1f);
				StartCoroutine(AdTickTimer());

			}
			else
			{
				canViewAds = true;
				txtAdGemTimer.text = "Free";
				StopCoroutine(AdTickTimer());

			}
		}

		void OnEnable()
		{

		}

		/// <summary>
		/// Opens the shop on tab 0. The tab header, content and sprite arrays each need at least
		/// three entries. If the not-enough-gold popup is open, it is hidden and the EventManager
		/// close handler switches back to OnClickClose, so the next close shuts the whole shop.
		/// </summary>
		public void OnClickInAppGold()
		{
			if(!goCanvas.activeSelf)
			{
				goCanvas.SetActive(true);

			}

			goInAppShop.SetActive(true);

			if (goNotEnoughGold.activeSelf)
			{
				goNotEnoughGold.SetActive(false);
				EventManager.RemoveListener(OnClickCloseNoCurrency);
				EventManager.AddListener(OnClickClose);
			}
			// Reloads saved data before AssignValues so the labels show the stored balances.
			SaveData.Load ();
			AssignValues ();

			tabHeaderInApp[0].GetComponent<Image>().sprite = spriteActiveTab[0];
			tabHeaderInApp[1].GetComponent<Image>().sprite = spriteInactiveTab[1];
			tabHeaderInApp[2].GetComponent<Image>().sprite = spriteInactiveTab[2];

			tabContentInApp[0].SetActive(true);
			tabContentInApp[1].SetActive(false);
			tabContentInApp[2].SetActive(false);
		}

		/// <summary>
		/// Same as the gold opener but selects tab 1, and swaps the close handler when the
		/// not-enough-gems popup is open.
		/// </summary>
		public void OnClickInAppGem()
		{
			if(!goCanvas.activeSelf)
			{
				goCanvas.SetActive(true);
			}

			goInAppShop.SetActive(true);

			if (goNotEnough.activeSelf)
			{
				goNotEnough.SetActive(false);
				EventManager.RemoveListener(OnClickCloseNoCurrency);
				EventManager.AddListener(OnClickClose);
			}
			SaveData.Load ();
			AssignValues ();

			tabHeaderInApp[1].GetComponent<Image>().sprite = spriteActiveTab[1];
			tabHeaderInApp[0].GetComponent<Image>().sprite = spriteInactiveTab[0];
			tabHeaderInApp[2].GetComponent<Image>().sprite = spriteInactiveTab[2];

			tabContentInApp[1].SetActive(true);
			tabContentInApp[0].SetActive(false);
			tabContentInApp[2].SetActive(false);

		}

		/// <summary>
		/// Selects tab 2. No popup is checked here, so the close handler is left as it is.
		/// </summary>
		public void OnClickInAppLife()
		{
			if(!goCanvas.activeSelf)
			{
				goCanvas.SetActive(true);
			}

			goInAppShop.SetActive(true);

			SaveData.Load ();
			AssignValues ();

			tabHeaderInApp[2].GetComponent<Image>().sprite = spriteActiveTab[2];
			tabHeaderInApp[1].GetComponent<Image>().sprite = spriteInactiveTab[1];
			tabHeaderInApp[0].GetComponent<Image>().sprite = spriteInactiveTab[0];

			tabContentInApp[2].SetActive(true);
			tabContentInApp[1].SetActive(false);
			tabContentInApp[0].SetActive(false);
		}

		/// <summary>
		/// Saves before hiding and unregisters itself. It then refreshes the landing screen and
		/// scroll view labels, but only when those instances exist.
		/// </summary>
		public void OnClickClose()
		{
			SaveData.Save ();
			goInAppShop.SetActive(false);
			goCanvas.SetActive(false);

			EventManager.RemoveListener(OnClickClose);

			if (LandingScreen.Instance != null)
			{
				LandingScreen.Instance.UpdateTextValues();
			}

			if (ScrollViewWindow._instance !=null)
			{
				ScrollViewWindow._instance.UpdateValues();
			}
		}

		/// <summary>
		/// Life shows as current over default, for example 3 and 9 give "3/9". If cooldown time
		/// remains, the ticker starts only when canViewAds was still true, and the free button is
		/// disabled. Otherwise the button is enabled only when an ad is ready.
		/// </summary>
		public void AssignValues()
		{
			// "N0" adds group separators and drops decimals, so 12000 prints as "12,000" in an
			// en-US culture.
			goldText.text = SaveData.RetrieveGold().ToString("N0");
			gemText.text = SaveData.RetrieveGem().ToString("N0");
			lifeText.text = SaveData.Instance.lifeMechanic + "/" + SaveData.Instance.defaultLifeMechanic;

			Debug.Log ("ASSIGN VALUES" + SaveData.Instance.adsRemainingTime);

			if (SaveData.Instance.adsRemainingTime > 0)
			{
				if (canViewAds)
				{
					StartCoroutine(AdTickTimer());
					canViewAds = false;
					goBtnFree.GetComponent<Button>().interactable = false;
				}
				canViewAds = false;
				TimeSpan ts = TimeSpan.FromSeconds((double)SaveData.Instance.adsRemainingTime);
				txtAdGemTimer.text = string.Format ("{0:D2}:{1:D2}", ts.Minutes, ts.Seconds);
			}
			else
			{
				canViewAds = true;
				txtAdGemTimer.text = "Free";

				if(Advertisement.isReady())
				{
					goBtnFree.GetComponent<Button>().interactable = true;
				}
				else
				{
					goBtnFree.GetComponent<Button>().interactable = false;
				}
			}
		}


		/// <summary>
		/// The cooldown starts before the ad is shown, so it runs however the ad ends. Only a
		/// Finished result grants the reward. When no ad is ready or a cooldown is running, the
		/// canvas is hidden and Unity Ads is initialized.
		/// </summary>
		public void OnClickAds()
		{
			if (Advertisement.isReady() && canViewAds)
			{
				SaveData.StartAdsCountDown();
				goBtnFree.GetComponent<Button>().interactable = false;
				ShowOptions options = new ShowOptions();

				options.resultCallback = delegate(ShowResult result) {
					// Compares the enum's name, so Skipped and Failed results grant nothing.
					if (result.ToString() == "Finished") {
						FinishedAds();
					}
				};

				Advertisement.Show(null, options);
			}
			else
			{
				goCanvas.SetActive(false);
				Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
			}
		}

		/// <summary>
		/// Adds 10 gems with a positive SaveGem amount (OnBuy spends with negative amounts),
		/// refreshes every open label and saves.
		/// </summary>
		public void FinishedAds()
		{
			SaveData.SaveGem (10);
			AssignValues();
			if (LandingScreen.Instance != null)
			{
				LandingScreen.Instance.UpdateTextValues();
			}
			if (ScrollViewWindow._instance !=null)
			{
				ScrollViewWindow._instance.UpdateValues();
			}
			SaveData.Save ();
		}

		protected void OnApplicationPause (bool isGamePause)
		{
			if (isGamePause && !canViewAds)
			{
				pauseCounter++;
				GoToMinimize ();
			} 
		}

		protected void OnApplicationFocus (bool isGameFocus) 
		{
			if (isGameFocus && !canViewAds)
			{
				focusCounter++;
				GoToMaximize ();
			}
		}

		protected void GoToMinimize ()
		{
			lastMinimize = DateTime.UtcNow;
		}

		/// <summary>
		/// Whole elapsed seconds since the last pause go to SaveData. For example, refocusing 150.7
		/// seconds after the pause passes 150.
		/// </summary>
		protected void GoToMaximize ()
		{
			if (focusCounter >= 2)
			{
				if (lastMinimize != DateTime.MinValue)
				{
					if (minimizedSeconds <= int.MaxValue)
					{
						minimizedSeconds = (DateTime.UtcNow - lastMinimize).TotalSeconds;
						counterValue +=  (int) minimizedSeconds;
						focusCounter =1;

						SaveData.UpdateAdsForTimeElapsed((int) minimizedSeconds);
					}
					else
					{
						Debug.LogWarning("invalid app pause/unpause operation");
					}
				}   
			}
		}

		/// <summary>
		/// Shows the gem popup only; the caller registers OnClickCloseNoCurrency, as OnBuy does.
		/// </summary>
		public void OnNotEnoughCurrency()
		{
			goCanvas.SetActive(true);
			goNotEnough.SetActive(true);
		}
		/// <summary>
		/// Leaves the canvas up when the shop is open underneath, and hides both shortage popups in
		/// either case.
		/// </summary>
		public void OnClickCloseNoCurrency()
		{
			EventManager.RemoveListener (OnClickCloseNoCurrency);

			if (!goInAppShop.activeSelf)
			{
				goCanvas.SetActive(false);
			}
			goNotEnough.SetActive(false);
			goNotEnoughGold.SetActive(false);
		}
		public void OnNotEnoughGold()
		{
			EventManager.AddListener(OnClickCloseNoCurrency);
			goCanvas.SetActive(true);
			goNotEnoughGold.SetActive(true);
		}

		/// <summary>
		/// The added amount is 9 minus the current lives, so 4 lives shows "+5". Gems 500 to 480
		/// shows "-20". OnBuy calls this before refilling lives, so the pre-refill count is used.
		/// </summary>
		public void AnimateLife()
		{
			txtLifeAnim.text = "+" + (9 -SaveData.Instance.lifeMechanic).ToString();
			txtGemAnim.text = "-" + (prevGem - SaveData.RetrieveGem()).ToString();

			txtLifeAnim.gameObject.SetActive(true);
			txtGemAnim.gameObject.SetActive(true);

			// While a fade is already running, only the texts change and no new fade starts.
			if (!fadeInOnce)
			{
				txtLifeAnim.color = greenColor;
				txtGemAnim.color = redColor;
				fadeInOnce = true;
				StartCoroutine(FadeInLife());
			}
		}

		/// <summary>
		/// For example, gold going from 1000 to 3000 shows "+2000".
		/// </summary>
		public void AnimateGold()
		{
			colorToAnim.Clear();

			txtGoldAnim.text = "+" + (SaveData.RetrieveGold()- prevGold).ToString();
			txtGemAnim.text = "-" + (prevGem - SaveData.RetrieveGem()).ToString();

			txtGemAnim.gameObject.SetActive(true);
			txtGoldAnim.gameObject.SetActive(true);

			if (!fadeInOnce)
			{
				txtGoldAnim.color = greenColor;
				txtGemAnim.color = redColor;

				fadeInOnce = true;
				StartCoroutine(FadeInGold());
			}
		}

		/// <summary>
		/// Alpha rises by 0.1 per wait of at least one frame, moving the popups from their
		/// translucent to their solid colours; Color.Lerp clamps any step past 1. OnCompleteAnim is
		/// started by name so CloseInAppWindow can stop it by name.
		/// </summary>
		public IEnumerator FadeInGold()
		{
			StopCoroutine(OnCompleteAnim());
			float alpha = 0f;
			while (alpha <= 1f)
			{
				alpha +=0.1f;
				txtGoldAnim.color = Color.Lerp(greenColor, greenColorSolid, alpha);
				txtGemAnim.color = Color.Lerp(redColor, redColorSolid, alpha);
				currencyBg[0].color = Color.Lerp(transparent,solid,alpha);
				currencyBg[1].color = Color.Lerp(transparent,solid,alpha);
				yield return new WaitForSeconds (.01f);
			}

			StartCoroutine("OnCompleteAnim");
		}

		/// <summary>
		/// Same as FadeInGold, but for the life text with backgrounds 1 and 2.
		/// </summary>
		public IEnumerator FadeInLife()
		{
			StopCoroutine(OnCompleteAnim());
			float alpha = 0f;
			while (alpha <= 1f)
			{
				alpha +=0.1f;
				txtLifeAnim.color = Color.Lerp(greenColor, greenColorSolid, alpha);
				txtGemAnim.color = Color.Lerp(redColor, redColorSolid, alpha);
				currencyBg[1].color = Color.Lerp(transparent,solid,alpha);
				currencyBg[2].color = Color.Lerp(transparent,solid,alpha);
				yield return new WaitForSeconds (.01f);
			}

			StartCoroutine("OnCompleteAnim");
		}

		/// <summary>
		/// The gold and life parts fade only while their text alpha is above zero. The gem text and
		/// background 1 always fade. At the end the baselines are retaken so the next popup
		/// measures from the new balances.
		/// </summary>
		public IEnumerator FadeOut()
		{
			float alpha = 1f;
			while (alpha > 0f)
			{
				alpha -=0.1f;
				if (txtGoldAnim.color.a> 0)
				{
					
					txtGoldAnim.color = Color.Lerp(greenColor, greenColorSolid, alpha);
					currencyBg[0].color = Color.Lerp(transparent,solid,alpha);
				}

				if (txtLifeAnim.color.a> 0)
				{
					txtLifeAnim.color = Color.Lerp(greenColor, greenColorSolid, alpha);
					currencyBg[2].color = Color.Lerp(transparent,solid,alpha);
				}

				txtGemAnim.color = Color.Lerp(redColor, redColorSolid, alpha);
				currencyBg[1].color = Color.Lerp(transparent,solid,alpha);
				yield return new WaitForSeconds (.01f);
			}

			fadeInOnce = false;
			prevGem = SaveData.RetrieveGem ();
			prevGold = SaveData.RetrieveGold ();

		}

		/// <summary>
		/// Holds the popups for 5 seconds before fading them out.
		/// </summary>
		public IEnumerator OnCompleteAnim()
		{
			Debug.Log("FADE IN COMPLETED");
			yield return new WaitForSeconds (5f);

			StartCoroutine(FadeOut());
		}

		/// <summary>
		/// Puts the popups back to their starting colours and clears the baselines and flag. It
		/// stops only the pending OnCompleteAnim, by name.
		/// </summary>
		public void CloseInAppWindow()
		{
			fadeInOnce = false;
			prevGem = SaveData.RetrieveGem();
			prevGold = SaveData.RetrieveGold();
			txtGoldAnim.color = greenColor;
			txtLifeAnim.color = greenColor;
			txtGemAnim.color = redColor;
			currencyBg[0].color = transparent;
			currencyBg[1].color = transparent;
			currencyBg[2].color = transparent;
			StopCoroutine("OnCompleteAnim");
		}
	}
}
