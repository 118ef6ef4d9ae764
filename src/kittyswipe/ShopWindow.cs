/*
 * Shows a detail window for one shop cat and handles buying it with gems. OpenShopWindow takes the
 * tapped ItemPremiumCat, fills the texts and picture from its Cats data and makes CloseShopWindow
 * the only EventManager listener. Closing or buying hides the window, brings back the lobby cats
 * and hands the back event to Shop.OnClickBack again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using GameAnalyticsSDK;

namespace kittyswipe
{
    public class ShopWindow : MonoBehaviour
    {
        public static ShopWindow Instance;

        [SerializeField]
        private GameObject goWindow;
        [SerializeField]
        private Text txtCatName, txtDesc, txtPrice;
        [SerializeField]
        private Image imgCat;
        [SerializeField]
        private Text txtRate;

        [SerializeField]
        private GameObject goBtnBuy;

        private Texture2D texCat;
        private Cats cat;
        ItemPremiumCat itemPremCat;

        // Use this for initialization
        void Start ()
        {
            Instance = this;
        }

        void OnDestroy()
        {

        }

        public void OpenShopWindow(ItemPremiumCat shopItemRef)
        {
            // Clear drops every other listener first, so while the window is open a back event
            // reaches only CloseShopWindow.
            EventManager.Clear();
            EventManager.AddListener(CloseShopWindow);
            this.itemPremCat = shopItemRef;
            LobbyCatAnimations.instance.DeactivateCats();

            this.cat = shopItemRef.cat;
            this.txtCatName.text = cat.description;
            this.txtDesc.text = cat.powerUpDescription;
            this.txtPrice.text = cat.shopPrice.ToString();
            this.txtRate.text = cat.appearanceRate.ToString()+" %";
            this.texCat = Resources.Load(cat.imgPath) as Texture2D;
            // The rect assumes a texture of at least 256 by 256 pixels; the pivot (0, 0) is the
            // bottom-left corner.
            this.imgCat.sprite = Sprite.Create(texCat, new Rect(0.0f, 0.0f, 256.0f, 256.0f), new Vector2(0.0f, 0.0f));

            this.goBtnBuy.SetActive(true);

            // An owned cat shows price 0 and hides the buy button; shopPrice is also set to 0 on
            // the Cats object itself, so later reads of that price get 0.
            if(cat.isUnlocked)
            {
                this.txtPrice.text = "0";
                cat.shopPrice = 0;
                this.goBtnBuy.SetActive(false);
            }

            goWindow.SetActive(true);

            utilities.Utilities.isWindowOpen = true;
        }

        public void CloseShopWindow()
        {
            LobbyCatAnimations.instance.ReactivateCats();

            goWindow.SetActive(false);

            utilities.Utilities.isWindowOpen = false;

            EventManager.RemoveListener(CloseShopWindow);

            // The shop's back handler is added one frame later by WindowClose instead of here.
            StartCoroutine(WindowClose());

        }

        IEnumerator WindowClose()
        {
            yield return null;
            EventManager.AddListener(Shop._instance.OnClickBack);
        }

        public void BuyItem()
        {
            // totalGems is used only for the affordability check; the saved total changes through
            // SaveGem, which is passed the price negated.
            int totalGems = SaveData.RetrieveGem();

            if(totalGems >= this.cat.shopPrice)
            {
                // The unlock is recorded in ObscuredPrefs with the cat's description text as the
                // key, so an edited description no longer matches an earlier purchase.
                totalGems-= this.cat.shopPrice;

                //update playerprefs
                ObscuredPrefs.SetBool(this.cat.description, true);

                this.cat.UnlockCat();
                this.cat.isUnlocked = true;

                SaveData.SaveGem(-this.cat.shopPrice);

                this.goWindow.SetActive(false);

                utilities.Utilities.isWindowOpen = false;

                this.itemPremCat.UpdateItem();

                LobbyCatAnimations.instance.ReactivateCats();

                LandingScreen.Instance.UpdateTextValues();
                Shop._instance.UpdateTextValues();

                //GAME ANALYTICS EVENT RESOURCE (SINK): CAT PURCHASE//CAT DESCRIPTION
                utilities.DraveVia.ResourceEvent(GA_Resource.GAResourceFlowType.GAResourceFlowTypeSink, "GEM", this.cat.shopPrice, "CAT", this.cat.description);

                // A purchase closes the window without CloseShopWindow, so the listener swap is
                // done here, with no one-frame delay.
                EventManager.RemoveListener(CloseShopWindow);

                EventManager.AddListener(Shop._instance.OnClickBack);

                Audio.audioControlInstance.PlaySFX("catpurchase");
            }
            else
            {
                // With too few gems the window stays open, and the popup's close handler is added
                // alongside CloseShopWindow.
                InAppShop.instance.OnNotEnoughCurrency();
                EventManager.AddListener(InAppShop.instance.OnClickCloseNoCurrency);
            }

            
        }

    }
}
