/*
 * Drives one premium-cat shop tile. Clicking it opens ShopWindow with this tile and plays a sound;
 * UpdateValues fills the price and picture from the Cats data and swaps the price for a check mark
 * once the cat is unlocked.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace kittyswipe
{
	public class ItemPremiumCat : MonoBehaviour 
	{
		public Cats cat;
		private Texture2D texCat;
		public int index;
		public Sprite imgCat;
		public Image imgHolder;
		public int price;
		public CURRENCY curr;
		public Image imgCurr;
		public Text txtPrice;
		public CAT catType;

		public GameObject goPrice;
		public GameObject goCheck;

		void Start () 
		{
	
	
		}
		

		void OnEnable()
		{
	
		}

		public void OnClickShopItem()
		{
			ShopWindow.Instance.OpenShopWindow(this);
			Audio.audioControlInstance.PlaySFX("button");
		}

		/// <summary>
		/// Only hides the price for an unlocked cat; it never shows it again.
		/// </summary>
		public void UpdateItem()
		{
			if (cat.isUnlocked)
			{
				txtPrice.gameObject.SetActive(false);
				goPrice.SetActive(false);
				goCheck.SetActive(true);
			}
		}

		public void UpdateValues()
		{
			txtPrice.text = cat.shopPrice.ToString();
			texCat = Resources.Load(cat.imgPath) as Texture2D;
			// Loads the texture from Resources at cat.imgPath and cuts a 256×256 sprite anchored
			// at the bottom-left, so the texture must be at least that size.
			imgHolder.sprite = Sprite.Create(texCat, new Rect(0,0,256,256), new Vector2(0,0));
			if (cat.isUnlocked)
			{
				txtPrice.gameObject.SetActive(false);
				goPrice.SetActive(false);
				goCheck.SetActive(true);
			}

		}
	}
}
