/*
 * Wraps GameSparks requests in static calls that report through optional success and failure
 * callbacks and cache what they fetch in static fields. CheckPlugin is the entry point. Once the
 * service is available, it device-authenticates if needed and then loads server time, bitcoin
 * settings and custom settings one after another. Each step starts only when the one before
 * succeeds, and isInitialized is set at the end. The leaderboard and score calls depend on that
 * chain, because they read the current cycle id from gameSettings and give up while it is missing.
 * Player details cached by GetPlayer or RegisterPlayer drive Authenticated and CheckPlayerAccount,
 * and the Create methods turn cached raw data into the plain helper classes at the end of the
 * file.
 */
using UnityEngine;
using System.Collections.Generic;

using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;


public class KS_GameSparks : MonoBehaviour {

	/// <summary>
	/// Callbacks take one optional value whose type depends on the caller: the server time as a
	/// double, the mailbox list, an error JSON string, the response's error data, or nothing.
	/// </summary>
	public delegate void KSGameSparksDelegate(object data = null);

	/// <summary>
	/// Becomes true only when the whole game-data chain has succeeded; nothing here sets it back to
	/// false.
	/// </summary>
	public static bool isInitialized = false;

	// instance
	public static KS_GameSparks instance = null;

	// for server time
	public static double serverTime;

	/// <summary>
	/// Null until GetBitcoinSettings succeeds, and replaced by a new object on each later success;
	/// leaderboard and score calls refuse to run while it or its currLeaderBoard is missing.
	/// </summary>
	public static AppBitcoinSettings gameSettings;

	// for generic data sharing to gamesparks
	private static GSData customSettings;

	// For user account
	private static List<LeaderboardDataResponse._LeaderboardData> leaderboardData = new List<LeaderboardDataResponse._LeaderboardData>();
	/// <summary>
	/// Filled by GetPlayer or RegisterPlayer; once set, GetPlayer answers from it without asking
	/// the server, so only RegisterPlayer refreshes it.
	/// </summary>
	private static AccountDetailsResponse playerData;
	/// <summary>
	/// The player's own entry on the current board, read by CreateUserLeaderboardEntry.
	/// </summary>
	private static GSData playerLeaderboardRanking;

	// For user mailbox
	private static List<GSData> mailboxItems = new List<GSData>();

	// For script messages
	private static System.Action<ScriptMessage> OnScriptMessagehandler;

	//============================================================
	//
	//		Monobehaviours here
	//
	//============================================================

	void Start() {
		// Only the first instance claims the static slot and registers the script listener; a
		// later copy leaves both alone, so the listener is not added twice.
		if(instance == null) {
			instance = this;
			ScriptMessage.Listener += OnScriptMessageReceived;
		}
	}

	//============================================================
	//
	//		Public Static Functions here
	//
	//============================================================

	public static bool Available() {
		return GS.Available;
	}

	public static bool Authenticated() {
		// A device that has authenticated but has no display name yet, or whose details were never
		// fetched, counts as not authenticated here.
		return GS.Authenticated && (playerData != null) && !string.IsNullOrEmpty(playerData.DisplayName);
	}

	/// <summary>
	/// Success comes only after authentication and the game-data load; failure carries a message
	/// telling which step stopped the chain.
	/// </summary>
	public static void CheckPlugin(KSGameSparksDelegate onSuccess = null, KSGameSparksDelegate onFail = null) {

		if(GS.Available) {
			CheckAuthentication(onSuccess, onFail);
		} else {
			// Only local-network reachability goes on; carrier data or no network fails at once,
			// with the reachability value in the message.
			if(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) {
				GS.GameSparksAvailable = (isAvailable) => {
					GS.GameSparksAvailable = null;
					if(isAvailable) {
						CheckAuthentication(onSuccess, onFail);
					} else {
						Debug.Log("ks gamesparks: gamesparks was disconnected");
						if(onFail != null) { onFail("NO NET BITCH!"); return; }
					}
				};
				// When an earlier chain has completed, authentication is started at once, else
				// onFail is called at once; either answer takes the handler back, so the chain
				// answers only once.
				GS.GameSparksAvailable = null;
				if(isInitialized) {
					CheckAuthentication(onSuccess, onFail);
				} else {
					if(onFail != null) { onFail("NO NET BITCH!"); return; }
				}
			} else {
				if(onFail != null) { onFail("ks gamesparks: carrier not reachable: " + Application.internetReachability.ToString()); return; }
			}
		}
	}

