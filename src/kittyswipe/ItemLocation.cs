/*
 * Holds display data for a purchasable item and writes its price into txtPrice on start.
 */
using UnityEngine;
using UnityEngine.UI;

namespace kittyswipe
{
	public class ItemLocation : MonoBehaviour
	{
		public int index;
		public Sprite texLoc;
		public Image imgHolder;
		public int price;
		public CURRENCY curr;
		public Image imgCurr;
		public Text txtPrice;

		private void Start()
		{
			txtPrice.text = price.ToString ();
		}

		private void Update()
		{

		}
	}
}
