/*
 * Runs the results screen for the GameManager4 mode. On each enable it reads score and highest
 * combo, clamps a negative score to zero, converts score to gold and combo to gems, saves both,
 * and animates four LeanTween counters. A score at or above
 * StampWindow.instance.intObjectivePoints can award one stamp, up to five in total, and sets
 * isGotSticker. OnClickMainMenu and OnClickRetry then show the stamp panel instead of leaving;
 * otherwise they load game_timed. Sharing clears EventManager, and the publish and login callbacks
 * add OnClickMainMenu back.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using utilities;


namespace kittyswipe
{
	public class GameOver1 : MonoBehaviour {

		/// <summary>
		/// Assigned in Start, so it is still unset during the first OnEnable.
		/// </summary>
		public static GameOver1 instance;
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
		[SerializeField]
		private int intAmountPerGold;
		[SerializeField]
		private int intComboPerGem;
		[SerializeField]
		private GameObject goNoLife;
		[SerializeField]
		private GameObject goLoading;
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
		private GameObject goStamp;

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
		/// <summary>
		/// True only from a stamp award in OnEnable until the first OnClickMainMenu or OnClickRetry
		/// call consumes it.
		/// </summary>
		private bool isGotSticker;

		private string description = "It's a cat's world, we just live in it. Play Kitty Swipe now!";
		private string picLink = "http://cdn.example/files/game_icon.png";
		private string urlLink = "https://social.example/game/";


		void Start ()
		{
			instance = this;
			if (EventManager.isFbConnected)
			{
				OnActivateFb ();
			}
		}

		void OnEnable ()
		{
			// Reset on every enable so a stamp from an earlier round is not shown again.
			isGotSticker = false;
			intHighestCombo = GameManager4._instance.intHighestCombo;
			intFinalScore = GameManager4._instance.intScore;

			if (intFinalScore < 0)
				intFinalScore = 0;

			// Floor of score over intAmountPerGold, which must be above zero. With 100, a score of
			// 2,550 gives 25 gold.
			goldEarned = Mathf.FloorToInt ((float)intFinalScore / intAmountPerGold);
			intFinalGold = goldEarned;
			SaveData.SaveGold (intFinalGold);


			// Same floor rule for gems from the highest combo. With intComboPerGem 10, a combo of
			// 37 gives 3 gems.
			gemEarned = Mathf.FloorToInt ((float)intHighestCombo / intComboPerGem);
			intFinalGem = gemEarned;
			SaveData.SaveGem (intFinalGem);

			TweenScoreValue ();
			TweenComboValue ();
			TweenGoldValue ();
			TweenGemValue ();

			//Stamp
			if(intFinalScore >= StampWindow.instance.intObjectivePoints && ObscuredPrefs.GetInt("stamps") < 5)
			{
				// Once the static isStampCollected flag is set, later rounds earn no stamp while
				// it stays true.
				if(!StampWindow.isStampCollected)
				{
					// Incremented by one only while below 5, so this path never raises the count
					// past 5.
					ObscuredPrefs.SetInt ("stamps", ObscuredPrefs.GetInt ("stamps") + 1);
					isGotSticker = true;
					StampWindow.isStampCollected = true;
				}
				else
				{
					isGotSticker = false;
				}
			}

			// Analytics resource events are sent only for non-zero gold or gems.
			if (intFinalGold != 0) {
				utilities.DraveVia.ResourceEvent (GameAnalyticsSDK.GA_Resource.GAResourceFlowType.GAResourceFlowTypeSource, "GOLDFISH", intFinalGold, "GOLDFISH", "GOLDFISH_ENDGAME");
			}
			if (intFinalGem != 0) {
				utilities.DraveVia.ResourceEvent (GameAnalyticsSDK.GA_Resource.GAResourceFlowType.GAResourceFlowTypeSource, "GEM", intFinalGem, "GEM", "GEM_ENDGAME");
			}

			EventManager.AddListener (OnClickMainMenu);
			if (EventManager.isFbConnected) 
			{
				OnActivateFb ();
			}
		}

		private void TweenScoreValue()
		{
			// Counts 0 up to intFinalScore over fltScoreTweenDuration − 1 seconds.
			LeanTween.value(gameObject, OnUpdateScoreTween, 0.0f, intFinalScore, fltScoreTweenDuration - 1).setOnComplete(OnCompleteScoreTween);
		}

		private void OnUpdateScoreTween(float fltCounterScore)
		{
			txtScore.text = fltCounterScore.ToString ("N0");
		}

		/// <summary>
		/// Writes the exact final score and reveals the three buttons.
		/// </summary>
		private void OnCompleteScoreTween()
		{
			txtScore.text = intFinalScore.ToString ("N0");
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
			txtGoldEarned.text = fltCounterGold.ToString ("N0");
		}

		private void OnCompleteGoldTween()
		{
			txtGoldEarned.text = intFinalGold.ToString ("N0");
		}

		private void TweenComboValue()
		{
			LeanTween.value(gameObject, OnUpdateComboTween, 0.0f, intHighestCombo, fltScoreTweenDuration - 1).setOnComplete(OnCompleteComboTween);
		}

		private void OnUpdateComboTween(float fltCounterCombo)
		{
			txtHighestCombo.text = fltCounterCombo.ToString ("N0");
		}

		private void OnCompleteComboTween()
		{
			txtHighestCombo.text = intHighestCombo.ToString ("N0");
		}

		private void TweenGemValue()
		{
			LeanTween.value(gameObject, OnUpdateGemTween, 0.0f, intFinalGem, fltScoreTweenDuration - 1).setOnComplete(OnCompleteGemTween);
		}

		private void OnUpdateGemTween(float fltCounterGem)
		{
			txtGemEarned.text = fltCounterGem.ToString ("N0");
		}

		private void OnCompleteGemTween()
		{
			txtGemEarned.text = intFinalGem.ToString ("N0");
		}

		/// <summary>
		/// Stops every active LeanTween tween, writes all four final values and reveals the
		/// buttons.
		/// </summary>
		public void OnClickSkipTween()
		{
			LeanTween.cancelAll (true);
			intCounterScore = intFinalScore + 1;
			intCounterCombo = intHighestCombo + 1;
			txtScore.text = intFinalScore.ToString ("N0");
			txtHighestCombo.text = intHighestCombo.ToString ("N0");
			txtGoldEarned.text = intFinalGold.ToString ("N0");
			txtGemEarned.text = intFinalGem.ToString ("N0");
			goCloseButton.SetActive (true);
			goShareButton.SetActive (true);
			goRetryButton.SetActive (true);
		}

		/// <summary>
		/// Unregisters itself and resets time scale and music. If a stamp was just earned, it shows
		/// goStamp and starts the stamp countdown instead of leaving. Clearing isGotSticker makes a
		/// second call load game_timed.
		/// </summary>
		public void OnClickMainMenu()
		{
            EventManager.RemoveListener(OnClickMainMenu);
			Time.timeScale = 1f;
			Audio.audioControlInstance.StopBGM ("game");
			if (isGotSticker) {
				isGotSticker = false;
				goStamp.SetActive (true);
				SaveData.StartStampCountDown ();
			} 
			else 
			{
				Application.LoadLevel ("game_timed");
			}
		}

		/// <summary>
		/// Same as OnClickMainMenu, but also starts StampTickTimer as a coroutine on this object,
		/// which Unity stops if this object is deactivated.
		/// </summary>
		public void OnClickRetry()
		{
            EventManager.RemoveListener(OnClickMainMenu);
			Time.timeScale = 1f;
			Audio.audioControlInstance.StopBGM ("game");
			if (isGotSticker) {
				isGotSticker = false;
				goStamp.SetActive (true);
				SaveData.StartStampCountDown ();
				StartCoroutine (StampWindow.instance.StampTickTimer ());
			} 
			else 
			{
				Application.LoadLevel ("game_timed");
			}
		}

		/// <summary>
		/// Clears EventManager. It then logs in and posts, posts directly, or hides the loader,
		/// depending on login and connection state.
		/// </summary>
		public void OnClickShare()
		{
			EventManager.Clear ();
			Debug.Log ("SHARED");
			goLoading.SetActive (true);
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
			}
			if (!Utilities.CheckForInternetConnection ()) 
			{
				goLoading.SetActive (false);
			}
		}

		/// <summary>
		/// Unregisters the menu listener and loads game_timed regardless of isGotSticker.
		/// </summary>
		public void OnClickTapToContinue()
		{
            EventManager.RemoveListener(OnClickMainMenu);
			Application.LoadLevel ("game_timed");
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
		 
		private void OnStartPluginSuccess(object result)
		{
			LANRITORFacebookPlugin.Login (OnLoginSuccess, OnLogInFailed, OnLogInCancelled);
		}
			
		/// <summary>
		/// Uses the same four score bands as the GameManager3 screen. For example, 7,500 falls in
		/// 5,001–10,000 and picks the third text.
		/// </summary>
		private void OnLoginSuccess(object result)
		{
			Debug.Log ("LOG IN SUCCESS! " + result);

			if (intFinalScore <= 2000) {
				LANRITORFacebookPlugin.PostToFB (urlLink, "Our cat overlords gave me a rating of " + intFinalScore + ". I even failed what little expectations they have of me.", "Play Kitty Swipe now!", description, picLink, OnPublishSuccess, OnPublishFail);
			} 
			else if (intFinalScore > 2000 && intFinalScore <= 5000)
			{
				LANRITORFacebookPlugin.PostToFB (urlLink, "Our cat overlords gave me a rating of " + intFinalScore + ". I can't seem to satisfy them.", "Play Kitty Swipe now!", description, picLink, OnPublishSuccess, OnPublishFail);
			}
			else if (intFinalScore > 5000 && intFinalScore <= 10000)
			{
				LANRITORFacebookPlugin.PostToFB (urlLink, "Our cat overlords gave me a rating of " + intFinalScore + ". I think they are a bit more tolerable of me now.", "Play Kitty Swipe now!", description, picLink, OnPublishSuccess, OnPublishFail);
			}
			else if (intFinalScore > 10000)
			{
				LANRITORFacebookPlugin.PostToFB (urlLink, "Our cat overlords gave me a rating of " + intFinalScore + ". They are pleased.", "Play Kitty Swipe now!", description, picLink, OnPublishSuccess, OnPublishFail);
			}
		}

		/// <summary>
		/// Hides the loader, restores the menu listener, and logs an FB_SHARE design event.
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
		/// Turns the share controls white and interactable when EventManager.isFbConnected is set.
		/// </summary>
		public void OnActivateFb()
		{
			goShareTxt.color = Color.white;
			goShareIco.color = Color.white;
			goShareButton.GetComponent<Image> ().color = Color.white;
			goShareButton.GetComponent<Button> ().interactable = true;
		}

	}
}