	private static void CheckAuthentication(KSGameSparksDelegate onSuccess = null, KSGameSparksDelegate onFail = null) {
		// An existing session skips device authentication, but the game data is still reloaded
		// every time.
		if(GS.Authenticated) {
			CheckGameData(onSuccess, onFail);
		} else {
			// On failure the raw response JSON goes to onFail and the data chain never starts.
			new DeviceAuthenticationRequest().Send((response)=> {
				if (!response.HasErrors) {
					Debug.Log("ks gamesparks: success in rush registering device: " + response.JSONString);
					CheckGameData(onSuccess, onFail);
				} else {
					Debug.Log("ks gamesparks: error in rush registering device: " + response.JSONString);
					if(onFail != null) { onFail(response.JSONString); return; }
				}
			});
		}
	}

	private static void CheckGameData (KSGameSparksDelegate onSuccess = null, KSGameSparksDelegate onFail = null) {

		// Any failure in the chain is reported with a fixed message, so the detailed cause reaches
		// only the log.
		UpdateGameData(
			(dataUpdate) => {
				isInitialized = true;
				if(onSuccess != null) { onSuccess(); return; }
			},
			(dataFail) => {
				if(onFail != null) { onFail("NO DATA BITCH!"); return; }
			}
		);
	}

	private static void UpdateGameData(KSGameSparksDelegate onSuccess = null, KSGameSparksDelegate onFail = null) {

		// The loads run strictly in order: server time, then bitcoin settings, then custom
		// settings. The first failure goes straight to onFail and the remaining loads never start.
		GetServerTime(
			(dataServerTime) => {
				GetBitcoinSettings(
					(dataBitCoinSettings) => {
						GetCustomSettings(onSuccess, onFail);
					}, onFail
				);
			}, onFail
		);
	}

	private static void GetBitcoinSettings(KSGameSparksDelegate onSuccess = null, KSGameSparksDelegate onFail = null) {
		new LogEventRequest()
			.SetEventKey("getBitcoinSettings")
			.Send((response) => {
			if (!response.HasErrors) {
				Debug.Log("ks gamesparks: success in getting bitcoin settings");
				// The settings arrive as strings inside the appSettings object of the script data
				// and are copied field by field, with no conversion.
				GSData appSettings = response.ScriptData.GetGSData("appSettings");

				// A new object is built each time, so code still holding the old gameSettings
				// keeps the old values.
				gameSettings = new AppBitcoinSettings();

				gameSettings.gameName = appSettings.GetString("gameName");
				gameSettings.currLeaderBoard = appSettings.GetString("currLeaderBoard");
				gameSettings.cycleEndTimestamp = appSettings.GetString("cycleEndTimestamp");
				gameSettings.rewardAmt = appSettings.GetString("rewardAmt");
				gameSettings.rewardType = appSettings.GetString("rewardType");

				if(onSuccess != null) { onSuccess(); return; }

			} else {
				Debug.Log("ks gamesparks: error in getting bitcoin settings: " + response.JSONString);
				if(onFail != null) { onFail(); return; }
			}
		});
	}

	private static void GetCustomSettings(KSGameSparksDelegate onSuccess = null, KSGameSparksDelegate onFail = null) {
		new LogEventRequest()
			.SetEventKey("getCustomSettings")
			.Send((response) => {
			if (!response.HasErrors) {
				Debug.Log("ks gamesparks: success in getting custom settings");
				// The whole custom settings object is replaced; GetCustomData reads its keys.
				customSettings = response.ScriptData.GetGSData("customSettings");

				if(onSuccess != null) { onSuccess(); return; }

			} else {
				Debug.Log("ks gamesparks: error in getting custom settings: " + response.JSONString);
				if(onFail != null) { onFail(); return; }
			}
		});
	}

