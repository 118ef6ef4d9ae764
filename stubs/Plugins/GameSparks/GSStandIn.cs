// Stand-in of the GameSparks game server (the cloud service behind the SDK), in-process: players by device id,
// display names, the game's LogEvent scripts (getServerTime, getBitcoinSettings, getCustomSettings,
// getPlayerMailBox, postScore) and the per-cycle high score leaderboards "highScoreLeaderBoard.cycle.<n>" built
// from posted scores. The server keeps its state in a file of the data folder (gamesparks-server.json), as a real
// server keeps it between the game's runs; a new data folder is another device with its own server and session.
// getCustomSettings answers the file's "gameVersion", the lowest version allowed to play (the operator's setting).
// Requests are queued and answered by GSStandInPump on a later frame. The host and tests use QueueMailboxPrize,
// PostScore, Reset.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using GameSparks.Core;
using Newtonsoft.Json.Linq;

namespace GameSparks
{
	public static class GSStandIn
	{
		private class Player
		{
			public string id;
			public string deviceId;
			public string displayName;
		}

		private class Score
		{
			public string playerId;
			public long score;
			public long order;	// when the best score was set; the earlier one ranks first on a tie
		}

		private class Pending
		{
			public int frame;
			public Action deliver;
		}

		private const string LeaderboardPrefix = "highScoreLeaderBoard.cycle.";
		// One leaderboard cycle (and a prize's time to claim) lasts a week.
		private const long CycleSeconds = 7L * 24L * 60L * 60L;
		// Prize-cycle settings handed out by getBitcoinSettings.
		private const string GameName = "Kitty Swipe";
		private const string RewardType = "GEM";
		private const string RewardAmt = "100";

		// client side: the SDK's connection and session
		internal static bool started = false;
		internal static bool availabilityAnnounced = false;
		internal static string sessionPlayerId = null;
		internal static string SessionPlayerId {
			get { Sync(); return sessionPlayerId; }
		}
		private static GSStandInPump pump;
		private static readonly List<Pending> pending = new List<Pending>();

		// server side
		private static readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
		private static readonly Dictionary<string, Dictionary<string, Score>> scoresByCycle = new Dictionary<string, Dictionary<string, Score>>();
		private static readonly List<GSData> mailbox = new List<GSData>();
		private static int cycleNumber = 0;
		private static long cycleEnd = 0;
		private static long scoreOrder = 0;
		private static int mailCount = 0;
		// the lowest game version allowed to play: the operator's setting, this build's own when the state file is made
		private static string gameVersion = null;
		// the data folder whose state file the server state was read from
		private static string statePath = null;

		//============================================================
		//		API for the host and tests
		//============================================================

		/// <summary>
		/// Queues a prize in this device's player mailbox; the next getPlayerMailBox hands it over (as the mailbox item
		/// fields id, name, rank, expiry, rewardType, rewardAmt, cycle, score) and drops it. rewardType is what the
		/// game's mailbox takes: "GOLD", "GEM", "LIFE" or a cat's name.
		/// </summary>
		public static void QueueMailboxPrize(string rewardType, int rewardAmt, int rank = 1, int score = 0) {
			Sync();
			mailCount++;
			GSData item = new GSData()
				.Set("id", "mail" + mailCount.ToString(CultureInfo.InvariantCulture))
				.Set("rank", rank.ToString(CultureInfo.InvariantCulture))
				.Set("expiry", (Now() + CycleSeconds).ToString(CultureInfo.InvariantCulture))
				.Set("rewardType", rewardType)
				.Set("rewardAmt", rewardAmt.ToString(CultureInfo.InvariantCulture))
				.Set("cycle", CurrentCycle().ToString(CultureInfo.InvariantCulture))
				.Set("score", score);
			mailbox.Add(item);
			SaveState();
		}

		/// <summary>Posts a score of another player (by name) to the current cycle's leaderboard; the best score counts.</summary>
		public static void PostScore(string playerName, long score) {
			Sync();
			string id = HexId("name:" + playerName);
			Player player;
			if(!players.TryGetValue(id, out player)) {
				player = new Player();
				player.id = id;
				player.displayName = playerName;
				players[id] = player;
			}
			RecordScore(id, CurrentCycle().ToString(CultureInfo.InvariantCulture), score);
			SaveState();
		}

		/// <summary>Forgets every player, score and prize, ends the session and drops replies not yet delivered.</summary>
		public static void Reset() {
			Sync();
			players.Clear();
			scoresByCycle.Clear();
			mailbox.Clear();
			pending.Clear();
			sessionPlayerId = null;
			cycleNumber = 0;
			cycleEnd = 0;
			scoreOrder = 0;
			mailCount = 0;
			SaveState();
		}

