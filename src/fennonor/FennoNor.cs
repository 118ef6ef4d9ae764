/*
 * Runs the game's phone-number registration, subscription check, mystery box, server time and
 * cloud-save requests, and routes each server reply back to the right screen. Each request method
 * fills a params object with the saved mobile number, the device identifier and a transaction type
 * string, sets the shared static registrationStatus, and passes the params to a handler singleton.
 * When a reply arrives, ResponseHandler reads registrationStatus to choose the parser, so a reply
 * is routed by whichever status was set last. Registration and subscription flags are stored in
 * ObscuredPrefs as "true"/"false" strings, and results reach other code through the public
 * delegates and the loading overlay.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using kittyswipe;

namespace fennonor
{ 
	/// <summary>
	/// Kept as a single instance that survives scene loads; every method works on this instance or
	/// on the static registrationStatus.
	/// </summary>
	public class FennoNor : MonoBehaviour 
	{
		/// <summary>
		/// Invoked with an empty string for a "0" or "1" reply, "noload" for "3", the text after
		/// the first two characters of a "4/" reply, "allerror" for not-subscribed or error
		/// replies, and "error" for an empty reply.
		/// </summary>
		public delegate void OnVerifySubscriptionStatus(string subscriptionDate);
		public OnVerifySubscriptionStatus OnVerifyStatus;

		/// <summary>
		/// RequestSaveDataHandler2 invokes this with "null" when the server save has a different
		/// device ID, and with "notnull" in every other case.
		/// </summary>
		public delegate void OnRequestSavedData(string state);
		public OnRequestSavedData OnRequestData;

		public delegate void OnNoRealWorldPrize();
		public OnNoRealWorldPrize OnPrizeFalse;

		/// <summary>
		/// Receives the short date string parsed from the reply's DATE header in
		/// FetchServerTimeHandler.
		/// </summary>
		public delegate void OnGetServerTime(string serverTime);
		public OnGetServerTime OnServerTime;

		/// <summary>
		/// The numeric values are not the transaction types sent: VERIFYINGCODE is 1 but sends "6",
		/// and SUBSCRIPTION_CHECK is 3 but also shares transType "3" with SUBSCRIPTION_CHECK2.
		/// </summary>
		public enum REG_STATUS
		{
			UNVERIFIED=0,
			VERIFYINGCODE=1,
			VERIFIED=2,
			SUBSCRIPTION_CHECK=3,
			SUBSCRIPTION_CHECK2=4,
			MYSTERY_BOX=5,
			SERVER_TIME=6,
			SAVE_DATA = 7,
			REQUEST_SAVED_DATA = 8,
            REQUEST_SAVED_DATA2=9
		}

		public string strMobileNumber;
		public bool boolShowGUI;
		/// <summary>
		/// When true, or when the "alwaysSuccess" pref is "true", the handlers replace the server
		/// reply with a success-shaped value before parsing it.
		/// </summary>
		public bool boolAlwaysSuccess;
		public bool boolIsPluginDisabled = false;
		/// <summary>
		/// Static and overwritten by every request method except SaveData, so it always names the
		/// most recent request; ResponseHandler does not reset it after a reply.
		/// </summary>
		public static REG_STATUS registrationStatus;

		public string strCurrentServerTime;
		/// <summary>
		/// Set by SendSMSToNumber, true for a resend and false for a first send.
		/// </summary>
		public bool boolIsResend;
		public bool boolCheckingSubscription;
		/// <summary>
		/// When true, both subscription handlers force the reply to "3"; this runs after the
		/// fake-success step, so "noload" wins over it.
		/// </summary>
		public bool boolIsInsuffientLoad;

		private static FennoNor instance;
		public static FennoNor Instance
		{
			get { return instance; }
			set { instance = value; }
		}


		[HideInInspector]
		public bool boolIsConnected;

		/// <summary>
		/// Copy of the last payload built by SaveData; SaveDataHandler deserializes it on a success
		/// reply to store the device ID.
		/// </summary>
		string strSavedData;

		/// <summary>
		/// The mobile number is read before the singleton check, so a duplicate object also reads
		/// prefs before destroying itself; the first instance to wake stays.
		/// </summary>
		void Awake() 
		{
			Debug.Log("DEVICE ID: " + SystemInfo.deviceUniqueIdentifier);
			strMobileNumber = GetMobileNum ();

			if (instance != null && instance != this)
			{
				Destroy(this.gameObject);
				return;
			}

			else instance = this;

			DontDestroyOnLoad(this.gameObject);
		}

		//Retrieve the mobile number saved in the phones' preferences
		public string GetMobileNum()
		{
			// Returns an empty string when the key is missing, and also refreshes strMobileNumber,
			// so every request that calls this keeps the field in step with prefs.
			string str = string.Empty;
			if (ObscuredPrefs.HasKey ("PLAYER_MOBILE_NUM")) 
			{
				str = ObscuredPrefs.GetString ("PLAYER_MOBILE_NUM");
			}

			strMobileNumber = str;
			return str;
		}

		public bool isRegistered()
		{
			// Only the exact string "true" counts as registered; a missing key or any other value
			// gives false.
			if (ObscuredPrefs.HasKey ("IS_REGISTERED")) {
				string str = ObscuredPrefs.GetString ("IS_REGISTERED");

				if (str.Equals ("true"))
					return true;
				else
					return false; 
			}

			return false;
		}

		public bool isSubscribed()
		{
			// Same rule as isRegistered: only the exact string "true" counts.
			if (ObscuredPrefs.HasKey ("IS_SUBSCRIBED")) {
				string str = ObscuredPrefs.GetString ("IS_SUBSCRIBED");

				if (str.Equals ("true"))
					return true;
				else
					return false; 
			}

			return false;
		}

		public bool isDailyClaimed()
		{
			// Stored as an int; only 1 means claimed.
			if (ObscuredPrefs.HasKey ("IS_DAILY_CLAIMED")) 
			{
				int indx = ObscuredPrefs.GetInt ("IS_DAILY_CLAIMED");

				if (indx == 1)
					return true;
				else
					return false; 
			}

			return false;
		}

		//Save the mobile number on the phones' preferences
		public void SetMobileNum(string num)
		{
			// Does not update strMobileNumber; callers re-read it through GetMobileNum.
			ObscuredPrefs.SetString ("PLAYER_MOBILE_NUM", num);
		}

		//Show the debug buttons when enabled
		void OnGUI()
		{
			// Debug buttons only; the check-code button always sends the fixed code shown.
			if ( boolShowGUI )
			{
				//Mystery Box
				if (GUI.Button (new Rect (0, 0, 200, 50), "ASK FOR MYSTERY BOX"))
					AskForMysteryBox();

				//Ask for Subscription Status
				if (GUI.Button (new Rect (0, 100, 200, 50), "VERIFY SUBSCRIPTION"))
					VerifySubscriptionStatus ();

				//Send SMS to Player
				if (GUI.Button (new Rect (0, 150, 200, 50), "SEND SMS TO NUMBER"))
					SendSMSToNumber (strMobileNumber, false);

				//Check if the verification code is the same as the code sent
				if (GUI.Button (new Rect (0, 200, 200, 50), "CHECK VERIFICATION CODE"))
					CheckVerificationCode ("123456");
			}
		}

		public void ShowLoadingScreen()
		{
			// Needs LanteviaRegistration.instance to exist; requests that show the overlay rely on
			// the reply path to hide it.
			LanteviaRegistration.instance.goLoading.SetActive (true);
		}

		public void HideLoadingScreen()
		{
			LanteviaRegistration.instance.goLoading.SetActive (false);
		}

		public void FetchServerTime()
		{
			Debug.Log("IS REGISTERED: " + isRegistered());
			Debug.Log("IS SUBSCRIBED: " + isSubscribed());

			// Both stored flags must be "true"; otherwise no request is sent and
			// registrationStatus is left unchanged.
			if (isRegistered () && isSubscribed()) 
			{
				Debug.Log ("FETCHING SERVER TIME...");
				registrationStatus = REG_STATUS.SERVER_TIME;
				LanteviaHandler.Instance.GetServerTime ();
			} 

			else
				Debug.LogWarning ("Player is not yet registered or subscribed, skipping fetch server time..");
		}

		public void AskForMysteryBox()
		{
			Debug.Log ("ASKING FOR MYSTERY BOX...");
			ShowLoadingScreen ();
			// Set before sending so the reply is parsed by MysteryBoxHandler.
			registrationStatus = REG_STATUS.MYSTERY_BOX;
			LanteviaParams xPar = new LanteviaParams ();
			xPar.transType = "1"; //Mystery Box Transaction Type
			xPar.strMobileNumber = GetMobileNum (); 
			xPar.deviceIdentifier = SystemInfo.deviceUniqueIdentifier;
			LanteviaHandler.Instance.SendDataToLanteviaServer (xPar);
		}

		//Ask the Lantevia server for the player's subscription status
		public void VerifySubscriptionStatus()
		{
			//Request load from Lantevia to check player subscription status
			Debug.Log("VERIFYING SUBSCRIPTION STATUS : " + GetMobileNum());
			LanteviaParams xPar = new LanteviaParams();
			ShowLoadingScreen();
			registrationStatus = REG_STATUS.SUBSCRIPTION_CHECK;
			xPar.transType = "3";
			xPar.strMobileNumber = GetMobileNum();
			xPar.deviceIdentifier = SystemInfo.deviceUniqueIdentifier;
			LanteviaHandler.Instance.SendDataToLanteviaServer(xPar);
		}

        /// <summary>
        /// Sends the same transaction type "3" as VerifySubscriptionStatus, but shows no loading
        /// screen and sets SUBSCRIPTION_CHECK2, so the reply goes to
        /// VerifySubscriptionStatusHandler2, which shows no registration popups.
        /// </summary>
        public void VerifySubscriptionStatus2()
        {
            //Request load from Lantevia to check player subscription status
            Debug.Log("VERIFYING SUBSCRIPTION STATUS 2: " + GetMobileNum());
            LanteviaParams xPar = new LanteviaParams();
            registrationStatus = REG_STATUS.SUBSCRIPTION_CHECK2;
            xPar.transType = "3";
            xPar.strMobileNumber = GetMobileNum();
            xPar.deviceIdentifier = SystemInfo.deviceUniqueIdentifier;
            LanteviaHandler.Instance.SendDataToLanteviaServer(xPar);
        }

		//Sending the verification code to the player's number
		public void SendSMSToNumber(string strMobileNumber, bool isResend=false)
		{
			Debug.Log("SENDING SMS TO NUMBER: " + strMobileNumber);
			ShowLoadingScreen();
			registrationStatus = REG_STATUS.UNVERIFIED;
			LanteviaParams xPar = new LanteviaParams();
			// An empty argument reuses the number already saved; any other value is saved first
			// and then read back, so prefs, the field and the params all hold the same number.
			if (strMobileNumber == string.Empty) 
			{
				xPar.strMobileNumber = GetMobileNum (); //Saving player number to the LanteviaParams to pass to the handler
			} 

			else 
			{
				SetMobileNum (strMobileNumber); //Save the player number to the preferences
				this.strMobileNumber = GetMobileNum (); //Assigning it to the variable to be shown in the GUI
				xPar.strMobileNumber = GetMobileNum (); //Saving player number to the LanteviaParams to pass to the handler
			}

			xPar.transType = "4";
			xPar.deviceIdentifier = SystemInfo.deviceUniqueIdentifier;

			//If the player is requesting another verification code, toggle the resend to true
			if (isResend) 
			{
				boolIsResend = true; //Resend button pressed
				xPar.resend = "1";
			} 

			else 
			{
				boolIsResend = false; //Continue button pressed
				xPar.resend = "0";
			}

			Debug.Log ("MOBILE NUMBER IS: " + xPar.strMobileNumber);
			LanteviaHandler.Instance.SendDataToLanteviaServer (xPar);
		}

		//Check if the code sent to the player and the verification code they entered on the game is correct
		public void CheckVerificationCode(string verificationNum)
		{
			Debug.Log("CHECKING VERIFICATION CODE: " + GetMobileNum());
			ShowLoadingScreen();
			registrationStatus = REG_STATUS.VERIFYINGCODE;
			LanteviaParams xPar = new LanteviaParams();
			// Sends the code the player typed together with the saved number; the reply goes to
			// CheckVerificationCodeHandler.
			xPar.transType = "6";
			xPar.strMobileNumber = GetMobileNum();
			xPar.code = verificationNum;
			xPar.deviceIdentifier = SystemInfo.deviceUniqueIdentifier;
			LanteviaHandler.Instance.SendDataToLanteviaServer(xPar);
		}

		/// <summary>
		/// Builds a full progress snapshot (gems, gold, device ID, mailbox items and one row per
		/// cat) and sends it through the separate save-data handler. registrationStatus is not
		/// changed, so the routing of any pending ResponseHandler reply is left alone.
		/// </summary>
		public void SaveData ()
		{
			Debug.Log("SAVING DATA: " + GetMobileNum());
			LanteviaParams xPar = new LanteviaParams();
			xPar.transType = "7";
			xPar.strMobileNumber = GetMobileNum();
			xPar.deviceIdentifier = SystemInfo.deviceUniqueIdentifier;

			LanteviaSaveDataParams saveDataParams = new LanteviaSaveDataParams ();
			saveDataParams.gems = kittyswipe.SaveData.RetrieveGem ();
			saveDataParams.gold = kittyswipe.SaveData.RetrieveGold ();
			saveDataParams.deviceID = SystemInfo.deviceUniqueIdentifier;
			// The "as" cast yields null when the deserialized value is not a string array.
			saveDataParams.mailboxitems = LanteviaSaveDataParams.DeserializeSaveData (ObscuredPrefs.GetString ("ALL_MAILBOX_ITEMS")) as string[];

			string[][] charaData = new string[CatLookup.CAT_PLAYGROUND_REF.Length][];
			for (int i = 0; i < CatLookup.CAT_PLAYGROUND_REF.Length; i++) {
				Cats cats = CatLookup.GetPlaygroundInfo (i);

				string descri = cats.description;
				// Each cat's prefs are keyed by its description; level and progress append
				// suffixes, so a cat described as "X" reads "Xlevel" (default 1) and "Xprogress"
				// (default 0).
				string isUnlocked = ObscuredPrefs.GetBool (cats.description).ToString ();
				string level = ObscuredPrefs.GetInt (cats.description + "level", 1).ToString ();
				string progress = ObscuredPrefs.GetInt (cats.description + "progress", 0).ToString ();
				// Each row holds four strings in a fixed order: description, unlocked flag, level,
				// progress.
				charaData [i] = new string[] { descri, isUnlocked, level, progress };
			}
			saveDataParams.characters = charaData; //4 multi dimension!
			xPar.saveData = LanteviaSaveDataParams.SerializeSaveData (saveDataParams);
			// Kept so SaveDataHandler can read the device ID back after the server confirms the
			// save.
			strSavedData = xPar.saveData;

			Debug.Log("THIS IS THE SAVED DATA: " + xPar.saveData);

			LanteviaHandlerSaveData.Instance.SendDataToLanteviaServer (xPar);
		}

		public void RequestSaveData()
		{
			Debug.Log("REQUESTING SAVED DATA: " + GetMobileNum());
			ShowLoadingScreen();
			registrationStatus = REG_STATUS.REQUEST_SAVED_DATA;
			LanteviaParams xPar = new LanteviaParams();
			xPar.transType = "8";
			xPar.strMobileNumber = GetMobileNum();
			xPar.deviceIdentifier = SystemInfo.deviceUniqueIdentifier;
			LanteviaHandler.Instance.SendDataToLanteviaServer(xPar);
		}

        /// <summary>
        /// Same request as RequestSaveData, but the reply goes to RequestSaveDataHandler2, which
        /// compares device IDs instead of handing the data to registration.
        /// </summary>
        public void RequestSaveData2()
        {
            Debug.Log("REQUESTING SAVED DATA: " + GetMobileNum());
            ShowLoadingScreen();
            registrationStatus = REG_STATUS.REQUEST_SAVED_DATA2;
            LanteviaParams xPar = new LanteviaParams();
            xPar.transType = "8";
            xPar.strMobileNumber = GetMobileNum();
            xPar.deviceIdentifier = SystemInfo.deviceUniqueIdentifier;
            LanteviaHandler.Instance.SendDataToLanteviaServer(xPar);
        }

        /// <summary>
        /// Only invokes OnRequestData with the given state when a subscriber is set; nothing is
        /// removed.
        /// </summary>
        public void UnregisterRequestData(string state)
        {
            if (OnRequestData != null)
                OnRequestData(state);
        }

		/// <summary>
		/// DATA HANDLERS
		/// </summary>

		#region Data Handlers
		public void ResponseHandler(WWW response)
		{
			// Trimming lets exact comparisons such as data == "3" match a reply that ends in a
			// newline.
			string data = response.text.Trim();
			Debug.Log ("REGISTRATION STATUS: " + registrationStatus);
			Debug.Log ("RESPONSE: " + data);

			//When we send the verification sms to the player
			if (registrationStatus == REG_STATUS.UNVERIFIED)
			{
				SendSMSToNumberHandler(data);
				HideLoadingScreen();
			}

			//When we check if the code sent and the code entered on the game is the same
			else if (registrationStatus == REG_STATUS.VERIFYINGCODE)
			{
				// This branch and the two saved-data branches do not hide the loading screen here;
				// RequestSaveDataHandler2 hides it itself.
				CheckVerificationCodeHandler(data);
			}

			//When the game checks player subscription
			else if (registrationStatus == REG_STATUS.SUBSCRIPTION_CHECK)
			{
				// The overlay is hidden before parsing, so any popup the handler opens appears
				// with the overlay already gone.
				HideLoadingScreen();
				VerifySubscriptionStatusHandler(data);
			}

			//When the player is already registered, we check the status to determine if the player doesn't have load anymore
			else if (registrationStatus == REG_STATUS.SUBSCRIPTION_CHECK2)
			{
				VerifySubscriptionStatusHandler2(data);
				HideLoadingScreen();
			}

			//When the player asks for a live mystery box
			else if (registrationStatus == REG_STATUS.MYSTERY_BOX)
			{
				MysteryBoxHandler(data);
				HideLoadingScreen();
			}

			else if (registrationStatus == REG_STATUS.SERVER_TIME)
			{
				FetchServerTimeHandler(data, response);
				HideLoadingScreen();
			}

			else if (registrationStatus == REG_STATUS.SAVE_DATA)
			{
				SaveDataHandler (data);
				HideLoadingScreen();
			}

			else if (registrationStatus == REG_STATUS.REQUEST_SAVED_DATA)
			{
				RequestSaveDataHandler (data);
			}

            else if (registrationStatus == REG_STATUS.REQUEST_SAVED_DATA2)
            {
                RequestSaveDataHandler2 (data);
            }
		}

		public void ResponseHandlerSaveData(WWW response)
		{
			// Sends every reply to SaveDataHandler without looking at registrationStatus.
			string data = response.text.Trim();
			Debug.Log ("REGISTRATION STATUS: " + registrationStatus);
			Debug.Log ("RESPONSE: " + data);
			SaveDataHandler (data);
			HideLoadingScreen();
		}

		//Process of Sending SMS to player
		public void SendSMSToNumberHandler(string data)
		{
			//Fake Success
			if ( boolAlwaysSuccess || ObscuredPrefs.GetString ("alwaysSuccess", "false") == "true")
			{
				data = "Success";
			}

			//SMS has been sent to the player. Wait for the player to send the SMS back to lantevia.
			if (data.Contains ("Success")) 
			{
				LanteviaRegistration.instance.SuccessfulRegistration ();
			}

			//SMS was not successful, inform the player.
			else if (data.Contains ("Error")) 
			{
				if (data.Contains ("Invalid mobile")) 
				{
					LanteviaRegistration.instance.UnsuccessfulRegistration (0, "The number you have provided is invalid.");
				} 

				else if (data.Contains ("Invalid credentials")) 
				{
					LanteviaRegistration.instance.UnsuccessfulRegistration (0, "Oops! Something went wrong. Please check your internet connection and try again.");
				}
			} 

			//Couldn't get a callback, no internet connection.
			else if (string.IsNullOrEmpty (data)) 
			{
				LanteviaRegistration.instance.UnsuccessfulRegistration (0, "Oops! Something went wrong. Please check your internet connection and try again.");
			}
		}

		//Process of Checking Verification Code
		public void CheckVerificationCodeHandler(string data)
		{
			//Fake Success
			if ( boolAlwaysSuccess || ObscuredPrefs.GetString ("alwaysSuccess", "false") == "true")
			{
				data = "Success";
			}

			//Player has been verified, call OnSuccessfulVerification
			if (data.Contains ("Success")) 
			{
				// The registered flag is saved before the registration screen is told, so
				// isRegistered is already true during SuccessfulVerification.
				ObscuredPrefs.SetString ("IS_REGISTERED", "true");
				LanteviaRegistration.instance.SuccessfulVerification ();
			}

			//Player hasn't verified yet, display error messages
			else if (data.Contains ("Error")) 
			{
				if (data.Contains ("Invalid mobile")) 
				{
					LanteviaRegistration.instance.UnsuccessfulRegistration (1, "The number you have provided is invalid.");
				} 

				else if (data.Contains ("Invalid credentials")) 
				{
					LanteviaRegistration.instance.UnsuccessfulRegistration (1, "Oops! Something went wrong. Please check your internet connection and try again.");
				}

				else if (data.Contains ("Invalid code")) 
				{
					LanteviaRegistration.instance.UnsuccessfulRegistration (1, "Invalid code. Please try again.");
				}
			} 

			else if (string.IsNullOrEmpty (data)) 
			{
				LanteviaRegistration.instance.UnsuccessfulRegistration (1, "Oops! Something went wrong. Please check your internet connection and try again.");
			}
		}

		//Process of Checking the Subscription Status of the player
		public void VerifySubscriptionStatusHandler(string data)
		{
			//Fake Success
			if ( boolAlwaysSuccess || ObscuredPrefs.GetString ("alwaysSuccess", "false") == "true")
			{
				// Only replies containing neither '0' nor '1' are replaced, so a real "0" or "1"
				// still passes through under fake success.
				if (!data.Contains ("0") && !data.Contains ("1"))
					data = "4/" + "4/5/2016";
			}

			if ( boolIsInsuffientLoad == true )
			{
				data = "3";
			}

			// Exact comparisons: "0" and "1" match here, but "10" does not and falls through to
			// the Contains checks below.
			if (data == "0" || data == "1") {
				if (OnVerifyStatus != null)
					OnVerifyStatus (string.Empty);
			} 

			else if (data == "3") {
				if (OnVerifyStatus != null) {
					OnVerifyStatus ("noload");
				}
			}

			//For Those Who have subscribed
			else if (data.Contains ("4/")) {
				// On the first subscription the flag is saved and OnVerifyStatus is cleared before
				// SuccessfulSubscription, so existing subscribers are not called; Remove(0, 2)
				// drops "4/", turning "4/20" into the gem count 20.
				if (ObscuredPrefs.GetString ("IS_SUBSCRIBED", "false") == "false") {
					ObscuredPrefs.SetString ("IS_SUBSCRIBED", "true");
					Instance.OnVerifyStatus = null;

					string str4 = data.Remove (0, 2);
					Debug.Log ("GEMS RECEIVED: " + str4);
					LanteviaRegistration.instance.SuccessfulSubscription (int.Parse(str4));

				} else {
					// When already subscribed, the gem text, such as "20", is passed to
					// OnVerifyStatus instead of being parsed.
					if (OnVerifyStatus != null) {
						string str4 = data.Remove (0, 2);
						Debug.Log ("GEMS RECEIVED: " + str4);
						OnVerifyStatus (str4);
					}
				}
			}

			//For Those who haven't yet subscribed
			else if (data.Contains ("2")) {
				LanteviaRegistration.instance.UnsuccessfulRegistration (2, "Oops! Di ka pa nagsusubscribe. Please subscribe first.");
				ObscuredPrefs.SetString ("IS_SUBSCRIBED", "false");

				if (OnVerifyStatus != null) {
					Debug.Log ("ERROR: " + data);
					OnVerifyStatus ("allerror");
				}
			}

			//When Subscription is Not Successful
			else if (data.Contains ("Error")) 
			{
				//Disable Subscription status
				ObscuredPrefs.SetString ("IS_SUBSCRIBED", "false");

				//Error
				if (data.Contains ("Invalid mobile")) 
					LanteviaRegistration.instance.UnsuccessfulRegistration (2, "Oops! Something went wrong. Please check your internet connection and try again.");

				else if (data.Contains ("Invalid credentials")) 
					LanteviaRegistration.instance.UnsuccessfulRegistration (2, "Oops! Something went wrong. Please check your internet connection and try again.");

				// Runs whether or not one of the two known messages matched.
				if (OnVerifyStatus != null) {
					Debug.Log ("ERROR: " + data);
					OnVerifyStatus ("allerror");
				}
			}

			//No Internet Connection
			else if (string.IsNullOrEmpty (data)) 
			{
				// An empty reply contains none of the keywords above, so it reaches this branch.
				LanteviaRegistration.instance.NoInternetConnection ();
				if (OnVerifyStatus != null) {
					Debug.Log ("ERROR: " + data);
					OnVerifyStatus ("error");
				}
			} 

			//General Errors
			else
			{
				// Any reply not matched above is handled like the not-subscribed case.
				LanteviaRegistration.instance.UnsuccessfulRegistration (2, "Oops! Di ka pa nagsusubscribe. Please subscribe first.");
				ObscuredPrefs.SetString ("IS_SUBSCRIBED", "false");

				if (OnVerifyStatus != null) {
					Debug.Log ("ERROR: " + data);
					OnVerifyStatus ("allerror");
				}
			}
		}

		//Process of Checking the Subscription Status of the player, when the player is already registered
		public void VerifySubscriptionStatusHandler2(string data)
		{
			//Fake Success
			if ( boolAlwaysSuccess || ObscuredPrefs.GetString ("alwaysSuccess", "false") == "true")
			{
				if (!data.Contains ("0") && !data.Contains ("1"))
					data = "4";
			}

			if ( boolIsInsuffientLoad == true )
			{
				data = "3";
			}

			// Unlike the first handler, this one never clears OnVerifyStatus or calls
			// SuccessfulSubscription, and it saves IS_SUBSCRIBED as true on every "4/" reply.
			if (data == "0" || data == "1") {
				if (OnVerifyStatus != null)
					OnVerifyStatus (string.Empty);
			} 

			else if (data == "3") {
				if (OnVerifyStatus != null) {
					OnVerifyStatus ("noload");
				}
			}

			//For Those Who have subscribed
			else if (data.Contains ("4/")) {
				ObscuredPrefs.SetString ("IS_SUBSCRIBED", "true");

				if (OnVerifyStatus != null) {
					string str4 = data.Remove (0, 2);
					Debug.Log ("GEMS RECEIVED: " + str4);
					OnVerifyStatus (str4);
				}
			}

			//For Those who haven't yet subscribed
			else if (data == "2") {
				ObscuredPrefs.SetString ("IS_SUBSCRIBED", "false");

				if (OnVerifyStatus != null) {
					Debug.Log ("ERROR: " + data);
					OnVerifyStatus ("allerror");
				}
			}

			//When Subscription is Not Successful
			else if (data.Contains ("Error")) 
			{
				//Error
				ObscuredPrefs.SetString ("IS_SUBSCRIBED", "false");

				if (OnVerifyStatus != null) {
					Debug.Log ("ERROR: " + data);
					OnVerifyStatus ("allerror");
				}
			}

			//No Internet Connection
			else if (string.IsNullOrEmpty (data)) 
			{
				if (OnVerifyStatus != null) {
					Debug.Log ("NO INTERNET SUBSCRIPTION");
					OnVerifyStatus ("error");
				}
			} 

			//General Errors
			else
			{
				ObscuredPrefs.SetString ("IS_SUBSCRIBED", "false");

				if (OnVerifyStatus != null) {
					Debug.Log ("ERROR: " + data);
					OnVerifyStatus ("allerror");
				}
			}
		}

		//Process of Checking Mystery Box
		public void MysteryBoxHandler(string data)
		{
			//Fake Success
			if ( boolAlwaysSuccess || ObscuredPrefs.GetString ("alwaysSuccess", "false") == "true")
			{
				// "0" matches none of the branches below, so the fake reply lands in the prize
				// branch.
				data = "0";
			}

			//NO LUCK
			if (data == "1" || data == "2") 
			{
				Recruitment._instance.MysteryBox (false);
			} 

			//Error
			else if (data.Contains ("Error")) 
			{
				Recruitment._instance.MysteryBox (false);
			}

			//NO RESPONSE FROM SERVER
			else if (data == string.Empty) 
			{
				Recruitment._instance.MysteryBox (false);
			} 

			//GOT PRIZE
			else 
			{
				Recruitment._instance.MysteryBox (true);
			}

			// Called after every outcome, including errors.
			Recruitment._instance.OnOpenDoor();
		}

		public void FetchServerTimeHandler(string data, WWW response)
		{
			Debug.Log ("FINISHED FETCHING SERVER TIME");
            Debug.Log(response.error);
            
			// The time comes from the HTTP Date header, not the body, and is used only when the
			// request had no error and both stored flags are still true.
			if (response.error == null && isSubscribed () && isRegistered ()) 
			{
				//Read the date from the response headers
				string time = DateTime.Parse (response.responseHeaders ["DATE"]).ToShortDateString ();
				Debug.Log ("SERVER TIME IS: " + time + " LAST LOGIN IS: " + ObscuredPrefs.GetString ("LAST_LOGIN"));
				strCurrentServerTime = time;

				if (OnServerTime != null) {
					Debug.Log ("ON SERVER TIME!");
					OnServerTime (time);
				}
			} 

			// Runs on every path; ResponseHandler hides the overlay again afterwards.
			HideLoadingScreen ();
		}

		public void SaveDataHandler(string data)
		{
			Debug.Log ("DONE SAVING DATA: " + data);

			//Successful Save
			if (data.Contains ("Success")) 
			{
				LanteviaSaveDataParams xPar = new LanteviaSaveDataParams ();
				// The device ID comes from the locally kept payload, not the reply, and is stored
				// as DEVICE_ID.
				xPar = LanteviaSaveDataParams.DeserializeData (strSavedData);

				ObscuredPrefs.SetString ("DEVICE_ID", xPar.deviceID);

				Debug.Log ("SUCCESSFULLY SAVED DATA");
			}

			//Unsuccessful
			else if (data.Contains ("Invalid credentials")) 
			{
				Debug.Log ("UNSUCCESSFUL SAVED DATA: Invalid credentials");
			}

			else if (data.Contains ("Invalid mobile")) 
			{
				Debug.Log ("UNSUCCESSFUL SAVED DATA: Invalid mobile number");
			}

			else 
			{
				Debug.Log ("UNSUCCESSFUL SAVED DATA: No internet connection");
			}
		}

		public void RequestSaveDataHandler(string data)
		{
			Debug.Log ("DONE REQUEST FOR SAVED DATA: " + data);

			// "NO SAVED DATA" is checked first; any other non-empty reply without the known error
			// strings is treated as the saved payload.
			if (data.Contains ("NO SAVED DATA")) 
			{
				Debug.Log ("HAS NO SAVED DATA");

				LanteviaRegistration.instance.hasSavedData = false;
				LanteviaRegistration.instance.savedData = string.Empty;
				LanteviaRegistration.instance.OnCheckVerificationCode ();
			}

			else if (data.Contains ("Invalid credentials")) 
			{
				LanteviaRegistration.instance.UnsuccessfulRegistration (1, "Oops! Something went wrong. Please check your internet connection and try again.");
			}

			else if (data.Contains ("Invalid mobile")) 
			{
				LanteviaRegistration.instance.UnsuccessfulRegistration (1, "The number you have provided is invalid.");
			}

			else if (data == string.Empty) 
			{
				LanteviaRegistration.instance.UnsuccessfulRegistration (1, "Oops! Something went wrong. Please check your internet connection and try again.");
			}

			else 
			{
				Debug.Log ("HAS SAVED DATA");
				LanteviaRegistration.instance.hasSavedData = true;
				// The raw reply text is handed to the registration object, which is then told to
				// continue through OnCheckVerificationCode.
				LanteviaRegistration.instance.savedData = data;
				LanteviaRegistration.instance.OnCheckVerificationCode ();
			}
		}

        public void RequestSaveDataHandler2(string data)
        {
            Debug.Log("DONE REQUEST FOR SAVED DATA: " + data);

            // All four non-payload outcomes act the same: OnRequestData gets "notnull" and events
            // are allowed again.
            if (data.Contains("NO SAVED DATA"))
            {
                Debug.Log("HAS NO SAVED DATA");
                this.UnregisterRequestData("notnull");
                EventManager.canDoEvent=true;
            }

            else if (data.Contains("Invalid credentials"))
            {
                this.UnregisterRequestData("notnull");
                EventManager.canDoEvent = true;
            }

            else if (data.Contains("Invalid mobile"))
            {
                this.UnregisterRequestData("notnull");
                EventManager.canDoEvent = true;
            }

            else if (data == string.Empty)
            {
                this.UnregisterRequestData("notnull");
                EventManager.canDoEvent = true;
            }

            else
            {
                Debug.Log("HAS SAVED DATA");

                LanteviaSaveDataParams xPar = new LanteviaSaveDataParams();
                // Unlike RequestSaveDataHandler, the reply is deserialized here so its device ID
                // can be read.
                xPar = LanteviaSaveDataParams.DeserializeData(data);

                // A save written by another device sends "null", blocks events and passes the raw
                // reply to AutoSyncData; a save from this device sends "notnull" and allows
                // events.
                if (xPar.deviceID != SystemInfo.deviceUniqueIdentifier)
                {
                    this.UnregisterRequestData("null");
                    EventManager.canDoEvent = false;
                    LanteviaRegistration.instance.AutoSyncData(data);
                }
                else
                {
                    if (OnRequestData != null)
                        OnRequestData("notnull");
                    EventManager.canDoEvent = true;
                }
            }

            // Runs after every branch, because ResponseHandler does not hide the overlay for this
            // status.
            HideLoadingScreen();
        }
		#endregion
	}
}
