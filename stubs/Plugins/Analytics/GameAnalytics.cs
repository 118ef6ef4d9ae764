// Stand-in of the GameAnalytics SDK: in-process, nothing leaves the machine. Each event the game sends is
// written as one line to the console (UnityEngine.Debug.Log) and kept in GameAnalytics.Sent for tests.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace GameAnalyticsSDK
{
	public static class GameAnalytics
	{
		/// <summary>
		/// Every event sent so far, one line each, oldest first (e.g. "design FB_SHARE 1").
		/// </summary>
		public static readonly List<string> Sent = new List<string>();

		public static void NewDesignEvent(string eventName, float eventValue)
		{
			Send("design " + eventName + " " + Number(eventValue));
		}

		public static void NewBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType)
		{
			Send("business " + currency + " " + amount + " " + itemType + " " + itemId + " " + cartType);
		}

		public static void NewResourceEvent(GA_Resource.GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
		{
			Send("resource " + flowType + " " + currency + " " + Number(amount) + " " + itemType + " " + itemId);
		}

		public static void NewProgressionEvent(GA_Progression.GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int score)
		{
			// The stages form one path, "world:level:phase"; the unused trailing ones are left out.
			string path = progression01;
			if (!string.IsNullOrEmpty(progression02))
			{
				path += ":" + progression02;
				if (!string.IsNullOrEmpty(progression03))
				{
					path += ":" + progression03;
				}
			}
			Send("progression " + progressionStatus + " " + path + " " + score);
		}

		public static void NewErrorEvent(GA_Error.GAErrorSeverity severity, string message)
		{
			Send("error " + severity + " " + message);
		}

		private static void Send(string line)
		{
			Sent.Add(line);
			Debug.Log("[GameAnalytics] " + line);
		}

		private static string Number(float value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}
	}

	public class GA_Resource
	{
		public enum GAResourceFlowType
		{
			GAResourceFlowTypeSource,
			GAResourceFlowTypeSink
		}
	}

	public class GA_Progression
	{
		public enum GAProgressionStatus
		{
			Start,
			Complete,
			Fail
		}
	}

	public class GA_Error
	{
		public enum GAErrorSeverity
		{
			Debug,
			Info,
			Warning,
			Error,
			Critical
		}
	}
}

// SplashScreen imports these three namespaces of the SDK but uses nothing from them; a namespace exists
// only through a type in it, so each holds one empty marker.
namespace GameAnalyticsSDK.Wrapper
{
	/// <summary>Marks the namespace the game imports; nothing in it is used.</summary>
	public static class GA_Wrapper
	{
	}
}

namespace GameAnalyticsSDK.Events
{
	/// <summary>Marks the namespace the game imports; nothing in it is used.</summary>
	public static class GA_Events
	{
	}
}

namespace GameAnalyticsSDK.Setup
{
	/// <summary>Marks the namespace the game imports; nothing in it is used.</summary>
	public static class GA_Setup
	{
	}
}