		//============================================================
		//		SDK side: start, queue, delivery
		//============================================================

		internal static void EnsureStarted() {
			Sync();
			if(pump == null) {
				GameObject go = new GameObject("GameSparks");
				pump = go.AddComponent<GSStandInPump>();
				UnityEngine.Object.DontDestroyOnLoad(go);
			}
			started = true;
		}

		internal static void Enqueue(Action deliver) {
			EnsureStarted();
			Pending item = new Pending();
			item.frame = Time.frameCount;
			item.deliver = deliver;
			pending.Add(item);
		}

		// Called by the pump once a frame: announces availability once, then answers every request sent on another
		// (earlier) frame, in the order they were sent.
		internal static void Deliver() {
			Sync();
			if(!availabilityAnnounced) {
				availabilityAnnounced = true;
				Action<bool> onAvailable = GS.GameSparksAvailable;
				if(onAvailable != null) {
					try { onAvailable(true); }
					catch(Exception e) { Debug.LogError("GameSparks: availability callback failed: " + e); }
				}
			}

			int frame = Time.frameCount;
			List<Pending> due = new List<Pending>();
			foreach(Pending item in pending) {
				if(item.frame != frame) due.Add(item);
			}
			foreach(Pending item in due) {
				pending.Remove(item);
			}
			foreach(Pending item in due) {
				try { item.deliver(); }
				catch(Exception e) { Debug.LogError("GameSparks: response callback failed: " + e); }
			}
		}

		//============================================================
		//		server side: request handlers
		//============================================================

		internal static GSData DeviceAuthentication(string deviceId) {
			Sync();
			if(string.IsNullOrEmpty(deviceId)) return Error(".AuthenticationResponse", "deviceId", "REQUIRED");

			string id = HexId("device:" + deviceId);
			Player player;
			bool newPlayer = !players.TryGetValue(id, out player);
			if(newPlayer) {
				player = new Player();
				player.id = id;
				player.deviceId = deviceId;
				players[id] = player;
				SaveState();
			}
			sessionPlayerId = id;

			return new GSData()
				.Set("@class", ".AuthenticationResponse")
				.Set("authToken", HexId("session:" + id + ":" + Now().ToString(CultureInfo.InvariantCulture)))
				.Set("displayName", player.displayName)
				.Set("newPlayer", newPlayer)
				.Set("userId", id);
		}

		internal static GSData AccountDetails() {
			Player player = SessionPlayer();
			if(player == null) return NotAuthorized(".AccountDetailsResponse");

			return new GSData()
				.Set("@class", ".AccountDetailsResponse")
				.Set("displayName", player.displayName)
				.Set("userId", player.id);
		}

		internal static GSData ChangeUserDetails(string displayName) {
			Player player = SessionPlayer();
			if(player == null) return NotAuthorized(".ChangeUserDetailsResponse");

			if(displayName != null) player.displayName = displayName;
			SaveState();
			return new GSData().Set("@class", ".ChangeUserDetailsResponse");
		}

		internal static GSData LogEvent(string eventKey, Dictionary<string, string> attributes) {
			Player player = SessionPlayer();
			if(player == null) return NotAuthorized(".LogEventResponse");

			GSData scriptData = new GSData();
			switch(eventKey) {
				case "getServerTime":
					scriptData.Set("serverTime", Now());
					break;

				case "getBitcoinSettings": {
					int cycle = CurrentCycle();
					scriptData.Set("appSettings", new GSData()
						.Set("gameName", GameName)
						.Set("currLeaderBoard", cycle.ToString(CultureInfo.InvariantCulture))
						.Set("cycleEndTimestamp", cycleEnd.ToString(CultureInfo.InvariantCulture))
						.Set("rewardAmt", RewardAmt)
						.Set("rewardType", RewardType));
					break;
				}

				case "getCustomSettings":
					scriptData.Set("customSettings", new GSData()
						.Set("gameVersion", gameVersion));
					break;

				case "getPlayerMailBox": {
					List<GSData> items = new List<GSData>();
					foreach(GSData item in mailbox) {
						items.Add(item.Set("name", player.displayName));
					}
					mailbox.Clear();
					SaveState();
					scriptData.Set("mailbox", items);
					break;
				}

				case "postScore": {
					string scoreText;
					long score;
					if(!attributes.TryGetValue("score", out scoreText) || !long.TryParse(scoreText, NumberStyles.Integer, CultureInfo.InvariantCulture, out score)) {
						return Error(".LogEventResponse", "score", "REQUIRED");
					}
					string cycle;
					if(!attributes.TryGetValue("cycle", out cycle) || string.IsNullOrEmpty(cycle)) {
						cycle = CurrentCycle().ToString(CultureInfo.InvariantCulture);
					}
					RecordScore(player.id, cycle, score);
					SaveState();
					break;
				}

				default:
					return Error(".LogEventResponse", "eventKey", "INVALID");
			}

			return new GSData()
				.Set("@class", ".LogEventResponse")
				.Set("scriptData", scriptData);
		}

