/*
 * Drives an on-screen test harness for a Facebook plugin and an App42 backend plugin. It shows two
 * side-by-side columns, one per configured app index. Awake starts Unity social authentication,
 * and once achievements load the GUI unlocks and the push callbacks are set. Each button calls a
 * method that wraps one plugin request in success and failure closures, with its own budget of
 * three retries. A failure pushes a retry closure onto a shared queue and raises a flag, and the
 * retry button in OnGUI replays the oldest queued closure. Create, login and logout results are
 * stored per column, and they decide which user buttons appear.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections;
using System.Collections.Generic;

using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.pushNotification;
using com.shephertz.app42.paas.sdk.csharp.storage;
using com.shephertz.app42.paas.sdk.csharp.user;

namespace soltalor
{
	/// <summary>
	/// Unity calls Awake, then Start, then OnGUI for every GUI event. Each action method builds
	/// fresh closures per call, so separate presses keep separate retry counters but share one
	/// retry queue.
	/// </summary>
	public class LANRITORApp42PluginTester : MonoBehaviour
	{
		/// <summary>
		/// Passed as the plugin user name for app setup, the initialization check, version check,
		/// file lookup, account creation, login and every Facebook action. Logout, user data and
		/// push calls pass the stored user's name instead.
		/// </summary>
		private static readonly string GUEST_USERNAME = "guestUser";
		
		/// <summary>
		/// These are indexes into the plugin's app configuration, set in Start.
		/// LANRITORApp42PluginConfig.isACLApp at the same index decides which logged-in user field a
		/// create or login result is stored in.
		/// </summary>
		protected int aclAppIndex;
		protected int nonAclAppIndex;
		
		/// <summary>
		/// Sent by CheckClientVersion for comparison with the backend. It is read again on each
		/// retry, so an edit in the inspector between attempts takes effect.
		/// </summary>
		public string testClientVersion;
		
		/// <summary>
		/// Account details for CreateUser. The closures read these fields when each attempt runs,
		/// not when the button is pressed.
		/// </summary>
		public string newUserName;
		public string newUserPassword;
		public string newUserEmail;
		
		/// <summary>
		/// Credentials read by LoginUser on every attempt, including queued retries.
		/// </summary>
		public string loginUserName;
		public string loginUserPassword;
		public string loginUserEmail;
		
		/// <summary>
		/// Latest User created or logged in for the ACL column, with its non-ACL counterpart below.
		/// It is null until then and set back to null by a successful logout. A non-null value
		/// swaps the column's login button for the per-user buttons.
		/// </summary>
		protected User aclLoggedInUser;
		protected User nonAclLoggedInUser;
		
		/// <summary>
		/// Collection name shared by UpdateUserData and GetUserData, so saved test data is searched
		/// where it was written.
		/// </summary>
		private static readonly string TEST_COLLECTION = "TestCollection";
		/// <summary>
		/// JSON field that holds the record key. Records are saved and found by matching this field
		/// against dummyDataKey.
		/// </summary>
		private static readonly string DATA_KEY = "dataKey";
		/// <summary>
		/// Key and value serialized into a DummyStorageData record on save. GetUserData searches
		/// for dummyDataKey as it stood when its button was pressed.
		/// </summary>
		public string dummyDataKey;
		public string dummyDataValue;
		
		/// <summary>
		/// Name and version passed to GetFileUrlByVersion. Retries read the current field values.
		/// </summary>
		public string fileNameToGet;
		public string fileNameToGetVersion;
		
		/// <summary>
		/// The link is used by both link shares. The message is used by both shares and by
		/// PostToWall. Picture URL and description go only to the thumbnail share, and the file
		/// name goes to the thumbnail share and PostToWall.
		/// </summary>
		public string fbLinkPostLink;
		public string fbLinkPostMessage;
		public string fbLinkPostPicUrl;
		public string fbLinkPostFileName;
		public string fbLinkPostDescription;
		
		/// <summary>
		/// Status text sent by UpdateFBStatus on each attempt.
		/// </summary>
		public string fbUpdateStatusStr;
		
		public string fbPostToWallLocalFileName;
		/// <summary>
		/// Path passed to PostToWall together with fbLinkPostFileName and fbLinkPostMessage.
		/// </summary>
		public string fbPostToWallLocalFilePath;
		
		/// <summary>
		/// Static, so it outlives Application.LoadLevel. The authentication callback acts only the
		/// first time per process, until the reset button sets this back to true before reloading.
		/// </summary>
		private static bool runonce = true;
		/// <summary>
		/// Avatar name sent by UpdateAvatarFromFB, GetAvatar and DeleteAvatar. The description is
		/// sent only by the update.
		/// </summary>
		public string avatarName;
		public string avatarDescription;
		
		protected void Awake()
		{
			// Authentication is requested on every load of this object, but ProcessAuthentication
			// acts only while runonce is still set.
			Debug.Log("called awake");
			Social.localUser.Authenticate (ProcessAuthentication);
		}
		
        /// <summary>
        /// Both outcomes load achievements, so the GUI unlocks whether or not authentication
        /// succeeded. The first callback clears runonce before anything else, so a later callback
        /// in the same process does nothing.
        /// </summary>
        protected void ProcessAuthentication (bool success) {
			if (runonce == true) {
				runonce = false;
	            if (success) {
	                Debug.Log ("Authenticated, checking achievements");
	 
	                // Request loaded achievements, and register a callback for processing them
	                Social.LoadAchievements (ProcessLoadedAchievements);
	            }
	            else {
	                Debug.Log ("Failed to authenticate");
					// Request loaded achievements, and register a callback for processing them
	                Social.LoadAchievements (ProcessLoadedAchievements);
	            }
            }
        }
		
		/// <summary>
		/// Runs once achievements load, whatever their count, including zero. Setting
		/// isStartedSocialApi lifts the gate at the top of OnGUI. The push init and receive
		/// handlers are handed to the plugin here, after the social step.
		/// </summary>
		void ProcessLoadedAchievements (IAchievement[] achievements) {
            if (achievements.Length == 0)
                Debug.Log ("Error: no achievements found");
            else
                Debug.Log ("Got " + achievements.Length + " achievements");
            isStartedSocialApi = true;
            LANRITORApp42Plugin.SetNotificationInitCallback(OnInitApp42Push);
            LANRITORApp42Plugin.SetNotificationReceivedCallback(OnReceivedApp42Push);
        }
		
		/// <summary>
		/// Read by OnGUI on every event. While it is false, only the elapsed time, device key,
		/// reset button and a waiting label are drawn.
		/// </summary>
		protected bool isStartedSocialApi = false;
		
		/// <summary>
		/// Handlers given to the plugin in ProcessLoadedAchievements. They only log what the plugin
		/// passes.
		/// </summary>
		protected void OnInitApp42Push(object data)
		{
			Debug.Log("App42 push init finished: " + data);
		}
		protected void OnReceivedApp42Push(object data)
		{
			Debug.Log("App42 push receive finished: " + data);
		}
		
		/// <summary>
		/// Index 1 is the ACL column and index 3 the non-ACL column. These values must match
		/// entries in LANRITORApp42PluginConfig.isACLApp, or created and logged-in users land in the
		/// wrong column.
		/// </summary>
		protected void Start() {
			aclAppIndex = 1;
			nonAclAppIndex = 3;
		}
		
		/// <summary>
		/// Shows the retry button. Any failure that queues a retry sets it, and OnGUI clears it
		/// when the last queued entry is taken.
		/// </summary>
		protected bool errorNeedRetry = false;
		/// <summary>
		/// FIFO of pending retries shared by every action. Each entry repeats one plugin call with
		/// the same success and failure closures, so a retry that fails again can queue itself
		/// while its call's budget lasts. Each press of the retry button runs one entry with a null
		/// argument.
		/// </summary>
		private Queue<LANRITORPlugin.LANRITORPluginEventHandler> retryDelegates = new Queue<LANRITORPlugin.LANRITORPluginEventHandler>();
		
		protected void OnGUI() {
			// The elapsed time and push device token are drawn before the social gate, so they
			// show while authentication is still pending.
			GUILayout.Label("elapsed time: " + Mathf.RoundToInt(Time.timeSinceLevelLoad));
			GUILayout.Label("device key: " + LANRITORApp42Plugin.pushDeviceToken);
			
			// Reset clears queued retries, re-arms the static authentication gate and resets both
			// plugins before loading build index 0. Authentication handling can then run again
			// after the reload.
			if (GUILayout.Button("reset")) {
				Debug.Log("resetting...");
				retryDelegates.Clear();
				runonce = true;
				LANRITORFacebookPlugin.Reset();
				LANRITORApp42Plugin.Reset();
				
				Application.LoadLevel(0);
			}
			
			if (!isStartedSocialApi) {
				GUILayout.Label("starting unity's social api first...");
				return;
			}
			
			// The flag is cleared before the queued call runs, so if that call fails and queues
			// another retry, the flag it sets again survives. Example: with two entries queued,
			// the first press runs the first entry and keeps the flag on; the second press clears
			// it and runs the last entry.
			if (errorNeedRetry && GUILayout.Button("retry")) {
				if (retryDelegates.Count <= 1) {
					errorNeedRetry = false;
				}
				retryDelegates.Dequeue()(null);
			}
			
			// Two columns side by side, ACL first, each given half the screen width.
			GUILayout.BeginHorizontal();
			OnGUIAppColumn(true);
			OnGUIAppColumn(false);
			GUILayout.EndHorizontal();
		}
		
		protected void OnGUIAppColumn(bool isACLApp) {
			GUILayout.BeginVertical(GUILayout.Width(Screen.width/2));
			if (isACLApp) {
				GUILayout.Label("ACL app");
				DoOneGUIAppColumn(aclLoggedInUser, aclAppIndex);
			}
			else {
				GUILayout.Label("Non-ACL app");
				DoOneGUIAppColumn(nonAclLoggedInUser, nonAclAppIndex);
			}
			GUILayout.EndVertical();
		}
		
		/// <summary>
		/// Draws one app's buttons from the passed user and index, so both columns share this
		/// layout. Only the initialize button shows until the plugin reports the app as initialized
		/// for GUEST_USERNAME at this index. After that, app-level actions appear, the stored user
		/// chooses between per-user buttons and a login button, and Facebook buttons follow the SDK
		/// state when Facebook is enabled.
		/// </summary>
		protected void DoOneGUIAppColumn(User aclBasedLoggedInUser, int aclBasedAppIndex) {
				// When the app is not initialized and the button is not clicked, the else branch
				// re-checks and fails, so that frame draws nothing else for this column.
				if (!LANRITORApp42Plugin.IsAppInitialized(GUEST_USERNAME, aclBasedAppIndex) && GUILayout.Button("initialize app42")) {
					InitializeApp42(GUEST_USERNAME, aclBasedAppIndex);
				}
				else if (LANRITORApp42Plugin.IsAppInitialized(GUEST_USERNAME, aclBasedAppIndex)) {
					if (GUILayout.Button("initialize app backend (runonce)")) {
						InitializeAppBackend(GUEST_USERNAME, aclBasedAppIndex);
					}
					if (GUILayout.Button("check client version")) {
						CheckClientVersion(GUEST_USERNAME, aclBasedAppIndex);
					}
					if (GUILayout.Button("create new user")) {
						CreateUser(GUEST_USERNAME, aclBasedAppIndex);
					}
					if (GUILayout.Button("test get file")) {
						GetFile(GUEST_USERNAME, aclBasedAppIndex);
					}
					
					if (aclBasedLoggedInUser != null) {
						GUILayout.Label("latest created/logged in username: " + aclBasedLoggedInUser.userName);
						
						// Shown only when the stored User carries a session id.
						if (aclBasedLoggedInUser.sessionId != null && GUILayout.Button("logout user (app42)")) {
							LogoutUser(aclBasedLoggedInUser.userName, aclBasedAppIndex, aclBasedLoggedInUser.sessionId);
						}
						
						// The user data, device and push calls pass the stored session id as it
						// is, even when it is null.
						if (GUILayout.Button("update/save test user data")) {
							UpdateUserData(aclBasedLoggedInUser.userName, aclBasedAppIndex, aclBasedLoggedInUser.sessionId);
						}
						
						if (GUILayout.Button("get test user data")) {
							GetUserData(aclBasedLoggedInUser.userName, aclBasedAppIndex, aclBasedLoggedInUser.sessionId);
						}
						
						if (GUILayout.Button("register device token")) {
							RegisterDeviceToken(aclBasedLoggedInUser.userName, aclBasedAppIndex, aclBasedLoggedInUser.sessionId);
						}
						
						if (GUILayout.Button("unregister all user devices")) {
							UnRegisterAllDeviceTokens(aclBasedLoggedInUser.userName, aclBasedAppIndex, aclBasedLoggedInUser.sessionId);
						}
						
						if (GUILayout.Button("send notification to user")) {
							// The logged-in user is both sender and target of the test message.
							SendPushNotification(aclBasedLoggedInUser.userName, aclBasedAppIndex, aclBasedLoggedInUser.sessionId, aclBasedLoggedInUser.userName, "sending test notification");
						}
					}
					else if (GUILayout.Button("login user (app42)")) {
						LoginUser(GUEST_USERNAME, aclBasedAppIndex);
					}
					
					// Facebook buttons step through three states: SDK not initialized, initialized
					// but not logged in, and logged in. FB.UserId and FB.AccessToken are read at
					// click time and passed to each action.
					if (LANRITORPlugin.isFacebookEnabled) {
						if (!FB.IsInitialized) {
							if (GUILayout.Button("FB - init fb")) {
								StartFB();
							}
						}
						else if (!FB.IsLoggedIn) {
							if (GUILayout.Button("FB - login")) {
								LoginFB(GUEST_USERNAME, aclBasedAppIndex);
							}
						}
						else {
							GUILayout.Label("fbid: " + FB.UserId);
							
							if (GUILayout.Button("FB - store/link fb user to app42")) {
								LinkLoggedInUserToFB(GUEST_USERNAME, aclBasedAppIndex, FB.UserId, FB.AccessToken);
							}
							
							if (GUILayout.Button("FB - share link on fb")) {
								ShareLinkOnFB(GUEST_USERNAME, aclBasedAppIndex, FB.UserId, FB.AccessToken);
							}
							if (GUILayout.Button("FB - share link on fb with pic")) {
								ShareLinkOnFBWithPic(GUEST_USERNAME, aclBasedAppIndex, FB.UserId, FB.AccessToken);
							}
							if (GUILayout.Button("FB - update status")) {
								UpdateFBStatus(GUEST_USERNAME, aclBasedAppIndex, FB.UserId, FB.AccessToken);
							}
							if (GUILayout.Button("FB - post to wall")) {
								PostToFBWall(GUEST_USERNAME, aclBasedAppIndex, FB.UserId, FB.AccessToken);
							}
							if (GUILayout.Button("FB - update avatar")) {
								UpdateAvatarFromFB(GUEST_USERNAME, aclBasedAppIndex, FB.UserId, FB.AccessToken);
							}
							if (GUILayout.Button("FB - get avatar")) {
								GetAvatar(GUEST_USERNAME, aclBasedAppIndex, FB.UserId, FB.AccessToken);
							}
							if (GUILayout.Button("FB - delete avatar")) {
								DeleteAvatar(GUEST_USERNAME, aclBasedAppIndex, FB.UserId, FB.AccessToken);
							}
						}
					}
				}
		}
		
		/// <summary>
		/// Starts the Facebook plugin with three handlers, declared null first so the failure
		/// closure can name itself and OnSuccess inside the retry it queues. The retries local is
		/// captured per call, starting at 3. Failures bring it to 2, 1 and 0, and each of those
		/// queues a retry; at -1 an error is logged instead. One press therefore allows at most
		/// four attempts.
		/// </summary>
		protected void StartFB() {
				int retries = 3;
				
				LANRITORPlugin.LANRITORPluginEventHandler OnSuccess = null;
				LANRITORPlugin.LANRITORPluginEventHandler OnFail = null;
				LANRITORPlugin.LANRITORPluginEventHandler OnHideUnity = null;
				
				OnSuccess = (data) => {
					Debug.Log("fb init success");
					Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
				};
				
				OnFail = (data) => {
					retries--;
					if (retries >= 0) {
						errorNeedRetry = true;
						retryDelegates.Enqueue((retryData) => {
							LANRITORFacebookPlugin.StartPlugin(OnSuccess, OnHideUnity, OnFail);
						});
					}
					else {
						Debug.LogError("error, already retried multiple times");
					}
				};
				
				OnHideUnity = (data) => {
					// The plugin passes a bool to this handler. Any other type makes the cast
					// throw.
					bool isGameShown = (bool)data;
					Debug.Log("Is game showing? " + isGameShown);
				};
				
				LANRITORFacebookPlugin.StartPlugin(OnSuccess, OnHideUnity, OnFail);
		}
		
		/// <summary>
		/// Logs in to Facebook and, on success, links the Facebook id and token to the App42 user
		/// at this index. A link failure is routed into OnFail, so it uses the same retry budget,
		/// and the queued retry repeats the whole login rather than only the link.
		/// </summary>
		protected void LoginFB(string userName, int appIndex) {
			int retries = 3;
			
			LANRITORPlugin.LANRITORPluginEventHandler OnSuccess = null;
			LANRITORPlugin.LANRITORPluginEventHandler OnFail = null;
			LANRITORPlugin.LANRITORPluginEventHandler OnLoginCancelled = null;
			
			OnSuccess = (data) => {
				LANRITORPlugin.LANRITORPluginEventHandler OnApp42Success = null;
				LANRITORPlugin.LANRITORPluginEventHandler OnApp42Fail = null;
				OnApp42Success = (dataLinkFBUser) => {
					Debug.Log("finished login and app42 linking");
				};
				OnApp42Fail = (dataLinkFBUser) => {
					OnFail(dataLinkFBUser);
				};
				LANRITORApp42Plugin.LinkUserToFB(userName, appIndex, FB.UserId, FB.AccessToken, OnApp42Success, OnApp42Fail);
			};
			
			OnFail = (data) => {
				Debug.Log("fb error occured on login: " + data.ToString());
				retries--;
				if (retries >= 0) {
					errorNeedRetry = true;
					retryDelegates.Enqueue((retryData) => {
						LANRITORFacebookPlugin.Login(OnSuccess, OnFail, OnLoginCancelled);
					});
				}
				else {
					Debug.LogError("error, already retried multiple times");
				}
			};
			
			// A cancelled login queues a retry without using the budget or setting errorNeedRetry.
			// The entry waits in the queue until another failure shows the retry button.
			OnLoginCancelled = (data) => {
				Debug.Log("cancelled login");
				retryDelegates.Enqueue((retryData) => {
					LANRITORFacebookPlugin.Login(OnSuccess, OnFail, OnLoginCancelled);
				});
			};
			
			LANRITORFacebookPlugin.Login(OnSuccess, OnFail, OnLoginCancelled);
		}
		
		/// <summary>
		/// Links the given Facebook id and token to the backend user. Retries reuse the id and
		/// token captured at the press, while the log lines read FB.UserId live.
		/// </summary>
		protected void LinkLoggedInUserToFB(string userName, int appIndex, string fbid, string fbAccessToken) {
			int retries = 3;
			
			LANRITORPlugin.LANRITORPluginEventHandler OnSuccess = null;
			LANRITORPlugin.LANRITORPluginEventHandler OnFail = null;
			
			OnSuccess = (data) => {
				Debug.Log("successfully linked user: " + userName + " to fbid: " + FB.UserId);
			};
			
			OnFail = (data) => {
				Debug.Log("failed to link user: " + userName + " to fbid: " + FB.UserId);
				retries--;
				if (retries >= 0) {
					errorNeedRetry = true;
					retryDelegates.Enqueue((retryData) => {
						LANRITORApp42Plugin.LinkUserToFB(userName, appIndex, fbid, fbAccessToken, OnSuccess, OnFail);
					});
				}
				else {
					Debug.LogError("ERROR, retried multiple times already");
				}	
			};
			
			LANRITORApp42Plugin.LinkUserToFB(userName, appIndex, fbid, fbAccessToken, OnSuccess, OnFail);
		}
		
		/// <summary>
		/// Shares fbLinkPostLink with fbLinkPostMessage through the backend. A failure that is an
		/// App42BadParameterException with app error code 3805 goes through
		/// RefreshExpiredAccessToken and repeats the share at once; other failures queue a plain
		/// retry. Every closure captures the fbAccessToken parameter, so assigning the refreshed
		/// token also changes what later queued retries send. The status, wall and avatar methods
		/// below follow the same pattern.
		/// </summary>
		protected void ShareLinkOnFB(string userName, int appIndex, string fbid, string fbAccessToken) {
			int retries = 3;
				
				LANRITORPlugin.LANRITORPluginEventHandler OnSuccess = null;
				LANRITORPlugin.LANRITORPluginEventHandler OnFail = null;
				
				OnSuccess = (data) => {
					Debug.Log("successfully shared fb link");
				};
				
				OnFail = (data) => {
					Debug.Log("failed to share fb link: " + data.ToString());
					retries--;
					if (retries >= 0) {
						if (data is App42BadParameterException) {
							App42BadParameterException badParamEx = (App42BadParameterException)data;
							// This path returns before the generic retry, so one failure queues at
							// most one entry, and its decrement of retries still counts.
							if (badParamEx.GetAppErrorCode() == 3805) {
								LANRITORPlugin.LANRITORPluginEventHandler OnRefreshAccessTokenSuccess = null;
								LANRITORPlugin.LANRITORPluginEventHandler OnRefreshAccessTokenFail = null;
								
								OnRefreshAccessTokenSuccess = (dataRefreshAccessToken) => {
									// Set before the repeat, and shared by every closure created
									// in this call.
									fbAccessToken = FB.AccessToken;
									LANRITORApp42Plugin.ShareLinkOnFB(userName, appIndex, fbAccessToken, fbLinkPostLink, fbLinkPostMessage, OnSuccess, OnFail);
								};
								OnRefreshAccessTokenFail = (dataRefreshAccessToken) => {
									// If the refresh fails, the share is queued with the token
									// held before the refresh.
									errorNeedRetry = true;
									retryDelegates.Enqueue((retryData) => {
										LANRITORApp42Plugin.ShareLinkOnFB(userName, appIndex, fbAccessToken, fbLinkPostLink, fbLinkPostMessage, OnSuccess, OnFail);
									});
								};
								RefreshExpiredAccessToken(userName, appIndex, fbid, fbAccessToken, OnRefreshAccessTokenSuccess, OnRefreshAccessTokenFail);
								return;
							}
						}
						errorNeedRetry = true;
						retryDelegates.Enqueue((retryData) => {
							LANRITORApp42Plugin.ShareLinkOnFB(userName, appIndex, fbAccessToken, fbLinkPostLink, fbLinkPostMessage, OnSuccess, OnFail);
						});
						
					}
					else {
						Debug.LogError("ERROR, retried multiple times already");
					}	
				};
				
				LANRITORApp42Plugin.ShareLinkOnFB(userName, appIndex, fbAccessToken, fbLinkPostLink, fbLinkPostMessage, OnSuccess, OnFail);
		}
		
		/// <summary>
		/// Same flow as ShareLinkOnFB, but calls the thumbnail share. That call also sends
		/// fbLinkPostPicUrl, fbLinkPostFileName and fbLinkPostDescription, read from the fields on
		/// each attempt.
		/// </summary>
		protected void ShareLinkOnFBWithPic(string userName, int appIndex, string fbid, string fbAccessToken) {
			int retries = 3;
				
				LANRITORPlugin.LANRITORPluginEventHandler OnSuccess = null;
				LANRITORPlugin.LANRITORPluginEventHandler OnFail = null;
				
				OnSuccess = (data) => {
					Debug.Log("successfully shared fb link with pic");
				};
				
				OnFail = (data) => {
					Debug.Log("failed to share fb link with pic: " + data.ToString());
					retries--;
					if (retries >= 0) {
						if (data is App42BadParameterException) {
							App42BadParameterException badParamEx = (App42BadParameterException)data;
							if (badParamEx.GetAppErrorCode() == 3805) {
								LANRITORPlugin.LANRITORPluginEventHandler OnRefreshAccessTokenSuccess = null;
								LANRITORPlugin.LANRITORPluginEventHandler OnRefreshAccessTokenFail = null;
								
								OnRefreshAccessTokenSuccess = (dataRefreshAccessToken) => {
									fbAccessToken = FB.AccessToken;
									LANRITORApp42Plugin.ShareLinkOnFBWithThumbnail(userName, appIndex, fbAccessToken, fbLinkPostLink, fbLinkPostMessage, fbLinkPostPicUrl, fbLinkPostFileName, fbLinkPostDescription, OnSuccess, OnFail);
								};
								OnRefreshAccessTokenFail = (dataRefreshAccessToken) => {
									errorNeedRetry = true;
									retryDelegates.Enqueue((retryData) => {
										LANRITORApp42Plugin.ShareLinkOnFBWithThumbnail(userName, appIndex, fbAccessToken, fbLinkPostLink, fbLinkPostMessage, fbLinkPostPicUrl, fbLinkPostFileName, fbLinkPostDescription, OnSuccess, OnFail);
									});
								};
								RefreshExpiredAccessToken(userName, appIndex, fbid, fbAccessToken, OnRefreshAccessTokenSuccess, OnRefreshAccessTokenFail);
								return;
							}
						}
						errorNeedRetry = true;
						retryDelegates.Enqueue((retryData) => {
							LANRITORApp42Plugin.ShareLinkOnFBWithThumbnail(userName, appIndex, fbAccessToken, fbLinkPostLink, fbLinkPostMessage, fbLinkPostPicUrl, fbLinkPostFileName, fbLinkPostDescription, OnSuccess, OnFail);
						});
					}
					else {
						Debug.LogError("ERROR, retried multiple times already");
					}	
				};
				
				LANRITORApp42Plugin.ShareLinkOnFBWithThumbnail(userName, appIndex, fbAccessToken, fbLinkPostLink, fbLinkPostMessage, fbLinkPostPicUrl, fbLinkPostFileName, fbLinkPostDescription, OnSuccess, OnFail);
		}
		
		/// <summary>
		/// Same refresh-and-retry flow. Unlike the link shares, this backend call also takes the
		/// Facebook id, and fbUpdateStatusStr is read on each attempt.
		/// </summary>
		protected void UpdateFBStatus(string userName, int appIndex, string fbid, string fbAccessToken) {
			int retries = 3;
				
				LANRITORPlugin.LANRITORPluginEventHandler OnSuccess = null;
				LANRITORPlugin.LANRITORPluginEventHandler OnFail = null;
				
				OnSuccess = (data) => {
					Debug.Log("successfully updated fb status");
				};
				
				OnFail = (data) => {
					Debug.Log("failed to update fb status: " + data.ToString());
					retries--;
					if (retries >= 0) {
						if (data is App42BadParameterException) {
							App42BadParameterException badParamEx = (App42BadParameterException)data;
							if (badParamEx.GetAppErrorCode() == 3805) {
								LANRITORPlugin.LANRITORPluginEventHandler OnRefreshAccessTokenSuccess = null;
								LANRITORPlugin.LANRITORPluginEventHandler OnRefreshAccessTokenFail = null;
								
								OnRefreshAccessTokenSuccess = (dataRefreshAccessToken) => {
									fbAccessToken = FB.AccessToken;
									LANRITORApp42Plugin.UpdateFBStatus(userName, appIndex, fbid, fbAccessToken, fbUpdateStatusStr, OnSuccess, OnFail);
								};
								OnRefreshAccessTokenFail = (dataRefreshAccessToken) => {
									errorNeedRetry = true;
									retryDelegates.Enqueue((retryData) => {
										LANRITORApp42Plugin.UpdateFBStatus(userName, appIndex, fbid, fbAccessToken, fbUpdateStatusStr, OnSuccess, OnFail);
									});
								};
								RefreshExpiredAccessToken(userName, appIndex, fbid, fbAccessToken, OnRefreshAccessTokenSuccess, OnRefreshAccessTokenFail);
								return;
							}
						}
						errorNeedRetry = true;
						retryDelegates.Enqueue((retryData) => {
							LANRITORApp42Plugin.UpdateFBStatus(userName, appIndex, fbid, fbAccessToken, fbUpdateStatusStr, OnSuccess, OnFail);
						});
					}
					else {
						Debug.LogError("ERROR, retried multiple times already");
					}	
				};
				
				LANRITORApp42Plugin.UpdateFBStatus(userName, appIndex, fbid, fbAccessToken, fbUpdateStatusStr, OnSuccess, OnFail);
		}
		
		/// <summary>
		/// Same flow for PostToWall, which receives the token, fbLinkPostFileName,
		/// fbPostToWallLocalFilePath and fbLinkPostMessage, but not the Facebook id.
		/// </summary>
		protected void PostToFBWall(string userName, int appIndex, string fbid, string fbAccessToken) {
			int retries = 3;
				
				LANRITORPlugin.LANRITORPluginEventHandler OnSuccess = null;
				LANRITORPlugin.LANRITORPluginEventHandler OnFail = null;
				
				OnSuccess = (data) => {
					Debug.Log("successfully posted to fb wall");
				};
				
				OnFail = (data) => {
					Debug.Log("failed to post to fb wall: " + data.ToString());
					retries--;
					if (retries >= 0) {
						if (data is App42BadParameterException) {
							App42BadParameterException badParamEx = (App42BadParameterException)data;
							if (badParamEx.GetAppErrorCode() == 3805) {
								LANRITORPlugin.LANRITORPluginEventHandler OnRefreshAccessTokenSuccess = null;
								LANRITORPlugin.LANRITORPluginEventHandler OnRefreshAccessTokenFail = null;
								
								OnRefreshAccessTokenSuccess = (dataRefreshAccessToken) => {
									fbAccessToken = FB.AccessToken;
									LANRITORApp42Plugin.PostToWall(userName, appIndex, fbAccessToken, fbLinkPostFileName, fbPostToWallLocalFilePath, fbLinkPostMessage, OnSuccess, OnFail);
								};
								OnRefreshAccessTokenFail = (dataRefreshAccessToken) => {
									errorNeedRetry = true;
									retryDelegates.Enqueue((retryData) => {
										LANRITORApp42Plugin.PostToWall(userName, appIndex, fbAccessToken, fbLinkPostFileName, fbPostToWallLocalFilePath, fbLinkPostMessage, OnSuccess, OnFail);
									});
								};
								RefreshExpiredAccessToken(userName, appIndex, fbid, fbAccessToken, OnRefreshAccessTokenSuccess, OnRefreshAccessTokenFail);
								return;
							}
						}
						errorNeedRetry = true;
						retryDelegates.Enqueue((retryData) => {
							LANRITORApp42Plugin.PostToWall(userName, appIndex, fbAccessToken, fbLinkPostFileName, fbPostToWallLocalFilePath, fbLinkPostMessage, OnSuccess, OnFail);
						});
						
					}
					else {
						Debug.LogError("ERROR, retried multiple times already");
					}	
				};
				
				LANRITORApp42Plugin.PostToWall(userName, appIndex, fbAccessToken, fbLinkPostFileName, fbPostToWallLocalFilePath, fbLinkPostMessage, OnSuccess, OnFail);
		}
		
		/// <summary>
		/// Same flow. It sends avatarName and avatarDescription along with the Facebook id and
		/// token.
		/// </summary>
		protected void UpdateAvatarFromFB(string userName, int appIndex, string fbid, string fbAccessToken) {
			int retries = 3;
				
				LANRITORPlugin.LANRITORPluginEventHandler OnSuccess = null;
				LANRITORPlugin.LANRITORPluginEventHandler OnFail = null;
				
				OnSuccess = (data) => {
					Debug.Log("successfully updated avatar");
				};
				
				OnFail = (data) => {
					Debug.Log("failed to update avatar: " + data.ToString());
					retries--;
					if (retries >= 0) {
						if (data is App42BadParameterException) {
							App42BadParameterException badParamEx = (App42BadParameterException)data;
							if (badParamEx.GetAppErrorCode() == 3805) {
								LANRITORPlugin.LANRITORPluginEventHandler OnRefreshAccessTokenSuccess = null;
								LANRITORPlugin.LANRITORPluginEventHandler OnRefreshAccessTokenFail = null;
								
								OnRefreshAccessTokenSuccess = (dataRefreshAccessToken) => {
									fbAccessToken = FB.AccessToken;
									LANRITORApp42Plugin.UpdateAvatarFromFB(userName, appIndex, fbid, fbAccessToken, avatarName, avatarDescription, OnSuccess, OnFail);
								};
								OnRefreshAccessTokenFail = (dataRefreshAccessToken) => {
									errorNeedRetry = true;
									retryDelegates.Enqueue((retryData) => {
										LANRITORApp42Plugin.UpdateAvatarFromFB(userName, appIndex, fbid, fbAccessToken, avatarName, avatarDescription, OnSuccess, OnFail);
									});
								};
								RefreshExpiredAccessToken(userName, appIndex, fbid, fbAccessToken, OnRefreshAccessTokenSuccess, OnRefreshAccessTokenFail);
								return;
							}
						}
						errorNeedRetry = true;
						retryDelegates.Enqueue((retryData) => {
							LANRITORApp42Plugin.UpdateAvatarFromFB(userName, appIndex, fbid, fbAccessToken, avatarName, avatarDescription, OnSuccess, OnFail);
						});
						
					}
					else {
						Debug.LogError("ERROR, retried multiple times already");
					}	
				};
				
				LANRITORApp42Plugin.UpdateAvatarFromFB(userName, appIndex, fbid, fbAccessToken, avatarName, avatarDescription, OnSuccess, OnFail);
		}
		
		/// <summary>
		/// Same flow. It looks up by avatarName and logs whatever object the plugin returns.
		/// </summary>
		protected void GetAvatar(string userName, int appIndex, string fbid, string fbAccessToken) {
			int retries = 3;
				
				LANRITORPlugin.LANRITORPluginEventHandler OnSuccess = null;
				LANRITORPlugin.LANRITORPluginEventHandler OnFail = null;
				
				OnSuccess = (data) => {
					Debug.Log("successfully got avatar: " + data);
				};
				
				OnFail = (data) => {
					Debug.Log("failed to get avatar: " + data.ToString());
					retries--;
					if (retries >= 0) {
						if (data is App42BadParameterException) {
							App42BadParameterException badParamEx = (App42BadParameterException)data;
							if (badParamEx.GetAppErrorCode() == 3805) {
								LANRITORPlugin.LANRITORPluginEventHandler OnRefreshAccessTokenSuccess = null;
								LANRITORPlugin.LANRITORPluginEventHandler OnRefreshAccessTokenFail = null;
								
								OnRefreshAccessTokenSuccess = (dataRefreshAccessToken) => {
									fbAccessToken = FB.AccessToken;
									LANRITORApp42Plugin.GetAvatar(userName, appIndex, fbid, fbAccessToken, avatarName, OnSuccess, OnFail);
								};
								OnRefreshAccessTokenFail = (dataRefreshAccessToken) => {
									errorNeedRetry = true;
									retryDelegates.Enqueue((retryData) => {
										LANRITORApp42Plugin.GetAvatar(userName, appIndex, fbid, fbAccessToken, avatarName, OnSuccess, OnFail);
									});
								};
								RefreshExpiredAccessToken(userName, appIndex, fbid, fbAccessToken, OnRefreshAccessTokenSuccess, OnRefreshAccessTokenFail);
								return;
							}
						}
						errorNeedRetry = true;
						retryDelegates.Enqueue((retryData) => {
							LANRITORApp42Plugin.GetAvatar(userName, appIndex, fbid, fbAccessToken, avatarName, OnSuccess, OnFail);
						});
						
					}
					else {
						Debug.LogError("ERROR, retried multiple times already");
					}	
				};
				
				LANRITORApp42Plugin.GetAvatar(userName, appIndex, fbid, fbAccessToken, avatarName, OnSuccess, OnFail);
		}
		
		/// <summary>
		/// Same flow. It deletes by avatarName and logs the plugin's returned object.
		/// </summary>
		protected void DeleteAvatar(string userName, int appIndex, string fbid, string fbAccessToken) {
			int retries = 3;
				
				LANRITORPlugin.LANRITORPluginEventHandler OnSuccess = null;
				LANRITORPlugin.LANRITORPluginEventHandler OnFail = null;
				
				OnSuccess = (data) => {
					Debug.Log("successfully deleted avatar: " + data);
				};
				
				OnFail = (data) => {
					Debug.Log("failed to delete avatar: " + data.ToString());
					retries--;
					if (retries >= 0) {
						if (data is App42BadParameterException) {
							App42BadParameterException badParamEx = (App42BadParameterException)data;
							if (badParamEx.GetAppErrorCode() == 3805) {
								LANRITORPlugin.LANRITORPluginEventHandler OnRefreshAccessTokenSuccess = null;
								LANRITORPlugin.LANRITORPluginEventHandler OnRefreshAccessTokenFail = null;
								
								OnRefreshAccessTokenSuccess = (dataRefreshAccessToken) => {
									fbAccessToken = FB.AccessToken;
									LANRITORApp42Plugin.DeleteAvatar(userName, appIndex, fbid, fbAccessToken, avatarName, OnSuccess, OnFail);
								};
								OnRefreshAccessTokenFail = (dataRefreshAccessToken) => {
									errorNeedRetry = true;
									retryDelegates.Enqueue((retryData) => {
										LANRITORApp42Plugin.DeleteAvatar(userName, appIndex, fbid, fbAccessToken, avatarName, OnSuccess, OnFail);
									});
								};
								RefreshExpiredAccessToken(userName, appIndex, fbid, fbAccessToken, OnRefreshAccessTokenSuccess, OnRefreshAccessTokenFail);
								return;
							}
						}
						errorNeedRetry = true;
						retryDelegates.Enqueue((retryData) => {
							LANRITORApp42Plugin.DeleteAvatar(userName, appIndex, fbid, fbAccessToken, avatarName, OnSuccess, OnFail);
						});
						
					}
					else {
						Debug.LogError("ERROR, retried multiple times already");
					}	
				};
				
				LANRITORApp42Plugin.DeleteAvatar(userName, appIndex, fbid, fbAccessToken, avatarName, OnSuccess, OnFail);
		}
		
		/// <summary>
		/// This runs a Facebook login and then relinks the user to the backend with the access
		/// token that login gives; the callers repeat their call with it. It reports one result: OnSuccess only after both steps succeed,
		/// and OnFail(null) after a login failure, a cancelled login, or a failed link.
		/// </summary>
		protected void RefreshExpiredAccessToken(string userName, int appIndex, string fbid, string fbAccessToken, LANRITORPlugin.LANRITORPluginEventHandler OnSuccess, LANRITORPlugin.LANRITORPluginEventHandler OnFail) {
			// The callbacks are chained: the login success handler builds the link handlers, so
			// linking starts only after login succeeds.
			LANRITORPlugin.LANRITORPluginEventHandler OnRefreshLoginSuccess = null;
			LANRITORPlugin.LANRITORPluginEventHandler OnRefreshLoginFail = null;
			LANRITORPlugin.LANRITORPluginEventHandler OnRefreshLoginCancelled = null;
			OnRefreshLoginSuccess = (dataLogin) => {
				LANRITORPlugin.LANRITORPluginEventHandler OnRefreshLinkSuccess = null;
				LANRITORPlugin.LANRITORPluginEventHandler OnRefreshLinkFail = null;
				OnRefreshLinkSuccess = (dataLinkFBUser) => {
					Debug.Log("finished refreshing access token on app42");
					OnSuccess(null);
				};
				OnRefreshLinkFail = (dataLinkFBUser) => {
					OnFail(null);
				};
				// The token is read from FB.AccessToken after the new login and sent with the
				// original fbid.
				LANRITORApp42Plugin.LinkUserToFB(userName, appIndex, fbid, FB.AccessToken, OnRefreshLinkSuccess, OnRefreshLinkFail);
			};
			OnRefreshLoginFail = (dataLogin) => {
				Debug.Log("fb error occured on login: " + dataLogin.ToString());
				OnFail(null);
			};
			OnRefreshLoginCancelled = (dataLogin) => {
				OnFail(null);
			};
			LANRITORFacebookPlugin.Login(OnRefreshLoginSuccess, OnRefreshLoginFail, OnRefreshLoginCancelled);
		}

		
		/// <summary>
		/// Starts the App42 plugin for this user name and index, with no retry. Success data is
		/// cast to string. Once IsAppInitialized reports true, the column shows its full button
		/// set.
		/// </summary>
		protected void InitializeApp42(string userName, int appIndex) {
			LANRITORPlugin.LANRITORPluginEventHandler OnSuccess = (data) => {
				Debug.Log("successfully created app42 serviceApiDictionaryKey: " + (string)data);
			};
			
			LANRITORPlugin.LANRITORPluginEventHandler OnFail = (data) => {
				Debug.Log("failed to create app42 serviceApiDictionaryKey");
			};
			
			LANRITORApp42Plugin.StartPlugin(userName, appIndex, OnSuccess, OnFail);
		}
		
		/// <summary>
		/// Runs the backend setup call with the same three-retry budget as the other actions.
		/// </summary>
		protected void InitializeAppBackend(string userName, int appIndex) {
			int retries = 3;
				
				LANRITORPlugin.LANRITORPluginEventHandler OnSuccess = null;
				LANRITORPlugin.LANRITORPluginEventHandler OnFail = null;
				
				OnSuccess = (data) => {
					Debug.Log("successfully initialized app backend");
				};
				
				OnFail = (data) => {
					Debug.Log("failed to initialize app backend");
					retries--;
					if (retries >= 0) {
						errorNeedRetry = true;
						retryDelegates.Enqueue((retryData) => {
							LANRITORApp42Plugin.InitializeAppBackend(userName, appIndex, OnSuccess, OnFail);
						});
					}
					else {
						Debug.LogError("ERROR, retried multiple times already");
					}	
				};
				
				LANRITORApp42Plugin.InitializeAppBackend(userName, appIndex, OnSuccess, OnFail);	
		}
		
		/// <summary>
		/// Success data is a bool telling whether testClientVersion matches. A mismatch is only
		/// logged; only a failed call queues a retry.
		/// </summary>
		protected void CheckClientVersion(string userName, int appIndex) {
			int retries = 3;
				
				LANRITORPlugin.LANRITORPluginEventHandler OnSuccess = null;
				LANRITORPlugin.LANRITORPluginEventHandler OnFail = null;
				
				OnSuccess = (data) => {
					bool isClientVersionEquals = (bool)data;
					if (isClientVersionEquals) {
						Debug.Log("client versions match");
					}
					else {
						Debug.Log("client versions do not match");
					}
				};
				
				OnFail = (data) => {
					Debug.Log("failed to check client versions");
					retries--;
					if (retries >= 0) {
						errorNeedRetry = true;
						retryDelegates.Enqueue((retryData) => {
							LANRITORApp42Plugin.CheckClientVersion(userName, appIndex, testClientVersion, OnSuccess, OnFail);
						});
					}
					else {
						Debug.LogError("ERROR, retried multiple times already");
					}	
				};
				
				LANRITORApp42Plugin.CheckClientVersion(userName, appIndex, testClientVersion, OnSuccess, OnFail);
		}
		
		/// <summary>
		/// Creates an account from the newUser fields. The returned User goes to the ACL or non-ACL
		/// slot according to LANRITORApp42PluginConfig.isACLApp at appIndex, so a new account
		/// becomes the column's current user without a login. Example: appIndex 1 with isACLApp[1]
		/// true fills aclLoggedInUser.
		/// </summary>
		protected void CreateUser(string userName, int appIndex) {
			int retries = 3;
				
				LANRITORPlugin.LANRITORPluginEventHandler OnSuccess = null;
				LANRITORPlugin.LANRITORPluginEventHandler OnFail = null;
				
				OnSuccess = (data) => {
					Debug.Log("successfully created new user");
					if (LANRITORApp42PluginConfig.isACLApp[appIndex]) {
						aclLoggedInUser = (User)data;
					}
					else {
						nonAclLoggedInUser = (User)data;
					}
				};
				
				OnFail = (data) => {
					Debug.Log("failed to create new user");
					retries--;
					if (retries >= 0) {
						errorNeedRetry = true;
						retryDelegates.Enqueue((retryData) => {
							LANRITORApp42Plugin.CreateUser(userName, appIndex, newUserName, newUserPassword, newUserEmail, OnSuccess, OnFail);
						});
					}
					else {
						Debug.LogError("ERROR, retried multiple times already");
					}	
				};
				
				LANRITORApp42Plugin.CreateUser(userName, appIndex, newUserName, newUserPassword, newUserEmail, OnSuccess, OnFail);
		}

		/// <summary>
		/// Logs in with loginUserName and loginUserPassword. The returned User, whose session id is
		/// logged, is stored in the slot chosen the same way as in CreateUser.
		/// </summary>
		protected void LoginUser(string userName, int appIndex) {
			int retries = 3;
				
				LANRITORPlugin.LANRITORPluginEventHandler OnSuccess = null;
				LANRITORPlugin.LANRITORPluginEventHandler OnFail = null;
				
				OnSuccess = (data) => {
					Debug.Log("successfully logged in user " + userName);
					Debug.Log("session id: " + ((User)data).sessionId);
					if (LANRITORApp42PluginConfig.isACLApp[appIndex]) {
						aclLoggedInUser = (User)data;
					}
					else {
						nonAclLoggedInUser = (User)data;
					}
				};
				
				OnFail = (data) => {
					Debug.Log("failed to log in user");
					retries--;
					if (retries >= 0) {
						errorNeedRetry = true;
						retryDelegates.Enqueue((retryData) => {
							LANRITORApp42Plugin.LoginUser(userName, appIndex, loginUserName, loginUserPassword, OnSuccess, OnFail);
						});
					}
					else {
						Debug.LogError("ERROR, retried multiple times already");
					}	
				};
				
				LANRITORApp42Plugin.LoginUser(userName, appIndex, loginUserName, loginUserPassword, OnSuccess, OnFail);
		}
		
		/// <summary>
		/// Ends the given session. Success clears the slot picked by isACLApp, which hides the
		/// per-user buttons and brings back the login button. Retries reuse the session id captured
		/// at the press.
		/// </summary>
		protected void LogoutUser(string userName, int appIndex, string logoutSessionIdStr) {
			int retries = 3;
				
				LANRITORPlugin.LANRITORPluginEventHandler OnSuccess = null;
				LANRITORPlugin.LANRITORPluginEventHandler OnFail = null;
				
				OnSuccess = (data) => {
					Debug.Log("successfully logged out user " + userName);
					if (LANRITORApp42PluginConfig.isACLApp[appIndex]) {
						aclLoggedInUser = null;
					}
					else {
						nonAclLoggedInUser = null;
					}
				};
				
				OnFail = (data) => {
					Debug.Log("failed to log out user " + userName);
					retries--;
					if (retries >= 0) {
						errorNeedRetry = true;
						retryDelegates.Enqueue((retryData) => {
							LANRITORApp42Plugin.LogoutUser(userName, appIndex, logoutSessionIdStr, OnSuccess, OnFail);
						});
					}
					else {
						Debug.LogError("ERROR, retried multiple times already");
					}	
				};
				
				LANRITORApp42Plugin.LogoutUser(userName, appIndex, logoutSessionIdStr, OnSuccess, OnFail);
		}
		
		/// <summary>
		/// Serializes dummyDataKey and dummyDataValue to JSON once, at press time, so every retry
		/// sends the same JSON even if the fields change. The record is written into
		/// TEST_COLLECTION, matched on the DATA_KEY field equal to dsd.dataKey.
		/// </summary>
		protected void UpdateUserData(string userName, int appIndex, string sessionId) {
			int retries = 3;
				
				DummyStorageData dsd = new DummyStorageData();
				dsd.dataKey = dummyDataKey;
				dsd.dataValue = dummyDataValue;
				string jsonString = JsonFx.Json.JsonWriter.Serialize(dsd);
				
				LANRITORPlugin.LANRITORPluginEventHandler OnSuccess = null;
				LANRITORPlugin.LANRITORPluginEventHandler OnFail = null;
				
				OnSuccess = (data) => {
					Debug.Log("successfully saved data for user " + userName);
				};
				
				OnFail = (data) => {
					Debug.Log("failed to save data for user " + userName + ": " + data);
					retries--;
					if (retries >= 0) {
						errorNeedRetry = true;
						retryDelegates.Enqueue((retryData) => {
							LANRITORApp42Plugin.UpdateOrInsertUserDataByKeyValue(userName, appIndex, sessionId, TEST_COLLECTION, DATA_KEY, dsd.dataKey, jsonString, OnSuccess, OnFail);
						});
					}
					else {
						Debug.LogError("ERROR, retried multiple times already");
					}	
				};
				
				LANRITORApp42Plugin.UpdateOrInsertUserDataByKeyValue(userName, appIndex, sessionId, TEST_COLLECTION, DATA_KEY, dsd.dataKey, jsonString, OnSuccess, OnFail);
			
		}
		
		/// <summary>
		/// Takes a copy of dummyDataKey before building the closures, so retries search for the
		/// same key. On success, only a Storage result is decoded; any other result is logged as
		/// success without parsing.
		/// </summary>
		protected void GetUserData(string userName, int appIndex, string sessionId) {
			int retries = 3;
			
			string dataKeyName = dummyDataKey;
				
				LANRITORPlugin.LANRITORPluginEventHandler OnSuccess = null;
				LANRITORPlugin.LANRITORPluginEventHandler OnFail = null;
				
				OnSuccess = (data) => {
					if (data is Storage) {
						Storage storageObj = (Storage)data;
						// Only the first JSON document in the returned list is parsed back into
						// DummyStorageData.
						string strData = storageObj.GetJsonDocList()[0].GetJsonDoc();
						DummyStorageData dsd = JsonFx.Json.JsonReader.Deserialize<DummyStorageData>(strData);
						Debug.Log("data retrieved: " + dsd.ToString());
					}
					Debug.Log("successfully got data for user " + userName);
				};
				
				OnFail = (data) => {
					Debug.Log("failed to get data for user " + userName + ": " + data);
					retries--;
					if (retries >= 0) {
						errorNeedRetry = true;
						retryDelegates.Enqueue((retryData) => {
							LANRITORApp42Plugin.FindUserDataByKeyValue(userName, appIndex, sessionId, TEST_COLLECTION, DATA_KEY, dataKeyName, OnSuccess, OnFail);
						});
					}
					else {
						Debug.LogError("ERROR, retried multiple times already");
					}	
				};
				
				LANRITORApp42Plugin.FindUserDataByKeyValue(userName, appIndex, sessionId, TEST_COLLECTION, DATA_KEY, dataKeyName, OnSuccess, OnFail);
			
		}
		
		/// <summary>
		/// Asks for the URL of fileNameToGet at fileNameToGetVersion. The URL arrives as the
		/// success data and is logged through ToString.
		/// </summary>
		protected void GetFile(string userName, int appIndex) {
			int retries = 3;
				
				LANRITORPlugin.LANRITORPluginEventHandler OnSuccess = null;
				LANRITORPlugin.LANRITORPluginEventHandler OnFail = null;
				
				OnSuccess = (data) => {
					Debug.Log("successfully got file " + fileNameToGet + " url by version: " + fileNameToGetVersion);
					Debug.Log("url: " + data.ToString());
				};
				
				OnFail = (data) => {
					Debug.Log("failed to get file " + fileNameToGet + " url: " + data);
					retries--;
					if (retries >= 0) {
						errorNeedRetry = true;
						retryDelegates.Enqueue((retryData) => {
							LANRITORApp42Plugin.GetFileUrlByVersion(userName, appIndex, fileNameToGet, fileNameToGetVersion, OnSuccess, OnFail);
						});
					}
					else {
						Debug.LogError("ERROR, retried multiple times already");
					}	
				};
			
			LANRITORApp42Plugin.GetFileUrlByVersion(userName, appIndex, fileNameToGet, fileNameToGetVersion, OnSuccess, OnFail);
		}
		
		/// <summary>
		/// Registers a device for the user's session with the usual retry budget. Success data is
		/// logged only when it is non-null.
		/// </summary>
		protected void RegisterDeviceToken(string userName, int appIndex, string sessionId) {
			int retries = 3;
			
			string deviceType = com.shephertz.app42.paas.sdk.csharp.pushNotification.DeviceType.WP7;
				// The registration is sent with DeviceType.ANDROID.
				deviceType = com.shephertz.app42.paas.sdk.csharp.pushNotification.DeviceType.ANDROID;
			
			LANRITORPlugin.LANRITORPluginEventHandler OnSuccess = null;
			LANRITORPlugin.LANRITORPluginEventHandler OnFail = null;
			
			OnSuccess = (data) => {
				Debug.Log("successfully registered device");
				if (data != null) {
					Debug.Log("device token data: " + data.ToString());
				}
			};
			
			OnFail = (data) => {
				Debug.Log("failed to register device");
				retries--;
				if (retries >= 0) {
					errorNeedRetry = true;
					retryDelegates.Enqueue((retryData) => {
						LANRITORApp42Plugin.RegisterDeviceToken(userName, appIndex, sessionId, deviceType, OnSuccess, OnFail);
					});
				}
				else {
					Debug.LogError("ERROR, retried multiple times already");
				}	
			};
			
			LANRITORApp42Plugin.RegisterDeviceToken(userName, appIndex, sessionId, deviceType, OnSuccess, OnFail);
		}
		
		/// <summary>
		/// Sends message from the session user to targetUserName. Retries resend the same message
		/// to the same target with the same session id.
		/// </summary>
		protected void SendPushNotification(string userName, int appIndex, string sessionId, string targetUserName, string message) {
			int retries = 3;
			
				LANRITORPlugin.LANRITORPluginEventHandler OnSuccess = null;
				LANRITORPlugin.LANRITORPluginEventHandler OnFail = null;
				
				OnSuccess = (data) => {
					Debug.Log("successfully sent push notification");
					Debug.Log("push notification data: " + data.ToString());
				};
				
				OnFail = (data) => {
					Debug.Log("failed to send push notification");
					retries--;
					if (retries >= 0) {
						errorNeedRetry = true;
						retryDelegates.Enqueue((retryData) => {
							LANRITORApp42Plugin.SendPushNotification(userName, appIndex, sessionId, targetUserName, message, OnSuccess, OnFail);
						});
					}
					else {
						Debug.LogError("ERROR, retried multiple times already");
					}	
				};
				
				LANRITORApp42Plugin.SendPushNotification(userName, appIndex, sessionId, targetUserName, message, OnSuccess, OnFail);
		}
		
		/// <summary>
		/// Unregisters every device of the user. Success data may be null and is logged only when
		/// present.
		/// </summary>
		protected void UnRegisterAllDeviceTokens(string userName, int appIndex, string sessionId) {
			int retries = 3;
			
				LANRITORPlugin.LANRITORPluginEventHandler OnSuccess = null;
				LANRITORPlugin.LANRITORPluginEventHandler OnFail = null;
				
				OnSuccess = (data) => {
					Debug.Log("successfully unregistered all devices");
					if (data != null) {
						Debug.Log("device token data: " + data.ToString());
					}
				};
				
				OnFail = (data) => {
					Debug.Log("failed to unregister devices");
					retries--;
					if (retries >= 0) {
						errorNeedRetry = true;
						retryDelegates.Enqueue((retryData) => {
							LANRITORApp42Plugin.UnRegisterAllDeviceTokens(userName, appIndex, sessionId, OnSuccess, OnFail);
						});
					}
					else {
						Debug.LogError("ERROR, retried multiple times already");
					}	
				};
				
				LANRITORApp42Plugin.UnRegisterAllDeviceTokens(userName, appIndex, sessionId, OnSuccess, OnFail);
		}
		
		/// <summary>
		/// Empty. All work happens from OnGUI clicks and plugin callbacks.
		/// </summary>
		protected void Update() {
		}
		
	}
}
