/*
 * Runs the main menu scene. Awake makes this the single instance, checks the player account and
 * stores any new mailbox rewards in ObscuredPrefs. Start applies the life-timer power-up, loads
 * save data, fills the currency labels and starts a one-second life countdown and a looping button
 * animation. Some buttons load another scene after a short delay; others pan menuCam and every
 * catCam sideways with iTween to the shop, settings or leaderboard panel, and that panel's
 * completion callback turns EventManager events back on. When isPhilippines is set, starting a
 * game first goes through the fennonor device and subscription checks, which can put a gem reward
 * in the mailbox.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using System.Linq;
using System;

namespace kittyswipe
{
	/// <summary>
	/// Buttons and windows in the scene call the public OnClick methods. Some inspector arrays are
	/// read at fixed indices: catCam needs at least five entries (0, 3 and 4 are toggled) and
	/// animButtons needs at least six.
	/// </summary>
	public class LandingScreen : MonoBehaviour
	{
		//create random
		private System.Random _random = new System.Random();
		/// <summary>
		/// Sizes for the debug OnGUI tool. Each row's y position is a multiple of height, so row n
		/// sits at y = n * 100.
		/// </summary>
		float width = 200, height = 100, labelHeight = 20;
		/// <summary>
		/// Starting values for the debug text fields. OnGUI parses the field back into these every
		/// frame.
		/// </summary>
		private int toLevel = 1;
		private int addGem = 10;
		private int addGold = 200;
		public static LandingScreen Instance;
		public Text lifeText,lifeTimerText;
		public Button startButton;
		public Text goldText;
		public Text gemText;
		public Text gemTextShop;
		public Text highScoreText;
		public GameObject goSettings;
		public GameObject menuCam;
		public GameObject[] catCam;
		public Animator[] animButtons;
		public Button[] landingButtons;
		public GameObject[] buttonBlockers; //0-shop,1-leader
		public GameObject goLoading;
		public GameObject goNoMoreEnergy;
		public GameObject goQuitWindow;
		public GameObject goHolderShop;
		public GameObject goHolderSettings;
		public GameObject goHolderLeader;
		public GameObject goHolderMain;
		public GameObject goMailboxNum;
		/// <summary>
		/// isGUIEnabled gates the whole debug tool. openDebug switches between the single "Open
		/// Tool" button and the full panel.
		/// </summary>
		public bool isGUIEnabled = false;
		public bool openDebug = false;
		public static bool isGodMode;
		private GUIStyle style;
		protected void Awake(){
			// Keeps the first instance in the static Instance, so later scene objects reach this
			// component through LandingScreen.Instance.
			if (Instance == null){
				Instance = this;
			}
			else if (Instance != this){
				// A duplicate instance is destroyed and makes no account request and adds no
				// listener.
				Destroy(gameObject);
				return;
			}
			// The three callbacks cover an existing account, an account that is not yet available,
			// and an error. Only the first fetches the mailbox. The items are then built by
			// CreateMailboxItems rather than read from dataMailbox.
			KS_GameSparksAccountUIProxy.instance.CheckPlayerAccount((data)=>{
				Debug.Log("landingscreen: player account already exists");
				KS_GameSparks.GetPlayerMailbox((dataMailbox)=>{
					List<KS_MailboxItem> mailbox = KS_GameSparks.CreateMailboxItems();
					Debug.Log("landingscreen: got " + mailbox.Count + " new mailbox items: " + mailbox);
					if(mailbox.Count > 0){
						AddItemsToMailbox(mailbox);
					}
				},
				(dataMailbox)=>{
					Debug.Log("landingscreen: could not get new mailbox items");
				});
			},
			(data)=>{
				Debug.Log("landingscreen: player account not yet available, skipping mailbox");
			},
			(data)=>{
				Debug.Log("landingscreen: error during player account checking: " + data.ToString());
			},false);
			// The quit window handler starts out registered. Panels and windows below remove it
			// while they are open and add it back when they close, so the quit window does not
			// open on top of them.
			EventManager.AddListener(OnShowQuitWindow);
		}

		/// <summary>
		/// Each reward is written as "type,amount" under MAIL_ITEM_ plus the current MAIL_COUNT.
		/// UpdateMailCount runs after every write, so the next item gets the key for the count it
		/// leaves.
		/// </summary>
		private void AddItemsToMailbox(List<KS_MailboxItem> mailbox){
			for(int i = 0; i < mailbox.Count; i ++){
				ObscuredPrefs.SetString("MAIL_ITEM_"+ObscuredPrefs.GetInt("MAIL_COUNT"),mailbox[i].rewardType + "," +mailbox[i].rewardAmt);
				SaveData.UpdateMailCount();
			}
			// The only caller passes a non-empty list, so Count-1 is a valid index. Only the last
			// reward is shown in the popup.
			LeaderboardPopUpReward.instance.OnRecieveReward (mailbox [mailbox.Count-1]);
		}
		protected void Start () {
			// While the tutorial pref is 0, a walkthrough at part 0 is started and one at part 2
			// moves on to Part3. Other part values are left alone.
			if(ObscuredPrefs.GetInt("tutorial") == 0 && WalkthroughTutorial.instance != null)
			{
				if(WalkthroughTutorial.instance.parts == 0){
					WalkthroughTutorial.instance.StartWalkthrough();
				}
				else if(WalkthroughTutorial.instance.parts == 2){
					WalkthroughTutorial.instance.Part3();
				}			
			}
			// The refresh time is rebuilt from the stored base each Start, so the reduction is
			// never applied twice. For example, a base of 1800 with a 10 percent decrease gives
			// 1800 - (int)(180.0) = 1620 seconds. The cast drops any fraction.
			SaveData.Instance.defaultLifeRefreshTimeSecs = SaveData.Instance.defaultLifeRefreshTimeSecsStorage - (int)(SaveData.Instance.defaultLifeRefreshTimeSecsStorage * (SaveData.PowerUpLifeTimerDecrease () / 100f));
			SaveData.Load();
			AssignValues();
			if (SaveData.Instance.lifeMechanic <= 0)
			{
			}
			// Started by name so that OnDestroy's StopCoroutine("TickTimer") can stop it. Unity
			// only stops by string coroutines that were started by string.
			StartCoroutine("TickTimer");
			Audio.audioControlInstance.StopBGM("game");
			Audio.audioControlInstance.PlayBGM("menu");
			StartCoroutine (AnimateButtonsConsecutively ());
			style = new GUIStyle ();
			style.normal.textColor = Color.black;
			// OnGetData is subscribed before CheckDeviceID so the reply is not missed.
			if (GeographicLocation.instance.isPhilippines) {
				fennonor.FennoNor.Instance.OnRequestData += OnGetData;
				fennonor.LanteviaRegistration.instance.CheckDeviceID ();
			}
		}
		/// <summary>
		/// Unsubscribes first, so each device check triggers this at most once. The literal "null"
		/// state skips the subscription check.
		/// </summary>
		public void OnGetData(string state){
			fennonor.FennoNor.Instance.OnRequestData -= OnGetData;
			if (state != "null") {
				fennonor.FennoNor.Instance.OnVerifyStatus += OnCheckSubscription;
				fennonor.FennoNor.Instance.VerifySubscriptionStatus2 ();
			}
		}

		/// <summary>
		/// "error" and "allerror" add nothing. "noload" shows the insufficient-load message. Any
		/// other non-empty text is parsed as a gem amount, and int.Parse throws if it is not
		/// numeric. A positive amount becomes a GEM mail item and the mailbox count is refreshed if
		/// a MailBox exists. The loading screen is hidden on every path that does not throw.
		/// </summary>
		public void OnCheckSubscription(string data){
			fennonor.FennoNor.Instance.OnVerifyStatus -= OnCheckSubscription;
			//caller is in landingscreen
			if (data != string.Empty) {
				if (data != "error") {
					if (data != "noload") {
						if (data != "allerror") {
							int gemDailyReward = int.Parse (data);
							if (gemDailyReward > 0) {
								ObscuredPrefs.SetString ("MAIL_ITEM_" + ObscuredPrefs.GetInt ("MAIL_COUNT"), "GEM" + "," + gemDailyReward.ToString ());
								SaveData.UpdateMailCount ();
								if (MailBox.instance != null) {
									MailBox.instance.UpdateCount ();
								}
								fennonor.LanteviaRegistration.instance.DailyReward (gemDailyReward);
							} 
						}
					}
					else
					{
						fennonor.LanteviaRegistration.instance.InsufficientLoad ();
					}
				}
			}
			fennonor.FennoNor.Instance.HideLoadingScreen ();
		}

		/// <summary>
		/// Each run updates the labels once, waits one second and starts a fresh copy by name,
		/// which keeps the chain stoppable by name. The start button is enabled when lives are
		/// above zero, but this method never disables it.
		/// </summary>
		protected IEnumerator TickTimer(){
			if (SaveData.Instance.lifeMechanic > 0) {
				startButton.enabled = true;
			}
			lifeText.text = SaveData.Instance.lifeMechanic + "/" + SaveData.Instance.defaultLifeMechanic;
			// The remainder shows the time left in the current refresh cycle. For example, 1700
			// remaining seconds with a 1620 refresh gives 80, shown as "01:20".
			TimeSpan ts = TimeSpan.FromSeconds(SaveData.Instance.lifeRemainingTime % SaveData.Instance.defaultLifeRefreshTimeSecs);
			lifeTimerText.text = string.Format("{0:D2}:{1:D2}", ts.Minutes, ts.Seconds);
			yield return new WaitForSeconds (1f);
			StartCoroutine("TickTimer");
		}
		/// <summary>
		/// Removes the OnLoadGame subscription, which LoadMainGame may still have pending when the
		/// scene unloads.
		/// </summary>
		protected void OnDestroy(){
			fennonor.FennoNor.Instance.OnVerifyStatus -= OnLoadGame;
			StopCoroutine ("TickTimer");
			Debug.Log ("DESTROYED LANDING SCREEN");
		}
		/// <summary>
		/// With lives left, the isPhilippines path waits for the device check in GetData before
		/// loading. Other players load straight away. With no lives, LoadMainGame(false) shows the
		/// no-energy window instead.
		/// </summary>
		public void OnClickStart(){
			if (SaveData.Instance.lifeMechanic > 0) {
				if (GeographicLocation.instance.isPhilippines) {
					fennonor.FennoNor.Instance.OnRequestData += GetData;
					fennonor.LanteviaRegistration.instance.CheckDeviceID ();
				}
				else
				{
					StartCoroutine (LoadMainGame (true));
				}
			} 
			else
			{
				StartCoroutine(LoadMainGame(false));
			}
		}
		/// <summary>
		/// One-shot handler like OnGetData. The literal "null" state cancels the start.
		/// </summary>
		public void GetData(string state){
			fennonor.FennoNor.Instance.OnRequestData -= GetData;
			if (state != "null") {
				StartCoroutine(LoadMainGame(true));
			}
		}

		//start normal mode
		public IEnumerator LoadMainGame(bool isGame){
			// After a 0.3 s wait, isGame chooses the scene: tutorial while the tutorial pref is 0,
			// then the isPhilippines checks, otherwise game_normal.
			yield return new WaitForSeconds (.3f);
			if (isGame) {
				if(ObscuredPrefs.GetInt("tutorial") == 0){
					Application.LoadLevel ("tutorial");
				}
				else if (GeographicLocation.instance.isPhilippines) {
					// Below 5 on this counter the game loads with no subscription check. At 5 or
					// more, a registered player is verified through OnLoadGame. An unregistered
					// player is sent to registration with the quit listener removed.
					if (ObscuredPrefs.GetInt ("timesplayedxurpas") >= 5) {
						if (fennonor.FennoNor.Instance.isRegistered ()) {
							fennonor.FennoNor.Instance.OnVerifyStatus += OnLoadGame;
							fennonor.FennoNor.Instance.VerifySubscriptionStatus ();
						} else {
							EventManager.RemoveListener (OnShowQuitWindow);
							fennonor.LanteviaRegistration.instance.Registration ();
						}
					} else {
						Application.LoadLevel ("game_normal");
					}
				} else {
					Application.LoadLevel ("game_normal");
				}

			}
			// The no-energy window registers its close handler and hides catCam 0, 3 and 4. Both
			// close handlers turn the same three back on.
			if (!isGame) {
				EventManager.AddListener(OnClickCloseNoEnergyWindow);
				goNoMoreEnergy.SetActive(true);
				catCam[0].SetActive(false);
				catCam[3].SetActive(false);
				catCam[4].SetActive(false);
			}
		}
		/// <summary>
		/// Differs from OnCheckSubscription: a positive reward adds the mail item but does not load
		/// the game, a zero or negative amount loads game_normal, and an empty reply also loads
		/// game_normal. "error" and "allerror" do nothing.
		/// </summary>
		private void OnLoadGame(string data){
			fennonor.FennoNor.Instance.OnVerifyStatus -= OnLoadGame;
			if(data != string.Empty)
			{
				if(data != "error"){
					if(data != "noload")
					{
						if (data != "allerror") {
							int gemDailyReward = int.Parse(data);
							if(gemDailyReward > 0){
								ObscuredPrefs.SetString("MAIL_ITEM_"+ObscuredPrefs.GetInt("MAIL_COUNT"),"GEM"+","+gemDailyReward.ToString());
								SaveData.UpdateMailCount();
								if(MailBox.instance != null){
									MailBox.instance.UpdateCount();
								}
								fennonor.LanteviaRegistration.instance.DailyReward (gemDailyReward);
							}
							else
							{
								fennonor.FennoNor.Instance.ShowLoadingScreen ();
								Application.LoadLevel ("game_normal");
							}
						}

					}
					else
					{
						fennonor.LanteviaRegistration.instance.InsufficientLoad();
					}
				}
			}
			else
			{
				fennonor.FennoNor.Instance.ShowLoadingScreen ();
				Application.LoadLevel ("game_normal");
			}
		}
		//start timed mode
		public void OnClickTimedMode(){
			StartCoroutine (ClickedTimedMode());	
		}
		/// <summary>
		/// Same energy rule as normal mode, but with no tutorial or subscription checks.
		/// </summary>
		IEnumerator ClickedTimedMode(){
			yield return new WaitForSeconds (.3f);
			if (SaveData.Instance.lifeMechanic > 0) {
				Application.LoadLevel ("game_timed");

			} else {
				EventManager.AddListener(OnClickCloseNoEnergyWindow);
				goNoMoreEnergy.SetActive(true);
				catCam[0].SetActive(false);
				catCam[3].SetActive(false);
				catCam[4].SetActive(false);
			}
		}
		//settings screen
		public void OnClickSettings(){
			// Events stay off until the pan ends. iTween calls OnCompletePanSettings by its method
			// name on this object, so renaming that method breaks the callback. menuCam and every
			// catCam share the same target and timing so they stay aligned.
			DisableButtons();
			goHolderSettings.SetActive (true);
			EventManager.canDoEvent = false;
			EventManager.RemoveListener(OnShowQuitWindow);
			iTween.MoveTo(menuCam, iTween.Hash("islocal", true, "x", 455f, "easetype", iTween.EaseType.easeInOutExpo, "time", 1f, "delay",.3f,"oncomplete","OnCompletePanSettings","oncompletetarget",this.gameObject));
			for(int i = 0; i < catCam.Length; i++)
			{
				iTween.MoveTo(catCam[i], iTween.Hash("islocal", true, "x", 455f, "easetype", iTween.EaseType.easeInOutExpo, "time", 1f, "delay",.3f));
			}
			StartCoroutine (PanNextAudio ());
			//closestart
			StartCoroutine (CloseMain ());
		}

		//recruit
		public void OnClickShop(){
			// Removes the walkthrough arrow before the pan starts.
			if(ObscuredPrefs.GetInt("tutorial") == 0 && WalkthroughTutorial.instance != null)
			{
				WalkthroughTutorial.instance.ArrowDeactivate ();
			}
			DisableButtons();
			EventManager.canDoEvent = false;
			EventManager.RemoveListener(OnShowQuitWindow);
			for(int i = 0; i < catCam.Length; i++)
			{
				// Every catCam is activated before it moves, because windows may have hidden some
				// of them.
				catCam[i].SetActive(true);
				iTween.MoveTo(catCam[i], iTween.Hash("islocal", true, "x", 225f, "easetype", iTween.EaseType.easeInOutExpo, "time", 1f, "delay",.3f));
			}
			iTween.MoveTo(menuCam, iTween.Hash("islocal", true, "x", 225f, "easetype", iTween.EaseType.easeInOutExpo, "time", 1f, "delay",.3f,"oncomplete","OnCompletePanShop","oncompletetarget",this.gameObject));
			StartCoroutine (PanNextAudio ());
			//closestart
			StartCoroutine (CloseMain ());

		}
		/// <summary>
		/// Called by name from the shop pan's iTween callback. Recruitment's back handler becomes
		/// the active EventManager listener, and the walkthrough moves on to Part4 during the
		/// tutorial.
		/// </summary>
		private void OnCompletePanShop(){
			Recruitment._instance.OnPanShop ();
			goHolderShop.SetActive (true);
			EventManager.AddListener (Recruitment._instance.OnClickBack);
			EventManager.canDoEvent = true;
			if(ObscuredPrefs.GetInt("tutorial") == 0 && WalkthroughTutorial.instance != null)
			{
				WalkthroughTutorial.instance.Part4();
			}
		}

		/// <summary>
		/// Called by name from the settings pan. Registers Settings' back handler and turns events
		/// back on.
		/// </summary>
		private void OnCompletePanSettings(){
			EventManager.AddListener(Settings.instance.OnClickBack);
			EventManager.canDoEvent = true;
		}
		//cat album
		public void OnClickCats(){
			StartCoroutine( ClickedCatAlbum());
		}

		/// <summary>
		/// Waits 0.3 s before switching scenes, like the other scene buttons.
		/// </summary>
		IEnumerator ClickedCatAlbum(){
			yield return new WaitForSeconds (.3f);
			Application.LoadLevel("catalbum");
		}

		//Tutorial
		public void OnClickTutorial()
		{
            Application.LoadLevel("tutorial");
		}

		//leaderboard
		public void OnClickLeaderboard(){
			// Events and the quit listener stay off until the account check below reaches one of
			// its branches.
			EventManager.canDoEvent = false;
			EventManager.RemoveListener(OnShowQuitWindow);
			DisableButtons();
            CheckLeaderBoardPlayer();
        }

        /// <summary>
        /// An existing account goes on to OnPlayerAccountExists. A missing account opens the
        /// account form with one-shot success and fail callbacks. An error re-enables the buttons
        /// and queues this same method as the retry for the no-connection window.
        /// </summary>
        private void CheckLeaderBoardPlayer()
        {
            KS_GameSparksAccountUIProxy.instance.goLoading.SetActive(true);
            Debug.Log("CheckLeaderBoardPlayer");
            KS_GameSparksAccountUIProxy.instance.CheckPlayerAccount((data) =>
            {

                EventManager.instance.OnCloseNotification();
                Debug.Log("gamesparks ui lbproxy: player account already exists");
                KS_GameSparksAccountUIProxy.instance.goLoading.SetActive(false);
                OnPlayerAccountExists();
            },
            (data) =>
            {
                EventManager.instance.OnCloseNotification();
                // Both callbacks clear themselves and each other, so a later form submission
                // cannot run them again.
                KS_GameSparksAccountUIProxy.instance.onSubmitCreateAccountSuccess = (dataAccount) =>
                {
					KS_GameSparksAccountUIProxy.instance.onSubmitCreateAccountSuccess = null;
                    KS_GameSparksAccountUIProxy.instance.onSubmitCreateAccountFail = null;
                    KS_GameSparksAccountUIProxy.instance.goLoading.SetActive(false);
                    EnableButtons();
                };
                KS_GameSparksAccountUIProxy.instance.onSubmitCreateAccountFail = (dataAccount) =>
                {
					KS_GameSparksAccountUIProxy.instance.onSubmitCreateAccountSuccess = null;
                    KS_GameSparksAccountUIProxy.instance.onSubmitCreateAccountFail = null;
                    KS_GameSparksAccountUIProxy.instance.goLoading.SetActive(false);
					EnableButtons();
					// The "cancel" result drops the form's cancel listener and restores the quit
					// listener. Any other failure offers a retry of the whole check.
					if(dataAccount is string && ((string)dataAccount).Equals("cancel")){
						EventManager.RemoveListener(KS_GameSparksAccountUIProxy.instance.OnCancelSubmit);
						EventManager.AddListener(OnShowQuitWindow);
					}
					else{
						EventManager.AddRetry(CheckLeaderBoardPlayer);
						EventManager.instance.OnOpenNoInternetConnection(OnShowQuitWindow);
					}
                    EventManager.canDoEvent = true;
                };
                EventManager.AddListener(KS_GameSparksAccountUIProxy.instance.OnCancelSubmit);
                EventManager.canDoEvent = true;
                KS_GameSparksAccountUIProxy.instance.HandleAskAccountInfo(null);
            },
            (data) =>
            {
                Debug.Log("gamesparks ui proxy: error during player account checking: " + data.ToString());
                EnableButtons();
                KS_GameSparksAccountUIProxy.instance.goLoading.SetActive(false);
                EventManager.AddRetry(CheckLeaderBoardPlayer);
                EventManager.instance.OnOpenNoInternetConnection(OnShowQuitWindow);
                EventManager.canDoEvent = true;
            },
            true);
        }

        /// <summary>
        /// If the plugin check succeeds, the menu pans to x -230 and AssignEvent runs by name when
        /// the pan completes. On failure with an initialized service, an empty player name reopens
        /// the account form. Any other failure queues this method as the retry.
        /// </summary>
        public void OnPlayerAccountExists()
        {
            goLoading.SetActive(true);
            KS_GameSparks.CheckPlugin(checkData =>
            {
                goHolderLeader.SetActive(true);
                Leaderboard.instance.OnReload();
                iTween.MoveTo(menuCam, iTween.Hash("islocal", true, "x", -230f, "easetype", iTween.EaseType.easeInOutExpo, "time", 1f, "delay", 0.3f, "oncomplete", "AssignEvent", "oncompletetarget", this.gameObject));
                for (int i = 0; i < catCam.Length; i++)
                {
                    iTween.MoveTo(catCam[i], iTween.Hash("islocal", true, "x", -230f, "easetype", iTween.EaseType.easeInOutExpo, "time", 1f, "delay", 0.3f));
                }
                StartCoroutine(PanNextAudio());
                goLoading.SetActive(false);
                KS_GameSparksLeaderboardUIProxy.instance.ReloadLeaderboard();
                KS_GameSparksLeaderboardUIProxy.instance.LoadLeaderboard();
                Leaderboard.instance.UpdateTimer();
                //closestart
                StartCoroutine(CloseMain());
            },
            checkData =>
            {
                Debug.Log("landingscreen: failed to check gs plugin");
                goLoading.SetActive(false);
                EnableButtons();
                if (string.IsNullOrEmpty(KS_GameSparks.GetPlayerName()) && KS_GameSparks.isInitialized)
                {
                    KS_GameSparksAccountUIProxy.instance.HandleAskAccountInfo(null);
                }else{
                    EventManager.AddRetry(OnPlayerAccountExists);
                    EventManager.instance.OnOpenNoInternetConnection(OnShowQuitWindow);
                }
                EventManager.canDoEvent = true;
            });
        }

		/// <summary>
		/// Called by name from the leaderboard pan. Registers the leaderboard back handler and
		/// turns events back on.
		/// </summary>
		private void AssignEvent(){
			EventManager.AddListener(Leaderboard.instance.OnClickBack);
			EventManager.canDoEvent = true;
		}
		//Value assigner
		public void AssignValues(){
			// "N0" gives group separators and no decimals in the current culture; in en-US, for
			// example, 12345 becomes "12,345".
			goldText.text = SaveData.RetrieveGold().ToString("N0");
			gemText.text = SaveData.RetrieveGem().ToString("N0");
			gemTextShop.text = SaveData.RetrieveGem().ToString("N0");
			// The high score is read straight from the pref, not through SaveData.
			highScoreText.text = ObscuredPrefs.GetInt("HighScore").ToString("N0");
		}
		public void OnClickAddGold(){
			// The shop's close handler is registered with EventManager before the shop opens.
			EventManager.AddListener(InAppShop.instance.OnClickClose);
			InAppShop.instance.OnClickInAppGold ();
		}
		public void OnClickAddGem(){
			EventManager.AddListener(InAppShop.instance.OnClickClose);
			InAppShop.instance.OnClickInAppGem ();
		}
        public void OnClickAddLife()
        {
            EventManager.AddListener(InAppShop.instance.OnClickClose);
            InAppShop.instance.OnClickInAppLife();
        }

        public void OnClickOpenMail(){
			MailBox.instance.OnClickOpenMail ();
		}
		public void UpdateTextValues(){
			// Unity's == null is also true for destroyed objects, so a call made after the labels
			// are gone writes nothing.
			if (goldText != null && gemText != null && gemTextShop != null) {
				goldText.text = SaveData.RetrieveGold().ToString("N0");
				gemText.text = SaveData.RetrieveGem().ToString("N0");
				gemTextShop.text = SaveData.RetrieveGem().ToString("N0");
			}
		}

		/// <summary>
		/// Plays the "button" state on all six animators in a new random order, one per second. It
		/// then waits 2 s and starts a fresh copy, so each cycle lasts 8 s. It is not started by
		/// name, so it runs until Unity stops this behaviour's coroutines.
		/// </summary>
		IEnumerator AnimateButtons(){
			int[] intButtonIndex = (new[]{0,1,2,3,4,5});
			int[] intShuffledButton = ShuffleArrayToolInteger(intButtonIndex); 


			for (int i = 0; i < intButtonIndex.Length; i++) {
				yield return new WaitForSeconds (1f);
				animButtons [intShuffledButton [i]].Play ("button");
			}
			yield return new WaitForSeconds (2f);
			StartCoroutine (AnimateButtons ());
		}

		IEnumerator AnimateButtonsConsecutively(){
			yield return new WaitForSeconds (2f);
			StartCoroutine (AnimateButtons ());
		}
		//shuffling the array
		private int[] ShuffleArrayToolInteger(int[] arr)
		{
			// Pairs each value with a random key and sorts by the key. The input array is left
			// unchanged. For example, values {0,1,2} with keys {57,3,900} come out as {1,0,2}.
			// OrderBy is stable, so equal keys keep their input order.
			var list = new List<KeyValuePair<int, int>>();

			foreach (int item in arr)
			{
				list.Add(new KeyValuePair<int, int>(_random.Next(), item));
			}

			var sorted = list.OrderBy(item => item.Key);
			int[] shuffledAnimation = new int[arr.Length];
			int j = 0;

			foreach (KeyValuePair<int, int> item in sorted)
			{
				shuffledAnimation[j] = item.Value;
				j++;
			}
			return shuffledAnimation;
		
		}

		/// <summary>
		/// Closing the window restores the quit listener, plays the click sound and shows the three
		/// hidden cameras again.
		/// </summary>
		public void OnClickCloseNoEnergyWindow(){
			EventManager.RemoveListener(OnClickCloseNoEnergyWindow);
			EventManager.AddListener(OnShowQuitWindow);
			goNoMoreEnergy.SetActive(false);
			catCam[0].SetActive(true);
			catCam[3].SetActive(true);
			catCam[4].SetActive(true);
			if(Audio.audioControlInstance != null)
			{
				Audio.audioControlInstance.PlaySFX ("button");
			}
		}

		/// <summary>
		/// Does not restore the quit listener. Instead it opens the life shop, whose close handler
		/// is registered by OnClickAddLife.
		/// </summary>
		public void OnClickOkNoEnergy(){
			EventManager.RemoveListener(OnClickCloseNoEnergyWindow);
			goNoMoreEnergy.SetActive(false);
			catCam[0].SetActive(true);
			catCam[3].SetActive(true);
			catCam[4].SetActive(true);
			OnClickAddLife ();
			if(Audio.audioControlInstance != null)
			{
				Audio.audioControlInstance.PlaySFX ("button");
			}
		}


		public void OnClickQuit(){
			if(Audio.audioControlInstance != null)
			{
				Audio.audioControlInstance.PlaySFX ("button");
			}
			// The player is notified before the application quits.
			EventManager.instance.NotifyPlayer();
			Application.Quit ();
		}

		public void OnClickCloseQuit(){
			if(Audio.audioControlInstance != null)
			{
				Audio.audioControlInstance.PlaySFX ("button");
			}
			goQuitWindow.SetActive(false);
			EventManager.AddListener(OnShowQuitWindow);
			EventManager.RemoveListener(OnClickCloseQuit);
			catCam[0].SetActive(true);
			catCam[3].SetActive(true);
			catCam[4].SetActive(true);
		}

		/// <summary>
		/// Swaps itself for OnClickCloseQuit, so the next event closes the window instead of
		/// opening it again.
		/// </summary>
		public void OnShowQuitWindow(){
			catCam[0].SetActive(false);
			catCam[3].SetActive(false);
			catCam[4].SetActive(false);
			EventManager.AddListener(OnClickCloseQuit);
			EventManager.RemoveListener(OnShowQuitWindow);
			goQuitWindow.SetActive(true);
		}

		/// <summary>
		/// Shows only the main holder and turns camera 4 back on. CloseMain had disabled it.
		/// </summary>
		public void OnClickBack(){
			goHolderLeader.SetActive (false);
			goHolderSettings.SetActive (false);
			goHolderShop.SetActive (false);
			goHolderMain.SetActive (true);
			catCam [4].GetComponent<Camera> ().enabled = true;
			MailBox.instance.UpdateCount ();
		}

		public void OnEnableButtons(){
			EnableButtons ();
		}

		/// <summary>
		/// Removes the quit listener for buttons that open another window.
		/// </summary>
		public void OnClickButtonSFX(){
			Audio.audioControlInstance.PlaySFX ("button");
			EventManager.RemoveListener (OnShowQuitWindow);
		}

		IEnumerator PanNextAudio(){
			// The 0.3 s wait matches the pan tweens' delay, so the sound starts with the movement.
			yield return new WaitForSeconds (.3f);
			Audio.audioControlInstance.PlaySFX ("pannext");
		}
		IEnumerator CloseMain(){
			// Runs 0.1 s after the pan starts. It hides the main panel and mailbox badge, disables
			// camera 4 and the landing buttons, which come back through EnableButtons.
			yield return new WaitForSeconds (.4f);
			goHolderMain.SetActive(false);
			goMailboxNum.SetActive(false);
			catCam[4].GetComponent<Camera>().enabled = false;
			for(int j = 0; j < landingButtons.Length;j++)
			{
				landingButtons[j].enabled = false;
			}
		}

		private void EnableButtons(){
			for(int i = 0; i < landingButtons.Length; i ++){
				landingButtons [i].enabled = true;
			}
		}
		private void DisableButtons(){
			for(int i = 0; i < landingButtons.Length; i ++){
				landingButtons [i].enabled = false;
			}
		}

		void OnGUI()
		{
			// OnGUI runs several times per frame. GUI.Button returns true only during the event of
			// the click itself.
			if (!isGUIEnabled)
				return;
			// Open Tool
			if(!openDebug)
			{
				if (GUI.Button(new Rect(20, 1 * height, 100,50), "Open Tool"))
				{
					openDebug = true;
				}
			}
			else if(openDebug)
			{
				if (GUI.Button(new Rect(10, 1 * height, width, height), "MAX GEM"))
				{
					SaveData.SaveGem(99999);
					SaveData.Save();
					UpdateTextValues();
				}
				if (GUI.Button(new Rect(10, 2 * height, width, height), "MAX GOLD"))
				{
					SaveData.SaveGold(99999999);
					SaveData.Save();
					UpdateTextValues();
				}
				// Add Gem
				GUI.Label(new Rect(10, 3 * height, 100, labelHeight), "Add Gem:", style);
				// The field accepts up to 6 characters. When parsing fails, TryParse sets the
				// value to 0, so an empty or non-numeric field makes the amount 0.
				int.TryParse(GUI.TextField(new Rect(100, 3 * height, 30, 20), addGem.ToString(), 6), out addGem);
				if (GUI.Button(new Rect(135, 3 * height, width, height), "ADD GEM"))
				{
					SaveData.SaveGem(addGem);
					SaveData.Save();
					UpdateTextValues();

				}
				// Add Gold
				GUI.Label(new Rect(10, 4 * height, 100, labelHeight), "Add Gold:", style);
				int.TryParse(GUI.TextField(new Rect(100, 4 * height, 30, 20), addGold.ToString(), 6), out addGold);
				if (GUI.Button(new Rect(135, 4 * height, width, height), "ADD GOLD"))
				{
					SaveData.SaveGold(addGold);
					SaveData.Save();
					UpdateTextValues();

				}
				// Reset Currency
				if (GUI.Button(new Rect(10, 5 * height, width, height), "Reset Currency"))
				{
					// Zeroes both pref keys and the in-memory SaveData fields, then saves through
					// SaveGem and SaveGold as well.
					ObscuredPrefs.SetInt("goldFish",0);
					SaveData.Instance.diamond = 0;
					SaveData.Instance.goldFish = 0;
					ObscuredPrefs.SetInt("diamond",0);
					SaveData.SaveGem(0);
					SaveData.SaveGold(0);
					SaveData.Save();
					UpdateTextValues();
				}
				// Unlock all cats
				if (GUI.Button(new Rect(10, 6 * height, width, height), "UNLOCK ALL CHARACTERS"))
				{
					SaveData.UnlockAllCats();
				}
				// Lvl all cats to max
				if (GUI.Button(new Rect(10, 7 * height, width, height), "MAX LVL ALL CHARACTERS"))
				{
					SaveData.MaxAllCats();

				}
				// Lvl all cats selection
				GUI.Label(new Rect(10, 8 * height, 100, labelHeight), "Cat to Level:", style);
				// The 1-character field limits the input to 0–9. The click clamps anything at 5 or
				// above down to 5, and 0 passes through unchanged.
				int.TryParse(GUI.TextField(new Rect(100, 8 * height, 30, 20), toLevel.ToString(), 1), out toLevel);

				if (GUI.Button(new Rect(135, 8 * height, width, height), "LEVEL UP CHAR:" + toLevel))
				{
					if(toLevel >= 5){
						toLevel = 5;
					}
					SaveData.LevelAllCats(toLevel);

				}
				// Close Tool
				if (GUI.Button(new Rect(width + 10, 1 * height, width, height), "CLOSE TOOL"))
				{
					openDebug = false;
				}

				// Flips fennonor's insufficient-load flag. The button label shows its current
				// value.
				if (GUI.Button(new Rect(width + 10, 2 * height, width + 100, height), "INSUFFICIENT LOAD: " +fennonor.FennoNor.Instance.boolIsInsuffientLoad))
				{
					if(fennonor.FennoNor.Instance.boolIsInsuffientLoad){
						fennonor.FennoNor.Instance.boolIsInsuffientLoad = false;
					}
					else{
						fennonor.FennoNor.Instance.boolIsInsuffientLoad = true;
					}
				}

			}
		}
		/// <summary>
		/// Sets the currency, saves and refreshes the labels before maxing and unlocking every cat.
		/// </summary>
		private void MaxAll(){
			SaveData.SaveGem(99999);
			SaveData.SaveGold(99999999);
			SaveData.Save();
			SaveData.MaxAllCats();
			UpdateTextValues();
			SaveData.UnlockAllCats();
		}

		private void IncreaseCatLevel(){
			// Writes the "allcatlevel" pref (1 when unset) as every playground cat's level, under
			// that cat's description plus "level", then refreshes each cat.
			for(int i = 0; i < CatLookup.CAT_PLAYGROUND_REF.Length; i ++)
			{
				ObscuredPrefs.SetInt(CatLookup.GetPlaygroundInfo(i).description + "level", ObscuredPrefs.GetInt ("allcatlevel", 1));
				CatLookup.GetPlaygroundInfo(i).UpdateLevel ();
			}
		}
	}
}