		internal static GSData LeaderboardData(string shortCode, long offset, long entryCount) {
			if(SessionPlayer() == null) return NotAuthorized(".LeaderboardDataResponse");

			// A cycle's board exists once a score has been posted to it.
			List<Score> ranked = Ranked(shortCode);
			if(ranked == null) return Error(".LeaderboardDataResponse", "leaderboardShortCode", "INVALID");

			List<GSData> rows = new List<GSData>();
			long start = Math.Max(0L, offset);
			for(long i = start; i < ranked.Count && i < start + entryCount; i++) {
				rows.Add(Row(ranked[(int) i], i + 1));
			}

			return new GSData()
				.Set("@class", ".LeaderboardDataResponse")
				.Set("leaderboardShortCode", shortCode)
				.Set("data", rows);
		}

		// The session player's own row on each board, keyed by the board's short code; null when the player has none.
		internal static GSData LeaderboardEntries(List<string> shortCodes) {
			Player player = SessionPlayer();
			if(player == null) return NotAuthorized(".GetLeaderboardEntriesResponse");

			GSData reply = new GSData().Set("@class", ".GetLeaderboardEntriesResponse");
			foreach(string shortCode in shortCodes) {
				GSData row = null;
				List<Score> ranked = Ranked(shortCode);
				if(ranked != null) {
					for(int i = 0; i < ranked.Count; i++) {
						if(ranked[i].playerId == player.id) {
							row = Row(ranked[i], i + 1);
							break;
						}
					}
				}
				reply.Set(shortCode, row);
			}
			return reply;
		}

		//============================================================
		//		server side: helpers
		//============================================================

		private static Player SessionPlayer() {
			Sync();
			Player player;
			if(sessionPlayerId == null || !players.TryGetValue(sessionPlayerId, out player)) return null;
			return player;
		}

