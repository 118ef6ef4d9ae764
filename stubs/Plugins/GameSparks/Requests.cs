// Stand-in of the GameSparks SDK's request classes (GameSparks.Api.Requests) that the game sends: device sign-in,
// account details, display name change, LogEvent (the server's event scripts) and leaderboard reads. Each is
// answered by the in-process server (GSStandIn) on a later frame.
using System.Collections.Generic;
using UnityEngine;
using GameSparks.Core;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests
{
	public class DeviceAuthenticationRequest : GSTypedRequest<DeviceAuthenticationRequest, AuthenticationResponse>
	{
		// The device signs in with its own id, as the SDK does when no id is set.
		private readonly string deviceId = SystemInfo.deviceUniqueIdentifier;

		internal override GSData Handle() {
			return GSStandIn.DeviceAuthentication(deviceId);
		}
	}

	public class AccountDetailsRequest : GSTypedRequest<AccountDetailsRequest, AccountDetailsResponse>
	{
		internal override GSData Handle() {
			return GSStandIn.AccountDetails();
		}
	}

	public class ChangeUserDetailsRequest : GSTypedRequest<ChangeUserDetailsRequest, ChangeUserDetailsResponse>
	{
		private string displayName;

		public ChangeUserDetailsRequest SetDisplayName(string displayName) {
			this.displayName = displayName;
			return this;
		}

		internal override GSData Handle() {
			return GSStandIn.ChangeUserDetails(displayName);
		}
	}

	public class LogEventRequest : GSTypedRequest<LogEventRequest, LogEventResponse>
	{
		private string eventKey;
		private readonly Dictionary<string, string> attributes = new Dictionary<string, string>();

		public LogEventRequest SetEventKey(string eventKey) {
			this.eventKey = eventKey;
			return this;
		}

		public LogEventRequest SetEventAttribute(string key, string value) {
			attributes[key] = value;
			return this;
		}

		/// <summary>A durable request is resent by the SDK after a lost connection; the in-process server never loses one.</summary>
		public LogEventRequest SetDurable(bool durable) {
			return this;
		}

		internal override GSData Handle() {
			return GSStandIn.LogEvent(eventKey, attributes);
		}
	}

	public class LeaderboardDataRequest : GSTypedRequest<LeaderboardDataRequest, LeaderboardDataResponse>
	{
		private string leaderboardShortCode;
		private long entryCount = 10;
		private long offset = 0;

		public LeaderboardDataRequest SetLeaderboardShortCode(string leaderboardShortCode) {
			this.leaderboardShortCode = leaderboardShortCode;
			return this;
		}

		public LeaderboardDataRequest SetEntryCount(long entryCount) {
			this.entryCount = entryCount;
			return this;
		}

		public LeaderboardDataRequest SetOffset(long offset) {
			this.offset = offset;
			return this;
		}

		internal override GSData Handle() {
			return GSStandIn.LeaderboardData(leaderboardShortCode, offset, entryCount);
		}
	}

	public class GetLeaderboardEntriesRequest : GSTypedRequest<GetLeaderboardEntriesRequest, GetLeaderboardEntriesResponse>
	{
		private readonly List<string> leaderboards = new List<string>();

		public GetLeaderboardEntriesRequest SetLeaderboards(List<string> leaderboards) {
			this.leaderboards.Clear();
			if(leaderboards != null) this.leaderboards.AddRange(leaderboards);
			return this;
		}

		internal override GSData Handle() {
			return GSStandIn.LeaderboardEntries(leaderboards);
		}
	}
}
