/*
 * Drives the phone-number registration popups as one instance that survives scene loads. It checks
 * the input, asks FennoNor to send the SMS, check the code and query subscription status, and
 * shows the panel that matches each reply. After verification it shows a sync prompt when cloud
 * data exists. Otherwise it goes straight to a subscription check, whose reply arrives through
 * FennoNor's OnVerifyStatus event. Cloud restore copies gems, gold, mailbox items and character
 * flags from a JSON save into ObscuredPrefs, then refreshes the mailbox and landing screen. The
 * no-internet and insufficient-load popups remove the landing screen's quit-window listener from
 * EventManager, and their dismiss buttons, like cancel and done, add it back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text;
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using kittyswipe;

namespace fennonor
{
	public class LanteviaRegistration : MonoBehaviour
	{
		/// <summary>
		/// Awake sets this to the first instance, and later copies destroy themselves, so other
		/// code reaches the surviving object through this field.
		/// </summary>
		public static LanteviaRegistration instance;

		public CustomInputField displayName;
		public CustomInputField displayName2;

		public Text txtTitle;
		public Text txtTitle2;
		public Text txtTitle3;
		public Text txtMobileNum;
		public Text txtFailMessage;
		public Text txtGoldReward;
		public Text txtDaily;

		public Toggle toggleTerms;

		public GameObject goLoading;
		public GameObject goRegistration;
		public GameObject goSubscription;
		public GameObject goCongratulations;
		public GameObject goDaily;
		public GameObject goVerify;
		public GameObject goSuccess;
		public GameObject goFailed;
		public GameObject goNoInternet;
		public GameObject goGoldReward;
		public GameObject goSync;
		public GameObject goInsufficientLoad;
		public GameObject goRestartGame;

		public GameObject goMystery;
		public Animator animMystery;

		/// <summary>
		/// Taken from displayName on register and shown again in the success panel.
		/// </summary>
		public string strMobileNum;

		public int intPart; //Telco Part: registration(0), verification(1), subscription(2)

		public bool hasSavedData = false;

		/// <summary>
		/// JSON save read by OnSyncData; hasSavedData decides whether SuccessfulVerification offers
		/// the sync prompt.
		/// </summary>
		public string savedData;

		/// <summary>
		/// Four-character code captured in OnClickOk and later passed on by
		/// OnCheckVerificationCode.
		/// </summary>
		public string code;

		public int subsCode;

		/// <summary>
		/// Gem amount granted by OnClickOkCongrats, set from a numeric subscription reply or by
		/// SuccessfulSubscription.
		/// </summary>
		public int dailyRewardAmount;

		void Awake ()
		{
			// The duplicate's whole GameObject is destroyed, and the return skips
			// DontDestroyOnLoad, so only the first instance persists across scenes.
			if(instance != null && instance != this){
				Destroy(this.gameObject);
				return;
			}else{
				instance = this;
			}
			DontDestroyOnLoad (gameObject);
		}

		void Start ()
		{
		}

		void Update ()
		{
	
		}

		public void Registration(){
			goRegistration.SetActive (true);
			goVerify.SetActive (false);
			goSubscription.SetActive (false);
		}

		public void OnClickRegister(){
			if (Audio.audioControlInstance != null) {
				Audio.audioControlInstance.PlaySFX ("button");
			}
			strMobileNum = displayName.text;
			// Only exactly 11 characters pass; 10 or 12 characters show the prompt and nothing is
			// sent.
			if (displayName.text == string.Empty || strMobileNum.Length != 11) {
				txtTitle.text = "Please enter a valid mobile number";
				return;
			} else {
				FennoNor.Instance.SendSMSToNumber (displayName.text, false);
			}
		}

		public void OnClickResend(){
			if (Audio.audioControlInstance != null) {
				Audio.audioControlInstance.PlaySFX ("button");
			}
			// An empty number with the resend flag set lets FennoNor reuse whatever number it sent
			// to before.
			FennoNor.Instance.SendSMSToNumber (string.Empty, true);
		}

		public void OnClickOk(){
			if (Audio.audioControlInstance != null) {
				Audio.audioControlInstance.PlaySFX ("button");
			}	
			// The length check comes before the terms check, so a 3-character code reports an
			// invalid code even when the toggle is off.
			if (displayName2.text == string.Empty || displayName2.text.Length != 4) {
				txtTitle2.text = "Invalid code. Please try again.";
				return;
			}else if(toggleTerms.isOn == false){
				txtTitle2.text = "Please agree on the terms and conditions.";
				return;
			} else {
				txtTitle2.text = "Please enter the code we sent to your phone.";
				// code must be stored here before OnCheckVerificationCode runs, because that
				// method reads only this field.
				code = displayName2.text;
				FennoNor.Instance.RequestSaveData ();
				goVerify.SetActive (false);
			}
		}

		/// <summary>
		/// Passes the code stored by OnClickOk; nothing here checks that it was set.
		/// </summary>
		public void OnCheckVerificationCode(){
			FennoNor.Instance.CheckVerificationCode (code);
		}

		/// <summary>
		/// index picks the panel to close (0 registration, 1 verify, 2 subscription); whatever the
		/// index, the quit-window listener is added back.
		/// </summary>
		public void OnClickCancel(int index){
			if (Audio.audioControlInstance != null) {
				Audio.audioControlInstance.PlaySFX ("button");
			}
			if (index == 0) {
				goRegistration.SetActive (false);
			}
			if (index == 1) {
				goVerify.SetActive (false);
			}
			if (index == 2) {
				goSubscription.SetActive (false);
			}
			if (LandingScreen.Instance != null) {
				EventManager.AddListener (LandingScreen.Instance.OnShowQuitWindow);
			}
		}

		/// <summary>
		/// Reopens the step recorded in intPart by UnsuccessfulRegistration; with 3 (syncing) no
		/// step panel reopens, so only the failure panel closes.
		/// </summary>
		public void OnClickContinue(){
			if (Audio.audioControlInstance != null) {
				Audio.audioControlInstance.PlaySFX ("button");
			}
			goFailed.SetActive (false);
			if (intPart == 0) {
				goRegistration.SetActive (true);
			}
			if (intPart == 1) {
				goVerify.SetActive (true);
			}
			if (intPart == 2) {
				goSubscription.SetActive (true);
			}
		}

		public void OnClickTerms(){
			Application.OpenURL ("http://www.games-studio.example");
		}

		public void SuccessfulRegistration(){
			goRegistration.SetActive (false);
			goVerify.SetActive (true);
		}

		/// <summary>
		/// Removes the quit-window listener while this popup is up; OnClickNoInternetConnection
		/// adds it back.
		/// </summary>
		public void NoInternetConnection(){
			goNoInternet.SetActive (true);
			if (LandingScreen.Instance != null)
			EventManager.RemoveListener (LandingScreen.Instance.OnShowQuitWindow);
		}

		public void OnClickNoInternetConnection(){
			if (Audio.audioControlInstance != null) {
				Audio.audioControlInstance.PlaySFX ("button");
			}
			goNoInternet.SetActive (false);
			if(LandingScreen.Instance != null)
			EventManager.AddListener (LandingScreen.Instance.OnShowQuitWindow);
		}

		/// <summary>
		/// index follows intPart's numbering, with 3 added for syncing; all step panels are hidden
		/// before the failure panel shows the message.
		/// </summary>
		public void UnsuccessfulRegistration(int index, string strMessage){
			goRegistration.SetActive (false);
			goVerify.SetActive (false);
			goSubscription.SetActive (false);
			goFailed.SetActive (true);
			txtFailMessage.text = strMessage;
			intPart = index;
			if (index == 0) {
				txtTitle3.text = "Registration failed!";
			}
			if (index == 1) {
				txtTitle3.text = "Verification failed!";
			}

			if (index == 2) {
				txtTitle3.text = "Subscription failed!";
			}
			if (index == 3) {
				txtTitle3.text = "Syncing failed!";
			}

			FennoNor.Instance.HideLoadingScreen ();
		}

		public void SuccessfulVerification(){
			goVerify.SetActive (false);
			Debug.Log ("HAS SAVED DATA?: " + hasSavedData);
			// With cloud data the sync prompt lets the player choose OnSyncData or OnNoSyncData;
			// otherwise subscription status is checked at once.
			if (hasSavedData) {
				FennoNor.Instance.HideLoadingScreen ();
				goSync.SetActive (true);
			} else {
				FennoNor.Instance.ShowLoadingScreen ();
				// Subscribed just before the request so the reply reaches OnCheckSubscription,
				// which unsubscribes itself.
				FennoNor.Instance.OnVerifyStatus += OnCheckSubscription;
				FennoNor.Instance.VerifySubscriptionStatus2();
			}
			SA_Singleton<AndroidGoogleAnalytics>.instance.SendView("Finished Registration");
		}

		/// <summary>
		/// Reply mapping: empty shows the success panel with the number, "error" no internet,
		/// "noload" insufficient load, "allerror" nothing. Any other text must parse as an integer,
		/// so "5" sets a 5-gem reward and opens congratulations.
		/// </summary>
		public void OnCheckSubscription(string data){
			if (data != string.Empty) {
				if (data == "error") {
					NoInternetConnection ();
				} else if (data == "noload") {
					InsufficientLoad ();
				} else if(data != "allerror"){
					dailyRewardAmount = int.Parse (data);
					goCongratulations.SetActive (true);
				}
			} else {
				goSuccess.SetActive (true);
				txtMobileNum.text = strMobileNum;
			}
			FennoNor.Instance.HideLoadingScreen ();
			// Removing the handler after each reply means a later subscription does not stack a
			// second call.
			FennoNor.Instance.OnVerifyStatus -= OnCheckSubscription;
		}

		/// <summary>
		/// Same mapping as OnCheckSubscription, except that "error" shows nothing and an empty
		/// reply opens no success panel.
		/// </summary>
		public void OnCheckSubscription2(string data){
			if (data != string.Empty) {
				if (data == "error") {
				} else if (data == "noload") {
					InsufficientLoad ();
				} else if(data != "allerror"){
					dailyRewardAmount = int.Parse (data);
					goCongratulations.SetActive (true);
				}
			}
			FennoNor.Instance.HideLoadingScreen ();
			FennoNor.Instance.OnVerifyStatus -= OnCheckSubscription2;
		}

		public void OnSuccessRequestSavedData(){
		}

		public void OnClickSuccess(){
			if (Audio.audioControlInstance != null) {
				Audio.audioControlInstance.PlaySFX ("button");
			}
			goSuccess.SetActive (false);
		}

		public void OnClickDailyOk(){
			if (Audio.audioControlInstance != null) {
				Audio.audioControlInstance.PlaySFX ("button");
			}
			goDaily.SetActive (false);
		}

		public void OnClickDone(){
			if (Audio.audioControlInstance != null) {
				Audio.audioControlInstance.PlaySFX ("button");
			}
			goSubscription.SetActive (false);
			if (LandingScreen.Instance != null)
			EventManager.AddListener (LandingScreen.Instance.OnShowQuitWindow);
		}

		public void SuccessfulSubscription(int amount){
			dailyRewardAmount = amount;
			goSubscription.SetActive (false);
			goCongratulations.SetActive (true);
		}

		public void Subscription(){
			goSubscription.SetActive (true);
		}

		public void OnClickOkCongrats(){
			if (Audio.audioControlInstance != null) {
				Audio.audioControlInstance.PlaySFX ("button");
			}
			goCongratulations.SetActive (false);

			FennoNor.Instance.ShowLoadingScreen ();

			Debug.Log ("YOU RECEIVED: " + dailyRewardAmount);

			// Zero or negative amounts skip both the mail item and the daily popup.
			if (dailyRewardAmount > 0) {
				// The key's index is the current MAIL_COUNT: with a count of 2 and a reward of 5
				// it writes MAIL_ITEM_2 = "GEM,5", and UpdateMailCount is called after.
				ObscuredPrefs.SetString ("MAIL_ITEM_" + ObscuredPrefs.GetInt ("MAIL_COUNT"), "GEM," + dailyRewardAmount);
				SaveData.UpdateMailCount ();
				if (MailBox.instance != null) {
					MailBox.instance.UpdateCount ();
				} else {
					List<string> mailItem = new List<string> ();

					for (int i = 0; i < ObscuredPrefs.GetInt ("MAIL_COUNT"); i++) {
						if (ObscuredPrefs.HasKey ("MAIL_ITEM_" + i)) {
							mailItem.Add (ObscuredPrefs.GetString ("MAIL_ITEM_" + i));
						}
					}
					string[] mailBoxItems = mailItem.ToArray ();

					ObscuredPrefs.SetString ("ALL_MAILBOX_ITEMS", LanteviaSaveDataParams.SerializeSaveData (mailBoxItems));

					FennoNor.Instance.SaveData ();
				}
				DailyReward (dailyRewardAmount);
			}

			FennoNor.Instance.HideLoadingScreen ();
		}

		/// <summary>
		/// An amount of 5 shows "5 gems".
		/// </summary>
		public void DailyReward(int amount){
				goDaily.SetActive (true);
				txtDaily.text = amount.ToString () + " gems";
		}

		public void MysteryBox(){
			goMystery.SetActive (true);
			// Starts "bounce" on layer 0 at normalized time 0, so each call replays it from the
			// beginning.
			animMystery.Play ("bounce", 0, 0f);
		}

		public void OnClickOkMystery(){
			if (Audio.audioControlInstance != null) {
				Audio.audioControlInstance.PlaySFX ("button");
			}
			goMystery.SetActive (false);
			Recruitment._instance.OnClickOkCat ();
		}

		public void OnClickOkGoldReward(){
			goGoldReward.SetActive (false);
			Recruitment._instance.OnClickOkCat ();
		}

		public void OnNoSyncData(){
			if (Audio.audioControlInstance != null) {
				Audio.audioControlInstance.PlaySFX ("button");
			}
			goSync.SetActive (false);
			// Keeps local progress, saves it through FennoNor, then checks subscription with
			// OnCheckSubscription2.
			FennoNor.Instance.SaveData ();
			FennoNor.Instance.OnVerifyStatus += OnCheckSubscription2;
			FennoNor.Instance.ShowLoadingScreen ();
			FennoNor.Instance.VerifySubscriptionStatus2 ();
		}

		/// <summary>
		/// Replaces local progress with the cloud save in savedData, then checks subscription
		/// status with OnCheckSubscription2.
		/// </summary>
		public void OnSyncData(){
			if (Audio.audioControlInstance != null) {
				Audio.audioControlInstance.PlaySFX ("button");
			}
			goSync.SetActive (false);
			FennoNor.Instance.ShowLoadingScreen ();
			LanteviaSaveDataParams cloudData = new LanteviaSaveDataParams ();
			cloudData = LanteviaSaveDataParams.DeserializeData (savedData);

			// Balances are zeroed before the cloud gem and gold amounts are saved.
			SaveData.ResetGemToZero ();
			SaveData.ResetGoldToZero ();
			SaveData.SaveGem (cloudData.gems);
			SaveData.SaveGold (cloudData.gold);

			// Mail is round-tripped through ALL_MAILBOX_ITEMS; if the deserialized value is not a
			// string[], the as cast gives null and MAIL_COUNT stays 0.
			ObscuredPrefs.SetString ("ALL_MAILBOX_ITEMS", LanteviaSaveDataParams.SerializeSaveData (cloudData.mailboxitems));

			var mailboxItems = LanteviaSaveDataParams.DeserializeSaveData (ObscuredPrefs.GetString ("ALL_MAILBOX_ITEMS")) as string[];
			// Counting restarts from zero and UpdateMailCount runs once per item: three items
			// write MAIL_ITEM_0 to MAIL_ITEM_2 with three calls.
			ObscuredPrefs.SetInt ("MAIL_COUNT", 0);
			if (mailboxItems != null) {
				for (int i = 0; i < mailboxItems.Length; i++) {
					ObscuredPrefs.SetString ("MAIL_ITEM_" + i, mailboxItems [i]);
					SaveData.UpdateMailCount ();
				}
			}

			// Row 0 is skipped, and characters needs at least CAT_PLAYGROUND_REF.Length rows. Each
			// row needs a key at [0], a flag at [1] that is true only for "true" in any case, and
			// integer strings for level [2] and progress [3]. These are stored under key,
			// key+"level" and key+"progress".
			for (int i = 1; i < CatLookup.CAT_PLAYGROUND_REF.Length; i++) {
				Cats catCharacter = CatLookup.GetPlaygroundInfo (i);
				if (cloudData.characters [i] [1].ToLower () == "true") {
					ObscuredPrefs.SetBool (cloudData.characters [i] [0], true);

				} else {
					ObscuredPrefs.SetBool (cloudData.characters [i] [0], false);
				}	
				ObscuredPrefs.SetInt (cloudData.characters [i] [0] + "level", int.Parse (cloudData.characters [i] [2]));
				ObscuredPrefs.SetInt (cloudData.characters [i] [0] + "progress", int.Parse (cloudData.characters [i] [3]));
			}

			if (MailBox.instance != null) {
				MailBox.instance.mailbox.Clear ();
				// goMail is cleared only after its objects are destroyed, because this loop reads
				// from it; SavedMail then rebuilds the mailbox from prefs.
				for (int j = 0; j < MailBox.instance.goMail.Count; j++) {
					Destroy (MailBox.instance.goMail [j].gameObject);
				}
				MailBox.instance.goMail.Clear ();
				MailBox.instance.SavedMail ();

			}

			if (LandingScreen.Instance != null) {
				// Refreshes the landing screen from the restored prefs.
				LandingScreen.Instance.AssignValues ();
				LandingScreen.Instance.UpdateTextValues ();
			}

				// The loading screen is hidden and shown again around subscribing
				// OnCheckSubscription2, which hides it when the reply arrives.
				FennoNor.Instance.HideLoadingScreen ();
				FennoNor.Instance.OnVerifyStatus += OnCheckSubscription2;
				FennoNor.Instance.ShowLoadingScreen ();
				FennoNor.Instance.VerifySubscriptionStatus2 ();

		}

		/// <summary>
		/// Like NoInternetConnection, removes the quit-window listener until
		/// OnClickInsufficientLoad adds it back.
		/// </summary>
		public void InsufficientLoad(){
			goInsufficientLoad.SetActive (true);
			if (LandingScreen.Instance != null)
			EventManager.RemoveListener (LandingScreen.Instance.OnShowQuitWindow);
		}

		public void OnClickInsufficientLoad(){
			if (Audio.audioControlInstance != null) {
				Audio.audioControlInstance.PlaySFX ("button");
			}
			goInsufficientLoad.SetActive (false);
			if (LandingScreen.Instance != null)
			EventManager.AddListener (LandingScreen.Instance.OnShowQuitWindow);
		}

		/// <summary>
		/// canDoEvent stays false until OnClickOkRestart sets it back and loads the "splashscreen"
		/// scene.
		/// </summary>
		public void RestartGame(){
			EventManager.canDoEvent = false;
			goRestartGame.SetActive (true);

		}

		public void OnClickOkRestart(){
			if (Audio.audioControlInstance != null) {
				Audio.audioControlInstance.PlaySFX ("button");
			}
			EventManager.canDoEvent = true;
			goRestartGame.SetActive (false);
			Application.LoadLevel ("splashscreen");
		}

		/// <summary>
		/// Same restore as OnSyncData but from the JSON passed in; afterwards it saves and forces a
		/// restart instead of checking subscription.
		/// </summary>
		public void AutoSyncData(string data){
			Debug.Log ("AUTO SYNCING....");
			FennoNor.Instance.ShowLoadingScreen ();
			LanteviaSaveDataParams cloudData = new LanteviaSaveDataParams ();
			cloudData = LanteviaSaveDataParams.DeserializeData (data);

			SaveData.ResetGemToZero ();
			SaveData.ResetGoldToZero ();
			SaveData.SaveGem (cloudData.gems);
			SaveData.SaveGold (cloudData.gold);

			ObscuredPrefs.SetString ("ALL_MAILBOX_ITEMS", LanteviaSaveDataParams.SerializeSaveData (cloudData.mailboxitems));

			var mailboxItems = LanteviaSaveDataParams.DeserializeSaveData (ObscuredPrefs.GetString ("ALL_MAILBOX_ITEMS")) as string[];
			ObscuredPrefs.SetInt ("MAIL_COUNT", 0);
			if (mailboxItems != null) {
				for (int i = 0; i < mailboxItems.Length; i++) {
					ObscuredPrefs.SetString ("MAIL_ITEM_" + i, mailboxItems [i]);
					SaveData.UpdateMailCount ();
				}
			}

			for (int i = 1; i < CatLookup.CAT_PLAYGROUND_REF.Length; i++) {
				Cats catCharacter = CatLookup.GetPlaygroundInfo (i);
				if (cloudData.characters [i] [1].ToLower () == "true") {
					ObscuredPrefs.SetBool (cloudData.characters [i] [0], true);

				} else {
					ObscuredPrefs.SetBool (cloudData.characters [i] [0], false);
				}	
				ObscuredPrefs.SetInt (cloudData.characters [i] [0] + "level", int.Parse (cloudData.characters [i] [2]));
				ObscuredPrefs.SetInt (cloudData.characters [i] [0] + "progress", int.Parse (cloudData.characters [i] [3]));
			}

			if (MailBox.instance != null) {
				MailBox.instance.mailbox.Clear ();
				for (int j = 0; j < MailBox.instance.goMail.Count; j++) {
					Destroy (MailBox.instance.goMail [j].gameObject);
				}
				MailBox.instance.goMail.Clear ();
				MailBox.instance.SavedMail ();

			}

			if (LandingScreen.Instance != null) {
				LandingScreen.Instance.AssignValues ();
				LandingScreen.Instance.UpdateTextValues ();
			}

			// DEVICE_ID is set to this device's identifier before FennoNor.SaveData runs.
			ObscuredPrefs.SetString ("DEVICE_ID", SystemInfo.deviceUniqueIdentifier);
			FennoNor.Instance.SaveData ();
			FennoNor.Instance.HideLoadingScreen ();
			RestartGame ();
		}

		/// <summary>
		/// Registered players have events blocked and their cloud save requested; others go through
		/// UnregisterRequestData with "notnull".
		/// </summary>
		public void CheckDeviceID(){
			Debug.Log ("CHECKING DEVICE ID...." + ObscuredPrefs.GetString ("DEVICE_ID"));
			if (FennoNor.Instance.isRegistered ()) {
				EventManager.canDoEvent = false;
				FennoNor.Instance.RequestSaveData2 ();
			} else {
				FennoNor.Instance.UnregisterRequestData ("notnull");
			}
		}
	}
}
