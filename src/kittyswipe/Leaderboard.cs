using System;
using System.Collections;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace kittyswipe
{
	/// <summary>
	/// The lobby's leaderboard panel: it hands its window to the GameSparks leaderboard proxy,
	/// shows the time left in the prize cycle and pans back to the lobby. Its component must stay
	/// on an active object while the panel closes, since the pan calls back to it.
	/// </summary>
	public class Leaderboard : MonoBehaviour
	{
		public static Leaderboard instance;

		public GameObject menuCam;
		/// <summary>The leaderboard window, holding the LeaderboardWindowScript.</summary>
		public GameObject goLeaderboardWindow;
		public Text txtTimer;

		private double cycleSecondsLeft;

		void Awake()
		{
			instance = this;
		}

		/// <summary>
		/// Points the leaderboard proxy at this scene's window before it reloads the entries.
		/// </summary>
		public void OnReload()
		{
			KS_GameSparksLeaderboardUIProxy.leaderBoard = goLeaderboardWindow;
			KS_GameSparksLeaderboardUIProxy.leaderboardWindowScript = goLeaderboardWindow.GetComponent<LeaderboardWindowScript>();
		}

		/// <summary>
		/// Shows the time left in the current prize cycle, from the cycle's end and the server time
		/// that GameSparks last sent, and counts it down each second.
		/// </summary>
		public void UpdateTimer()
		{
			StopCoroutine("TickTimer");
			cycleSecondsLeft = 0;
			double cycleEnd;
			if (KS_GameSparks.gameSettings != null &&
				double.TryParse(KS_GameSparks.gameSettings.cycleEndTimestamp, NumberStyles.Float, CultureInfo.InvariantCulture, out cycleEnd))
			{
				cycleSecondsLeft = Math.Max(0, cycleEnd - KS_GameSparks.serverTime);
			}
			ShowTimer();
			StartCoroutine("TickTimer");
		}

		IEnumerator TickTimer()
		{
			while (cycleSecondsLeft > 0)
			{
				yield return new WaitForSeconds(1f);
				cycleSecondsLeft = Math.Max(0, cycleSecondsLeft - 1);
				ShowTimer();
			}
		}

		private void ShowTimer()
		{
			TimeSpan ts = TimeSpan.FromSeconds(Math.Floor(cycleSecondsLeft));
			txtTimer.text = string.Format("{0}d {1:D2}:{2:D2}:{3:D2}", ts.Days, ts.Hours, ts.Minutes, ts.Seconds);
		}

		/// <summary>
		/// Pans the cameras back to the lobby, as the settings panel does. Back events stay off
		/// until the menu camera arrives.
		/// </summary>
		public void OnClickBack()
		{
			EventManager.canDoEvent = false;
			EventManager.RemoveListener(OnClickBack);
			StopCoroutine("TickTimer");

			iTween.MoveTo(menuCam, iTween.Hash("islocal", true, "x", 0f, "easetype", iTween.EaseType.easeOutExpo, "time", 1f, "oncomplete", "OnCompleteBackToMain", "oncompletetarget", this.gameObject));
			for (int i = 0; i < LandingScreen.Instance.catCam.Length; i++)
			{
				iTween.MoveTo(LandingScreen.Instance.catCam[i], iTween.Hash("islocal", true, "x", 0f, "easetype", iTween.EaseType.easeOutExpo, "time", 1f));
			}
			LandingScreen.Instance.OnClickBack();

			if (Audio.audioControlInstance != null)
			{
				Audio.audioControlInstance.PlaySFX("panback");
			}
		}

		void OnCompleteBackToMain()
		{
			EventManager.AddListener(LandingScreen.Instance.OnShowQuitWindow);
			EventManager.canDoEvent = true;
			LandingScreen.Instance.OnEnableButtons();
		}
	}
}