	public static string GetCustomData(string dataKey) {
		// Returns null until custom settings have loaded.
		return (customSettings != null) ? customSettings.GetString(dataKey) : null;
	}

	public static string GetPlayerName() {
		return (playerData != null) ? playerData.DisplayName : null;
	}

	//============================================================
	//
	//		Public Static Functions, Misc
	//
	//============================================================

	// get server time
	private static void GetServerTime(KSGameSparksDelegate onSuccess = null, KSGameSparksDelegate onFail = null) {
		new LogEventRequest()
			.SetEventKey("getServerTime")
			.Send((response) => {

			if (!response.HasErrors) {
				// A response without serverTime stores 0 instead of failing, so a success
				// reporting 0 means the value was missing or zero.
				long? time = response.ScriptData.GetNumber("serverTime");
				serverTime = System.Convert.ToDouble(time != null ? time : 0);
				Debug.Log("ks gamesparks: success in getting server time: " + serverTime);
				if(onSuccess != null) { onSuccess(serverTime); return; }

			} else {
				Debug.Log("ks gamesparks: error in getting server time: " + response.JSONString);
				// On failure serverTime falls back to the device clock as whole seconds since the
				// Unix epoch; for example a span of 12.7 seconds is truncated to 12.
				serverTime = System.Math.Truncate((System.DateTime.Now.ToUniversalTime() - new System.DateTime(1970, 1, 1)).TotalSeconds);
				if(onFail != null) { onFail(response.JSONString); return; }
			}
		});
	}

	/// <summary>
	/// Same request and handling as GetServerTime, but public; both write the shared serverTime.
	/// </summary>
	public static void GetServerTimeforLB(KSGameSparksDelegate onSuccess = null, KSGameSparksDelegate onFail = null) {
		new LogEventRequest()
			.SetEventKey("getServerTime")
			.Send((response) => {

			if (!response.HasErrors) {
				long? time = response.ScriptData.GetNumber("serverTime");
				serverTime = System.Convert.ToDouble(time != null ? time : 0);
				Debug.Log("ks gamesparks: success in getting server time: " + serverTime);
				if(onSuccess != null) { onSuccess(serverTime); return; }

			} else {
				Debug.Log("ks gamesparks: error in getting server time: " + response.JSONString);
				serverTime = System.Math.Truncate((System.DateTime.Now.ToUniversalTime() - new System.DateTime(1970, 1, 1)).TotalSeconds);
				if(onFail != null) { onFail(response.JSONString); return; }
			}
		});
	}

	//============================================================
	//
	//		Public Static Functions, User account
	//
	//============================================================

	// get player
	public static void GetPlayer(KSGameSparksDelegate onSuccess = null, KSGameSparksDelegate onFail = null) {
		// A cached player answers at once with no request, and onFail is never called on this
		// path.
		if(playerData != null) {
			if(onSuccess != null) {
				Debug.Log("ks gamesparks: retrieved user details: " + playerData.JSONString);
				onSuccess();
			}
			return;
		}

		// Only a successful response is cached; after a failure the next call asks the server
		// again.
		new AccountDetailsRequest().Send((response)=> {
			if (!response.HasErrors) {
				Debug.Log("ks gamesparks: retrieved user details: " + response.JSONString);
				playerData = response;
				if(onSuccess != null) { onSuccess(); return; }
			} else {
				Debug.Log("ks gamesparks: can't get user details: " + response.JSONString);
				if(onFail != null) { onFail(response.JSONString); return; }
			}
		});
	}

