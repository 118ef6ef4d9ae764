/*
 * Shows the detail panel for one shop item and performs its purchase. OnOpenInAppWindow reads
 * price and value from parallel arrays indexed by the INAPP_ITEM value, and records the current
 * balances in InAppShop for the popups. OnBuy spends gems or gold through SaveData, or for a cash
 * gem pack starts a Google Play purchase through the Prime31 plugin. PurchaseSuccess, subscribed
 * while the panel is enabled, consumes the product, grants the gems and sends analytics. While the
 * panel is open, OnCloseWindow replaces InAppShop.OnClickClose on EventManager, and the original
 * handler is restored a frame after closing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using GameSparks.Api.Responses;
using UnityEngine.SceneManagement;

namespace kittyswipe
{

	public class InAppShopWindow : MonoBehaviour 
	{
		/// <summary>
		/// Set on both Start and OnEnable, so the most recently enabled panel is the one
		/// referenced.
		/// </summary>
		public static InAppShopWindow instance;

		public Text txtPrice;
		public Text txtValue;
		public Text txtDescription;

		public GameObject goHolder;

		public Image imgShopIcon;
		public Image imgCurr;

		public Sprite[] imgIcons;
		public Sprite[] imgCurrIcon;

		public string[] inAppDesc;

		/// <summary>
		/// Both arrays hold 14 entries, indexed together with inAppDesc and imgIcons by the
		/// INAPP_ITEM value cast to int, which must therefore be below 14.
		/// </summary>
		private float[] inAppPrice = {0,1.99f,4.99f,9.99f,49.99f,99.99f,10,50,100,250,500,1000,20,50};
		private int[] inAppValue = {10,50,130,300,1700,3500,2000,12000,25000,65000,140000,300000,9,9999};
		/// <summary>
		/// Indexed by the INAPP_ITEM value minus 1, so cash gem items must have enum values 1
		/// through 5.
		/// </summary>
		private string[] inAppProductsSKU = 
		{
			"com.veldeto.kittyswipe.50diamonds",
			"com.veldeto.kittyswipe.130diamonds",
			"com.veldeto.kittyswipe.300diamonds",
			"com.veldeto.kittyswipe.1700diamonds",
			"com.veldeto.kittyswipe.3500diamonds"
		};
		private float price;
		private int itemValue;
		private INAPP_ITEM inAppItem;
		private CURRENCY inAppCurr;
		private ITEM_TYPE inAppItemType;
		public GameObject goSuccessPurchase;

		/// <summary>
		/// These analytics fields are filled only by the gem-to-gold branch of OnBuy and read by
		/// PurchaseSuccess.
		/// </summary>
		private string strCurrency;
		private float fltAmount;
		private string strItemType;
		private string strItemId;

		void Start () 
		{
			instance = this;
		}
		
		void Update () 
		{
		
		}

		void OnEnable()
		{
			instance = this;

			// OnDisable removes these same handlers, so billing events reach the panel only while
			// it is enabled.
			Prime31.GoogleIABManager.purchaseSucceededEvent += PurchaseSuccess;
			Prime31.GoogleIABManager.purchaseFailedEvent += PurchaseFailed;
			Prime31.GoogleIABManager.consumePurchaseSucceededEvent += ConsumeSuccess;
			Prime31.GoogleIABManager.consumePurchaseFailedEvent += ConsumeFailed;
		}

		void OnDisable()
		{
			Prime31.GoogleIABManager.purchaseSucceededEvent -= PurchaseSuccess;
			Prime31.GoogleIABManager.purchaseFailedEvent -= PurchaseFailed;
			Prime31.GoogleIABManager.consumePurchaseSucceededEvent -= ConsumeSuccess;
			Prime31.GoogleIABManager.consumePurchaseFailedEvent -= ConsumeFailed;
		}

		/// <summary>
		/// Takes the balance snapshot before anything changes, hands the close event to this panel,
		/// and stores the item, currency and type that OnBuy will use.
		/// </summary>
		public void OnOpenInAppWindow(INAPP_ITEM inApp, CURRENCY curr, ITEM_TYPE itemType)
		{
			InAppShop.instance.prevGem = SaveData.RetrieveGem ();
			InAppShop.instance.prevGold= SaveData.RetrieveGold ();
			EventManager.RemoveListener(InAppShop.instance.OnClickClose);
			EventManager.AddListener(OnCloseWindow);
			goHolder.SetActive(true);
			inAppItem = inApp;
			inAppCurr = curr;
			inAppItemType = itemType;

			int index = (int)inApp;

			// INAPP_LIFE2 shows a fixed "15 mins" in place of its numeric value.
			if (inApp == INAPP_ITEM.INAPP_LIFE2)
			{
				txtDescription.text = inAppDesc[index];
				txtPrice.text = inAppPrice[index].ToString("N0");
				txtValue.text = "15 mins";
				imgShopIcon.sprite = imgIcons[index];
				price = inAppPrice[index];
				itemValue = inAppValue[index];
			}
			else
			{
				txtDescription.text = inAppDesc[index];
				txtPrice.transform.localPosition = new Vector3(32,8,0);
				txtPrice.text = inAppPrice[index].ToString("N0");
				txtValue.text = "+"+ inAppValue[index].ToString("N0");
				imgShopIcon.sprite = imgIcons[index];
				price = inAppPrice[index];
				itemValue = inAppValue[index];
				
			}
			int currIndex = (int)curr;

			// Currency values below 2 show a currency icon. Any other value shows a dollar price
			// with its decimals kept: 4.99 becomes "$4.99", where the earlier "N0" text would read
			// "5".
			if (currIndex < 2)
			{
				imgCurr.gameObject.SetActive(true);
				imgCurr.sprite = imgCurrIcon[currIndex];
			}
			else
			{
				txtPrice.transform.localPosition = new Vector3(135,8,0);
				txtPrice.text = "$"+ inAppPrice[index].ToString();
				imgCurr.gameObject.SetActive(false);

			}
		}

		public void OnCloseWindow()
		{
			InAppShop.instance.CloseInAppWindow();
			EventManager.RemoveListener(OnCloseWindow);
			goHolder.SetActive(false);
			StartCoroutine (WindowClose ());
		}

		/// <summary>
		/// Waits one frame before handing the close event back to the shop, so the shop's handler
		/// is registered only after the current frame's close handling has run.
		/// </summary>
		IEnumerator WindowClose()
		{
			yield return null;
			EventManager.AddListener(InAppShop.instance.OnClickClose);
		}

		/// <summary>
		/// The price is truncated to int for gem and gold checks and charges, so 4.99 counts as 4.
		/// A gem shortage restores the shop close handler, hides the panel and shows the gem popup.
		/// The gold branch hides the panel whether or not the buy went through. For cash, gold is
		/// granted at once, while gems are granted later in PurchaseSuccess.
		/// </summary>
		public void OnBuy()
		{
			Debug.Log ("ON BUY " + inAppItemType);
			if (inAppCurr == CURRENCY.GEM)
			{
				if (SaveData.RetrieveGem() >= (int)price)
				{
					Audio.audioControlInstance.PlaySFX("purchase");
					switch(inAppItemType)
					{
						case ITEM_TYPE.GOLD:
							SaveData.SaveGold(itemValue);
							SaveData.SaveGem(-(int)price);
							InAppShop.instance.AnimateGold();

							strCurrency = "GOLDFISH";
							fltAmount = itemValue;
							strItemType = "GOLDFISH";
							strItemId = "GOLDFISH_" + itemValue;
							break;
						case ITEM_TYPE.GEM:
							SaveData.SaveGem(itemValue);
							SaveData.SaveGem(-(int)price);
							break;
						case ITEM_TYPE.LIFE:
							// INAPP_LIFE2 sets an infinite-life end time. Other life items charge
							// and refill only while lifeRemainingTime is above zero; otherwise
							// nothing changes.
							if (inAppItem == INAPP_ITEM.INAPP_LIFE2)
							{
								SaveData.SaveInfiniteLifeTimeEnd();
								SaveData.SaveGem(-(int)price);
							}
							else
							{
								if (SaveData.Instance.lifeRemainingTime > 0)
								{
									SaveData.SaveGem(-(int)price);
									// Runs before IncreaseLifeToMax so the popup counts the lives
									// that were missing.
									InAppShop.instance.AnimateLife();
									SaveData.IncreaseLifeToMax();
								}
							}
							break;
					}
				}
				else
				{
					EventManager.AddListener(InAppShop.instance.OnClickClose);
					EventManager.RemoveListener(OnCloseWindow);
					goHolder.SetActive(false);
					EventManager.AddListener(InAppShop.instance.OnClickCloseNoCurrency);
					InAppShop.instance.OnNotEnoughCurrency();
				}
			}
			else if (inAppCurr == CURRENCY.GOLD)
			{
				if (SaveData.RetrieveGold() >= (int) price)
				{
					switch(inAppItemType)
					{
					case ITEM_TYPE.GOLD:
						SaveData.SaveGold(itemValue);
						SaveData.SaveGold(-(int)price);
						break;
					case ITEM_TYPE.GEM:
						SaveData.SaveGem(itemValue);
						SaveData.SaveGold(-(int)price);
						break;
					case ITEM_TYPE.LIFE:
						if (inAppItem == INAPP_ITEM.INAPP_LIFE2)
						{
							SaveData.SaveInfiniteLifeTimeEnd();
						}
						SaveData.SaveGold(-(int)price);
						break;
					}
				}
				goHolder.SetActive(false);
			}
			else if (inAppCurr == CURRENCY.CASH)
			{
				switch(inAppItemType)
				{
				case ITEM_TYPE.GOLD:
					SaveData.SaveGold(itemValue);
					break;
				case ITEM_TYPE.GEM:
					Debug.Log ("To Purchase: " + inAppProductsSKU[(int)inAppItem-1]);
					Prime31.GoogleIAB.purchaseProduct (inAppProductsSKU[(int)inAppItem -1]);
					break;
				case ITEM_TYPE.LIFE:
					break;
				}
			}

			InAppShop.instance.AssignValues();
			LandingScreen.Instance.UpdateTextValues();
		}

		/// <summary>
		/// Consumes the product so the same pack can be bought again, then grants itemValue from
		/// the item last opened and shows the confirmation. Its close handler is registered on
		/// EventManager.
		/// </summary>
		public void PurchaseSuccess(Prime31.GooglePurchase gp)
		{
			Debug.Log (gp.ToString ());
			Prime31.GoogleIAB.consumeProduct (gp.productId);
			SaveData.SaveGem(itemValue);
			InAppShop.instance.AssignValues();
			LandingScreen.Instance.UpdateTextValues();

			goSuccessPurchase.SetActive(true);
			EventManager.AddListener(OnClickCloseConfirm);

			switch(inAppItemType)
			{
			case ITEM_TYPE.GOLD:
				utilities.DraveVia.ResourceEvent(GameAnalyticsSDK.GA_Resource.GAResourceFlowType.GAResourceFlowTypeSource,strCurrency,fltAmount,
					strItemType,strItemId);

				utilities.DraveVia.ResourceEvent(GameAnalyticsSDK.GA_Resource.GAResourceFlowType.GAResourceFlowTypeSink,"GEM",price,
					"GOLDFISH","GOLDFISH_"+fltAmount);
				break;
			case ITEM_TYPE.GEM:
				// The dollar price is converted to whole cents, so 4.99 becomes 499.
				int priceInCents = Mathf.RoundToInt(price * 100f); 

				utilities.DraveVia.BusinessEvent("USD",priceInCents,
					inAppItemType.ToString() + itemValue.ToString(),"Shop");
				
				utilities.DraveVia.ResourceEvent(GameAnalyticsSDK.GA_Resource.GAResourceFlowType.GAResourceFlowTypeSource,"GEM",fltAmount,
					"GEM","GEM_"+fltAmount);
				break;
			case ITEM_TYPE.LIFE:
				utilities.DraveVia.ResourceEvent(GameAnalyticsSDK.GA_Resource.GAResourceFlowType.GAResourceFlowTypeSource,"LIFE",9,
					"LIFE","LIFE_MAX");
				utilities.DraveVia.ResourceEvent(GameAnalyticsSDK.GA_Resource.GAResourceFlowType.GAResourceFlowTypeSink,"GEM",price,
					"LIFE","LIFE_MAX");
				break;
			}
		}

		public void PurchaseFailed(string str, int i)
		{
			Debug.Log ("FAILED PURCHASE: " + str + i);
		}

		public void ConsumeSuccess(Prime31.GooglePurchase gp)
		{
			Debug.Log (gp.ToString ());	
		}

		public void ConsumeFailed(string str)
		{
			Debug.Log (str);
		}

		public void OnClickCloseConfirm()
		{
			goSuccessPurchase.SetActive(false);
			EventManager.RemoveListener(OnClickCloseConfirm);
		}
	}

}
