// Stand-in of the GameSparks SDK's response classes (GameSparks.Api.Responses) for the requests the game sends;
// each reads its values from the reply JSON built by the in-process server (GSStandIn).
using System.Collections.Generic;
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
	public class AuthenticationResponse : GSTypedResponse
	{
	}

	public class AccountDetailsResponse : GSTypedResponse
	{
		public string DisplayName {
			get { return data.GetString("displayName"); }
		}
	}

	public class ChangeUserDetailsResponse : GSTypedResponse
	{
	}

	public class LogEventResponse : GSTypedResponse
	{
	}

	public class LeaderboardDataResponse : GSTypedResponse
	{
		/// <summary>The page's entries in rank order; empty when the reply has none.</summary>
		public IEnumerable<_LeaderboardData> Data {
			get {
				List<_LeaderboardData> entries = new List<_LeaderboardData>();
				List<GSData> list = data.GetGSDataList("data");
				if(list != null) {
					foreach(GSData item in list) {
						entries.Add(new _LeaderboardData(item));
					}
				}
				return entries;
			}
		}

		/// <summary>One row of a leaderboard: "userId", "userName", "score", "rank".</summary>
		public class _LeaderboardData : GSData
		{
			internal _LeaderboardData(GSData source) {
				foreach(KeyValuePair<string, object> pair in source.JSONData) {
					Set(pair.Key, pair.Value);
				}
			}

			public string UserName {
				get { return GetString("userName"); }
			}

			public long? Rank {
				get { return GetNumber("rank"); }
			}
		}
	}

	public class GetLeaderboardEntriesResponse : GSTypedResponse
	{
	}
}
