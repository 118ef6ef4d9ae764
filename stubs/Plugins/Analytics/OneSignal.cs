// Stand-in of the OneSignal push SDK: only the nested types that src/OneSignal.cs names (its
// OneSignalPlatform interface). The game calls nothing of the SDK, so nothing is sent or logged.
using System.Collections.Generic;

public class OneSignal
{
	public enum LOG_LEVEL
	{
		NONE,
		FATAL,
		ERROR,
		WARN,
		INFO,
		DEBUG,
		VERBOSE
	}

	/// <summary>
	/// Called with a push notification's message, its extra data and whether the app was in front.
	/// </summary>
	public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);
}
