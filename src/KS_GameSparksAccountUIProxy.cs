/*
 * Drives the account prompt for the leaderboard as one persistent object. On start it hides its
 * windows and runs an account check through KS_GameSparks without prompting, storing the outcome
 * in isLoadingFinished and isNeedName. CheckPlayerAccount is the shared entry point, also called
 * by the leaderboard proxy; it chains a plugin check, a player fetch and an account check, and
 * reports to one of three callbacks. When a name is needed and asking is allowed,
 * HandleAskAccountInfo shows the name window and OnSubmitAccountDetails validates and registers
 * the typed name. Reset and goLoading tie these steps together by closing the window and showing
 * the loading indicator while a request is pending.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using utilities;

public class KS_GameSparksAccountUIProxy : MonoBehaviour 
{
	public GameObject windowGenericMessage;
	public Text messageText;
	private Action OnClickOKCallback;

	public GameObject windowAskAccountInfo;
	public GameObject windowSuccess;
	public Text successWindowUsername;

	public CustomInputField displayName;
	public Text errorText;
	public Action<object> onSubmitCreateAccountSuccess = null;
	public Action<object> onSubmitCreateAccountFail = null;

	/// <summary>
	/// Set by the first instance to start; later copies destroy themselves, so other classes reach
	/// the proxy through this field.
	/// </summary>
	public static KS_GameSparksAccountUIProxy instance = null;

	/// <summary>
	/// Written by CheckAccount's callbacks: isLoadingFinished becomes true once any outcome
	/// arrives, and isNeedName is true only when the account still lacks a name.
	/// </summary>
	public bool isNeedName = false;
	public bool isLoadingFinished = false;

	public Button cancelButton;

	public GameObject goLoading;

	//FUNCTIONS
	private void Start()
	{ 
		// A later copy, for example from reloading the scene that holds it, is destroyed, so only
		// the first one persists across scenes.
		if (instance == null) 
		{
			instance = this;
			DontDestroyOnLoad (this.gameObject);

			// Windows are hidden before the check, so a prompt appears only if the check leads to
			// HandleAskAccountInfo.
			HideAllWindows ();
			InitializeListeners ();
			CheckAccount ();
		} 
		else 
		{
			Destroy (this.gameObject);
		}
			
	}

	//The CheckPlayerAccount Function chcks if a user account exists or not, give it a display name if it doesn't have one yet
	//if does not exist, then window asking for user info will pop out
	public void CheckPlayerAccount( Action<object> onPlayerExists = null, Action<object> onAskPlayerName = null, Action<object> onFail = null, bool askNameIfNeeded = true )
	{
		// An already authenticated player skips the remote calls, and onPlayerExists then gets
		// null instead of response data.
		if ( KS_GameSparks.Authenticated() )
		{
			Debug.Log ("gamesparks ui proxy: player account ok");
			goLoading.SetActive (false);

			if ( onPlayerExists != null )
			{
				onPlayerExists( null );
			}

			return;
		}

		// Each step runs only after the previous one succeeds. A failed plugin check or player
		// fetch goes to onFail, while the account check's second callback means the account needs
		// a name.
		KS_GameSparks.CheckPlugin
		(
			(dataCheckPlugin) => 
		 	{
				KS_GameSparks.GetPlayer
				( 
					(dataGetPlayer) => 
						{
							KS_GameSparks.CheckPlayerAccount
							( 
								(dataCheckPlayerAccount) => 
								{
									Debug.Log ("gamesparks ui proxy: player account ok");

									if ( onPlayerExists != null )
									{
										onPlayerExists( dataCheckPlayerAccount );
									}
								}, 
								(dataCheckPlayerAccount) => 
								{
									Debug.Log ("gamesparks ui proxy: need to get player name...");
									if ( onAskPlayerName != null )
									{
										onAskPlayerName( dataCheckPlayerAccount );
									}

									// With askNameIfNeeded false, the caller is only told through
									// onAskPlayerName and no window opens.
									if( askNameIfNeeded )
									{
										goLoading.SetActive (false);
										HandleAskAccountInfo ();
									}
								} 
							);
						}, 
						(dataGetPlayer) => 
						{
							if ( onFail != null )
							{
								onFail( dataGetPlayer );
							}
						}
				);
			},

			(dataCheckPlugin) => 
			{
				if ( onFail != null )
				{
					onFail( dataCheckPlugin );
				}
			}
		);
	}

	private void CheckAccount()
	{
		// Passes false, so startup never opens the name window; the flags only record the outcome
		// for later use.
		instance.CheckPlayerAccount( 
			(data) => 
			{ //onPlayerExists
				isLoadingFinished = true;
				isNeedName = false;
			}, 
			(data) => 
			{ //onAskPlayerName
				isLoadingFinished = true;
				isNeedName = true;
			},
			(data) => 
			{ //onFail
				isLoadingFinished = true;
				isNeedName = false;

				if( data != null )
				{
					Debug.Log ("gamesparks ui proxy: error during player account checking: " + data.ToString() );
				}
			},
			false
		);
	}

	private void InitializeListeners()
	{
		Debug.Log("gamesparks ui proxy: setting up listeners");
	}

	private void DestroyListeners()
	{
		Debug.Log("gamesparks ui proxy: destroying listeners");
	}

	public void HideAllWindows()
	{
		windowGenericMessage.SetActive(false);
		windowAskAccountInfo.SetActive (false);
	}

	public void HandleAskAccountInfo(object data = null)
	{
		Debug.Log ("gamesparks ui proxy: asking for account info...");

		// Replaces any earlier validation message with the default prompt.
		errorText.text = "Be part of the leaderboard!";

		goLoading.SetActive (false);
		windowAskAccountInfo.SetActive (true);

		// The cancel button becomes usable one second after the window opens; Reset disables it
		// again.
		StartCoroutine (EnableCancelButton ());
	}

	private IEnumerator EnableCancelButton()
	{
		yield return new WaitForSeconds (1.0f);
		cancelButton.enabled = true;
	}
		
	/// <summary>
	/// Runs the callback at once, so registration results pass straight to their follow-up steps.
	/// </summary>
	private void ShowMessage(string message, Action callback = null)
	{
		if ( callback != null )
		{
			callback();
		}
	}
	public void OnMessageOK()
	{
		if (OnClickOKCallback != null)
			OnClickOKCallback();
		
		Reset ();
	}

	public void OnSubmitAccountDetails()
	{
		string strName = displayName.text; 

		// A name passes only when Utilities.CountChars gives at least 3 and Utilities.HasSpace is
		// false. Otherwise errorText explains the failure and the loading indicator is hidden.
		if (Utilities.CountChars (strName) >= 3) {
			if (!Utilities.HasSpace (strName)) {

				errorText.text = "Be part of the leaderboard!";

				Debug.Log ("gamesparks ui proxy: submitted account details for registration");

				// Reset runs before the request, so the window closes and loading shows while
				// registration is pending; both result paths hide loading again.
				Reset ();
				// The trimmed name is registered, while the success window shows strName as it was
				// typed.
				KS_GameSparks.RegisterPlayer( strName.Trim(), 
					(data) => {
						ShowMessage ("register player success", () => {
							goLoading.SetActive (false);
							windowSuccess.SetActive (true);
							successWindowUsername.text = strName;

							if (onSubmitCreateAccountSuccess != null) {
								onSubmitCreateAccountSuccess (data);
							}
						});
					}, (data) => {
						ShowMessage ("register player fail: " + data.ToString (), () => {
							goLoading.SetActive (false);

							if (onSubmitCreateAccountFail != null) {
								onSubmitCreateAccountFail (data);
							}
						});
					});
			} else 
			{
				errorText.text = "Invalid Character: Space";
				goLoading.SetActive (false);
			}
		} else 
		{
			errorText.text = "Username must be at least three (3) characters.";
			goLoading.SetActive (false);
		}
	}

	public void OnSuccessfulRegistration()
	{
		kittyswipe.EventManager.GoToLeaderBoard ();
		windowSuccess.SetActive (false);
	}
		
	public void OnCancelSubmit()
	{
		if (onSubmitCreateAccountFail != null) {
			// Fail listeners receive the string "cancel" rather than response data.
			onSubmitCreateAccountFail ("cancel");
		}

		// Reset turns loading on, so the next line is needed to leave it hidden.
		Reset ();
		goLoading.SetActive (false);
	}

	private void Reset()
	{
		cancelButton.enabled = false;
		windowAskAccountInfo.SetActive (false);
		goLoading.SetActive (true);
	}

	private void OnDestroy()
	{
		DestroyListeners();
	}
}
