using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace kittyswipe
{
	/// <summary>
	/// Persistent singleton (made in the splash screen) for what every screen shares: the back
	/// button, the retry/quit popup, the version gate, the connection flags and the loading tips.
	/// The back button (Escape) runs the listener added last, while canDoEvent is true. A listener
	/// is kept once even if it is added again, and one whose screen has been destroyed is dropped.
	/// </summary>
	public class EventManager : MonoBehaviour
	{
		public static EventManager instance;

		public static bool canDoEvent = true;
		public static bool isConnected;
		public static bool isFbConnected;
		/// <summary>Seconds left in the leaderboard cycle, as GameOver last read them.</summary>
		public static double leaderboardTime;

		/// <summary>Key of the custom GameSparks setting holding the lowest game version allowed to play.</summary>
		private const string GAME_VERSION_KEY = "gameVersion";

		private static List<Action> listeners = new List<Action>();
		private static Action retry;

		// the retry/quit popup
		public GameObject goNoInternetConnection;

		// the version gate
		public GameObject goUpdateVersion;
		public string gameVersion = "1.0";
		public string storeUrl = string.Empty;

		// tips shown on the loading screens
		public string[] loadingTips = new string[]
		{
			"Swipe each item toward the side Lola Nidora wants.",
			"Keep a combo going for more points.",
			"Lure new cats in the recruitment room with gems.",
			"Lives come back one at a time, even while the game is closed.",
			"Collect stickers in timed mode to unlock a new cat."
		};

		/// <summary>Set before the lobby loads: the lobby then opens its leaderboard.</summary>
		public bool loadLeaderboard;

		public float facebookRetrySecs = 30f;

		private Action onQuit;
		private bool isFbStarting;
		private int lobbyFrames;

		void Awake()
		{
			if (instance == null)
			{
				instance = this;
				DontDestroyOnLoad(gameObject);
			}
			else if (instance != this)
			{
				Destroy(gameObject);
				return;
			}

			if (goNoInternetConnection != null)
			{
				goNoInternetConnection.SetActive(false);
			}
			if (goUpdateVersion != null)
			{
				goUpdateVersion.SetActive(false);
			}
		}

		void Start()
		{
			if (instance == this)
			{
				// Update has not run yet: the first try reads the connection itself.
				isConnected = Application.internetReachability != NetworkReachability.NotReachable;
				StartCoroutine(ConnectFacebook());
			}
		}

		void Update()
		{
			if (instance != this)
			{
				return;
			}

			isConnected = Application.internetReachability != NetworkReachability.NotReachable;

			if (Input.GetKeyDown(KeyCode.Escape))
			{
				RunListeners();
			}

			OpenLobbyLeaderboard();
		}

		//============================================================
		//		Back button
		//============================================================

		public static void AddListener(Action action)
		{
			if (action != null && !listeners.Contains(action))
			{
				listeners.Add(action);
			}
		}

		public static void RemoveListener(Action action)
		{
			listeners.Remove(action);
		}

		public static void Clear()
		{
			listeners.Clear();
		}

		private static void RunListeners()
		{
			// Back acts on the window on top: the listener added last that is still registered.
			while (canDoEvent && listeners.Count > 0)
			{
				Action action = listeners[listeners.Count - 1];
				// A listener of a screen that a scene load destroyed.
				if (action.Target is UnityEngine.Object && (UnityEngine.Object)action.Target == null)
				{
					listeners.RemoveAt(listeners.Count - 1);
					continue;
				}
				action();
				return;
			}
		}

		//============================================================
		//		Retry / quit popup
		//============================================================

		/// <summary>The action the popup's retry button runs.</summary>
		public static void AddRetry(Action action)
		{
			retry -= action;
			retry += action;
		}

		/// <summary>
		/// Shows the retry/quit popup. Quit, or the back button, closes it and runs onQuit.
		/// </summary>
		public void OnOpenNoInternetConnection(Action onQuit)
		{
			this.onQuit = onQuit;
			goNoInternetConnection.SetActive(true);
			AddListener(OnClickQuitConnection);
		}

		public void OnCloseNotification()
		{
			goNoInternetConnection.SetActive(false);
			RemoveListener(OnClickQuitConnection);
			retry = null;
			onQuit = null;
		}

		/// <summary>The popup's retry button.</summary>
		public void OnClickRetry()
		{
			Action action = retry;
			OnCloseNotification();
			if (action != null)
			{
				action();
			}
		}

		/// <summary>The popup's quit button.</summary>
		public void OnClickQuitConnection()
		{
			Action action = onQuit;
			OnCloseNotification();
			if (action != null)
			{
				action();
			}
		}

		//============================================================
		//		Version gate
		//============================================================

		/// <summary>
		/// True when this game may go on: the server names no version, or this one is not older
		/// than it. Otherwise the update popup shows.
		/// </summary>
		public bool CheckGameVersion()
		{
			string requiredVersion = KS_GameSparks.GetCustomData(GAME_VERSION_KEY);
			if (string.IsNullOrEmpty(requiredVersion) || CompareVersions(gameVersion, requiredVersion) >= 0)
			{
				return true;
			}

			Debug.Log("event manager: game version " + gameVersion + " is older than " + requiredVersion);
			if (goUpdateVersion != null)
			{
				goUpdateVersion.SetActive(true);
			}
			return false;
		}

		/// <summary>The update popup's button.</summary>
		public void OnClickUpdate()
		{
			if (!string.IsNullOrEmpty(storeUrl))
			{
				Application.OpenURL(storeUrl);
			}
		}

		/// <summary>
		/// Compares dotted versions part by part ("1.10" is newer than "1.9"); a missing part counts
		/// as 0 and a part that is not a number as equal.
		/// </summary>
		private static int CompareVersions(string a, string b)
		{
			string[] partsA = a.Trim().Split('.');
			string[] partsB = b.Trim().Split('.');
			int count = Mathf.Max(partsA.Length, partsB.Length);
			for (int i = 0; i < count; i++)
			{
				int numA = 0;
				int numB = 0;
				if ((i < partsA.Length && !int.TryParse(partsA[i], out numA)) || (i < partsB.Length && !int.TryParse(partsB[i], out numB)))
				{
					continue;
				}
				if (numA != numB)
				{
					return numA < numB ? -1 : 1;
				}
			}
			return 0;
		}

		//============================================================
		//		Leaderboard
		//============================================================

		/// <summary>
		/// After the account form is done: the lobby, when it is the open screen, shows its
		/// leaderboard.
		/// </summary>
		public static void GoToLeaderBoard()
		{
			if (KS_GameSparksAccountUIProxy.instance != null)
			{
				RemoveListener(KS_GameSparksAccountUIProxy.instance.OnCancelSubmit);
			}
			if (LandingScreen.Instance != null)
			{
				LandingScreen.Instance.OnPlayerAccountExists();
			}
		}

		/// <summary>
		/// Opens the lobby's leaderboard the frame after the lobby has started, when GameOver asked
		/// for it.
		/// </summary>
		private void OpenLobbyLeaderboard()
		{
			if (!loadLeaderboard || LandingScreen.Instance == null)
			{
				lobbyFrames = 0;
				return;
			}
			if (lobbyFrames < 1)
			{
				lobbyFrames++;
				return;
			}
			loadLeaderboard = false;
			lobbyFrames = 0;
			LandingScreen.Instance.OnClickLeaderboard();
		}

		//============================================================
		//		Facebook
		//============================================================

		private IEnumerator ConnectFacebook()
		{
			while (!isFbConnected)
			{
				if (isConnected && !isFbStarting && LANRITORPlugin.isFacebookEnabled && LANRITORPlugin.LANRITORPluginMonobehaviourInstance != null)
				{
					isFbStarting = true;
					LANRITORFacebookPlugin.StartPlugin(OnFacebookStarted, OnFacebookHideUnity, OnFacebookFailed);
				}
				yield return new WaitForSeconds(facebookRetrySecs);
			}
		}

		private void OnFacebookStarted(object data)
		{
			isFbStarting = false;
			isFbConnected = true;
		}

		private void OnFacebookHideUnity(object data)
		{
		}

		private void OnFacebookFailed(object data)
		{
			isFbStarting = false;
			Debug.Log("event manager: facebook not available: " + data);
		}

		//============================================================
		//		Quit
		//============================================================

		/// <summary>
		/// Called as the player quits: the progress is saved, and when lives are still coming back
		/// the time they will be full is logged.
		/// </summary>
		public void NotifyPlayer()
		{
			SaveData.Save();
			int secs = SaveData.Instance.lifeRemainingTime;
			if (secs > 0)
			{
				DateTime fullAt = DateTime.Now.AddSeconds(secs);
				Debug.Log("event manager: lives full again at " + fullAt.ToString("HH:mm", System.Globalization.CultureInfo.InvariantCulture));
			}
		}
	}
}