		private static long Now() {
			return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		// The running cycle's number; the first starts when the server is first asked, and a new one begins each time
		// the running one ends.
		private static int CurrentCycle() {
			long now = Now();
			int before = cycleNumber;
			if(cycleNumber == 0) {
				cycleNumber = 1;
				cycleEnd = now + CycleSeconds;
			}
			while(now >= cycleEnd) {
				cycleNumber++;
				cycleEnd += CycleSeconds;
			}
			if(cycleNumber != before) SaveState();
			return cycleNumber;
		}

		private static void RecordScore(string playerId, string cycle, long score) {
			Dictionary<string, Score> scores;
			if(!scoresByCycle.TryGetValue(cycle, out scores)) {
				scores = new Dictionary<string, Score>();
				scoresByCycle[cycle] = scores;
			}
			Score best;
			if(!scores.TryGetValue(playerId, out best)) {
				best = new Score();
				best.playerId = playerId;
				best.score = score;
				best.order = ++scoreOrder;
				scores[playerId] = best;
			} else if(score > best.score) {
				best.score = score;
				best.order = ++scoreOrder;
			}
		}

		// The board's scores, best first; null when the short code names no board with scores.
		private static List<Score> Ranked(string shortCode) {
			if(shortCode == null || !shortCode.StartsWith(LeaderboardPrefix, StringComparison.Ordinal)) return null;
			Dictionary<string, Score> scores;
			if(!scoresByCycle.TryGetValue(shortCode.Substring(LeaderboardPrefix.Length), out scores) || scores.Count == 0) return null;

			List<Score> ranked = new List<Score>(scores.Values);
			ranked.Sort((a, b) => (a.score != b.score) ? b.score.CompareTo(a.score) : a.order.CompareTo(b.order));
			return ranked;
		}

		private static GSData Row(Score entry, long rank) {
			Player player;
			players.TryGetValue(entry.playerId, out player);
			return new GSData()
				.Set("userId", entry.playerId)
				.Set("userName", (player != null) ? player.displayName : null)
				.Set("score", entry.score)
				.Set("rank", rank);
		}

		private static GSData Error(string responseClass, string key, string value) {
			return new GSData()
				.Set("@class", responseClass)
				.Set("error", new GSData().Set(key, value));
		}

		private static GSData NotAuthorized(string responseClass) {
			return Error(responseClass, "authentication", "NOTAUTHORIZED");
		}

		//============================================================
		//		server side: the state file
		//============================================================

		private static string StateFile(string folder) {
			return Path.Combine(folder, "gamesparks-server.json");
		}

		// When the data folder is another one (another device or install), or the SDK's object is gone (the engine was
		// reset: the app starts again), the server state is read from the folder's file and the SDK's session and its
		// undelivered replies are dropped.
		private static void Sync() {
			string folder = Application.persistentDataPath;
			bool restarted = !ReferenceEquals(pump, null) && pump == null;
			if(folder == statePath && !restarted) return;
			if(restarted) pump = null;
			statePath = folder;
			players.Clear();
			scoresByCycle.Clear();
			mailbox.Clear();
			pending.Clear();
			sessionPlayerId = null;
			availabilityAnnounced = false;
			cycleNumber = 0;
			cycleEnd = 0;
			scoreOrder = 0;
			mailCount = 0;
			gameVersion = Application.version;
			string file = StateFile(folder);
			if(!File.Exists(file)) return;
			try {
				JObject state = JObject.Parse(File.ReadAllText(file));
				gameVersion = (string) state["gameVersion"] ?? gameVersion;
				cycleNumber = (int) state["cycleNumber"];
				cycleEnd = (long) state["cycleEnd"];
				scoreOrder = (long) state["scoreOrder"];
				mailCount = (int) state["mailCount"];
				foreach(JObject p in state["players"]) {
					Player player = new Player();
					player.id = (string) p["id"];
					player.deviceId = (string) p["deviceId"];
					player.displayName = (string) p["displayName"];
					players[player.id] = player;
				}
				foreach(JProperty cycle in ((JObject) state["scores"]).Properties()) {
					Dictionary<string, Score> scores = new Dictionary<string, Score>();
					foreach(JObject e in cycle.Value) {
						Score entry = new Score();
						entry.playerId = (string) e["playerId"];
						entry.score = (long) e["score"];
						entry.order = (long) e["order"];
						scores[entry.playerId] = entry;
					}
					scoresByCycle[cycle.Name] = scores;
				}
				foreach(JObject m in state["mailbox"]) {
					GSData item = new GSData();
					foreach(JProperty field in m.Properties()) {
						item.Set(field.Name, ((JValue) field.Value).Value);
					}
					mailbox.Add(item);
				}
			} catch(Exception e) {
				Debug.LogError("GameSparks: can't read the server state " + file + ": " + e.Message);
			}
		}

		private static void SaveState() {
			if(statePath == null) return;
			JArray playerList = new JArray();
			foreach(Player player in players.Values) {
				playerList.Add(new JObject(new JProperty("id", player.id), new JProperty("deviceId", player.deviceId), new JProperty("displayName", player.displayName)));
			}
			JObject scores = new JObject();
			foreach(KeyValuePair<string, Dictionary<string, Score>> cycle in scoresByCycle) {
				JArray entries = new JArray();
				foreach(Score entry in cycle.Value.Values) {
					entries.Add(new JObject(new JProperty("playerId", entry.playerId), new JProperty("score", entry.score), new JProperty("order", entry.order)));
				}
				scores[cycle.Key] = entries;
			}
			JArray mail = new JArray();
			foreach(GSData item in mailbox) {
				mail.Add(JObject.Parse(item.ToJSON()));
			}
			JObject state = new JObject(
				new JProperty("gameVersion", gameVersion),
				new JProperty("cycleNumber", cycleNumber),
				new JProperty("cycleEnd", cycleEnd),
				new JProperty("scoreOrder", scoreOrder),
				new JProperty("mailCount", mailCount),
				new JProperty("players", playerList),
				new JProperty("scores", scores),
				new JProperty("mailbox", mail));
			File.WriteAllText(StateFile(statePath), state.ToString());
		}

		// A GameSparks-like 24 hex digit id, the same for the same seed.
		private static string HexId(string seed) {
			using(SHA1 sha = SHA1.Create()) {
				byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(seed));
				StringBuilder hex = new StringBuilder();
				for(int i = 0; i < 12; i++) {
					hex.Append(hash[i].ToString("x2", CultureInfo.InvariantCulture));
				}
				return hex.ToString();
			}
		}
	}
}
