// Stand-in of Unity Ads (UnityEngine.Advertisements): in-process, no ad network. An ad is always ready
// and plays to its end at once: Show logs it and hands ShowResult.Finished to the caller's callback.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isReady()
		{
			return true;
		}

		public static void Initialize(string gameId, bool testMode)
		{
			Debug.Log("[UnityAds] initialize " + gameId + (testMode ? " (test mode)" : ""));
		}

		public static void Show(string placementId, ShowOptions options)
		{
			Debug.Log("[UnityAds] show " + (placementId ?? "default placement") + ": played to the end");
			if (options != null && options.resultCallback != null)
			{
				options.resultCallback(ShowResult.Finished);
			}
		}
	}
}
