/*
 * Wraps the Facebook SDK in static, callback-driven calls that each run as a coroutine on the
 * shared LANRITORPluginMonobehaviourInstance. The public methods only start coroutines, and every
 * coroutine follows the same path: wait one frame, build a FacebookDelegate, check the connection
 * with CheckInternetConnection, then call the SDK or report a LANRITORNoInternetConnectionError.
 * Results are cached in static fields (email, permissions, friends, pictures) that later calls
 * read, so permission checks depend on an earlier GetPermissions. Login, RequestPermissions and
 * RevokeOptionalPermission each chain into GetPermissions to refresh that cache before reporting
 * back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using Facebook;
using CodeStage.AntiCheat.ObscuredTypes;

//--------------- f a c e b o o k   p l u g i n --------------
public class LANRITORFacebookPlugin : LANRITORPlugin
{
	/// <summary>
	/// Passed to OnFail as the failure payload by IEStartPlugin when isFacebookEnabled is false.
	/// </summary>
	public static readonly string NEED_COMPONENT = "ERROR, add LANRITORFacebookPlugin script component to this gameobject to enable fb plugin functionality";
	/// <summary>
	/// Passed to OnLoginFail when the login itself succeeds but the refreshed permissions lack an
	/// entry from REQUIRED_PERMISSIONS_SCOPE.
	/// </summary>
	public static readonly string NEED_REQUIRED_PERMISSIONS = "ERROR, not all required permissions are allowed by the user";
	
	// example of a permission string (if we need to extract later from a string)
	public static readonly string PERMISSION_USER_FRIENDS = "user_friends";
	public static readonly string PERMISSION_EMAIL = "email";
	public static readonly string PERMISSION_PUBLISH = "publish_actions";
	public static readonly string PERMISSION_USER_BIRTHDAY = "user_birthday";
	
	/// <summary>
	/// Set only by a successful IEGetEmail and cleared by ResetVars.
	/// </summary>
	public static string email;
	
	// temp data
	public static LPIFBUserProfilePic profilePic;
	/// <summary>
	/// Replaced on every successful GetPermissions and set to null by ResetVars. IsPermissionGiven
	/// and IsRequiredPermissionsAllGranted read it without a null check, so they need a prior
	/// successful fetch.
	/// </summary>
	public static LPIFBAppPermissions userAppPermissions;
	/// <summary>
	/// Holds only the friends whose "installed" flag was true in the last GetFriends response.
	/// </summary>
	public static LPIFBFriends friends;
	/// <summary>
	/// Filled by GetFriends when pictures are requested, keyed by friend id, so a repeated id
	/// overwrites the earlier picture.
	/// </summary>
	public static LPIFBFriendProfilePics friendPics;
	
	/// <summary>
	/// Reloaded from the "excluded_ids" ObscuredPrefs entry by AddToExcludedIDS and
	/// ExcludedIDCount. Any change made to this list between those calls is replaced by the stored
	/// value.
	/// </summary>
	public static List<string> excludedIds = new List<string>();
	
	public LANRITORFacebookPlugin() {
	}
	
	//--------------- s t a r t   p l u g i n --------------
	public static void StartPlugin(LANRITORPluginEventHandler OnSuccess, LANRITORPluginEventHandler OnHideUnity, LANRITORPluginEventHandler OnFail) {
		// Without a host MonoBehaviour the call returns at once, and none of the three callbacks
		// fires.
		if(LANRITORPluginMonobehaviourInstance == null)	return;
			
		LANRITORPluginMonobehaviourInstance.StartCoroutine( IEStartPlugin(OnSuccess, OnHideUnity, OnFail) );
	}
	
	//--------------- c o r e   p l u g i n    f u n c t i o n s --------------
	public static void Login(LANRITORPluginEventHandler OnLoginSuccess, LANRITORPluginEventHandler OnLoginFail, LANRITORPluginEventHandler OnLoginCancelled) {
		LANRITORPluginMonobehaviourInstance.StartCoroutine( IELogin(OnLoginSuccess, OnLoginFail, OnLoginCancelled) );
	}
	
	public static void GetPermissions(LANRITORPluginEventHandler OnGetPermissionsSuccess, LANRITORPluginEventHandler OnGetPermissionsFail) {
		LANRITORPluginMonobehaviourInstance.StartCoroutine( IEGetPermissions(OnGetPermissionsSuccess, OnGetPermissionsFail) );
	}
	
	public static bool IsRequiredPermissionsAllGranted() {
		// Needs userAppPermissions to be set by a successful GetPermissions first.
		return userAppPermissions.IsRequiredPermissionsAllGranted();
	}
	
	/// <summary>
	/// permissionsList is handed unchanged to FB.Login as its permission scope.
	/// </summary>
	public static void RequestPermissions(string permissionsList, LANRITORPluginEventHandler OnRequestPermissionsSuccess, LANRITORPluginEventHandler OnRequestPermissionsFail) {
		LANRITORPluginMonobehaviourInstance.StartCoroutine( IERequestPermissions(permissionsList, OnRequestPermissionsSuccess, OnRequestPermissionsFail) );
	}
	
	public static bool IsPermissionGiven(string permissionToCheck) {
		return userAppPermissions.IsPermissionGranted(permissionToCheck);
	}
	
	public static void RevokeOptionalPermission(string permissionToRevoke, LANRITORPluginEventHandler OnRevokePermissionsSuccess, LANRITORPluginEventHandler OnRevokePermissionsFail) {
		LANRITORPluginMonobehaviourInstance.StartCoroutine( IERevokeOptionalPermission(permissionToRevoke, OnRevokePermissionsSuccess, OnRevokePermissionsFail) );
	}
	
	// better use the share dialog to make this more user friendly instead of this
	public static void PostToFB(string link="", string linkName="", string linkCaption="", string linkDescription="", string picture="", 
									LANRITORPluginEventHandler OnSuccess=null, LANRITORPluginEventHandler OnFail=null, 
									string toId="", string mediaSource="", string actionName="", string actionLink="", 
									string reference="", Dictionary<string,string[]> properties=null) {
		 // The arguments are passed on in a different order: toId goes first, as FB.Feed expects
		 // in IEPostToFB.
		 LANRITORPluginMonobehaviourInstance.StartCoroutine( IEPostToFB(toId, link, linkName, linkCaption, linkDescription, picture, mediaSource, actionName, actionLink, reference, properties, OnSuccess, OnFail) );
	}
	
	public static void AddToExcludedIDS(string[] ids) {
		// Appends to the stored list without checking for duplicates. For example, stored "a,b"
		// plus ids {"b","c"} is saved back as "a,b,b,c".
		excludedIds = new List<string>(ObscuredPrefs.GetString("excluded_ids").Split(','));
		for(int i=0;i<ids.Length;i++) {
			excludedIds.Add(ids[i]);
		}
		
		ObscuredPrefs.SetString("excluded_ids", string.Join(",", excludedIds.ToArray()));
	}
	
	/// <summary>
	/// Counts how many of the given ids appear in the stored list. Each matching entry of ids
	/// counts, so {"a","a"} against a stored "a" gives 2.
	/// </summary>
	public static int ExcludedIDCount(string[] ids) {
		int excluded_count = 0;
		
		excludedIds = new List<string>(ObscuredPrefs.GetString("excluded_ids").Split(','));
		
		for(int i=0;i<ids.Length;i++) {
			if(excludedIds.Contains( ids[i] ))	excluded_count++;
		}
		
		return excluded_count;
	}
	
	public static void InviteFriends(string message, int? maxRecipients=null, string data="", string title="", 
	LANRITORPluginEventHandler OnSuccess=null, LANRITORPluginEventHandler OnFail=null, string[] to=null, 
											List<object> filters=null, string[] excludeIds=null) {
		Debug.Log("Inviting friends...");
		
		LANRITORPluginMonobehaviourInstance.StartCoroutine( IEInviteFriends(message, to, filters, excludeIds, maxRecipients, data, title, OnSuccess, OnFail) );
	}
	
	public static void GetProfilePic(string fbid, int width, int height, LANRITORPluginEventHandler OnGetProfilePicSuccess, LANRITORPluginEventHandler OnGetProfilePicFail) {
		LANRITORPluginMonobehaviourInstance.StartCoroutine( IEGetProfilePic(fbid, width, height, OnGetProfilePicSuccess, OnGetProfilePicFail) );
	}

	public static void GetEmail(LANRITORPluginEventHandler OnGetEmailSuccess, LANRITORPluginEventHandler OnGetEmailFail) {
		LANRITORPluginMonobehaviourInstance.StartCoroutine( IEGetEmail(OnGetEmailSuccess, OnGetEmailFail) );
	}
	
	/// <summary>
	/// numFriends and pagingOffset become the limit and offset of the friends query. width and
	/// height are used only for the picture requests made when getPicsAlso is true.
	/// </summary>
	public static void GetFriends(int numFriends, int pagingOffset, int width, int height, LANRITORPluginEventHandler OnGetFriendsSuccess, LANRITORPluginEventHandler OnGetFriendsFail, bool getPicsAlso=true) {
		LANRITORPluginMonobehaviourInstance.StartCoroutine( IEGetFriends(numFriends, pagingOffset, width, height, OnGetFriendsSuccess, OnGetFriendsFail, getPicsAlso) );
	}

	/// <summary>
	/// Leaves friendPics and excludedIds as they are.
	/// </summary>
	public static void ResetVars() {
		email = string.Empty;
		
		// temp data
		profilePic = null;
		userAppPermissions = null;
		friends = null;
	}
	
	public static void Logout() {
		LANRITORPluginMonobehaviourInstance.StartCoroutine( IELogout() );
	}
	
	public static void Reset() {
		ResetVars();
		// Logout runs in a coroutine that first waits a frame, so the SDK logout happens after
		// this method has already returned.
		Logout();
	}
	
	protected static IEnumerator IEStartPlugin(LANRITORPluginEventHandler OnSuccess, LANRITORPluginEventHandler OnHideUnity, LANRITORPluginEventHandler OnFail) {
		// Waiting one frame means no callback runs during the call that started the coroutine.
		yield return null;
		
		if(isFacebookEnabled == false) {
			LANRITORDebug.Log(NEED_COMPONENT);
			OnFail(NEED_COMPONENT);
			yield break;
		}
		
		LANRITORDebug.Log("starting LANRITORFacebookPlugin...");
		
		// Cached data is cleared before init, so anything read from it afterwards comes from
		// requests made after this start.
		ResetVars();
			
		// make sure there is internet connection before requesting
		yield return LANRITORPluginMonobehaviourInstance.StartCoroutine( CheckInternetConnection(LANRITORPluginMonobehaviourInstance, (isConnected) => {
			if(isConnected) {
				// OnSuccess fires once the SDK reports init complete. OnHideUnity receives the
				// SDK's flag each time it reports that the game is shown or hidden.
				FB.Init(() => {
					OnSuccess(null);
				}, 
				(isGameShowing) => {
					OnHideUnity(isGameShowing);
				});
			} else {
				OnFail(new LANRITORNoInternetConnectionError());
			}
		}));
	}

	// login then try and grab permissions, take note of required permissions
	protected static IEnumerator IELogin(LANRITORPluginEventHandler OnLoginSuccess, LANRITORPluginEventHandler OnLoginFail, LANRITORPluginEventHandler OnLoginCancelled) {
		yield return null;
		
		// Checks the error first, so a result with an error is reported as a failure even if the
		// player ended up logged in.
		FacebookDelegate tempCallback = delegate(FBResult result) {
			if (result.Error != null) {
				LANRITORDebug.Log("Error Response: " + result.Error);
				OnLoginFail(result);
			} else if (!FB.IsLoggedIn) {
				LANRITORDebug.Log("Login cancelled by player or disconnected from network");
				OnLoginCancelled(result);
			} else if (FB.IsLoggedIn) {
				// A successful login is reported only after the permissions are fetched again and
				// every required one is granted. A failed fetch is passed to OnLoginFail
				// unchanged.
				LANRITORPluginEventHandler tempGetPermissionsSuccessCallback = delegate(object dataGetPermissions) {
					// check if permissions contain required ones, return fail if not
					if(IsRequiredPermissionsAllGranted()) {
						OnLoginSuccess(null);
					} else {
						OnLoginFail(NEED_REQUIRED_PERMISSIONS);
					}
				};
				
				LANRITORPluginEventHandler tempGetPermissionsFailCallback = delegate(object dataGetPermissions) {
					OnLoginFail(dataGetPermissions);
				};
				
				GetPermissions(tempGetPermissionsSuccessCallback, tempGetPermissionsFailCallback);
			} else {
				LANRITORDebug.Log("unknown condition, player doesn't seem to be logged in to fb");
				OnLoginCancelled(result);
			}
		};
		
		// make sure there is internet connection before requesting
		yield return LANRITORPluginMonobehaviourInstance.StartCoroutine( CheckInternetConnection(LANRITORPluginMonobehaviourInstance, (isConnected) => {
			if(isConnected) {
				// Requests the standard scope; which permissions are required is checked
				// afterwards, against REQUIRED_PERMISSIONS_SCOPE.
				FB.Login(LPIFacebookPluginConfig.STANDARD_PERMISSIONS_SCOPE, tempCallback);
			} else {
				OnLoginFail(new LANRITORNoInternetConnectionError());
			}
		}));
	}
	
	protected static IEnumerator IEGetPermissions(LANRITORPluginEventHandler OnGetPermissionsSuccess, LANRITORPluginEventHandler OnGetPermissionsFail) {
		yield return null;
		
		FacebookDelegate tempCallback = delegate(FBResult result) {
			if (result.Error == null) {
				LANRITORDebug.Log("Get Permissions success");
				// The response text is deserialized by JsonFx straight into LPIFBAppPermissions.
				// The cache is replaced before the callback, so handlers already see the new
				// values.
				userAppPermissions = JsonReader.Deserialize<LPIFBAppPermissions>(result.Text);
				OnGetPermissionsSuccess(userAppPermissions);
			} else {
				OnGetPermissionsFail(result);
			}
		};
		
		// make sure there is internet connection before requesting
		yield return LANRITORPluginMonobehaviourInstance.StartCoroutine( CheckInternetConnection(LANRITORPluginMonobehaviourInstance, (isConnected) => {
			if(isConnected) {
				// The Graph request path is built from the helper constants plus the current
				// FB.AccessToken, read when the connection check reports success.
				FB.API(LANRITORHelper.FB_API_ME + LANRITORHelper.FB_API_PERMISSIONS + LANRITORHelper.QUESTION_MARK + LANRITORHelper.FB_API_ACCESS_TOKEN + LANRITORHelper.EQUALS + FB.AccessToken, HttpMethod.GET, tempCallback, null);
			} else {
				OnGetPermissionsFail(new LANRITORNoInternetConnectionError());
			}
		}));
	}
	
	protected static IEnumerator IERequestPermissions(string permissionsList, LANRITORPluginEventHandler OnRequestPermissionsSuccess, LANRITORPluginEventHandler OnRequestPermissionsFail) {
		yield return null;
			
		FacebookDelegate tempCallback = delegate(FBResult result) {
			if (result.Error != null) {
				LANRITORDebug.Log("Error Response: " + result.Error);
				OnRequestPermissionsFail(result);
			} else {
				// Receives the refreshed LPIFBAppPermissions from GetPermissions. It does not
				// check whether the requested permissions were granted, so callers should test
				// them with IsPermissionGiven.
				LANRITORPluginEventHandler tempMyCallback = delegate(object data) {
					LANRITORDebug.Log("Request Permissions success");
					OnRequestPermissionsSuccess(data);
				};
				
				LANRITORPluginEventHandler tempMyFailCallback = delegate(object data) {
					OnRequestPermissionsFail(data);
				};
				
				// get the permissions again to see if they were given
				LANRITORDebug.Log("verifying requested permissions");
				// This runs only when FB.Login returned no error. A dialog the user closed without
				// granting still leads here and to a refreshed permission list.
				GetPermissions(tempMyCallback, tempMyFailCallback);
			}
		};
		
		// make sure there is internet connection before requesting
		yield return LANRITORPluginMonobehaviourInstance.StartCoroutine( CheckInternetConnection(LANRITORPluginMonobehaviourInstance, (isConnected) => {
			if(isConnected) {
				// instead of requesting extended permissions we use FB.Login (according to facebook's unity plugin)
				FB.Login(permissionsList, tempCallback);
			} else {
				OnRequestPermissionsFail(new LANRITORNoInternetConnectionError());
			}
		}));
	}
	
	protected static IEnumerator IERevokeOptionalPermission(string permissionToRevoke, LANRITORPluginEventHandler OnRevokePermissionsSuccess, LANRITORPluginEventHandler OnRevokePermissionsFail) {
		yield return null;
			
		FacebookDelegate tempCallback = delegate(FBResult result) {
			if (result.Error != null) {
				LANRITORDebug.Log("Error Response: " + result.Error);
				OnRevokePermissionsFail(result);
			} else {
				// As with requesting, success only means the permission list was fetched again.
				// Whether the revoked permission is gone must be read from the cache.
				LANRITORPluginEventHandler tempMyCallback = delegate(object data) {
					LANRITORDebug.Log("Revoke Permissions success");
					OnRevokePermissionsSuccess(data);
				};
				
				LANRITORPluginEventHandler tempMyFailCallback = delegate(object data) {
					OnRevokePermissionsFail(data);
				};
				
				// get the permissions again to see if they were given
				LANRITORDebug.Log("verifying requested permissions after revoke");
				GetPermissions(tempMyCallback, tempMyFailCallback);
			}
		};
		
		// make sure there is internet connection before requesting
		yield return LANRITORPluginMonobehaviourInstance.StartCoroutine( CheckInternetConnection(LANRITORPluginMonobehaviourInstance, (isConnected) => {
			if(isConnected) {
				// Sends an HTTP DELETE on the permissions path with the permission name appended.
				FB.API(LANRITORHelper.FB_API_ME + LANRITORHelper.FB_API_PERMISSIONS + LANRITORHelper.FORWARD_SLASH + permissionToRevoke + LANRITORHelper.QUESTION_MARK + LANRITORHelper.FB_API_ACCESS_TOKEN + LANRITORHelper.EQUALS + FB.AccessToken, HttpMethod.DELETE, tempCallback, null);
			} else {
				OnRevokePermissionsFail(new LANRITORNoInternetConnectionError());
			}
		}));
	}
	
	protected static IEnumerator IEPostToFB(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture, string mediaSource, string actionName, string actionLink, string reference, Dictionary<string,string[]> properties, LANRITORPluginEventHandler OnSuccess, LANRITORPluginEventHandler OnFail) {
		yield return null;
		
		// setup callback
		FacebookDelegate tempCallback = delegate(FBResult result) {
	        // Both callbacks receive the raw FBResult, so callers inspect it themselves.
	        if (result.Error != null) {
				// error
				OnFail(result);
			} else {
				// success
				OnSuccess(result);
			}
	    };
		
		// make sure there is internet connection before requesting
		yield return LANRITORPluginMonobehaviourInstance.StartCoroutine( CheckInternetConnection(LANRITORPluginMonobehaviourInstance, (isConnected) => {
			if(isConnected) {
				FB.Feed(toId, link, linkName, linkCaption, linkDescription, picture, mediaSource, actionName, actionLink, reference, properties, tempCallback);
			} else {
				OnFail(new LANRITORNoInternetConnectionError());
			}
		}));
	}
	
	/// <summary>
	/// Unlike the other coroutines, this one starts the connection check in the same frame as
	/// InviteFriends.
	/// </summary>
	protected static IEnumerator IEInviteFriends(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients, string data, string title, LANRITORPluginEventHandler OnSuccess, LANRITORPluginEventHandler OnFail) {
		// setup callback
		FacebookDelegate tempCallback = delegate(FBResult result) {
	        if (result.Error != null) {
				LANRITORDebug.Log("Error Response: " + result.Error);
				OnFail(result);
			} else {
				OnSuccess(result);
			}
	    };
		
		// make sure there is internet connection before requesting
		yield return LANRITORPluginMonobehaviourInstance.StartCoroutine( CheckInternetConnection(LANRITORPluginMonobehaviourInstance, (isConnected) => {
			if(isConnected) {
				// maxRecipients may be null, and to, filters and excludeIds keep their null
				// defaults when not given.
				FB.AppRequest(message, to, filters, excludeIds, maxRecipients, data, title, tempCallback);
			} else {
				OnFail(new LANRITORNoInternetConnectionError());
			}
		}));
	}
	
	protected static IEnumerator IEGetProfilePic(string fbid, int width, int height, LANRITORPluginEventHandler OnGetProfilePicSuccess, LANRITORPluginEventHandler OnGetProfilePicFail) {
		yield return null;
		
		// setup callback
		FacebookDelegate tempCallback = delegate(FBResult result) {
	        if (result.Error != null) {
				LANRITORDebug.Log("Error Response: " + result.Error);
				OnGetProfilePicFail(result);
			} else {
				// success
				LANRITORDebug.Log("Get fb user profile pic success: " + fbid);
				// A new object is created per response, so each caller gets its own picture. When
				// several requests run at once, as in IEGetFriends, the static field keeps
				// whichever finished last.
				profilePic = new LPIFBUserProfilePic();
				profilePic.id = fbid;
				profilePic.texture2D = result.Texture;
				OnGetProfilePicSuccess(profilePic);
			}
	    };
		
		// make sure there is internet connection before requesting
		yield return LANRITORPluginMonobehaviourInstance.StartCoroutine( CheckInternetConnection(LANRITORPluginMonobehaviourInstance, (isConnected) => {
			// The request is GET on the user's picture path with the fields, width and height
			// query parameters, and the picture is read from result.Texture.
			if(isConnected) {
				// get the profile pic - Graph API : /{user-id}/picture?fields=url&width=...&height=...
				FB.API(LANRITORHelper.FORWARD_SLASH + fbid + LANRITORHelper.FB_API_PICTURE + LANRITORHelper.QUESTION_MARK + LANRITORHelper.FB_API_FIELDS+ LANRITORHelper.EQUALS + LANRITORHelper.FB_API_URL + LANRITORHelper.AMPERSAND_AND + LANRITORHelper.FB_API_WIDTH+ LANRITORHelper.EQUALS + width + LANRITORHelper.AMPERSAND_AND + LANRITORHelper.FB_API_HEIGHT + LANRITORHelper.EQUALS + height, HttpMethod.GET, tempCallback, null);
			} else {
				OnGetProfilePicFail(new LANRITORNoInternetConnectionError());
			}
		}));
	}
	
	protected static IEnumerator IEGetEmail(LANRITORPluginEventHandler OnGetEmailSuccess, LANRITORPluginEventHandler OnGetEmailFail) {
		yield return null;
		
		// setup callback
		FacebookDelegate tempCallback = delegate(FBResult result) {
	        if (result.Error != null) {
				LANRITORDebug.Log("Error Response: " + result.Error);
				OnGetEmailFail(result);
			} else {
				// The response is read as a flat string-to-string map. A missing email key means
				// the email permission was not given, and the raw result is passed to
				// OnGetEmailFail.
				Dictionary<string, string> emailData = JsonReader.Deserialize<Dictionary<string, string>>(result.Text);

				if(emailData.ContainsKey(LANRITORHelper.EMAIL)) {
					email = emailData[LANRITORHelper.EMAIL];
					LANRITORDebug.Log("Get email success");
					OnGetEmailSuccess(email);
				} else {
					LANRITORDebug.Log("please check that user has given email permission to the app");
					OnGetEmailFail(result);
				}
			}
	    };
		
		// make sure there is internet connection before requesting
		yield return LANRITORPluginMonobehaviourInstance.StartCoroutine( CheckInternetConnection(LANRITORPluginMonobehaviourInstance, (isConnected) => {
			if(isConnected) {
				FB.API(LANRITORHelper.FORWARD_SLASH + LANRITORHelper.FB_API_ME + LANRITORHelper.QUESTION_MARK+ LANRITORHelper.FB_API_FIELDS+ LANRITORHelper.EQUALS + LANRITORHelper.FB_API_EMAIL + LANRITORHelper.AMPERSAND_AND +
						   LANRITORHelper.FB_API_ACCESS_TOKEN + LANRITORHelper.EQUALS + FB.AccessToken, HttpMethod.GET, tempCallback, null);
			} else {
				OnGetEmailFail(new LANRITORNoInternetConnectionError());
			}
		}));
	}
	
	// must have user_friends permission
	protected static IEnumerator IEGetFriends(int numFriends, int pagingOffset, int width, int height, LANRITORPluginEventHandler OnGetFriendsSuccess, LANRITORPluginEventHandler OnGetFriendsFail, bool getPicsAlso=true) {
		yield return null;
		
		// setup callback
		FacebookDelegate tempCallback = delegate(FBResult result) {
	        if (result.Error != null) {
				LANRITORDebug.Log("Error Response: " + result.Error);
				OnGetFriendsFail(result);
			} else {
				// friendsData["data"] is first read as object[] just to test for an empty page,
				// then read again as an array of dictionaries to build the list.
				Dictionary<string, object> friendsData = JsonReader.Deserialize<Dictionary<string, object>>(result.Text);
				object[] friendEntries = (object[])friendsData["data"];
				
				// An empty page is a failure, for example when pagingOffset is past the last
				// friend or numFriends is 0.
				if(friendEntries.Length > 0) {
					friends = new LPIFBFriends();
					friends.data = new List<LPIFBFriend>();
					
					Dictionary<string, object>[] arrFriends = (Dictionary<string, object>[])friendsData["data"];
					foreach(Dictionary<string, object> friendData in arrFriends) {
						LPIFBFriend thisFriend = new LPIFBFriend();
						thisFriend.id = (string)friendData["id"];
						thisFriend.name = (string)friendData["name"];
						// Friends without the installed flag are only logged, so friends.data can
						// end up empty even when the page had entries.
						if ((bool)friendData["installed"]) {
							LANRITORDebug.Log("adding fb friend " + thisFriend.id + ", " + thisFriend.name);
							friends.data.Add( thisFriend );
						} else {
							LANRITORDebug.Log("skipping fb friend " + thisFriend.id + ", " + thisFriend.name);
						}
					}
					
					// now that we have the content, step 2, get pictures if asked	
					if(getPicsAlso) {
						// One counter is shared by the success and failure callbacks, so the
						// overall success fires once every picture request has finished, whatever
						// its outcome. With 3 installed friends, the third callback to arrive
						// brings friendCount to 3 and calls OnGetFriendsSuccess.
						int friendCount = 0;
						friendPics = new LPIFBFriendProfilePics();
						
						LANRITORPluginEventHandler tempMyCallback = delegate(object data) {
							friendCount++;
							
							LPIFBUserProfilePic friendPic = (LPIFBUserProfilePic)data;
							// The indexer adds or overwrites, so a repeated id does not throw.
							friendPics.data[friendPic.id] = friendPic;
							
							if(friendCount == friends.data.Count) {
								LANRITORDebug.Log("finished getting friends and profile pics");
								// The callback receives the friends list. The pictures are
								// available only through the static friendPics.
								OnGetFriendsSuccess(friends);
							}
						};
						
						LANRITORPluginEventHandler tempMyFailCallback = delegate(object data) {
							friendCount++;
							LANRITORDebug.Log("can't get profile pic");
							
							if(friendCount == friends.data.Count) {
								LANRITORDebug.Log("finished getting friends and profile pics");
								OnGetFriendsSuccess(friends);
							}
						};

						// With no installed friends the loop below never runs and neither picture
						// callback fires, so success must be reported here.
						if(friends.data.Count == 0) {
							OnGetFriendsSuccess(friends);
						}

						for(int i=0;i<friends.data.Count;i++) {
							// The requests are started together, and their callbacks can arrive in
							// any order.
							GetProfilePic(friends.data[i].id, width, height, tempMyCallback, tempMyFailCallback);
						}
					} else {
						LANRITORDebug.Log("Get friends success");
						OnGetFriendsSuccess(friends);
					}
				} else {
					// The raw result is passed on, so the caller cannot tell this case from an SDK
					// error except by inspecting it.
					LANRITORDebug.Log("no friend data received, check limits and offset");
					OnGetFriendsFail(result);
				}
			}
	    };
		
		// make sure there is internet connection before requesting
		yield return LANRITORPluginMonobehaviourInstance.StartCoroutine( CheckInternetConnection(LANRITORPluginMonobehaviourInstance, (isConnected) => {
			if(isConnected) {
				// The request asks for /me/friends with the access token, the field list from
				// FB_API_FRIENDS_PARAMS, and limit and offset set from numFriends and
				// pagingOffset.
				FB.API(LANRITORHelper.FORWARD_SLASH + LANRITORHelper.FB_API_ME+ LANRITORHelper.FORWARD_SLASH + LANRITORHelper.FB_API_FRIENDS + LANRITORHelper.QUESTION_MARK + LANRITORHelper.FB_API_ACCESS_TOKEN + LANRITORHelper.EQUALS + FB.AccessToken + LANRITORHelper.AMPERSAND_AND + LANRITORHelper.FB_API_FIELDS + LANRITORHelper.EQUALS+ LANRITORHelper.FB_API_FRIENDS_PARAMS + LANRITORHelper.AMPERSAND_AND + LANRITORHelper.FB_API_FRIENDS_LIMIT + LANRITORHelper.EQUALS + numFriends + LANRITORHelper.AMPERSAND_AND + LANRITORHelper.FB_API_FRIENDS_OFFSET + LANRITORHelper.EQUALS + pagingOffset, HttpMethod.GET, tempCallback, null);
			} else {
				OnGetFriendsFail(new LANRITORNoInternetConnectionError());
			}
		}));
	}
	
	protected static IEnumerator IELogout() {
		yield return null;
		
		// Only the SDK session is ended here; the cached fields are cleared by ResetVars, which
		// Reset calls first.
		FB.Logout();
	}
}
