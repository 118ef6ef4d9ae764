/*
 * Runs the results screen for the GameManager3 mode. Each time the object is enabled, OnEnable
 * reads the score and highest combo from GameManager3._instance, clamps a negative score to zero,
 * raises the stored ObscuredPrefs high score if it was beaten, converts score to gold, saves it,
 * and starts three LeanTween counters. The score counter's completion, or OnClickSkipTween,
 * reveals the close, share and retry buttons. OnEnable registers OnClickMainMenu with
 * EventManager. The navigation handlers remove it, and the share callbacks add it back after
 * OnClickShare clears EventManager. In the isPhilippines region, retry may go through fennonor
 * registration or a subscription check before game_normal loads.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using utilities;

namespace kittyswipe
{
	public class GameOver : MonoBehaviour {

		/// <summary>
		/// Assigned in Start, so it points at the most recently started instance. It is still unset
		/// while the first OnEnable runs.
		/// </summary>
		public static GameOver instance;
		[SerializeField]
		private Text txtGameScore;
		[SerializeField]
		private Text txtScore;
		[SerializeField]
		private Text txtHighestCombo;
		[SerializeField]
		private Text txtGoldEarned;
		[SerializeField]
		private Text txtGemEarned;
		/// <summary>
		/// Score points per gold piece, used in OnEnable as floor(score / this). It must be above
		/// zero.
		/// </summary>
		[SerializeField]
		private int intAmountPerGold;
		[SerializeField]
		private int intComboPerGem;
		[SerializeField]
		private GameObject goNoLife;
		[SerializeField]
		private GameObject goLoading;
		/// <summary>
		/// Each counter tween lasts this value minus one second, so it should exceed 1. With 3, the
		/// counters run for 2 seconds.
		/// </summary>
		[SerializeField]
		private float fltScoreTweenDuration;
		[SerializeField]
		private GameObject goCloseButton;
		[SerializeField]
		private GameObject goShareButton;
		[SerializeField]
		private Text goShareTxt;
		[SerializeField]
		private Image goShareIco;
		[SerializeField]
		private GameObject goRetryButton;
        [SerializeField]
        private GameObject goEarningsText;
        [SerializeField]
		private GameObject goLeaderboardBtn;
		[SerializeField]
		private Sprite sprLeaderboardBtn;
		[SerializeField]
		private Text txtLeaderboardNotif;
		/// <summary>
		/// Text written to txtLeaderboardNotif as soon as the screen is enabled.
		/// </summary>
		[SerializeField]
		private string txtLeaderboardOnline;
		/// <summary>
		/// OnClickSkipTween makes this button non-interactable, so a skip can happen only once per
		/// screen.
		/// </summary>
		[SerializeField]
		private Button btnSkip;

		private int goldEarned;
        private int gemEarned;
        private int intGoldMultiplier;
        private int intFinalScore;
        private int intHighScore;
		private int intFinalGold;
        private int intHighestCombo;
        private int intFinalGem;
		private int intCounterScore;
        private int intCounterCombo;
		private bool hasAccount;

		/// <summary>
		/// The description, image and link that every PostToFB call in OnLoginSuccess passes along
		/// with its score-dependent text.
		/// </summary>
		private string description = "Maibibigay mo ba ang Wish ni Lola? Laro na!";
		private string picLink = "http://cdn.example/files/share_icon.jpg";
		private string urlLink = "http://games.example/";


		/// <summary>
		/// Unity calls Start after the first OnEnable. OnEnable therefore repeats the Facebook
		/// styling check itself, covering every activation including the first.
		/// </summary>
		void Start ()
		{
			instance = this;
			if (EventManager.isFbConnected)
			{
				OnActivateFb ();
			}
		}

		/// <summary>
		/// Runs on every activation of the results screen and does all score, reward and save work.
		/// </summary>
		void OnEnable ()
		{
			// This call is asynchronous, and the rest of OnEnable does not wait for it. On
			// success, the seconds left in the leaderboard cycle are cycleEndTimestamp minus
			// server time, e.g. 1,000,500 − 1,000,000 = 500. That value goes to
			// EventManager.leaderboardTime before LeaderboardRegistration checks it. double.Parse
			// throws inside the callback if the timestamp is not numeric.
			KS_GameSparks.GetServerTimeforLB (delegate (object dataCheck) {
				double deserverTime = double.Parse (KS_GameSparks.gameSettings.cycleEndTimestamp);

				double leaderboardTime = KS_GameSparks.serverTime;
				System.TimeSpan timeDiff = System.TimeSpan.FromSeconds (deserverTime - leaderboardTime);
				EventManager.leaderboardTime = timeDiff.TotalSeconds;
				Debug.Log (timeDiff.TotalSeconds);
				LeaderboardRegistration ();
			}, delegate (object dataCheck) {
				Debug.Log ("landingscreen: failed to check gs plugin");
			});
			intHighestCombo = GameManager3._instance.intHighestCombo;
			// Read before the comparison below. The stored high score only changes when this
			// round's clamped score is strictly greater.
			intHighScore = ObscuredPrefs.GetInt ("HighScore");
            intFinalScore = GameManager3._instance.intScore;

			// A negative round score is shown, paid out and shared as zero.
			if (intFinalScore < 0)
				intFinalScore = 0;

			if (intFinalScore > intHighScore)
			{
                ObscuredPrefs.SetInt("HighScore", intFinalScore);
			}

			// Float division then floor. With intAmountPerGold 100, a score of 1,999 yields 19
			// gold and the remainder is dropped.
			goldEarned = Mathf.FloorToInt ((float)intFinalScore / intAmountPerGold);
            intFinalGold = goldEarned;
            // Gold is stored as soon as the screen is enabled, not when the counters finish.
            SaveData.SaveGold (intFinalGold);
			// All three counters start together with the same duration. Only the score counter's
			// completion reveals the buttons.
			TweenScoreValue ();
            TweenComboValue();
            TweenGoldValue();

			// The analytics resource event is sent only when some gold was earned.
			if (intFinalGold != 0) {
				utilities.DraveVia.ResourceEvent (GameAnalyticsSDK.GA_Resource.GAResourceFlowType.GAResourceFlowTypeSource, "GOLDFISH", intFinalGold, "GOLDFISH", "GOLDFISH_ENDGAME");
			}

			// Removed again by OnClickMainMenu, OnClickLeaderboard, and OnClickRetry when lives
			// remain.
			EventManager.AddListener (OnClickMainMenu);
			if (EventManager.isFbConnected) 
			{
				OnActivateFb ();
			}
			SA_Singleton<AndroidGoogleAnalytics>.instance.SendView ("GameOver Screen");
			// The leaderboard button is made usable right away, without waiting for the score
			// submission above.
			txtLeaderboardNotif.text = txtLeaderboardOnline;
			goLeaderboardBtn.GetComponent<Button> ().interactable = true;
			goLeaderboardBtn.GetComponent<Image> ().sprite = sprLeaderboardBtn;

            // In the isPhilippines region, OnGetData is subscribed before CheckDeviceID so the
            // reply reaches it, and saving waits for that reply. Elsewhere the data is saved at
            // once.
            if (GeographicLocation.instance.isPhilippines)
            {
                fennonor.FennoNor.Instance.OnRequestData += OnGetData;
                fennonor.LanteviaRegistration.instance.CheckDeviceID();
            }
            else
            {
                fennonor.FennoNor.Instance.SaveData();
            }
		}

        /// <summary>
        /// Unsubscribes itself first, so each subscription handles one reply. It saves unless the
        /// state is the literal text "null".
        /// </summary>
        public void OnGetData(string state)
        {
            fennonor.FennoNor.Instance.OnRequestData -= OnGetData;
            if (state != "null")
            {
                fennonor.FennoNor.Instance.SaveData();
            }
        }
		private void TweenScoreValue()
		{
            // Counts a float from 0 up to intFinalScore on this gameObject, feeding each value to
            // OnUpdateScoreTween.
            LeanTween.value(gameObject, OnUpdateScoreTween, 0.0f, intFinalScore, fltScoreTweenDuration - 1).setOnComplete(OnCompleteScoreTween);
		}

		private void OnUpdateScoreTween(float fltCounterScore)
		{
			// N0 rounds to a whole number with the current culture's group separators, e.g. 1234.6
			// shows as "1,235" under an English culture.
			txtScore.text = fltCounterScore.ToString ("N0");
		}

		private void OnCompleteScoreTween()
		{
			// Writes the exact final integer so the label ends on the true score rather than the
			// last interpolated float.
			txtScore.text = intFinalScore.ToString ("N0");

            // The earnings text is activated only here, and only for a final score of at least
            // 1,000.
            if (intFinalScore >= 1000)
            {
                goEarningsText.SetActive(true);
            }

			goCloseButton.SetActive (true);
			goShareButton.SetActive (true);
			goRetryButton.SetActive (true);
		}

        private void TweenGoldValue()
        {
            LeanTween.value(gameObject, OnUpdateGoldTween, 0.0f, intFinalGold, fltScoreTweenDuration - 1).setOnComplete(OnCompleteGoldTween);
        }

        private void OnUpdateGoldTween(float fltCounterGold)
        {
            txtGoldEarned.text = fltCounterGold.ToString("N0");
        }

        private void OnCompleteGoldTween()
        {
            txtGoldEarned.text = intFinalGold.ToString("N0");
        }

        private void TweenComboValue()
        {
            LeanTween.value(gameObject, OnUpdateComboTween, 0.0f, intHighestCombo, fltScoreTweenDuration - 1).setOnComplete(OnCompleteComboTween);
        }

        private void OnUpdateComboTween(float fltCounterCombo)
        {
            txtHighestCombo.text = fltCounterCombo.ToString("N0");
        }

        private void OnCompleteComboTween()
        {
            txtHighestCombo.text = intHighestCombo.ToString("N0");
        }

		public void OnClickSkipTween()
		{
			// Stops every active LeanTween tween. The lines below then write all three final
			// values directly.
			LeanTween.cancelAll (true);
			btnSkip.interactable = false;
			intCounterScore = intFinalScore;
            intCounterCombo = intHighestCombo;
            txtScore.text = intFinalScore.ToString("N0");
            txtHighestCombo.text = intHighestCombo.ToString("N0");
            txtGoldEarned.text = intFinalGold.ToString("N0");
			goCloseButton.SetActive (true);
			goShareButton.SetActive (true);
			goRetryButton.SetActive (true);
		}

	    /// <summary>
	    /// Unregisters itself, loads landing_screen2 and resets Time.timeScale to 1.
	    /// </summary>
	    public void OnClickMainMenu()
		{
            EventManager.RemoveListener(OnClickMainMenu);
			Application.LoadLevel ("landing_screen2");
			Time.timeScale = 1f;
		}

		public void OnClickRetry()
		{
			// Retry is allowed only while lives remain. Otherwise the no-life panel opens, and the
			// menu listener stays, so back still leads to the menu.
			if (SaveData.Instance.lifeMechanic > 0) {
				// With lives left, the menu listener is dropped before any scene load or
				// asynchronous check starts.
				EventManager.RemoveListener(OnClickMainMenu);
				Time.timeScale = 1f;
				Audio.audioControlInstance.StopBGM ("game");
				// The check is based on the play count stored under timesplayedxurpas. With 5 or
				// more plays in the isPhilippines region, a registered player goes through
				// VerifySubscriptionStatus with OnLoadGame as the handler, and an unregistered one
				// goes to Registration. Fewer plays, or any other region, load game_normal
				// straight away.
				if (GeographicLocation.instance.isPhilippines) {
					if (ObscuredPrefs.GetInt ("timesplayedxurpas") >= 5) {
						if (fennonor.FennoNor.Instance.isRegistered ()) {
							fennonor.FennoNor.Instance.OnVerifyStatus += OnLoadGame;
							fennonor.FennoNor.Instance.VerifySubscriptionStatus ();
						} else {
							fennonor.LanteviaRegistration.instance.Registration ();
						}
					} else {
						Application.LoadLevel ("game_normal");
					}
				} else {
					Application.LoadLevel ("game_normal");
				}
			} else {
				goNoLife.SetActive (true);
			}
		}
        /// <summary>
        /// Handles one VerifySubscriptionStatus reply. An empty reply loads game_normal, and
        /// "noload" calls InsufficientLoad. "error" and "allerror" do nothing further. A number
        /// above zero becomes a gem mail item and a DailyReward, while zero or less loads
        /// game_normal.
        /// </summary>
        private void OnLoadGame(string data)
        {
            // Unsubscribed first so a later verification does not call this handler twice.
            fennonor.FennoNor.Instance.OnVerifyStatus -= OnLoadGame;

            if (data != string.Empty)
            {
                // check if in the system error
                if (data != "error")
                {
                    // check if able to connect to lantevia server
                    // noload
                    if (data != "noload")
                    {
                        // check if not the error in all
                        if (data != "allerror")
                        {
                            // int.Parse throws on any other non-numeric reply.
                            int getdailyload = int.Parse(data);
                            if (getdailyload > 0)
                            {
                                // Stores "GEM,<amount>" under a key numbered by the current
                                // MAIL_COUNT. For example, a count of 3 and an amount of 10 gives
                                // MAIL_ITEM_3 = "GEM,10", and UpdateMailCount follows.
                                ObscuredPrefs.SetString("MAIL_ITEM_" + ObscuredPrefs.GetInt("MAIL_COUNT"),
                                    "GEM," + (getdailyload).ToString());

                                // save and update the mail counter
                                SaveData.UpdateMailCount();

                                // If a MailBox exists it refreshes its count. Otherwise every
                                // existing MAIL_ITEM_ key below MAIL_COUNT is gathered, skipping
                                // gaps, then serialized into ALL_MAILBOX_ITEMS and saved through
                                // FennoNor.
                                if (MailBox.instance != null)
                                {
                                    MailBox.instance.UpdateCount();
                                }
                                else
                                {
                                    // save mailbox items
                                    System.Collections.Generic.List<string> tempItems = new System.Collections.Generic.List<string>();
                                    for (int a = 0; a < ObscuredPrefs.GetInt("MAIL_COUNT"); a++)
                                    {
                                        if (ObscuredPrefs.HasKey("MAIL_ITEM_" + a))
                                        {
                                            tempItems.Add(ObscuredPrefs.GetString("MAIL_ITEM_" + a));
                                        }
                                    }
                                    string[] tempArrayStr = tempItems.ToArray();
                                    ObscuredPrefs.SetString("ALL_MAILBOX_ITEMS",
                                        LanteviaSaveDataParams.SerializeSaveData(tempArrayStr));

                                    fennonor.FennoNor.Instance.SaveData();
                                }

                                // The reward path does not load the game scene here.
                                fennonor.LanteviaRegistration.instance.DailyReward(getdailyload);
                            }
                            else
                            {
                                // A load of zero or less starts the game directly.
                                Application.LoadLevel("game_normal");
                            }
                        }
                    }
                    else
                    {
                        // insufficient load
                        fennonor.LanteviaRegistration.instance.InsufficientLoad();
                    }
                }
            }
            else
            {
                Application.LoadLevel("game_normal");
            }
        } 

		public void OnClickShare()
		{
			// Clears EventManager. The publish success or fail, login fail or cancel, and offline
			// branches each add OnClickMainMenu back.
			EventManager.Clear ();
			Debug.Log ("SHARED");
			goLoading.SetActive (true);
			// Logged out but connected: log in, then post on success. Logged in and connected:
			// post immediately.
			if (!FB.IsLoggedIn && EventManager.isConnected) 
			{
				LANRITORFacebookPlugin.Login (OnLoginSuccess, OnLogInFailed, OnLogInCancelled);
				Debug.Log ("FACEBOOK LOGGING IN...");
			} 
			else if (EventManager.isConnected) 
			{
				OnLoginSuccess (null);
			} 
			else 
			{
				goLoading.SetActive (false);
				EventManager.AddListener (OnClickMainMenu);
			}
			// A separate connectivity check: without internet the loader is hidden even if a login
			// was started above.
			if (!Utilities.CheckForInternetConnection ()) 
			{

				goLoading.SetActive (false);
			}
		}

		private void OnCheckInternetConnection(bool isConnected)
		{
			if (isConnected) 
			{
				if (!FB.IsLoggedIn) 
				{
					LANRITORFacebookPlugin.StartPlugin (OnStartPluginSuccess, null, null);
				} 
				else 
				{
					OnLoginSuccess (null);
				}
			} 
			else 
			{
				goLoading.SetActive (false);
			}
		}

		/// <summary>
		/// Submits only while more than one second remains in the leaderboard cycle. It reads
		/// intScore from GameManager3 directly, not intFinalScore.
		/// </summary>
		public void LeaderboardRegistration()
		{
			Debug.Log (EventManager.leaderboardTime);
			if (EventManager.leaderboardTime > 1.0)
			{
				KS_GameSparksLeaderboardUIProxy.instance.SubmitScore (GameManager3._instance.intScore, null, null);
			}
		}

		private void OnSubmit()
		{
			if(this.gameObject != null)
			{
				txtLeaderboardNotif.text = txtLeaderboardOnline;
				goLeaderboardBtn.GetComponent<Button> ().interactable = true;
				goLeaderboardBtn.GetComponent<Image> ().sprite = sprLeaderboardBtn;
				KS_GameSparksAccountUIProxy.instance.goLoading.SetActive (false);
			}
		}

		private void OnSubmitFail()
		{
			if(this.gameObject != null)
			{
				KS_GameSparks.CheckPlugin (delegate (object dataCheck) {

					txtLeaderboardNotif.text = txtLeaderboardOnline;
					goLeaderboardBtn.GetComponent<Button> ().interactable = true;
					goLeaderboardBtn.GetComponent<Image> ().sprite = sprLeaderboardBtn;
					KS_GameSparksAccountUIProxy.instance.goLoading.SetActive (false);
				}, delegate (object dataCheck) {

				});
			}
		}

		private void OnStartPluginSuccess(object result)
		{
			LANRITORFacebookPlugin.Login (OnLoginSuccess, OnLogInFailed, OnLogInCancelled);
		}

		/// <summary>
		/// Picks one of four post texts by score band: up to 2,000, 2,001–5,000, 5,001–10,000, or
		/// above 10,000. For example, 5,000 uses the second. Since intFinalScore is clamped at
		/// zero, exactly one branch runs.
		/// </summary>
		private void OnLoginSuccess(object result)
		{
			Debug.Log ("LOG IN SUCCESS! " + result);

			if (intFinalScore <= 2000) {
				LANRITORFacebookPlugin.PostToFB (urlLink, intFinalScore + " Puntos ang nakuha ko kay Lola Nidora. Disappointed si Lola sa akin!", "Play Wish ni Lola!", description, picLink, OnPublishSuccess, OnPublishFail);
			} 
			else if (intFinalScore > 2000 && intFinalScore <= 5000)
			{
				LANRITORFacebookPlugin.PostToFB (urlLink, intFinalScore + " Puntos ang nakuha ko kay Lola Nidora. Praktis pa more raw ako.", "Play Wish ni Lola!", description, picLink, OnPublishSuccess, OnPublishFail);
			}
			else if (intFinalScore > 5000 && intFinalScore <= 10000)
			{
				LANRITORFacebookPlugin.PostToFB (urlLink, intFinalScore + " Puntos ang nakuha ko kay Lola Nidora. Pwede ko na raw palitan ang tatlong Bernardo.", "Play Wish ni Lola!", description, picLink, OnPublishSuccess, OnPublishFail);
			}
			else if (intFinalScore > 10000)
			{
				LANRITORFacebookPlugin.PostToFB (urlLink, intFinalScore + " Puntos ang nakuha ko kay Lola Nidora. Edi wow! Happy si Lola!", "Play Wish ni Lola!", description, picLink, OnPublishSuccess, OnPublishFail);
			}
		}

		/// <summary>
		/// Hides the loader, restores the menu listener removed by Clear, and logs an FB_SHARE
		/// design event.
		/// </summary>
		private void OnPublishSuccess(object result)
		{
			Debug.Log ("Post success");
			goLoading.SetActive (false);
			EventManager.AddListener (OnClickMainMenu);
			utilities.DraveVia.DesignEvent ("FB_SHARE", 1f);
		}

		private void OnPublishFail(object result)
		{
			Debug.Log ("Post fail");
			goLoading.SetActive (false);
			EventManager.AddListener (OnClickMainMenu);
		}

		public void OnClickOkNoLife()
		{
			goNoLife.SetActive (false);
		}

		public void OnLogInFailed(object result)
		{
			goLoading.SetActive (false);
			EventManager.AddListener (OnClickMainMenu);
		}

		public void OnLogInCancelled(object result)
		{
			goLoading.SetActive (false);
			EventManager.AddListener (OnClickMainMenu);
		}

		/// <summary>
		/// Makes the share button, its text and its icon white and interactable. Start and OnEnable
		/// call it when EventManager.isFbConnected is set.
		/// </summary>
		public void OnActivateFb()
		{
			goShareTxt.color = Color.white;
			goShareIco.color = Color.white;
			goShareButton.GetComponent<Image> ().color = Color.white;
			goShareButton.GetComponent<Button> ().interactable = true;
		}

		/// <summary>
		/// Sets EventManager.instance.loadLeaderboard before leaving for landing_screen2, otherwise
		/// exiting like OnClickMainMenu.
		/// </summary>
		public void OnClickLeaderboard()
		{
            EventManager.RemoveListener(OnClickMainMenu);
            EventManager.instance.loadLeaderboard = true;
			Application.LoadLevel ("landing_screen2");
			Time.timeScale = 1f;
		}

	}
}
