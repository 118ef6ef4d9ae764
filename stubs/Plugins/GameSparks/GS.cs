// Stand-in of the GameSparks SDK's static GS entry point (GameSparks.Core): the service is available once the
// in-process stand-in has started (on first use), and the device session is authenticated after a successful
// DeviceAuthenticationRequest reply. The availability callback is raised from the pump on a later frame.
using System;

namespace GameSparks.Core
{
	public static class GS
	{
		private static Action<bool> gameSparksAvailable;

		public static bool Available {
			get {
				GSStandIn.EnsureStarted();
				return GSStandIn.started;
			}
		}

		public static bool Authenticated {
			get { return GSStandIn.SessionPlayerId != null; }
		}

		/// <summary>Raised with true on the frame after the stand-in starts.</summary>
		public static Action<bool> GameSparksAvailable {
			get { return gameSparksAvailable; }
			set {
				gameSparksAvailable = value;
				GSStandIn.EnsureStarted();
			}
		}
	}
}
