/*
 * Drives the cat album screen. Start registers the page as the static instance and opens the book.
 * On the first visit the book builds one CatMenuSelect entry per album cat, with locked cats
 * blacked out and not clickable. On later visits it only re-enables cats unlocked since then.
 * Clicks come back through OnSelectCat, which refreshes the cat's level from storage and fills the
 * detail panel. Closing the book unregisters its listener and loads the landing scene.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

namespace kittyswipe
{
    public class CatMenuPage : MonoBehaviour
    {
        /// <summary>
        /// Set in Start. CatMenuSelect entries reach OnSelectCat through this field, so it must be
        /// assigned before any click.
        /// </summary>
        public static CatMenuPage instance;

        [SerializeField]
        Transform catSelectContainer;
        [SerializeField]
        Image mainCat;
        [SerializeField]
        Text txtName;
        [SerializeField]
        Text txtPrice;
        [SerializeField]
        Text txtBasePoints;
        [SerializeField]
        Text txtAppearanceRate;
        [SerializeField]
        Text txtFullDesc;
        [SerializeField]
        GameObject catSelectPrefab;
        [SerializeField]
        Sprite starFull;
        [SerializeField]
        Sprite starEmpty;
        [SerializeField]
        Image[] imgStars;
        [SerializeField]
        GameObject goCanvas;
        [SerializeField]
        Sprite imgSelected;
        [SerializeField]
        Sprite imgNormal;

        [SerializeField]
        Transform catPos;
        [SerializeField]
        GameObject[] goCat;

        [SerializeField]
        Text txtLevel;
        [SerializeField]
        Slider sliderLevelProg;

        [SerializeField]
        Text lblBasePoint;
        [SerializeField]
        Text lblLevel;

        CatMenuSelect catMenuSelect;

        int catCount = 0;
        string strAppearance = "Appearance Rate: ";

        /// <summary>
        /// OnSelectCat dereferences this without a null check, so it must be set before the first
        /// selection.
        /// </summary>
        CatMenuSelect prevCatMenuSelect;

        Cats prevCat;
        GameObject goPrevCat;

        void Awake()
        {
        }

        void Start()
        {
            instance = this;
            OnActivateKittyBook();
        }

        void Update()
        {

        }

        /// <summary>
        /// Plays the "idle" state on the Animator under each goCat object. An object with no
        /// Animator in its children throws.
        /// </summary>
        void StartIdle()
        {

            for (int i = 0; i < goCat.Length; i++)
            {
                goCat[i].GetComponentInChildren<Animator>().Play("idle");
            }
        }

        /// <summary>
        /// There is no yield before the work, so StartCoroutine runs the whole build synchronously
        /// and the caller sees the result immediately.
        /// </summary>
        IEnumerator GenerateCatSelect()
        {
            // An empty container means the entries have not been built yet. Otherwise only their
            // unlock state is refreshed, which avoids duplicate entries.
            if (catSelectContainer.childCount == 0)
            {
                for (int i = 0; i < CatLookup.PHOTO_ALBUM.Length; i++)
                {
                    Cats cat = CatLookup.GetPhotoAlbumRef(i);
                    GameObject go = Instantiate(catSelectPrefab);
                    catMenuSelect = go.GetComponent<CatMenuSelect>();
                    catMenuSelect.cat = cat;
                    catMenuSelect.catType = cat.catType;
                    // A cat counts as unlocked if its stored flag is set or the object itself is
                    // marked unlocked.
                    if (ObscuredPrefs.GetBool(cat.description) || cat.isUnlocked)
                    {
                        catMenuSelect.btnCatMenuItem.interactable = true;
                    }
                    else
                    {
                        catMenuSelect.btnCatMenuItem.interactable = false;
                        catMenuSelect.imgCat.color = Color.black;
                    }
                    Texture2D tex = Resources.Load(cat.imgPath) as Texture2D;
                    // Takes a 256×256 region from the bottom-left of the icon, with a bottom-left
                    // pivot. Each icon texture must be at least that size.
                    catMenuSelect.imgCat.sprite = Sprite.Create(tex, new Rect(0, 0, 256, 256), new Vector2(0, 0));
                    go.transform.SetParent(catSelectContainer);
                    go.transform.localScale = Vector3.one;
                    catMenuSelect.catShadow.sprite = imgNormal;
                    // The first entry built becomes the selection. This also gives
                    // prevCatMenuSelect its required non-null value.
                    if (prevCatMenuSelect == null)
                    {
                        prevCatMenuSelect = catMenuSelect;
                        OnSelectCat(cat, catMenuSelect);
                    }
                }
                UpdateCats();
            }
            else
            {
                UpdateCats();
            } 
            yield return null;
        }

        /// <summary>
        /// This method only ever enables entries. Unlocked cats become clickable and white, and
        /// locked entries are left unchanged.
        /// </summary>
        void UpdateCats()
        {
            if (catSelectContainer.childCount > 0)
            {
                foreach (Transform t in catSelectContainer.transform)
                {
                    if (t != null)
                    {
                        catMenuSelect = t.GetComponent<CatMenuSelect>();
                        if (ObscuredPrefs.GetBool(catMenuSelect.cat.description) || catMenuSelect.cat.isUnlocked)
                        {
                            catMenuSelect.btnCatMenuItem.interactable = true;
                            catMenuSelect.imgCat.color = Color.white;
                        }
                    }

                }
            }
        }

        public void OnSelectCat(Cats cat, CatMenuSelect catMenuSelect)
        {

            cat.UpdateLevel();
            Debug.Log("level: " + cat.level);
            Debug.Log("levelprogress: " + cat.levelProgress);
            // Level 5 and the GENERIC cat display as maxed. Otherwise progress runs 0–100 and is
            // scaled for the slider: progress 40 gives 0.4.
            if (cat.level < 5 && cat.catType != CAT.GENERIC)
            {
                lblLevel.text = "Level:";
                txtLevel.text = cat.level.ToString() + "/5";
                sliderLevelProg.value = cat.levelProgress / 100f;
            }
            else
            {
                lblLevel.text = "Max level";
                txtLevel.text = string.Empty;
                sliderLevelProg.value = 1;
            }
            
            // Clearing the old highlight before setting the new one means that reselecting the
            // same entry still leaves it highlighted.
            prevCatMenuSelect.catShadow.sprite = imgNormal;
            prevCatMenuSelect = catMenuSelect;
            prevCat = cat;
            catMenuSelect.catShadow.sprite = imgSelected;
            txtName.text = cat.description;
            txtPrice.text = (cat.price).ToString();
            if (cat.isPassive)
            {
                lblBasePoint.text = "Passive effect";
                txtBasePoints.text = string.Empty;
            }
            else
            {
                lblBasePoint.text = "Base points:";
                // Points grow by the per-type step stored in CatLookup.CatDictionary. With base 20
                // and a step of 4, level 3 shows 20 + 4×2 = 28.
                txtBasePoints.text = (cat.basePoints + CatLookup.CatDictionary[cat.catType] * (cat.level - 1)).ToString();
            }
            txtAppearanceRate.text = strAppearance + cat.appearanceRate + "%";
            txtFullDesc.text = cat.powerUpDescription + "\n\n" + cat.fullDesc;

            Texture2D tex = Resources.Load(cat.imgPath) as Texture2D;
            mainCat.sprite = Sprite.Create(tex, new Rect(0, 0, 256, 256), new Vector2(0, 0));

            // Fills the first `rarity` stars: rarity 4 fills indices 0–3 and leaves the rest
            // empty.
            for (int i = 0; i < imgStars.Length; i++)
            {
                if (i < cat.rarity)
                {
                    imgStars[i].sprite = starFull;
                }
                else
                {
                    imgStars[i].sprite = starEmpty;
                }
            }
 
        }
        public void OnActivateKittyBook()
        {
            goCanvas.SetActive(true);
            StartCoroutine(GenerateCatSelect());
            EventManager.AddListener(OnCloseKittyBook);
            // On the first opening, the build has just selected the first entry, so this selects
            // it again. On later openings it restores the previous selection with fresh level
            // data.
            if (prevCat != null && prevCatMenuSelect != null)
            {
                OnSelectCat(prevCat, prevCatMenuSelect);
            }
        }
        public void OnCloseKittyBook()
        {
            // Unregisters the handler that OnActivateKittyBook added, then loads "landing_screen2"
            // by name.
            EventManager.RemoveListener(OnCloseKittyBook);
            Application.LoadLevel("landing_screen2");
        }
    }
}
