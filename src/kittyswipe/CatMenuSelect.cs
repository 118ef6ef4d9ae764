/*
 * A single album entry. When its button calls OnSelectCat, it passes its cat and itself to the
 * CatMenuPage instance, which updates the detail panel and the highlight.
 */
using UnityEngine;
using UnityEngine.UI;

namespace kittyswipe
{
    public class CatMenuSelect : MonoBehaviour
    {
        public Image imgCat;
        public Cats cat;
        public Sprite selected;
        public Sprite normal;
        public CAT catType;
        public Image catShadow;
        public CatMenuSelect instance;
        public Button btnCatMenuItem;

        void Start()
        {
            instance = this;
        }

        public void OnSelectCat()
        {
            CatMenuPage.instance.OnSelectCat(cat, instance);
        }
    }
}