	public static void GetPlayerMailbox(KSGameSparksDelegate onSuccess = null, KSGameSparksDelegate onFail = null) {
		new LogEventRequest()
			.SetEventKey("getPlayerMailBox")
			.Send((response)=> {
			if(!response.HasErrors) {
				Debug.Log("ks gamesparks: retrieved user mailbox: " + response.JSONString);
				// The cached list is replaced, and that same list object is passed to onSuccess;
				// CreateMailboxItems builds from whatever was fetched last.
				mailboxItems = response.ScriptData.GetGSDataList("mailbox");
				if(onSuccess != null) { onSuccess(mailboxItems); return; }
			} else {
				Debug.Log("ks gamesparks: can't get user mailbox: " + response.JSONString);
				if(onFail != null) { onFail(response.JSONString); return; }
			}
		});
	}

	/// <summary>
	/// Returns an empty list before any mailbox fetch, otherwise one item per raw entry.
	/// </summary>
	public static List<KS_MailboxItem> CreateMailboxItems() {
		List<KS_MailboxItem> mailboxItemsTemp = new List<KS_MailboxItem>();
		for(int i=0; i < mailboxItems.Count; i++) {
			mailboxItemsTemp.Add(new KS_MailboxItem(mailboxItems[i]));
		}
		return mailboxItemsTemp;
	}

	public static void CheckPlayerAccount(KSGameSparksDelegate onAccountExists = null, KSGameSparksDelegate onAccountNotExists = null) {
		// GetPlayer must have succeeded first; otherwise the error is logged and neither callback
		// runs.
		if(playerData == null) {
			Debug.LogError("ks gamesparks: error, load player data first before checking player account");
			return;
		}

		if(!string.IsNullOrEmpty(playerData.DisplayName)) {
			Debug.Log("ks gamesparks: player name already set");
			if(onAccountExists != null) { onAccountExists(); return; }
		} else {
			Debug.Log("ks gamesparks: player name not set, need to ask for player name");
			if(onAccountNotExists != null) { onAccountNotExists(); return; }
		}
	}

	// register player for the first time with name
	public static void RegisterPlayer(string displayName, KSGameSparksDelegate onSuccess = null, KSGameSparksDelegate onFail = null) {
		// Setting the name is followed by a fresh details request, since GetPlayer would answer
		// from the old cache; only then does playerData carry the name that Authenticated and
		// CheckPlayerAccount look for.
		new ChangeUserDetailsRequest().SetDisplayName(displayName).Send((response) => {
			if (!response.HasErrors) {
				Debug.Log("ks gamesparks: success in setting player name: " + response.JSONString);

				new AccountDetailsRequest().Send((responseAgain) => {
					if (!responseAgain.HasErrors) {
						Debug.Log("ks gamesparks: retrieved user details again: " + responseAgain.JSONString);
						playerData = responseAgain;
						if(onSuccess != null) { onSuccess(); return; }
					} else {
						Debug.Log("ks gamesparks: can't get user details again: " + responseAgain.JSONString);
						// The new name is already set on the server at this point, yet onFail runs
						// and playerData keeps the old details.
						if(onFail != null) { onFail(responseAgain.JSONString); return; }
					}
				});

			} else {
				Debug.Log("ks gamesparks: error in setting player name: " + response.JSONString);
				if(onFail != null) { onFail(response.JSONString); return; }
			}
		});
	}

	//============================================================
	//
	//		Public Static Functions, Leaderboard
	//
	//============================================================

