/*
 * Static wrappers over GameAnalytics: each method logs a summary to the console and forwards its
 * arguments to the matching GameAnalytics.New*Event call.
 */
using UnityEngine;
using GameAnalyticsSDK;

namespace utilities
{
	public class DraveVia
	{
		/// <summary>
		/// fltEventValue is 1 when the caller passes only a name.
		/// </summary>
		public static void DesignEvent(string strEventName, float fltEventValue = 1f)
		{
			Debug.Log("Sending Design Event: " + strEventName);
			GameAnalytics.NewDesignEvent(strEventName, fltEventValue);
		}

		public static void BusinessEvent(string strCurrency, int intAmount, string strItemType, string strCartType)
		{
			Debug.Log("Sending Business Event: " + strItemType + "_" + intAmount + " - " + intAmount);
			// The amount comes in cents, as GameAnalytics takes it. The item type sent is always
			// "GEM", and strItemType goes in the item-id slot.
			GameAnalytics.NewBusinessEvent(strCurrency, intAmount, "GEM", strItemType, strCartType);
		}

		/// <summary>
		/// flowType states whether the amount is a source or a sink of the currency.
		/// </summary>
		public static void ResourceEvent(GA_Resource.GAResourceFlowType flowType, string strCurrency, float fltAmount, string strItemType, string strItemId)
		{
			Debug.Log("Sending Resource Event: " + flowType + " - " + strItemId);
			GameAnalytics.NewResourceEvent(flowType, strCurrency, fltAmount, strItemType, strItemId);
		}

		/// <summary>
		/// All three stage strings and the score pass through unchanged; the log shows only the
		/// status and score.
		/// </summary>
		public static void ProgressionEvent(GA_Progression.GAProgressionStatus progressionStatus, string strStage01, string strStage02, string strStage03, int intScore)
		{
			Debug.Log("Sending Progression Event: " + progressionStatus + " - " + intScore);
			GameAnalytics.NewProgressionEvent(progressionStatus, strStage01, strStage02, strStage03, intScore);
		}

		public static void ErrorEvent(GA_Error.GAErrorSeverity severity, string strMessage)
		{
			Debug.Log("Sending Error Event: " + severity + " - " + strMessage);
			GameAnalytics.NewErrorEvent(severity, strMessage);
		}
	}

}
