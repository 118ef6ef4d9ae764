/*
 * A shop button that passes its configured item, currency and item type to the shared in-app shop
 * window when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace kittyswipe{
public class InAppItem : MonoBehaviour {

		public INAPP_ITEM inappItem;
		public CURRENCY curr;
		public ITEM_TYPE itemType;

		public void OnClickInApp() {
			Debug.Log (inappItem + " " + curr + " " + itemType + " " + InAppShopWindow.instance);

			InAppShopWindow.instance.OnOpenInAppWindow(inappItem, curr, itemType);
		}
	}
}
