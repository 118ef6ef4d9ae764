// Stand-in of Prime31's GoogleIAB (Google Play in-app billing): in-process, no store and no payment.
// A purchase answers unpaid (GoogleIABManager.purchaseFailedEvent), unless a test has called
// TestApproveNextPurchase. A bought product is owned until it is consumed. Answers come at once.
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public static class GoogleIAB
	{
		// Google Play billing response codes.
		private const int ResponseUserCanceled = 1;
		private const int ResponseItemAlreadyOwned = 7;
		private const int ResponseItemNotOwned = 8;

		private static bool approveNextPurchase;

		// Bought and not yet consumed, by product id.
		private static readonly Dictionary<string, GooglePurchase> owned = new Dictionary<string, GooglePurchase>();

		/// <summary>
		/// FOR TESTS ONLY: the next purchaseProduct is paid and succeeds. Nothing in the game or the host
		/// may call this; without it every purchase answers unpaid.
		/// </summary>
		public static void TestApproveNextPurchase()
		{
			approveNextPurchase = true;
		}

		public static void purchaseProduct(string sku)
		{
			Debug.Log("[GoogleIAB] purchase " + sku);
			if (owned.ContainsKey(sku))
			{
				GoogleIABManager.RaisePurchaseFailed("Item already owned: " + sku, ResponseItemAlreadyOwned);
				return;
			}
			if (!approveNextPurchase)
			{
				GoogleIABManager.RaisePurchaseFailed("Not paid: no payment was made for " + sku, ResponseUserCanceled);
				return;
			}
			approveNextPurchase = false;
			GooglePurchase purchase = new GooglePurchase(sku);
			owned[sku] = purchase;
			GoogleIABManager.RaisePurchaseSucceeded(purchase);
		}

		public static void consumeProduct(string sku)
		{
			Debug.Log("[GoogleIAB] consume " + sku);
			GooglePurchase purchase;
			if (!owned.TryGetValue(sku, out purchase))
			{
				GoogleIABManager.RaiseConsumePurchaseFailed("Item not owned (" + ResponseItemNotOwned + "): " + sku);
				return;
			}
			owned.Remove(sku);
			GoogleIABManager.RaiseConsumePurchaseSucceeded(purchase);
		}
	}
}
