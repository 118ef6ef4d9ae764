/*
 * Runs the shop screen: sliding pages of items split into a kitty tab and a location tab, with
 * next and previous arrows. On Start it shows the saved gem count and builds the kitty pages over
 * several frames in GenerateItem, six cats per page. The location pages stay as set in the
 * inspector. The shown tab's array is held in shopPages and the shown index in intCurrentPage,
 * while the hidden tab keeps its own index in intPageCat or intPageLoc. Page moves are iTween
 * slides whose completion callbacks, named by string, turn the arrows back on, and OnClickBack is
 * the handler that ShopWindow registers with EventManager to leave the shop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

using GameAnalyticsSDK;
using UnityEngine.SocialPlatforms.Impl;

namespace kittyswipe
{
    public class Shop : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Start; ShopWindow reaches UpdateTextValues and OnClickBack through this
        /// field.
        /// </summary>
        public static Shop _instance;

        #region hidden;
        public GameObject menuCam;
        public Color colActiveBtn, colInactiveBtn;
        [SerializeField]
        private GameObject[] shopPages, shopPagesCat, shopPagesLoc;
        [SerializeField]
        private GameObject shopPagesContainer;
        [SerializeField]
        private float fltLeftPosPage, fltRightPosPage, fltActivePosPage;
        [SerializeField]
        private Button[] btnNextPrev;
        [SerializeField]
        private Text gemText;

        [SerializeField]
        private GameObject containerCat, containerLoc;

        [SerializeField]
        private Sprite spriteActivePageTab, spriteInactivePageTab;
        [SerializeField]
        private Image imgTabCat, imgTabLoc;
        #endregion

        /// <summary>
        /// intPageCat and intPageLoc hold the page of the tab that is not shown, so switching back
        /// resumes where it was.
        /// </summary>
        private int intGem = 0, intCurrentPage = 0, intPageCat = 0, intPageLoc = 0;

        private enum CURRENTSHOP { KITTIES, LOCATION}
        CURRENTSHOP currentShop;

        /// <summary>
        /// Resets to the first kitty page and hides both containers and arrows; nothing is shown
        /// until ActivateShopItems or a tab click runs.
        /// </summary>
        private void Start()
        {
            _instance = this;
            intCurrentPage = 0;

            this.currentShop = CURRENTSHOP.KITTIES;
            
            this.intPageCat = 0;
            this.intPageLoc = 0;
            
            // N0 gives whole numbers with group separators for the current culture, e.g. 12345
            // shows as 12,345.
            this.gemText.text = SaveData.RetrieveGem().ToString("N0");
            
            DeactivateShopItems();

            StartCoroutine(GenerateItem());
        }

        public void UpdateTextValues()
        {
            this.gemText.text = SaveData.RetrieveGem().ToString("N0");
        }

        //Ported from old code for changing page to titlepage

        public void OnClickBack()
        {
            // Slides the menu camera and every cat camera back to local x 0 over half a second,
            // then hides the shop contents.
            iTween.MoveTo(menuCam, iTween.Hash("islocal", true,
               "x", 0.0f,
               "easetype", iTween.EaseType.easeOutExpo,
               "time", 0.5f));

            for (int i = 0; i < LandingScreen.Instance.catCam.Length; i++)
            {
                iTween.MoveTo(LandingScreen.Instance.catCam[i], iTween.Hash("islocal", true,
                   "x", 0.0f,
                   "easetype", iTween.EaseType.easeOutExpo,
                   "time", 0.5f));
            }

            DeactivateShopItems();

            // Removing itself keeps the next back event from reaching this method again;
            // ShopWindow adds it back when a cat window closes or a purchase finishes.
            EventManager.RemoveListener(OnClickBack);
            Audio.audioControlInstance.PlaySFX("panback");
        }

        /// <summary>
        /// Shows the current tab's container and sets the arrows for the remembered page: a tab
        /// with fewer than two pages gets none, the first page only btnNextPrev[0], the last page
        /// only btnNextPrev[1], and a middle page both.
        /// </summary>
        public void ActivateShopItems()
        {
            switch (this.currentShop)
            {
                case CURRENTSHOP.KITTIES:

                    this.containerCat.SetActive(true);
                    this.containerLoc.SetActive(false);

                    this.shopPages = this.shopPagesCat;
                    this.imgTabCat.sprite = this.spriteActivePageTab;
                    this.imgTabLoc.sprite = this.spriteInactivePageTab;
                    break;
                case CURRENTSHOP.LOCATION:

                    this.containerCat.SetActive(false);
                    this.containerLoc.SetActive(true);

                    this.shopPages = this.shopPagesLoc;
                    this.imgTabCat.sprite = this.spriteInactivePageTab;
                    this.imgTabLoc.sprite = this.spriteActivePageTab;
                    break;
            }

            if (this.shopPages.Length < 2)
            {
                btnNextPrev[0].enabled = false;
                btnNextPrev[1].enabled = false;

                btnNextPrev[0].GetComponent<Image>().color = this.colInactiveBtn;
                btnNextPrev[1].GetComponent<Image>().color = this.colInactiveBtn;
            }
            else
            {
                // Both arrows are cleared first because EndPageLeft and EndPageRight each turn on
                // only one arrow and would leave the other as it was.
                DisableButtons();
                if (this.intCurrentPage == 0)
                {
                    EndPageLeft();
                }
                else if (this.intCurrentPage == shopPages.Length - 1)
                {
                    EndPageRight();
                }
                else
                {
                    EnableButtons();
                }
            }
        }

        /// <summary>
        /// Hides both tabs and arrows but keeps intCurrentPage, so reopening shows the same page.
        /// </summary>
        public void DeactivateShopItems()
        {
            this.containerCat.SetActive(false);
            this.containerLoc.SetActive(false);

            btnNextPrev[0].enabled = false;
            btnNextPrev[1].enabled = false;

            btnNextPrev[0].GetComponent<Image>().color = this.colInactiveBtn;
            btnNextPrev[1].GetComponent<Image>().color = this.colInactiveBtn;
        }

        public void DisableButtons()
        {
            btnNextPrev[0].enabled = false;
            btnNextPrev[1].enabled = false;

            btnNextPrev[0].GetComponent<Image>().color = this.colInactiveBtn;
            btnNextPrev[1].GetComponent<Image>().color = this.colInactiveBtn;
        }

        public void EnableButtons()
        {
            btnNextPrev[0].enabled = true;
            btnNextPrev[1].enabled = true;

            btnNextPrev[0].GetComponent<Image>().color = this.colActiveBtn;
            btnNextPrev[1].GetComponent<Image>().color = this.colActiveBtn;
        }

        /// <summary>
        /// Slides the shown page out to the left and the next one in to the center. Example with
        /// three pages: from page 0 the index becomes 1, a middle page, so EnableButtons runs when
        /// the slide ends; from page 1 it becomes 2, the last, so only EndPageRight runs.
        /// </summary>
        public void OnClickNextPage()
        {
            // Both arrows stay off for the half-second slide, so a second click cannot start
            // another slide before this one ends.
            DisableButtons();
            iTween.MoveTo(shopPages[this.intCurrentPage], iTween.Hash("islocal", true,
                  "x", this.fltLeftPosPage,
                  "easetype", iTween.EaseType.easeOutExpo,
                  "time", 0.5f));
            intCurrentPage += 1;

            if (this.intCurrentPage < shopPages.Length - 1)
            {
                // oncomplete is a method name that iTween calls on gameObject, so renaming
                // EnableButtons, EndPageRight or EndPageLeft breaks these callbacks without a
                // compile error.
                iTween.MoveTo(shopPages[this.intCurrentPage], iTween.Hash("islocal", true,
                    "x", fltActivePosPage,
                    "easetype", iTween.EaseType.easeOutExpo,
                    "time", 0.5f,
                    "oncomplete", "EnableButtons",
                    "oncompletetarget", gameObject));
            }
            else if (this.intCurrentPage == shopPages.Length - 1)
            {
                iTween.MoveTo(shopPages[this.intCurrentPage], iTween.Hash("islocal", true,
                    "x", fltActivePosPage,
                    "easetype", iTween.EaseType.easeOutExpo,
                    "time", 0.5f,
                    "oncomplete", "EndPageRight",
                    "oncompletetarget", gameObject));
            }
            else
            {
                // Reached only when the click came from the last page: the index steps back and
                // that page slides back to center with no callback, so the arrows stay as
                // DisableButtons left them.
                this.intCurrentPage -= 1;
                iTween.MoveTo(shopPages[this.intCurrentPage], iTween.Hash("islocal", true,
                "x", fltActivePosPage,
                "easetype", iTween.EaseType.easeOutExpo,
                "time", 0.5f));
            }

            Debug.Log("currentpage: " + this.intCurrentPage);
            Debug.Log("shoppage: " + (this.shopPages.Length - 1));
        }

        /// <summary>
        /// Mirror of OnClickNextPage: the shown page slides out to the right. With three pages,
        /// from page 2 the index becomes 1 and EnableButtons runs; from page 1 it becomes 0 and
        /// only EndPageLeft runs.
        /// </summary>
        public void OnClickPrevPage()
        {
            DisableButtons();
            iTween.MoveTo(shopPages[this.intCurrentPage], iTween.Hash("islocal", true,
                 "x", this.fltRightPosPage,
                 "easetype", iTween.EaseType.easeOutExpo,
                 "time", 0.5f));
            intCurrentPage -= 1;

            if (this.intCurrentPage > 0)
            {
                iTween.MoveTo(shopPages[this.intCurrentPage], iTween.Hash("islocal", true,
                   "x", fltActivePosPage,
                   "easetype", iTween.EaseType.easeOutExpo,
                   "time", 0.5f,
                   "oncomplete", "EnableButtons",
                   "oncompletetarget", gameObject));
            }
            else if (this.intCurrentPage == 0)
            {
                iTween.MoveTo(shopPages[this.intCurrentPage], iTween.Hash("islocal", true,
                    "x", fltActivePosPage,
                    "easetype", iTween.EaseType.easeOutExpo,
                    "time", 0.5f,
                    "oncomplete", "EndPageLeft",
                    "oncompletetarget", gameObject));
            }
            else
            {
                // Reached only when the click came from page 0: the index returns to 0 and that
                // page slides back with no callback.
                this.intCurrentPage += 1;
                iTween.MoveTo(shopPages[this.intCurrentPage], iTween.Hash("islocal", true,
                "x", fltActivePosPage,
                "easetype", iTween.EaseType.easeOutExpo,
                "time", 0.5f));
            }
        }

        /// <summary>
        /// Switches to the kitty tab and sets the arrows from the restored page, with the same
        /// rules as ActivateShopItems.
        /// </summary>
        public void OnClickKittes()
        {
            // Saves the location tab's page before switching, so returning to that tab resumes on
            // the same page; on the tab already shown both pages stay as they are.
            if (this.currentShop != CURRENTSHOP.KITTIES)
            {
                this.intPageLoc = this.intCurrentPage;
                this.intCurrentPage = this.intPageCat;
            }

            this.currentShop = CURRENTSHOP.KITTIES;

            this.containerCat.SetActive(true);
            this.containerLoc.SetActive(false);

            // shopPages is repointed after the index swap, so the arrow checks below use the kitty
            // tab's page count.
            this.shopPages = this.shopPagesCat;

            this.imgTabCat.sprite = this.spriteActivePageTab;
            this.imgTabLoc.sprite = this.spriteInactivePageTab;

            if (this.shopPages.Length < 2)
            {
                this.DisableButtons();
            }
            else
            {
                this.DisableButtons();
                if (this.intCurrentPage == 0)
                {
                    this.EndPageLeft();
                }
                else if (this.intCurrentPage == shopPages.Length - 1)
                {
                    this.EndPageRight();
                }
                else
                {
                    this.EnableButtons();
                }
            }
        }

        public void OnClickLocations()
        {
            // Saves the kitty tab's page before switching; on the tab already shown both pages
            // stay as they are.
            if (this.currentShop != CURRENTSHOP.LOCATION)
            {
                this.intPageCat = this.intCurrentPage;
                this.intCurrentPage = this.intPageLoc;
            }

            this.currentShop = CURRENTSHOP.LOCATION;

            this.containerCat.SetActive(false);
            this.containerLoc.SetActive(true);

            this.shopPages = this.shopPagesLoc;

            this.imgTabCat.sprite = this.spriteInactivePageTab;
            this.imgTabLoc.sprite = this.spriteActivePageTab;

            // The arrows follow the saved page as on the kitty tab: ActivateShopItems sets them for
            // the first, last or a middle page.
            if (this.shopPages.Length < 2)
            {
                this.DisableButtons();
            }
            else
            {
                // This repeats the container and tab-sprite setup already done above, then sets
                // the arrows.
                this.ActivateShopItems();
            }
        }

        /// <summary>
        /// Turns on only element 1; iTween reaches it by name when a slide ends on the last page,
        /// and the tab code calls it directly.
        /// </summary>
        private void EndPageRight()
        {
            btnNextPrev[1].enabled = true;
            btnNextPrev[1].GetComponent<Image>().color = this.colActiveBtn;
        }

        /// <summary>
        /// Turns on only element 0, for the first page; like EndPageRight it is also called by name
        /// from iTween.
        /// </summary>
        private void EndPageLeft()
        {
            btnNextPrev[0].enabled = true;
            btnNextPrev[0].GetComponent<Image>().color = this.colActiveBtn;
        }

        /// <summary>
        /// Builds the kitty pages from CatLookup.CAT_SHOP_ITEM_REFERENCE, six per page, rounding
        /// the page count up. Example: 14 entries give 14 / 6 = 2 with remainder 2, so 3 pages, and
        /// the third shows 2 cats and hides its other 4 slots.
        /// </summary>
        IEnumerator GenerateItem()
        {
            int maxPage = CatLookup.CAT_SHOP_ITEM_REFERENCE.Length / 6;

            if(CatLookup.CAT_SHOP_ITEM_REFERENCE.Length % 6 != 0)
            {
                maxPage++;
            }

            // The new array replaces the field at once, so its entries stay null until their page
            // is built in a later frame.
            this.shopPagesCat = new GameObject[maxPage];

	        int catLength = 0;

	        Debug.Log("SHOP PAGE: "+maxPage);

	        for(int i=0; i<maxPage; i++)
	        {
		        // Each page is a copy of the shopPagesContainer template, which must carry a
		        // ShopPage with at least six shopItems and six itemPremiumCat entries.
		        shopPagesCat[i] = Instantiate(shopPagesContainer);

		        // Parenting under containerCat makes the page show and hide with the kitty tab.
		        shopPagesCat[i].transform.parent = this.containerCat.transform;
		        shopPagesCat[i].transform.localPosition = Vector3.zero;
		        // Yielding after each page and each slot spreads the building over many frames.
		        yield return null;

		        for(int j=0; j<6; j++)
		        {
			        if(catLength < CatLookup.CAT_SHOP_ITEM_REFERENCE.Length)
			        {
				        // catLength runs on across pages, so page i, slot j gets shop index 6 * i
				        // + j.
				        shopPagesCat[i].GetComponent<ShopPage>().itemPremiumCat[j].cat = CatLookup.GetCatShopIndex(catLength);
                        shopPagesCat[i].GetComponent<ShopPage>().itemPremiumCat[j].UpdateValues();
                        catLength++;
			        }
			        else
			        {
				        // Slots past the last cat are hidden, which only happens on the final
				        // page.
				        shopPagesCat[i].GetComponent<ShopPage>().shopItems[j].SetActive(false);
			        }
			        yield return null;
		        }
	        }

	        // Page 0 stays at local zero and every later page waits at the right-hand position,
	        // ready for OnClickNextPage to slide it in.
	        for(int i=1; i<maxPage; i++)
	        {
		        shopPagesCat[i].transform.localPosition = new Vector3(fltRightPosPage, 0f, 0f);
	        }

	        yield return null;
        }
    }
}