	// get leaderboard
	public static void GetLeaderboard(int offset = 0, int entryCount = 10, KSGameSparksDelegate onSuccess = null, KSGameSparksDelegate onFail = null) {
		// The board short code needs the current cycle id, so without loaded settings onFail gets
		// null and no request is sent.
		if(gameSettings == null || string.IsNullOrEmpty(gameSettings.currLeaderBoard)) {
			Debug.Log("ks gamesparks: can't get leaderboard, gamesettings not yet loaded, exiting...");
			if(onFail != null) { onFail(null); }
			return;
		}

		// The short code is the fixed prefix plus the cycle id; for example a currLeaderBoard of
		// "7" gives "highScoreLeaderBoard.cycle.7".
		new LeaderboardDataRequest()
		.SetLeaderboardShortCode("highScoreLeaderBoard.cycle." + gameSettings.currLeaderBoard)
		.SetEntryCount(entryCount)
		.SetOffset(offset)
		.Send((response) => {
			if (!response.HasErrors) {
				Debug.Log("ks gamesparks: success in getting leaderboard: " + response.JSONString);
				// Only the default request (offset 0, 10 entries) replaces the cache. Every other
				// request puts its entries in place from the offset, over any already there, and keeps
				// the rest. The offset must be at most the cache count, or Insert throws.
				if(offset == 0 && entryCount == 10) {
					leaderboardData.Clear();
					leaderboardData.AddRange(response.Data);
				} else {
					// Example: with 10 cached entries, offset 5 and 10 returned entries replace
					// positions 5 to 9 and append the other five, leaving 15 entries.
					int incrementer = 0;
					foreach(LeaderboardDataResponse._LeaderboardData entry in response.Data) {
						Debug.Log(offset + " " + entry.Rank);
						if(offset+incrementer < leaderboardData.Count) leaderboardData.RemoveAt(offset+incrementer);
						leaderboardData.Insert(offset+incrementer, entry);
						incrementer++;
					}
				}
				if(onSuccess != null) { onSuccess(); return; }
			} else {
				Debug.Log("ks gamesparks: error in getting leaderboard: " + response.JSONString);
				// Unlike most callers here, onFail gets the response's error data rather than its
				// JSON string.
				if(onFail != null) { onFail(response.Errors); return; }
			}
		});
	}

	public static void GetUserLeaderboardRanking(KSGameSparksDelegate onSuccess = null, KSGameSparksDelegate onFail = null) {
		if(gameSettings == null || string.IsNullOrEmpty(gameSettings.currLeaderBoard)) {
			Debug.Log("ks gamesparks: can't get leaderboard, gamesettings not yet loaded, exiting...");
			if(onFail != null) { onFail(null); }
			return;
		}

		// Kept in a local because it is both the requested board and the key of the player's entry
		// in the response.
		string currLeaderboard = "highScoreLeaderBoard.cycle." + gameSettings.currLeaderBoard;

		new GetLeaderboardEntriesRequest()
		.SetLeaderboards(new List<string>() {currLeaderboard})
		.Send((response) => {
			if (!response.HasErrors) {
				Debug.Log("ks gamesparks: success in getting own leaderboard: " + response.JSONString);
				// The player's entry is read from the response data, using the full board short
				// code as the key; it is null when the player has no entry.
				playerLeaderboardRanking = response.BaseData.GetGSData(currLeaderboard);
				if(onSuccess != null) { onSuccess(); return; }
			} else {
				Debug.Log("ks gamesparks: error in getting own leaderboard: " + response.JSONString);
				if(onFail != null) { onFail(); return; }
			}
		});
	}

	public static List<KS_LeaderboardEntry> CreateLeaderboardEntries() {
		List<KS_LeaderboardEntry> leaderboardEntriesTemp = new List<KS_LeaderboardEntry>();
		// Null entries are skipped, so the result can be shorter than the cache.
		for(int i=0; i < leaderboardData.Count; i++) {
			if(leaderboardData[i] != null) {
				leaderboardEntriesTemp.Add(new KS_LeaderboardEntry(leaderboardData[i]));
			}
		}
		return leaderboardEntriesTemp;
	}

	public static KS_LeaderboardEntry CreateUserLeaderboardEntry() {
		// With no ranking cached, an empty entry is returned whose name, score and rank are all
		// null.
		if(playerLeaderboardRanking != null) return new KS_LeaderboardEntry(playerLeaderboardRanking);
		else return new KS_LeaderboardEntry();
	}

