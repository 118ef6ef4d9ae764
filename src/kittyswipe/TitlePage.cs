/*
 * Runs the title screen. On Awake, if the version check passes, it either starts the naming flow
 * through KS_GameSparksAccountUIProxy, or hides the proxy's loading indicator and registers
 * QuitGame with EventManager; in both cases it reports a "Title Screen" view. Account callbacks
 * are one-shot: each handler clears both the success and the fail delegate before acting. A
 * failure other than a "cancel" string registers CheckRegistration as the retry and opens the
 * no-connection popup with QuitGame. OnClickStart loads "landing_screen2" asynchronously, filling
 * goSlider before the scene activates.
 */
using UnityEngine;
using System.Collections;
using System;

namespace kittyswipe
{
	public class TitlePage : MonoBehaviour {

		public GameObject goLoading;

		public UnityEngine.UI.Slider	goSlider;

		/// <summary>
		/// Kept so LoadMainMenu can hold activation back and release it once the slider is full.
		/// </summary>
		AsyncOperation async;

		void Awake () {

			if(EventManager.instance.CheckGameVersion())
			{
				//1. check player account first
				if(KS_GameSparksAccountUIProxy.instance.isNeedName)
				{
					//CREATE DISPLAY NAME
					KS_GameSparksAccountUIProxy.instance.onSubmitCreateAccountSuccess = (object dataCheck) =>
					{
						//RESET FUNCTION
						KS_GameSparksAccountUIProxy.instance.onSubmitCreateAccountSuccess = null;
						KS_GameSparksAccountUIProxy.instance.onSubmitCreateAccountFail = null;
					};
					
					//ON GAMESPARKS ERROR
					KS_GameSparksAccountUIProxy.instance.onSubmitCreateAccountFail = (object dataCheck) =>
					{
						//RESET FUNCTION
						KS_GameSparksAccountUIProxy.instance.onSubmitCreateAccountSuccess = null;
						KS_GameSparksAccountUIProxy.instance.onSubmitCreateAccountFail = null;

						KS_GameSparksAccountUIProxy.instance.goLoading.SetActive(false);

						// A "cancel" payload swaps the proxy's cancel listener for QuitGame
						// instead of offering a retry.
						if(dataCheck is string && ((string)dataCheck).Equals("cancel"))
						{
							EventManager.RemoveListener(KS_GameSparksAccountUIProxy.instance.OnCancelSubmit);
							EventManager.AddListener(QuitGame);
						}
						else
						{
							//Popup for error, handle. retry/quit
							EventManager.AddRetry(CheckRegistration);
							EventManager.instance.OnOpenNoInternetConnection(QuitGame);
						}

						Debug.Log ("can't connect to server, please try again");
					};
					
					// The cancel listener is registered before the account prompt opens, so it is
					// already in place while the prompt shows.
					EventManager.AddListener(KS_GameSparksAccountUIProxy.instance.OnCancelSubmit);
					KS_GameSparksAccountUIProxy.instance.HandleAskAccountInfo(null);
				}
				else
				{
					// When no name is needed, the proxy's loading indicator is hidden and QuitGame
					// becomes the EventManager listener.
					KS_GameSparksAccountUIProxy.instance.goLoading.SetActive(false);

					EventManager.AddListener(QuitGame);
				}
			}
			SA_Singleton<AndroidGoogleAnalytics>.instance.SendView("Title Screen");
		}

		private void Start()
		{
			if(Audio.audioControlInstance != null)
			{
				// Stops and then plays "menu", but only when an Audio instance exists.
				Audio.audioControlInstance.StopBGM("menu");
				Audio.audioControlInstance.PlayBGM("menu");
			}
		}

