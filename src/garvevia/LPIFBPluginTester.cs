/*
 * A test component drives the Facebook plugin through Unity's immediate-mode GUI: Start launches
 * plugin startup, and OnGUI draws buttons for login, permissions, profile picture, email, friends
 * and logout according to FB state and the busy flags. Each request method builds success and
 * failure closures over its own retry counter; a failure queues a delegate that repeats the same
 * plugin call with the same callbacks, and the retry button runs those queued delegates in order.
 * Results appear as labels or as sprites on the two renderers. The reset button clears the queue,
 * resets the plugin and reloads the first scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace garvevia
{
	public class LPIFBPluginTester : MonoBehaviour
	{
		/// <summary>
		/// Receives the user's own profile picture as a sprite in GetProfilePic.
		/// </summary>
		[SerializeField]
		protected SpriteRenderer sr;

		/// <summary>
		/// FIFO queue of pending retries shared by all request types; the retry button takes one at
		/// a time, oldest first, and invokes it with null data.
		/// </summary>
		private Queue<LANRITORPlugin.LANRITORPluginEventHandler> retryDelegates = new Queue<LANRITORPlugin.LANRITORPluginEventHandler>();

		/// <summary>
		/// Text snapshot of the plugin's friends data, taken when a friends request succeeds and
		/// shown while showFriends is set.
		/// </summary>
		protected string tempFriends;
		[SerializeField]
		protected SpriteRenderer srFriend;

		/// <summary>
		/// Busy flags hide a button while its request is in flight; each is cleared only in that
		/// request's success callback, so after a failure the button stays hidden and the request
		/// can only be repeated through the retry button.
		/// </summary>
		protected bool isStartingFB;
		protected bool errorNeedRetry;
		protected bool isLoggingIn;
		protected bool isGettingPermissions;
		protected bool showPermissions;
		protected bool isGettingProfilePic;
		protected bool isGettingEmail;
		protected bool isGettingFriends;
		protected bool showFriends;

		protected LANRITORPlugin.LANRITORPluginEventHandler OnFBGetProfilePicSuccess;
		protected LANRITORPlugin.LANRITORPluginEventHandler OnFBGetProfilePicFail;
		protected LANRITORPlugin.LANRITORPluginEventHandler OnFBGetEmailSuccess;
		protected LANRITORPlugin.LANRITORPluginEventHandler OnFBGetEmailFail;
		protected LANRITORPlugin.LANRITORPluginEventHandler OnFBGetFriendsSuccess;
		protected LANRITORPlugin.LANRITORPluginEventHandler OnFBGetFriendsFail;
		
		protected void Awake(){
		}
		
		// Use this for initialization
		protected void Start () {
			StartFB();
		}

		protected void OnGUI()
		{
			GUILayout.Label("elapsed time: " + Mathf.RoundToInt(Time.timeSinceLevelLoad));

			// The queue is cleared before the reload so retry delegates built in this scene cannot
			// run against the next one.
			if(GUILayout.Button("reset")){
				Debug.Log ("resetting...");
				retryDelegates.Clear();
				LANRITORFacebookPlugin.Reset();
				Application.LoadLevel(0);
			}

			if(isStartingFB){
				GUILayout.Label("starting fb...");
			}

			if(errorNeedRetry){
				if(GUILayout.Button("retry")){
					// With one or no entries left, this press consumes the last retry, so the flag
					// is cleared and the button disappears on the next GUI pass; a later failure
					// sets it again.
					if (retryDelegates.Count<=1)
					{
						errorNeedRetry = false;
					}

					var del = retryDelegates.Dequeue();
					del(null);
				}
			}

			// OnGUI may run several times per frame, so every button here is tied to a flag set on
			// click, keeping a single press from starting a second request.
			if(FB.IsInitialized){
				if(!FB.IsLoggedIn){
					if(!isLoggingIn){
						if(GUILayout.Button("login")){
							isLoggingIn = true;
							LoginFB();
						}
					}
				}else{
					if(!isGettingPermissions){
						if(GUILayout.Button("get permissions")){
							isGettingPermissions = true;
							showPermissions = false;
							GetPermissions();
							Debug.Log ("getting permissions");
						}

						if(GUILayout.Button("request permissions")){
							isGettingPermissions = true;
							showPermissions = false;
							RequestPermissions(LANRITORFacebookPlugin.PERMISSION_PUBLISH);
							Debug.Log ("requesting required permissions");
						}

						if(GUILayout.Button("test revoke permissions")){
							isGettingPermissions = true;
							showPermissions = false;
							RevokePermissions(LANRITORFacebookPlugin.PERMISSION_PUBLISH);
							Debug.Log ("revoking permissions");
						}
					}else{
						GUILayout.Label("getting permissions...");
					}

					if(showPermissions){
						GUILayout.Label("permissions: " + LANRITORFacebookPlugin.userAppPermissions);

						// Checked on every GUI pass against the permissions last fetched, so the
						// warning follows the latest get, request or revoke result.
						if(!LANRITORFacebookPlugin.IsRequiredPermissionsAllGranted())
						{
							GUILayout.Label("required permissions are missing, must ask user for required permissions");
						}
					}

					if(!isGettingProfilePic){
						if(GUILayout.Button("get profile pic")){
							isGettingProfilePic = true;
							GetProfilePic();
						}
					}

					if(!isGettingEmail){
						if(GUILayout.Button("get email")){
							isGettingEmail = true;
							GetEmail();
						}

						if(!string.IsNullOrEmpty(LANRITORFacebookPlugin.email)){
							GUILayout.Label("email: " + LANRITORFacebookPlugin.email);
						}
					}

					if(!isGettingFriends){
						if(GUILayout.Button("get friends")){
							isGettingFriends = true;
							showFriends = false;
							GetFriends();
						}
					}

					if(showFriends){
						GUILayout.Label("friends: " + tempFriends);

						// The button appears only after the plugin has friend pictures, which
						// DisplayFriendPic then reads.
						if(LANRITORFacebookPlugin.friendPics.data != null){
							if(GUILayout.Button("show first friend pic"))
							{
								DisplayFriendPic();
							}
						}
					}

					if(GUILayout.Button("logout")){
						Logout();
					}
				}
			}
		}

		protected void StartFB(){
			isStartingFB = true;

			// Shared by every failure of this startup attempt, the closure sees the same variable.
			// Tracing 3: failures one to three pass the test and leave 2, 1, 0; the fourth finds
			// 0, fails the test and only logs, so at most three retries are queued.
			int retries = 3;

			// The handlers start as null and are assigned afterwards because each lambda refers to
			// the others, and a lambda cannot use a local inside that local's own initializer.
			LANRITORPlugin.LANRITORPluginEventHandler OnSuccess = null;
			LANRITORPlugin.LANRITORPluginEventHandler OnFail = null;
			LANRITORPlugin.LANRITORPluginEventHandler OnHideUnity = null;

			OnSuccess = (data)=> {
				isStartingFB = false;
				Debug.Log ("fb init success");
				Debug.Log ("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
			};
			
			OnFail = (data)=> {
				if(retries-- > 0){

					errorNeedRetry = true;

					// Re-invokes StartPlugin with the same three handlers, so a retried start
					// reuses the same counter and success path.
					retryDelegates.Enqueue((retryData)=>{
						LANRITORFacebookPlugin.StartPlugin(OnSuccess, OnHideUnity, OnFail);
					});

				}else{
					Debug.LogError ("error, already retried multiple times");
				}
			};
			
			OnHideUnity = (data)=>{
				// Expects the plugin to pass a bool here; any other payload makes the cast throw.
				var isGameShown = (bool)data;
				Debug.Log ("Is game showing? " + isGameShown);
			};

			LANRITORFacebookPlugin.StartPlugin(OnSuccess, OnHideUnity, OnFail);
		}

		protected void LoginFB(){

			// Counts failures only; the cancel handler below never touches it, so cancelled logins
			// can be retried without limit.
			int retries = 3;

			LANRITORPlugin.LANRITORPluginEventHandler OnSuccess = null;
			LANRITORPlugin.LANRITORPluginEventHandler OnFail = null;
			LANRITORPlugin.LANRITORPluginEventHandler OnLoginCancelled = null;

			OnSuccess = (data) => {
				Debug.Log ("finished login");
				// Only success clears isLoggingIn, so the login button stays hidden after a
				// failure or cancel until a queued retry succeeds or the scene is reset.
				isLoggingIn = false;
			};

			OnFail = (data) => {
				Debug.Log ("fb error occured on login");
				
				if(retries-- > 0){
					
					errorNeedRetry = true;
					
					retryDelegates.Enqueue((retryData)=>{
						LANRITORFacebookPlugin.Login(OnSuccess, OnFail, OnLoginCancelled);
					});
					
				}else{
					Debug.LogError ("error, already retried multiple times");
				}
			};

			// A cancel queues a retry and shows the retry button, as a failure does.
			OnLoginCancelled = (data) =>{
				Debug.Log ("cancelled login");
				errorNeedRetry = true;
				retryDelegates.Enqueue((retryData)=>{
					LANRITORFacebookPlugin.Login(OnSuccess, OnFail, OnLoginCancelled);
				});
			};

			LANRITORFacebookPlugin.Login(OnSuccess, OnFail, OnLoginCancelled);
		}

		protected void GetPermissions(){

			int retries = 3;

			LANRITORPlugin.LANRITORPluginEventHandler OnSuccess = null;
			LANRITORPlugin.LANRITORPluginEventHandler OnFail = null;
			
			OnSuccess = (data) => {
				Debug.Log ("finished get permissions");
				isGettingPermissions = false;
				// Success sets showPermissions so OnGUI starts printing the fetched permissions
				// and the missing-permissions warning.
				showPermissions = true;
			};

			OnFail = (data) => {
				Debug.Log ("fb error occured on get permissions");
				
				if(retries-- > 0){
					
					errorNeedRetry = true;
					
					retryDelegates.Enqueue((retryData)=>{
						LANRITORFacebookPlugin.GetPermissions(OnSuccess, OnFail);
					});
					
				}else{
					Debug.LogError ("error, already retried multiple times");
				}
			};

			LANRITORFacebookPlugin.GetPermissions(OnSuccess, OnFail);
		}

		protected void RequestPermissions(string permissionsToRequest){

			int retries = 3;
			
			LANRITORPlugin.LANRITORPluginEventHandler OnSuccess = null;
			LANRITORPlugin.LANRITORPluginEventHandler OnFail = null;
			
			OnSuccess = (data) => {
				Debug.Log ("finished request required permissions");
				isGettingPermissions = false;
				showPermissions = true;
			};
			
			OnFail = (data) => {
				Debug.Log ("fb error occured on request required permissions");
				
				if(retries-- > 0){
					
					errorNeedRetry = true;
					
					retryDelegates.Enqueue((retryData)=>{
						// The captured permissionsToRequest string is reused, so each retry asks
						// for exactly what the first call asked for.
						LANRITORFacebookPlugin.RequestPermissions(permissionsToRequest, OnSuccess, OnFail);
					});
					
				}else{
					Debug.LogError ("error, already retried multiple times");
				}
			};
			
			LANRITORFacebookPlugin.RequestPermissions(permissionsToRequest, OnSuccess, OnFail);
		}

		protected void RevokePermissions(string permissionToRevoke){

			int retries = 3;
			
			LANRITORPlugin.LANRITORPluginEventHandler OnSuccess = null;
			LANRITORPlugin.LANRITORPluginEventHandler OnFail = null;
			
			OnSuccess = (data) => {
				Debug.Log ("finished revoking permissions");
				isGettingPermissions = false;
				showPermissions = true;
			};
			
			OnFail = (data) => {
				Debug.Log ("fb error occured on revoking permissions");
				
				if(retries-- > 0){
					
					errorNeedRetry = true;
					
					retryDelegates.Enqueue((retryData)=>{
						// Retries call RevokeOptionalPermission again with the same captured
						// permission string.
						LANRITORFacebookPlugin.RevokeOptionalPermission(permissionToRevoke, OnSuccess, OnFail);
					});
					
				}else{
					Debug.LogError ("error, already retried multiple times");
				}
			};
			
			LANRITORFacebookPlugin.RevokeOptionalPermission(permissionToRevoke, OnSuccess, OnFail);
		}

		protected void GetProfilePic(){

			int retries = 3;

			// Shared by the request and the sprite crop: the plugin is asked for a 40 by 40
			// picture and the sprite cuts the same 40 by 40 rectangle from its bottom-left corner.
			int width = 40;
			int height = 40;
			// Pixels per world unit, so the 40 pixel picture shows as 4 by 4 units.
			int scale = 10;

			LANRITORPlugin.LANRITORPluginEventHandler OnSuccess = null;
			LANRITORPlugin.LANRITORPluginEventHandler OnFail = null;
			
			OnSuccess = (data) => {
				var profilePic = (LPIFBUserProfilePic)data;
				var tex = profilePic.texture2D;
				Debug.Log ("finished getting profile pic: " + tex.name);
				isGettingProfilePic = false;
				// The rectangle has to fit inside the returned texture, so a texture smaller than
				// 40 pixels on either side makes Sprite.Create fail; the pivot of 0.5, 0.5 centres
				// the sprite on the renderer.
				var profileSprite = Sprite.Create(tex, new Rect(0, 0, width, height), new Vector2(0.5f,0.5f), scale);
				sr.sprite = profileSprite;
			};
			
			OnFail = (data) => {
				Debug.Log ("fb error occured on getting profile pic");
				
				if(retries-- > 0){
					
					errorNeedRetry = true;
					
					retryDelegates.Enqueue((retryData)=>{
						// FB.UserId is read again when the retry runs, so the retry targets
						// whoever is logged in at that time.
						LANRITORFacebookPlugin.GetProfilePic(FB.UserId, width, height, OnSuccess, OnFail);
					});
					
				}else{
					Debug.LogError ("error, already retried multiple times");
				}
			};

			LANRITORFacebookPlugin.GetProfilePic(FB.UserId, width, height, OnSuccess, OnFail);
		}

		protected void GetEmail(){

			int retries = 3;
			
			LANRITORPlugin.LANRITORPluginEventHandler OnSuccess = null;
			LANRITORPlugin.LANRITORPluginEventHandler OnFail = null;
			
			OnSuccess = (data) => {
				Debug.Log ("finished getting email");
				isGettingEmail = false;
			};
			
			OnFail = (data) => {
				Debug.Log ("fb error occured on getting email");
				
				if(retries-- > 0){
					
					errorNeedRetry = true;
					
					retryDelegates.Enqueue((retryData)=>{
						LANRITORFacebookPlugin.GetEmail(OnSuccess, OnFail);
					});
					
				}else{
					Debug.LogError ("error, already retried multiple times");
				}
			};

			LANRITORFacebookPlugin.GetEmail(OnSuccess, OnFail);
		}

		protected void GetFriends(){

			int retries = 3;
			
			LANRITORPlugin.LANRITORPluginEventHandler OnSuccess = null;
			LANRITORPlugin.LANRITORPluginEventHandler OnFail = null;

			OnSuccess = (data) => {
				Debug.Log ("finished getting friends");
				isGettingFriends = false;
				showFriends = true;

				// Copies the friends data as text right away so the label shows this response even
				// if the plugin data changes later.
				tempFriends = LANRITORFacebookPlugin.friends.ToString();
			};

			OnFail = (data) => {
				Debug.Log ("fb error occured on getting friends");
				
				if(retries-- > 0){
					
					errorNeedRetry = true;
					
					retryDelegates.Enqueue((retryData)=>{
						// Same arguments as the first call, so a retry repeats exactly the same
						// friends request.
						LANRITORFacebookPlugin.GetFriends(10, 0, 40, 40, OnSuccess, OnFail, true);
					});
					
				}else{
					Debug.LogError ("error, already retried multiple times");
				}
			};

			LANRITORFacebookPlugin.GetFriends(10, 0, 40, 40, OnSuccess, OnFail, true);
		}

		protected void DisplayFriendPic(){

			// Looks up the first friend's id in the plugin's picture dictionary, so at least one
			// friend must have been returned and a picture stored under that id.
			var profilePicData = LANRITORFacebookPlugin.friendPics.data[LANRITORFacebookPlugin.friends.data[0].id];
			var tex = profilePicData.texture2D;
			// A pivot x of 2 sits two sprite widths right of the left edge, so the 4 unit wide
			// sprite is drawn from 8 to 4 units left of the renderer's origin.
			var profileSprite = Sprite.Create(tex, new Rect(0, 0, 40, 40), new Vector2(2f,0.5f), 10);
			srFriend.sprite = profileSprite;
		}

		protected void Logout(){
			// Only the plugin is told to log out; this component's flags and queued retries are
			// left as they are.
			LANRITORFacebookPlugin.Logout();
		}

		private void OnDestroy() {
			Debug.Log ("in destroy");
		}
	}
}