	// submit score
	public static void SubmitScore(int score, KSGameSparksDelegate onSuccess = null, KSGameSparksDelegate onFail = null) {
		if(gameSettings == null || string.IsNullOrEmpty(gameSettings.currLeaderBoard)) {
			Debug.Log("ks gamesparks: can't get leaderboard, gamesettings not yet loaded, exiting...");
			if(onFail != null) { onFail(); }
			return;
		}

		// The score goes as a string attribute, tagged with the cycle id from the last
		// gameSettings load.
		new LogEventRequest()
			.SetEventKey("postScore")
			.SetDurable(true)
			.SetEventAttribute("score", score.ToString())
			.SetEventAttribute("cycle", gameSettings.currLeaderBoard)
			.Send((response) => {
			if (!response.HasErrors) {
				Debug.Log("ks gamesparks: posted score successfully: " + response.JSONString);
				if(onSuccess != null) { onSuccess(); return; }
			} else {
				Debug.Log("ks gamesparks: failed to post score: " + response.JSONString);
				if(onFail != null) { onFail(); return; }
			}
		});
	}

	// LISTENERS
	static void OnScriptMessageReceived(ScriptMessage message) {

	    Debug.Log("script message received, summary: " + message.Summary + " SubTitle: " + message.SubTitle + " Title: " + message.Title);

	    // Every message is logged, but it is passed on only when a handler is set.
	    if(OnScriptMessagehandler != null) OnScriptMessagehandler(message);
	}

	void OnDestroy() {
		// This unhooks the static listener, only in the copy that registered it.
		if(instance == this) ScriptMessage.Listener -= OnScriptMessageReceived;
	}
}

//============================================================
//
//		Helper Classes [LeaderboardEntry]
//
//============================================================
public class KS_LeaderboardEntry {

	/// <summary>
	/// All three fields hold display text, filled either from a board row or from the player's own
	/// GSData entry; the parameterless constructor leaves them null.
	/// </summary>
	public string name;
	public string score;
	public string rank;

	public KS_LeaderboardEntry() {}

	// initialization
	public KS_LeaderboardEntry(LeaderboardDataResponse._LeaderboardData data) {
		Initialize(data);
	}

	public KS_LeaderboardEntry(GSData data) {
		Initialize(data);
	}

	public void Initialize(LeaderboardDataResponse._LeaderboardData data) {
		name = data.UserName;
		// A board row carries its score only in the raw JSON, so it is read from there and turned
		// into text.
		score = data.JSONData["score"].ToString();
		rank = data.Rank.ToString();
	}

	public void Initialize(GSData data) {
		// The player's own entry is read through the keys userName, score and rank.
		name = data.GetString("userName");
		score = data.GetInt("score").ToString();
		rank = data.GetInt("rank").ToString();
	}
}

/// <summary>
/// One mailbox entry built from the raw GSData list; every field is kept as text except score.
/// </summary>
public class KS_MailboxItem {

	public string id;
	public string name;
	public string rank;
	public string expiry;
	public string rewardType;
	public string rewardAmt;
	public string cycle;
	public int score;

	public KS_MailboxItem() {}

	// initialization
	public KS_MailboxItem(GSData data) {
		Initialize(data);
	}

	public void Initialize(GSData data) {
		id = data.GetString("id");
		name = data.GetString("name");
		rewardAmt = data.GetString("rewardAmt");
		rank = data.GetString("rank");
		expiry = data.GetString("expiry");
		rewardType = data.GetString("rewardType");
		cycle = data.GetString("cycle");
		score = (int) data.GetInt("score");
	}
}

//============================================================
//
//		Helper Classes [Custom Settings]
//
//============================================================
public class AppBitcoinSettings {

	public string gameName;
	/// <summary>
	/// The cycle id: it is appended to the board prefix and sent with each score, and while it is
	/// empty the leaderboard and score calls only report failure.
	/// </summary>
	public string currLeaderBoard;
	public string rewardAmt;
	public string rewardType;
	public string cycleEndTimestamp;

	public AppBitcoinSettings() {}

	public override string ToString() {
		// Null fields print as empty text, because string concatenation treats null as empty.
		return "gameName: " + gameName +
		       ", currLeaderBoard: " + currLeaderBoard +
		       ", rewardAmt: " + rewardAmt +
		       ", rewardType: " + rewardType +
		       ", cycleEndTimestamp: " + cycleEndTimestamp;
	}
}