		//Check reg before making a registration(for checking, if multiplayer is implemented)
		public void CheckRegistration()
		{
			KS_GameSparksAccountUIProxy.instance.goLoading.SetActive(true);

			// The success callback repeats the Awake naming flow (one-shot handlers, cancel
			// listener, account prompt); the fail callback hides the indicator and offers a retry
			// through this same method, or quit.
			KS_GameSparksAccountUIProxy.instance.CheckPlayerAccount
			(
				null, 
				//On Check Success
				(object data) =>
				{
						//SEND REGISTRATION
						KS_GameSparksAccountUIProxy.instance.onSubmitCreateAccountSuccess = (object dataAccount) =>
						{
							//RESET FUNCTION
							KS_GameSparksAccountUIProxy.instance.onSubmitCreateAccountSuccess = null;
							KS_GameSparksAccountUIProxy.instance.onSubmitCreateAccountFail = null;
							
							KS_GameSparksAccountUIProxy.instance.goLoading.SetActive(false);
						};
						
						//ON GAMESPARKS ERROR
						KS_GameSparksAccountUIProxy.instance.onSubmitCreateAccountFail = (object dataAccount) =>
						{
							//RESET FUNCTION
							KS_GameSparksAccountUIProxy.instance.onSubmitCreateAccountSuccess = null;
							KS_GameSparksAccountUIProxy.instance.onSubmitCreateAccountFail = null;
							
							KS_GameSparksAccountUIProxy.instance.goLoading.SetActive(false);
							
							if(dataAccount is string && ((string)dataAccount).Equals("cancel"))
							{
								EventManager.RemoveListener(KS_GameSparksAccountUIProxy.instance.OnCancelSubmit);
								EventManager.AddListener(QuitGame);
							}
							else
							{
								//Popup for error, handle. retry/quit
								EventManager.AddRetry(CheckRegistration);
								EventManager.instance.OnOpenNoInternetConnection(QuitGame);
							}
						};
						
						EventManager.AddListener(KS_GameSparksAccountUIProxy.instance.OnCancelSubmit);
						KS_GameSparksAccountUIProxy.instance.HandleAskAccountInfo(null);
				},
				//On Check Fail
				(object data) =>
				{
					Debug.Log ("gamesparks ui proxy: error during player account checking: " + data.ToString ());

					KS_GameSparksAccountUIProxy.instance.goLoading.SetActive(false);

					//Popup for error, handle. retry/quit
					EventManager.AddRetry(CheckRegistration);
					EventManager.instance.OnOpenNoInternetConnection(QuitGame);
				}
				,true);
		}

		public void QuitGame()
		{
			Debug.Log ("QUIT GAME");
			// Application.Quit has no effect inside the editor.
			Application.Quit();
		}

		public void OnClickStart()
		{
			// Nothing happens when the version check fails.
			if(EventManager.instance.CheckGameVersion())
			{
				if(Audio.audioControlInstance != null)
				{
					Audio.audioControlInstance.StopBGM("menu");
				}
				
				goSlider.value = 0f;

				goLoading.SetActive(true);
				StartCoroutine(LoadMainMenu());
			}
		}

		IEnumerator LoadMainMenu ()
		{
			yield return new WaitForSeconds (0.01f);
			
			async = Application.LoadLevelAsync ("landing_screen2");
			// With activation disabled, the load stops at a progress of 0.9 until this flag is set
			// back to true.
			async.allowSceneActivation = false;
			
			while (goSlider.value < 0.9f)
			{
				// Progress is rounded to two places; for example, 0.896 becomes 0.9, which ends
				// this loop.
				goSlider.value = Mathf.Round(async.progress * 100) / 100;

				yield return null;
			}

			while (goSlider.value >= 0.9f)
			{
				// The slider then creeps up 0.001 per frame from 0.9 to 1, about 100 frames, so
				// the bar finishes before activation.
				goSlider.value += 0.001f;	
				
				if (goSlider.value >= 1)
				{
					break;
				}
				
				yield return null;
			}
			
			async.allowSceneActivation = true;
			
			// Waits for the released load to finish.
			yield return async;
		}

		void OnDestroy()
		{
			// Removes the QuitGame listener added in Awake or in a cancel callback.
			EventManager.RemoveListener(QuitGame);
		}
	}
}
