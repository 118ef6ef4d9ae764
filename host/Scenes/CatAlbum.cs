// Builder of the `catalbum` scene: the kitty book (CatMenuPage), its grid of album entries (the CatMenuSelect prefab)
// and the chosen cat's details: picture, name, price, level and its progress, base points, appearance rate, stars.
using UnityEngine;
using UnityEngine.UI;
using kittyswipe;

namespace KittySwipeHost
{
	public static partial class Scenes
	{
		static void CatAlbum ()
		{
			GameObject go = Obj ("CatMenuPage", typeof (CatMenuPage));
			CatMenuPage page = go.GetComponent<CatMenuPage> ();
			Set (page, "starFull", Art ("star_full"));
			Set (page, "starEmpty", Art ("star_empty"));
			Set (page, "imgSelected", Art ("cat_selected"));
			Set (page, "imgNormal", Art ("cat_normal"));

			// The book's canvas, shown by OnActivateKittyBook: the grid, then the details of the chosen cat.
			GameObject canvas = Child (go, "goCanvas", typeof (RectTransform), typeof (Canvas));
			canvas.SetActive (false);
			Set (page, "goCanvas", canvas);
			Set (page, "catSelectContainer", Child (canvas, "catSelectContainer", typeof (RectTransform), typeof (GridLayoutGroup)).transform);

			GameObject details = Child (canvas, "details", typeof (RectTransform));
			Set (page, "mainCat", AlbumImage (details, "mainCat", null));
			Set (page, "catPos", Child (details, "catPos").transform);
			Set (page, "txtName", AlbumText (details, "txtName"));
			Set (page, "txtPrice", AlbumText (details, "txtPrice"));
			Set (page, "lblLevel", AlbumText (details, "lblLevel"));
			Set (page, "txtLevel", AlbumText (details, "txtLevel"));
			Set (page, "sliderLevelProg", Add<Slider> (details, "sliderLevelProg"));
			Set (page, "lblBasePoint", AlbumText (details, "lblBasePoint"));
			Set (page, "txtBasePoints", AlbumText (details, "txtBasePoints"));
			Set (page, "txtAppearanceRate", AlbumText (details, "txtAppearanceRate"));
			Set (page, "txtFullDesc", AlbumText (details, "txtFullDesc"));
			GameObject stars = Child (details, "stars", typeof (RectTransform));
			var star = new Image[5];
			for (int i = 0; i < star.Length; i++) star[i] = AlbumImage (stars, "star" + i, "star_empty");
			Set (page, "imgStars", star);

			// One grid entry: its button (pressing it selects the entry's cat), the cat's picture and the selection shadow.
			GameObject entry = new GameObject ("catSelect", typeof (RectTransform), typeof (Button), typeof (CatMenuSelect));
			CatMenuSelect select = entry.GetComponent<CatMenuSelect> ();
			select.btnCatMenuItem = entry.GetComponent<Button> ();
			select.btnCatMenuItem.onClick.AddListener (select.OnSelectCat);
			select.catShadow = AlbumImage (entry, "catShadow", "cat_normal");
			select.imgCat = AlbumImage (entry, "imgCat", null);
			select.selected = Art ("cat_selected");
			select.normal = Art ("cat_normal");
			Set (page, "catSelectPrefab", Engine.Prefab (entry));
		}

		static Text AlbumText (GameObject parent, string name) { return Add<Text> (parent, name); }
		static Image AlbumImage (GameObject parent, string name, string sprite)
		{
			Image i = Child (parent, name, typeof (RectTransform), typeof (Image)).GetComponent<Image> ();
			if (sprite != null) i.sprite = Art (sprite);
			return i;
		}
	}
}
