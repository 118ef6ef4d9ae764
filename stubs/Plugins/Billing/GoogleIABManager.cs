// Stand-in of Prime31's GoogleIABManager (Google Play billing): the events through which GoogleIAB
// answers the game, raised in-process by the GoogleIAB stand-in.
using System;

namespace Prime31
{
	public static class GoogleIABManager
	{
		public static event Action<GooglePurchase> purchaseSucceededEvent;

		/// <summary>The reason and the billing response code.</summary>
		public static event Action<string, int> purchaseFailedEvent;

		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;

		/// <summary>The reason.</summary>
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void RaisePurchaseSucceeded(GooglePurchase purchase)
		{
			if (purchaseSucceededEvent != null)
			{
				purchaseSucceededEvent(purchase);
			}
		}

		internal static void RaisePurchaseFailed(string error, int response)
		{
			if (purchaseFailedEvent != null)
			{
				purchaseFailedEvent(error, response);
			}
		}

		internal static void RaiseConsumePurchaseSucceeded(GooglePurchase purchase)
		{
			if (consumePurchaseSucceededEvent != null)
			{
				consumePurchaseSucceededEvent(purchase);
			}
		}

		internal static void RaiseConsumePurchaseFailed(string error)
		{
			if (consumePurchaseFailedEvent != null)
			{
				consumePurchaseFailedEvent(error);
			}
		}
	}
}
