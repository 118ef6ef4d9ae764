/*
 * Wraps the App42 cloud SDK for a Unity game as static methods that take a user name and an app
 * index, look up a ServiceAPI stored under a key built from both, build the SDK service they need
 * and report the outcome through an OnSuccess/OnFail pair. CreateServiceAPIForUserName must run
 * first, reached through StartPlugin and again after a successful login or user creation, because
 * the service calls fail with INVALID_SERVICE_API_KEY while their key is missing from serviceAPIs.
 * Push registration depends on a device token that arrives in
 * onDidRegisterForRemoteNotificationsWithDeviceToken and is kept in pushDeviceToken. Several
 * failure handlers turn known App42 error codes into success or into a follow-up call, such as
 * fetching an existing user or deleting and re-creating an avatar.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Security;
using System.Runtime.InteropServices;

using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.user;
using com.shephertz.app42.paas.sdk.csharp.customcode;
using com.shephertz.app42.paas.sdk.csharp.pushNotification;
using com.shephertz.app42.paas.sdk.csharp.storage;
using com.shephertz.app42.paas.sdk.csharp.upload;
using com.shephertz.app42.paas.sdk.csharp.avatar;
using SimpleJSON;
using JsonFx.Json;

public partial class LANRITORApp42Plugin : LANRITORPlugin
{
    /// <summary>
    /// Device token from the latest non-empty registration report. RegisterDeviceToken and
    /// SendPushNotification fail with NO_DEVICE_TOKEN while it is null or empty, and ResetVars sets
    /// it back to empty.
    /// </summary>
    public static string pushDeviceToken;

    /// <summary>
    /// Receives each raw push payload string handed to onPushNotificationsReceived; while it is
    /// null, payloads are only logged.
    /// </summary>
    public static LANRITORPlugin.LANRITORPluginEventHandler iosPushReceivedCallback;
    /// <summary>
    /// Called with whatever token string reaches
    /// onDidRegisterForRemoteNotificationsWithDeviceToken, including a null or empty one that was
    /// not stored.
    /// </summary>
    public static LANRITORPlugin.LANRITORPluginEventHandler iosInitPushCallback;
    public static GameObject pushListener;

    /// <summary>
    /// DllImport("__Internal") resolves the function from code linked statically into the player
    /// build rather than from a separate library.
    /// </summary>
    [DllImport("__Internal")]
    public static extern void registerForRemoteNotifications();
    [DllImport("__Internal")]
    public static extern void setListenerGameObject(string listenerName);

    #region fields

    /// <summary>
    /// StartPlugin logs this and passes it to OnFail when the base class flag isApp42Enabled is
    /// false.
    /// </summary>
    public static readonly string NEED_COMPONENT = "ERROR, add LANRITORApp42Plugin script component to this gameobject to enable app42 plugin functionality";
    /// <summary>
    /// Reported by CreateServiceAPIForUserName when appIndex lies outside
    /// LANRITORApp42PluginConfig.apiKeys; the secret-key message below comes from the same range
    /// check against secretKeys.
    /// </summary>
    static readonly string NEED_API_KEY = "ERROR, missing api key";
    static readonly string NEED_SECRET_KEY = "ERROR, missing secret key";
    /// <summary>
    /// Reported when the user-name/app-index key has no entry in serviceAPIs, meaning
    /// CreateServiceAPIForUserName has not run for that pair since start or since ResetVars.
    /// </summary>
    static readonly string INVALID_SERVICE_API_KEY = "ERROR, invalid service api key";
    static readonly string NO_DEVICE_TOKEN = "ERROR, no device token yet";
    /// <summary>
    /// Shared message for any required argument that is null or empty, and also for a missing
    /// session id when isACLApp marks the app as ACL.
    /// </summary>
    static readonly string NULL_STRING = "required string is null or empty";

    // data collections
    public static readonly string COLLECTION_ADMIN = "Admin";
    /// <summary>
    /// Admin documents are found and written by key/value: the key is dataContent, and the value is
    /// clientver for the version document or bitcoinrewardtrigger for the reward trigger document.
    /// </summary>
    public static readonly string COLLECTION_ADMIN_DATA_CONTENT = "dataContent";
    public static readonly string COLLECTION_ADMIN_DATA_CLIENT_VER = "clientver";
    public static readonly string COLLECTION_ADMIN_DATA_BITCOIN_REWARD_TRIGGER = "bitcoinrewardtrigger";
    public static readonly string COLLECTION_ADMIN_DATA_BITCOIN_REWARD_TRIGGER_NEXT_TRIGGER = "nextTrigger";

    // user roles
    public static readonly string ROLE_ADMIN = "Admin";
    public static readonly string ROLE_TESTER = "Tester";
    public static readonly string ROLE_USER = "User";

    // service apis
    public static Dictionary<string, ServiceAPI> serviceAPIs = new Dictionary<string, ServiceAPI> ();
    /// <summary>
    /// Uses the same key format as serviceAPIs. InitializeAdminUser fills it with the admin session
    /// id after a successful create.
    /// </summary>
    public static Dictionary<string, string> adminSessionKeys = new Dictionary<string, string> ();

    #endregion

    // use this for initialization
    protected override void Awake ()
    {
        // Only forwards to the base Awake; the plugin's state lives in static fields, so no
        // per-instance setup happens here.
        base.Awake ();
    }

    #region connect

    /// <summary>
    /// Entry point before any other service call. It refuses to run when the base class reports
    /// App42 as disabled; otherwise it delegates to CreateServiceAPIForUserName, whose OnSuccess
    /// receives the dictionary key as its data.
    /// </summary>
    public static void StartPlugin (string userName, int appIndex, LANRITORPluginEventHandler OnSuccess, LANRITORPluginEventHandler OnFail)
    {
        if (!LANRITORPlugin.isApp42Enabled) {
            LANRITORDebug.Log (NEED_COMPONENT);
            OnFail (NEED_COMPONENT);
            return;
        }

        CreateServiceAPIForUserName (userName, appIndex, OnSuccess, OnFail);
    }

    // creates new service api for a specific user if it doesn't already exist
    // can be used to recreate service api when token expired / lost
    protected static void CreateServiceAPIForUserName (string userName, int appIndex, LANRITORPluginEventHandler OnSuccess, LANRITORPluginEventHandler OnFail)
    {
        // The key is built before the range checks so it can be logged. For user "player" and
        // appIndex 1 it is "player", then LANRITORHelper.UNDERSCORE, then "1".
        string serviceAPIDictionaryKey = ConstructServiceAPIDictionaryKey (userName, appIndex.ToString ());
        LANRITORDebug.Log ("starting " + typeof(LANRITORApp42Plugin) + " with serviceapidictionarykey: " + serviceAPIDictionaryKey + " ...");

        // early outs
        if (appIndex < 0 || appIndex >= LANRITORApp42PluginConfig.apiKeys.Length) {
            // appIndex selects a slot in the parallel config arrays. With two api keys configured,
            // index 2 or -1 stops here before any array is indexed.
            LANRITORDebug.Log (NEED_API_KEY);
            OnFail (NEED_API_KEY);
            return;
        }
        if (appIndex < 0 || appIndex >= LANRITORApp42PluginConfig.secretKeys.Length) {
            LANRITORDebug.Log (NEED_SECRET_KEY);
            OnFail (NEED_SECRET_KEY);
            return;
        }
        
        // create the services if they haven't been already
        if (!serviceAPIs.ContainsKey (serviceAPIDictionaryKey)) {
            // Both branches build a new ServiceAPI from the key pair at appIndex, so calling again
            // for the same user and index replaces the stored object rather than reusing it.
            serviceAPIs.Add (serviceAPIDictionaryKey, new ServiceAPI (LANRITORApp42PluginConfig.apiKeys[appIndex], LANRITORApp42PluginConfig.secretKeys[appIndex]));
        }
        // or recreate them if needed
        else {
            LANRITORDebug.Log ("replacing existing serviceAPIDictionaryKey " + serviceAPIDictionaryKey);
            serviceAPIs[serviceAPIDictionaryKey] = new ServiceAPI (LANRITORApp42PluginConfig.apiKeys[appIndex], LANRITORApp42PluginConfig.secretKeys[appIndex]);
        }
        
        // things went well and successful invoke
        OnSuccess (serviceAPIDictionaryKey);
    }

    /// <summary>
    /// Logs a message and returns without calling OnSuccess or OnFail, so a caller waiting on
    /// either callback gets no reply.
    /// </summary>
    public static void InitializeAppBackend (string userName, int appIndex, LANRITORPluginEventHandler OnSuccess, LANRITORPluginEventHandler OnFail)
    {
        LANRITORDebug.Log ("This call should only be made in the editor, exiting...");
    }

    #endregion    

    // test flag to check done init or not for that service api combination
    public static bool IsAppInitialized (string userName, int appIndex)
    {
        // Uses the same key as CreateServiceAPIForUserName. True only when an entry exists and is
        // non-null; it does not show whether the admin user or the Admin documents were set up.
        string serviceAPIDictionaryKey = ConstructServiceAPIDictionaryKey (userName, appIndex.ToString ());
        return (serviceAPIs.ContainsKey (serviceAPIDictionaryKey) && serviceAPIs[serviceAPIDictionaryKey] != null);
    }

    //@group delegate methods
    void onDidRegisterForRemoteNotificationsWithDeviceToken (string newDeviceToken)
    {
        // Logs the token and stores it only when it is non-empty, then passes the raw value to
        // iosInitPushCallback even when it is null or empty, so that callback must check the value
        // itself.
        LANRITORDebug.Log ("newDeviceToken: " + newDeviceToken);
        if (newDeviceToken != null && newDeviceToken.Length > 0) {
            // store device token
            pushDeviceToken = newDeviceToken;
            LANRITORDebug.Log ("device token saved: " + pushDeviceToken);
        }

        if (iosInitPushCallback != null) {
            iosInitPushCallback (newDeviceToken);
        }
    }
    
    void onDidFailToRegisterForRemoteNotificcallBackationsWithError (string error)
    {
        // Only logs the error. Neither callback runs, so a failed registration leaves
        // pushDeviceToken as it was and iosInitPushCallback is not called.
        LANRITORDebug.Log ("failed to register with APNS: " + error);
    }
    
    void onPushNotificationsReceived (string pushMessageString)
    {
        // The payload is forwarded unchanged as a string; parsing it is up to
        // iosPushReceivedCallback.
        LANRITORDebug.Log ("onPushNotificationsReceived....Called");
        LANRITORDebug.Log ("pushMessageString: " + pushMessageString);

        // relay to the listener if they set it
        if (iosPushReceivedCallback != null) {
            iosPushReceivedCallback (pushMessageString);
        }
    }

    public static void SetNotificationReceivedCallback (LANRITORPluginEventHandler callback)
    {
        // Replaces any earlier handler; passing null stops relaying.
        iosPushReceivedCallback = callback;
    }

    public static void SetNotificationInitCallback (LANRITORPluginEventHandler callback)
    {
        iosInitPushCallback = callback;
    }

    //@group push
    public static void SendPushToUser (string userName, int appIndex, string recipientUserName, string message, LANRITORPluginEventHandler OnSuccess, LANRITORPluginEventHandler OnFail)
    {
        // Unlike SendPushNotification, this sets no session id on the push service and does not
        // require a local device token before sending.
        LANRITORDebug.Log("SendPushToUser Called");

        // The sender's user name and appIndex only select the stored service; recipientUserName
        // names the target.
        string serviceAPIDictionaryKey = ConstructServiceAPIDictionaryKey (userName, appIndex.ToString ()); 
        
        // early out if plugin not set up
        if (!serviceAPIs.ContainsKey (serviceAPIDictionaryKey)) {
            LANRITORDebug.Log (INVALID_SERVICE_API_KEY);
            OnFail (INVALID_SERVICE_API_KEY);
            return;
        }
        
        // get the desired service
        ServiceAPI sp = serviceAPIs[serviceAPIDictionaryKey];
        PushNotificationService pushService = sp.BuildPushNotificationService ();
        
        // any methods called by app42 unity api that receive callbacks
        // will have the callback parameter as the last parameter
        UnityCallBack callBack = new UnityCallBack ();
        // success
        callBack.OnCallbackSuccess = (object data) => {
            PushNotification push = (PushNotification)data;
            
            OnSuccess (push);
        };
        // failure
        callBack.OnCallbackFail = (object data) => {
            
            // SDK failure data, usually an exception object, is passed through to OnFail
            // unchanged.
            OnFail (data);
        };
        
        // Argument checks come after the callback is built but before the request, so empty input
        // fails at once with NULL_STRING and no request is sent.
        if (string.IsNullOrEmpty (recipientUserName)) {
            OnFail (NULL_STRING);
            return;
        }
        if (string.IsNullOrEmpty (message)) {
            OnFail (NULL_STRING);
            return;
        }
        pushService.SendPushMessageToUser (recipientUserName, message, callBack);
    }

    /// <summary>
    /// Only logs the settings string it receives.
    /// </summary>
    void onDidRegisterUserNotificationSettings (string setting)
    {
        LANRITORDebug.Log ("setting: " + setting);
    }

    #region generic checks

    /// <summary>
    /// Reads the clientver document of the Admin collection and reports through OnSuccess whether
    /// its android_ver equals localClientVersion. A mismatch is still a success, with false as the
    /// data; OnFail covers a missing service entry or a failed lookup.
    /// </summary>
    public static void CheckClientVersion (string userName, int appIndex, string localClientVersion, LANRITORPluginEventHandler OnSuccess, LANRITORPluginEventHandler OnFail)
    {
        // grab the desired service api
        string serviceAPIDictionaryKey = ConstructServiceAPIDictionaryKey (userName, appIndex.ToString ());
        
        // This check runs before databaseNames[appIndex] is read at the end, so an unknown
        // user/index pair fails here first.
        if (!serviceAPIs.ContainsKey (serviceAPIDictionaryKey)) {
            LANRITORDebug.Log (INVALID_SERVICE_API_KEY);
            OnFail (INVALID_SERVICE_API_KEY);
            return;
        }
        ServiceAPI sp = serviceAPIs[serviceAPIDictionaryKey];
        
        // grab services
        StorageService storageService = sp.BuildStorageService();
        
        // any methods called by app42 unity api that receive callbacks
        // will have the callback parameter as the last parameter
        UnityCallBack callBack = new UnityCallBack ();
        // success
        callBack.OnCallbackSuccess = (object data) => {
            // Success data is cast to Storage, the result type of the document search.
            Storage pushedDocument = (Storage)data;
            // Only the first document of the search is read; it is the one
            // InitializeAppVersionCollection writes under dataContent = clientver.
            string documentData = pushedDocument.GetJsonDocList()[0].GetJsonDoc();
            
            // JsonFx maps the stored JSON fields onto an AdminDataContentVersion.
            AdminDataContentVersion pushedAdminDataContentVersion = JsonReader.Deserialize<AdminDataContentVersion> (documentData);

            bool doesClientVersionMatch = false;

            LANRITORDebug.Log("online client version: " + pushedAdminDataContentVersion.android_ver + ", local client version: " + localClientVersion);

            // Equals is an exact, case-sensitive string match, so "1.0" and "1.0.0" count as
            // different. Only android_ver is compared, whatever platform is running.
            if (pushedAdminDataContentVersion.android_ver.Equals(localClientVersion)) {
                doesClientVersionMatch = true;
            }             

            if (doesClientVersionMatch) {
                LANRITORDebug.Log("client versions match");
            } else {
                LANRITORDebug.Log("client versions do not match");
            }

            // A bool is passed as the data, so callers cast the object back to bool.
            OnSuccess (doesClientVersionMatch);
        };
        // failure
        callBack.OnCallbackFail = (object data) => {
            OnFail (data);
        };

        // databaseNames[appIndex] is indexed without a range check here, so appIndex must be valid
        // for that array as well.
        storageService.FindDocumentByKeyValue (LANRITORApp42PluginConfig.databaseNames [appIndex], COLLECTION_ADMIN, COLLECTION_ADMIN_DATA_CONTENT, COLLECTION_ADMIN_DATA_CLIENT_VER, callBack);
    }

    #endregion

    #region users

    /// <summary>
    /// userName/appIndex choose the service that makes the request, while the newUser* arguments
    /// describe the account to create. On success a service entry is made under the new user's
    /// name, so later calls can pass that name as userName.
    /// </summary>
    public static void CreateUser (string userName, int appIndex, string newUserNameStr, string newUserPasswordStr, string newUserEmailStr, LANRITORPluginEventHandler OnSuccess, LANRITORPluginEventHandler OnFail)
    {
        string serviceAPIDictionaryKey = ConstructServiceAPIDictionaryKey (userName, appIndex.ToString ());
        if (!serviceAPIs.ContainsKey (serviceAPIDictionaryKey)) {
            LANRITORDebug.Log (INVALID_SERVICE_API_KEY);
            OnFail (INVALID_SERVICE_API_KEY);
            return;
        }
        ServiceAPI serviceAPI = serviceAPIs [serviceAPIDictionaryKey];
        UserService userService = serviceAPI.BuildUserService ();
        
        // any methods called by app42 unity api that receive callbacks
        // will have the callback parameter as the last parameter
        UnityCallBack callBack = new UnityCallBack ();
        // create user success
        callBack.OnCallbackSuccess = (object data) => {
            // OnSuccess receives the created User only after CreateServiceAPIForUserName has run
            // for createdUser.userName; the key it reports is discarded.
            User createdUser = (User)data;
            
            LANRITORPluginEventHandler onSuccessCreateServiceApi = (object dataCreateServiceApi) => {
                OnSuccess (createdUser);
            };
            LANRITORPluginEventHandler onFailCreateServiceApi = (object dataCreateServiceApi) => {
                OnFail (dataCreateServiceApi);
            };
            // createdUser.userName comes from the server reply, so the new entry's key uses the
            // name as returned rather than newUserNameStr.
            CreateServiceAPIForUserName (createdUser.userName, appIndex, onSuccessCreateServiceApi, onFailCreateServiceApi);
        };
        // create user failure
        callBack.OnCallbackFail = (object data) => {
            // if this is an error about the user already existing, instead - just get user object
            // otherwise, forward error
            if (data is App42BadParameterException) {
                App42BadParameterException caughtException = (App42BadParameterException)data;
                // For an int-based enum, GetHashCode returns the underlying number, so this
                // compares App42's error code with USER_ALREADY_EXIST.
                if (caughtException.GetAppErrorCode () == LANRITORApp42PluginErrorCode.USER_ALREADY_EXIST.GetHashCode ()) {
                    LANRITORDebug.Log ("tried to create new user but user already exists, getting existing user instead...");
                    LANRITORPluginEventHandler onSuccessGetUser = (object dataGetUser) => {
                        User getUser = (User)dataGetUser;
                        OnSuccess (getUser);
                    };
                    LANRITORPluginEventHandler onFailGetUser = (object dataGetUser) => {
                        OnFail (dataGetUser);
                    };
                    // Passing the password makes GetUser follow up with LoginUser, which creates
                    // the service entry for that user. The existing-user path therefore ends in
                    // the same state as a fresh creation, provided the password matches.
                    GetUser (userName, appIndex, newUserNameStr, onSuccessGetUser, onFailGetUser, newUserPasswordStr);
                    return;
                }
            }
            // Any other failure, or a bad-parameter error with a different code, goes straight to
            // OnFail.
            OnFail (data);
        };

        // All three fields must be non-empty; an empty email alone fails before any request.
        if (string.IsNullOrEmpty (newUserNameStr)) {
            OnFail (NULL_STRING);
            return;
        }
        if (string.IsNullOrEmpty (newUserPasswordStr)) {
            OnFail (NULL_STRING);
            return;
        }
        if (string.IsNullOrEmpty (newUserEmailStr)) {
            OnFail (NULL_STRING);
            return;
        }
        userService.CreateUser (newUserNameStr, newUserPasswordStr, newUserEmailStr, callBack);
    }

    /// <summary>
    /// getUserPassword is optional. Without it, the fetched User is returned as is; with it, the
    /// fetch is followed by LoginUser, and the User handed on is the authenticated one from that
    /// call.
    /// </summary>
    public static void GetUser (string userName, int appIndex, string getUserNameStr, LANRITORPluginEventHandler OnSuccess, LANRITORPluginEventHandler OnFail, string getUserPassword = null)
    {
        string serviceAPIDictionaryKey = ConstructServiceAPIDictionaryKey (userName, appIndex.ToString ());
        if (!serviceAPIs.ContainsKey (serviceAPIDictionaryKey)) {
            LANRITORDebug.Log (INVALID_SERVICE_API_KEY);
            OnFail (INVALID_SERVICE_API_KEY);
            return;
        }
        ServiceAPI serviceAPI = serviceAPIs [serviceAPIDictionaryKey];
        UserService userService = serviceAPI.BuildUserService ();
        
        // any methods called by app42 unity api that receive callbacks
        // will have the callback parameter as the last parameter
        UnityCallBack callBack = new UnityCallBack ();
        // success
        callBack.OnCallbackSuccess = (object data) => {
            // The presence of the password, not the fetched data, picks the branch; the fetched
            // User is discarded when a login follows.
            if (string.IsNullOrEmpty (getUserPassword)) {
                // user data only
                User rawUser = (User)data;
                
                // forward callback from outside
                OnSuccess (rawUser);
            }
            // user and login
            else {
                
                LANRITORPluginEventHandler loginUserOnSuccess = (object dataLoginUser) => {
                    User rawUser = (User)dataLoginUser;
                    
                    // forward callback from outside
                    OnSuccess (rawUser);
                };
                LANRITORPluginEventHandler loginUserOnFail = (object dataLoginUser) => {
                    OnFail (dataLoginUser);
                };
                // LoginUser looks up the service with the caller's userName/appIndex, not with
                // getUserNameStr.
                LoginUser (userName, appIndex, getUserNameStr, getUserPassword, loginUserOnSuccess, loginUserOnFail);
            }
        };
        // failure
        callBack.OnCallbackFail = (object data) => {
            OnFail (data);
        };
        
        if (string.IsNullOrEmpty (getUserNameStr)) {
            OnFail (NULL_STRING);
            return;
        }
        // Only the name is required; an empty password simply skips the login step.
        userService.GetUser (getUserNameStr, callBack);      
    }

    /// <summary>
    /// Authenticates loginUserNameStr. On success it creates or replaces the service entry keyed by
    /// the returned user's name and appIndex before handing the User to OnSuccess.
    /// </summary>
    public static void LoginUser (string userName, int appIndex, string loginUserNameStr, string loginUserPasswordStr, LANRITORPluginEventHandler OnSuccess, LANRITORPluginEventHandler OnFail)
    {
        string serviceAPIDictionaryKey = ConstructServiceAPIDictionaryKey (userName, appIndex.ToString ());
        if (!serviceAPIs.ContainsKey (serviceAPIDictionaryKey)) {
            LANRITORDebug.Log (INVALID_SERVICE_API_KEY);
            OnFail (INVALID_SERVICE_API_KEY);
            return;
        }
        ServiceAPI serviceAPI = serviceAPIs [serviceAPIDictionaryKey];
        UserService userService = serviceAPI.BuildUserService ();

        // any methods called by app42 unity api that receive callbacks
        // will have the callback parameter as the last parameter
        UnityCallBack callBack = new UnityCallBack ();
        // success
        callBack.OnCallbackSuccess = (object data) => {
            // The User cast comes first so the inner success handler can return this object and
            // not the dictionary key that CreateServiceAPIForUserName reports.
            User rawUser = (User)data;
            
            LANRITORPluginEventHandler onSuccessCreateServiceApi = (object dataCreateServiceApi) => {
                OnSuccess (rawUser);
            };
            LANRITORPluginEventHandler onFailCreateServiceApi = (object dataCreateServiceApi) => {
                OnFail (dataCreateServiceApi);
            };
            // The new entry is keyed by rawUser.userName from the server reply, not by
            // loginUserNameStr.
            CreateServiceAPIForUserName (rawUser.userName, appIndex, onSuccessCreateServiceApi, onFailCreateServiceApi);
        };
        // failure
        callBack.OnCallbackFail = (object data) => {
            OnFail (data);
        };
        
        if (string.IsNullOrEmpty (loginUserNameStr)) {
            OnFail (NULL_STRING);
            return;
        }
        if (string.IsNullOrEmpty (loginUserPasswordStr)) {
            OnFail (NULL_STRING);
            return;
        }
        userService.Authenticate (loginUserNameStr, loginUserPasswordStr, callBack);
    }

    /// <summary>
    /// Ends the session logoutSessionIdStr; the id is set on the user service and also passed to
    /// Logout.
    /// </summary>
    public static void LogoutUser (string userName, int appIndex, string logoutSessionIdStr, LANRITORPluginEventHandler OnSuccess, LANRITORPluginEventHandler OnFail)
    {
        string serviceAPIDictionaryKey = ConstructServiceAPIDictionaryKey (userName, appIndex.ToString ());
        if (!serviceAPIs.ContainsKey (serviceAPIDictionaryKey)) {
            LANRITORDebug.Log (INVALID_SERVICE_API_KEY);
            OnFail (INVALID_SERVICE_API_KEY);
            return;
        }
        ServiceAPI serviceAPI = serviceAPIs [serviceAPIDictionaryKey];
        UserService userService = serviceAPI.BuildUserService ();
        userService.SetSessionId (logoutSessionIdStr);
        
        // any methods called by app42 unity api that receive callbacks
        // will have the callback parameter as the last parameter
        UnityCallBack callBack = new UnityCallBack ();
        // success
        callBack.OnCallbackSuccess = (object data) => {
            User rawUser = (User)data;
            OnSuccess (rawUser);
        };
        // failure
        callBack.OnCallbackFail = (object data) => {
            
            OnFail (data);
        };
        
        // The session id is set on the service before this check, but an empty id still fails here
        // with NULL_STRING and no request is sent.
        if (string.IsNullOrEmpty (logoutSessionIdStr)) {
            OnFail (NULL_STRING);
            return;
        }
        // The reply is cast to User on success before it reaches OnSuccess.
        userService.Logout (logoutSessionIdStr, callBack);
        
    }

    #endregion

    #region db

    // pass null for sessionId if writing public data
    public static void UpdateOrInsertUserDataByKeyValue (string userName, int appIndex, string sessionId, string collectionName, string keyIdentifier, string keyName, string jsonDoc, LANRITORPluginEventHandler OnSuccess, LANRITORPluginEventHandler OnFail)
    {
        // Writes jsonDoc into collectionName of the configured database, passing keyIdentifier as
        // the key and keyName as the value to SaveOrUpdateDocumentByKeyValue, as the Admin setup
        // does with dataContent and clientver.
        string serviceAPIDictionaryKey = ConstructServiceAPIDictionaryKey (userName, appIndex.ToString ());
        if (!serviceAPIs.ContainsKey (serviceAPIDictionaryKey)) {
            LANRITORDebug.Log (INVALID_SERVICE_API_KEY);
            OnFail (INVALID_SERVICE_API_KEY);
            return;
        }
        ServiceAPI serviceAPI = serviceAPIs [serviceAPIDictionaryKey];
        StorageService storageService = serviceAPI.BuildStorageService ();

        // set session only if provided
        // using the dashboard to check if the data is stored under the correct user id seems to deny access you don't own unless session is used
        if (!string.IsNullOrEmpty (sessionId)) {
            storageService.SetSessionId (sessionId);
        }

        // any methods called by app42 unity api that receive callbacks
        // will have the callback parameter as the last parameter
        UnityCallBack callBack = new UnityCallBack ();
        // success
        callBack.OnCallbackSuccess = (object data) => {
            // The Storage reply is forwarded as is, so callers read ids or JSON from it
            // themselves.
            Storage storedDocument = (Storage)data;
            OnSuccess (storedDocument);
        };
        // failure
        callBack.OnCallbackFail = (object data) => {
            OnFail (data);
        };

        // For apps flagged in isACLApp a session id is required, and its absence is reported as
        // NULL_STRING; non-ACL apps may read and write without one.
        if (string.IsNullOrEmpty(sessionId) && LANRITORApp42PluginConfig.isACLApp [appIndex]) {
            OnFail (NULL_STRING);
            return;
        }
        if (string.IsNullOrEmpty (collectionName)) {
            OnFail (NULL_STRING);
            return;
        }
        if (string.IsNullOrEmpty (keyIdentifier)) {
            OnFail (NULL_STRING);
            return;
        }
        if (string.IsNullOrEmpty (keyName)) {
            OnFail (NULL_STRING);
            return;
        }
        if (string.IsNullOrEmpty (jsonDoc)) {
            OnFail (NULL_STRING);
            return;
        }
        // The database comes from config and not from the caller, so a given appIndex always
        // targets the same database.
        string databaseName = LANRITORApp42PluginConfig.databaseNames [appIndex];

        // The argument order is database, collection, key, value, JSON.
        storageService.SaveOrUpdateDocumentByKeyValue (databaseName, collectionName, keyIdentifier, keyName, jsonDoc, callBack);
    }

    // pass null for sessionId if writing public data
    public static void InsertUserData (string userName, int appIndex, string sessionId, string collectionName, string jsonDoc, LANRITORPluginEventHandler OnSuccess, LANRITORPluginEventHandler OnFail)
    {
        // Inserts jsonDoc into collectionName with no key/value to match. It follows the same
        // session and ACL rules as UpdateOrInsertUserDataByKeyValue.
        string serviceAPIDictionaryKey = ConstructServiceAPIDictionaryKey (userName, appIndex.ToString ());
        if (!serviceAPIs.ContainsKey (serviceAPIDictionaryKey)) {
            LANRITORDebug.Log (INVALID_SERVICE_API_KEY);
            OnFail (INVALID_SERVICE_API_KEY);
            return;
        }
        ServiceAPI serviceAPI = serviceAPIs [serviceAPIDictionaryKey];
        StorageService storageService = serviceAPI.BuildStorageService ();

        // set session only if provided
        // using the dashboard to check if the data is stored under the correct user id seems to deny access you don't own unless session is used
        if (!string.IsNullOrEmpty (sessionId)) {
            storageService.SetSessionId (sessionId);
        }

        // any methods called by app42 unity api that receive callbacks
        // will have the callback parameter as the last parameter
        UnityCallBack callBack = new UnityCallBack ();
        // success
        callBack.OnCallbackSuccess = (object data) => {
            Storage storedDocument = (Storage)data;
            OnSuccess (storedDocument);
        };
        // failure
        callBack.OnCallbackFail = (object data) => {
            OnFail (data);
        };

        // Same ACL rule as the key/value write: an ACL app without a session id fails before the
        // database name is read.
        if (string.IsNullOrEmpty(sessionId) && LANRITORApp42PluginConfig.isACLApp [appIndex]) {
            OnFail (NULL_STRING);
            return;
        }
        if (string.IsNullOrEmpty (collectionName)) {
            OnFail (NULL_STRING);
            return;
        }
        if (string.IsNullOrEmpty (jsonDoc)) {
            OnFail (NULL_STRING);
            return;
        }
        string databaseName = LANRITORApp42PluginConfig.databaseNames [appIndex];

        // Only collection and JSON are needed; the document carries no key/value pair for later
        // lookup unless jsonDoc itself holds one.
        storageService.InsertJSONDocument (databaseName, collectionName, jsonDoc, callBack);
    }

    // pass null for sessionId if reading public data
    public static void FindUserDataByKeyValue (string userName, int appIndex, string sessionId, string collectionName, string keyIdentifier, string keyName, LANRITORPluginEventHandler OnSuccess, LANRITORPluginEventHandler OnFail)
    {
        // Finds documents whose keyIdentifier key holds the value keyName. The raw Storage result
        // goes to OnSuccess, so the caller picks documents out of GetJsonDocList.
        string serviceAPIDictionaryKey = ConstructServiceAPIDictionaryKey (userName, appIndex.ToString ());
        if (!serviceAPIs.ContainsKey (serviceAPIDictionaryKey)) {
            LANRITORDebug.Log (INVALID_SERVICE_API_KEY);
            OnFail (INVALID_SERVICE_API_KEY);
            return;
        }
        ServiceAPI serviceAPI = serviceAPIs [serviceAPIDictionaryKey];
        StorageService storageService = serviceAPI.BuildStorageService ();

        // set session only if provided
        // using the dashboard to check if the data is stored under the correct user id seems to deny access you don't own unless session is used
        if (!string.IsNullOrEmpty (sessionId)) {
            storageService.SetSessionId (sessionId);
        }
        
        // any methods called by app42 unity api that receive callbacks
        // will have the callback parameter as the last parameter
        UnityCallBack callBack = new UnityCallBack ();
        // success
        callBack.OnCallbackSuccess = (object data) => {
            // All matches are passed on, unlike CheckClientVersion, which reads only the first
            // document.
            Storage pulledDocument = (Storage)data;
            OnSuccess (pulledDocument);
        };
        // failure
        callBack.OnCallbackFail = (object data) => {
            OnFail (data);
        };

        if (string.IsNullOrEmpty(sessionId) && LANRITORApp42PluginConfig.isACLApp [appIndex]) {
            OnFail (NULL_STRING);
            return;
        }
        if (string.IsNullOrEmpty (collectionName)) {
            OnFail (NULL_STRING);
            return;
        }
        if (string.IsNullOrEmpty (keyIdentifier)) {
            OnFail (NULL_STRING);
            return;
        }
        if (string.IsNullOrEmpty (keyName)) {
            OnFail (NULL_STRING);
            return;
        }
        string databaseName = LANRITORApp42PluginConfig.databaseNames [appIndex];

        // Same key/value pair layout as the write, so a document saved with a given
        // keyIdentifier/keyName pair is found with the same pair.
        storageService.FindDocumentByKeyValue (databaseName, collectionName, keyIdentifier, keyName, callBack);
    }

    #endregion

    #region upload

    /// <summary>
    /// Looks up fileName through GetFileByUser, with version as the second argument, and returns
    /// only the URL of the first file in the reply as a string.
    /// </summary>
    public static void GetFileUrlByVersion (string userName, int appIndex, string fileName, string version, LANRITORPluginEventHandler OnSuccess, LANRITORPluginEventHandler OnFail)
    {
        string serviceAPIDictionaryKey = ConstructServiceAPIDictionaryKey (userName, appIndex.ToString ());
        if (!serviceAPIs.ContainsKey (serviceAPIDictionaryKey)) {
            LANRITORDebug.Log (INVALID_SERVICE_API_KEY);
            OnFail (INVALID_SERVICE_API_KEY);
            return;
        }
        ServiceAPI sp = serviceAPIs [serviceAPIDictionaryKey];
        UploadService upload = sp.BuildUploadService ();
        
        // any methods called by app42 unity api that receive callbacks
        // will have the callback parameter as the last parameter
        UnityCallBack callBack = new UnityCallBack ();
        // success
        callBack.OnCallbackSuccess = (object data) => {
            // Success data is cast to Upload to reach its file list.
            Upload uploadedFiles = (Upload)data;
            IList<Upload.File> files = uploadedFiles.GetFileList ();
            Upload.File uploadedFile = files [0];
            // Only index 0 is used; any further files in the list are ignored.
            OnSuccess (uploadedFile.GetUrl ());
        };
        // failure
        callBack.OnCallbackFail = (object data) => {
            OnFail (data);
        };
        
        if (string.IsNullOrEmpty (fileName)) {
            OnFail (NULL_STRING);
            return;
        }
        if (string.IsNullOrEmpty (version)) {
            OnFail (NULL_STRING);
            return;
        }
        upload.GetFileByUser (fileName, version, callBack);
    }

    #endregion

    #region push

    /// <summary>
    /// Stores pushDeviceToken for userName with the given deviceType. The token must have arrived
    /// through onDidRegisterForRemoteNotificationsWithDeviceToken first, or this fails with
    /// NO_DEVICE_TOKEN before any request.
    /// </summary>
    public static void RegisterDeviceToken (string userName, int appIndex, string sessionIdStr, string deviceType, LANRITORPluginEventHandler OnSuccess, LANRITORPluginEventHandler OnFail)
    {
        // early outs
        string serviceAPIDictionaryKey = ConstructServiceAPIDictionaryKey (userName, appIndex.ToString ());
        if (!serviceAPIs.ContainsKey (serviceAPIDictionaryKey)) {
            LANRITORDebug.Log (INVALID_SERVICE_API_KEY);
            OnFail (INVALID_SERVICE_API_KEY);
            return;
        }       
        // Checked before the service is built, so a missing token fails even when deviceType is
        // also empty.
        if (string.IsNullOrEmpty(pushDeviceToken)) {
            OnFail (NO_DEVICE_TOKEN);
            return;
        }
        ServiceAPI sp = serviceAPIs [serviceAPIDictionaryKey];
        PushNotificationService pushService = sp.BuildPushNotificationService ();
        // The session id is set on the push service without an emptiness check.
        pushService.SetSessionId (sessionIdStr);
        
        // any methods called by app42 unity api that receive callbacks
        // will have the callback parameter as the last parameter
        UnityCallBack callBack = new UnityCallBack ();
        // success
        callBack.OnCallbackSuccess = (object data) => {
            PushNotification push = (PushNotification)data;
            OnSuccess (push);
        };
        // failure
        callBack.OnCallbackFail = (object data) => {
            
            if (data is App42Exception) {
                // The exception text is parsed as JSON to read appErrorCode. A token that is
                // already registered counts as success, and OnSuccess then receives null instead
                // of a PushNotification.
                JSONNode noop_response = JSONNode.Parse(data.ToString());
                int errorCode = noop_response["appErrorCode"].AsInt;
                // id already exists, no op is fine
                if (errorCode == (int)(LANRITORApp42PluginErrorCode.DEVICE_TOKEN_NODE_ID_ALREADY_EXISTS)) {
                    OnSuccess (null);
                    return;
                }
            }
            OnFail (data);
        };
        
        if (string.IsNullOrEmpty (deviceType)) {
            OnFail (NULL_STRING);
            return;
        }
        // userName serves both as part of the service lookup key and as the App42 user the token
        // is stored for.
        pushService.StoreDeviceToken (userName, pushDeviceToken, deviceType, callBack);
    }

    /// <summary>
    /// Removes all devices stored for userName. A reply that the user has no tokens becomes a
    /// success with null data.
    /// </summary>
    public static void UnRegisterAllDeviceTokens (string userName, int appIndex, string sessionIdStr, LANRITORPluginEventHandler OnSuccess, LANRITORPluginEventHandler OnFail)
    {
        // early outs
        string serviceAPIDictionaryKey = ConstructServiceAPIDictionaryKey (userName, appIndex.ToString ());
        if (!serviceAPIs.ContainsKey (serviceAPIDictionaryKey)) {
            LANRITORDebug.Log (INVALID_SERVICE_API_KEY);
            OnFail (INVALID_SERVICE_API_KEY);
            return;
        }
        ServiceAPI sp = serviceAPIs [serviceAPIDictionaryKey];
        PushNotificationService pushService = sp.BuildPushNotificationService ();
        // As in RegisterDeviceToken, the session id is set without an emptiness check.
        pushService.SetSessionId (sessionIdStr);
        
        // any methods called by app42 unity api that receive callbacks
        // will have the callback parameter as the last parameter
        UnityCallBack callBack = new UnityCallBack ();
        // success
        callBack.OnCallbackSuccess = (object data) => {
            PushNotification push = (PushNotification)data;
            
            OnSuccess (push);
        };
        // failure
        callBack.OnCallbackFail = (object data) => {
            if (data is App42Exception) {
                // Same JSON error-code check as RegisterDeviceToken, here against
                // DEVICE_HAS_NO_TOKENS.
                JSONNode noop_response = JSONNode.Parse(data.ToString());
                int errorCode = noop_response["appErrorCode"].AsInt;
                // device has no tokens still, i'd like to not error out here, noop
                if (errorCode == (int)(LANRITORApp42PluginErrorCode.DEVICE_HAS_NO_TOKENS)) {
                    OnSuccess (null);
                    return;
                }
            }
            OnFail (data);
        };
        
        // No local device token is needed here, since the request only names the user.
        pushService.DeleteAllDevices (userName, callBack);
    }

    /// <summary>
    /// Like SendPushToUser, but it sets sessionIdStr on the push service and first requires a local
    /// device token, even though the message is addressed to targetUserName.
    /// </summary>
    public static void SendPushNotification (string userName, int appIndex, string sessionIdStr, string targetUserName, string message, LANRITORPluginEventHandler OnSuccess, LANRITORPluginEventHandler OnFail)
    {
        // early outs
        string serviceAPIDictionaryKey = ConstructServiceAPIDictionaryKey (userName, appIndex.ToString ());
        if (!serviceAPIs.ContainsKey (serviceAPIDictionaryKey)) {
            LANRITORDebug.Log (INVALID_SERVICE_API_KEY);
            OnFail (INVALID_SERVICE_API_KEY);
            return;
        }                
        if (string.IsNullOrEmpty(pushDeviceToken)) {
            OnFail (NO_DEVICE_TOKEN);
            return;
        }
        ServiceAPI sp = serviceAPIs [serviceAPIDictionaryKey];
        PushNotificationService pushService = sp.BuildPushNotificationService ();
        // Applied before the argument checks, so the session is set even on calls that then fail
        // with NULL_STRING.
        pushService.SetSessionId (sessionIdStr);
        
        // any methods called by app42 unity api that receive callbacks
        // will have the callback parameter as the last parameter
        UnityCallBack callBack = new UnityCallBack ();
        // success
        callBack.OnCallbackSuccess = (object data) => {
            PushNotification push = (PushNotification)data;
            
            OnSuccess (push);
        };
        // failure
        callBack.OnCallbackFail = (object data) => {
            OnFail (data);
        };
        
        if (string.IsNullOrEmpty (targetUserName)) {
            OnFail (NULL_STRING);
            return;
        }
        if (string.IsNullOrEmpty (message)) {
            OnFail (NULL_STRING);
            return;
        }
        // The PushNotification reply is forwarded to OnSuccess unchanged.
        pushService.SendPushMessageToUser (targetUserName, message, callBack);
    }

    #endregion

    #region social

    /// <summary>
    /// The social and avatar calls first require the base class flag isFacebookEnabled and fail
    /// with the Facebook plugin's NEED_COMPONENT message otherwise.
    /// </summary>
    public static void LinkUserToFB (string userName, int appIndex, string fbId, string fbAccessToken, LANRITORPluginEventHandler OnSuccess, LANRITORPluginEventHandler OnFail)
    {
        // early out
        if (!LANRITORPlugin.isFacebookEnabled) {
            // This check comes before the service lookup, so a disabled Facebook plugin is
            // reported even for an unknown user/index pair.
            OnFail (LANRITORFacebookPlugin.NEED_COMPONENT);
            return;
        }
        string serviceAPIDictionaryKey = ConstructServiceAPIDictionaryKey (userName, appIndex.ToString ());
        if (!serviceAPIs.ContainsKey (serviceAPIDictionaryKey)) {
            LANRITORDebug.Log (INVALID_SERVICE_API_KEY);
            OnFail (INVALID_SERVICE_API_KEY);
            return;
        }
        ServiceAPI serviceAPI = serviceAPIs [serviceAPIDictionaryKey];
        com.shephertz.app42.paas.sdk.csharp.social.SocialService socialService = serviceAPI
                .BuildSocialService ();
        // The access token is set on the service before it is checked for emptiness below.
        socialService.SetFbAccessToken (fbAccessToken);

        // any methods called by app42 unity api that receive callbacks
        // will have the callback parameter as the last parameter
        UnityCallBack callBack = new UnityCallBack ();
        // success
        callBack.OnCallbackSuccess = (object data) => {
            OnSuccess (data);
        };
        // failure
        callBack.OnCallbackFail = (object data) => {
            OnFail (data);
        };

        if (string.IsNullOrEmpty (fbAccessToken)) {
            OnFail (NULL_STRING);
            return;
        }
        if (string.IsNullOrEmpty(fbId)) {
            OnFail (NULL_STRING);
            return;
        }
        // fbId and fbAccessToken are sent to LinkUserFacebookAccount, and the SDK reply goes to
        // OnSuccess without a cast.
        socialService.LinkUserFacebookAccount (fbId, fbAccessToken, callBack);
    }

    /// <summary>
    /// Posts link with message using fbAccessToken; all three must be non-empty.
    /// </summary>
    public static void ShareLinkOnFB (string userName, int appIndex, string fbAccessToken, string link, string message, LANRITORPluginEventHandler OnSuccess, LANRITORPluginEventHandler OnFail)
    {
        // early out
        if (!LANRITORPlugin.isFacebookEnabled) {
            OnFail (LANRITORFacebookPlugin.NEED_COMPONENT);
            return;
        }
        string serviceAPIDictionaryKey = ConstructServiceAPIDictionaryKey (userName, appIndex.ToString ());
        if (!serviceAPIs.ContainsKey (serviceAPIDictionaryKey)) {
            LANRITORDebug.Log (INVALID_SERVICE_API_KEY);
            OnFail (INVALID_SERVICE_API_KEY);
            return;
        }
        ServiceAPI serviceAPI = serviceAPIs [serviceAPIDictionaryKey];
        com.shephertz.app42.paas.sdk.csharp.social.SocialService socialService = serviceAPI
                .BuildSocialService ();
        socialService.SetFbAccessToken (fbAccessToken);

        // any methods called by app42 unity api that receive callbacks
        // will have the callback parameter as the last parameter
        UnityCallBack callBack = new UnityCallBack ();
        // success
        callBack.OnCallbackSuccess = (object data) => {
            OnSuccess (data);
        };
        // failure
        callBack.OnCallbackFail = (object data) => {
            OnFail (data);
        };
        
        if (string.IsNullOrEmpty (fbAccessToken)) {
            OnFail (NULL_STRING);
            return;
        }
        if (string.IsNullOrEmpty (link)) {
            OnFail (NULL_STRING);
            return;
        }
        if (string.IsNullOrEmpty (message)) {
            OnFail (NULL_STRING);
            return;
        }
        // The token is passed explicitly here as well as set on the service.
        socialService.FacebookLinkPost (fbAccessToken, link, message, callBack);
    }

    /// <summary>
    /// Same as ShareLinkOnFB plus a custom thumbnail from picUrl with fileName and description;
    /// each of the six strings must be non-empty.
    /// </summary>
    public static void ShareLinkOnFBWithThumbnail (string userName, int appIndex, string fbAccessToken, string link, string message, string picUrl, string fileName, string description, LANRITORPluginEventHandler OnSuccess, LANRITORPluginEventHandler OnFail)
    {
        // early out
        if (!LANRITORPlugin.isFacebookEnabled) {
            OnFail (LANRITORFacebookPlugin.NEED_COMPONENT);
            return;
        }
        string serviceAPIDictionaryKey = ConstructServiceAPIDictionaryKey (userName, appIndex.ToString ());
        if (!serviceAPIs.ContainsKey (serviceAPIDictionaryKey)) {
            LANRITORDebug.Log (INVALID_SERVICE_API_KEY);
            OnFail (INVALID_SERVICE_API_KEY);
            return;
        }
        ServiceAPI serviceAPI = serviceAPIs [serviceAPIDictionaryKey];
        com.shephertz.app42.paas.sdk.csharp.social.SocialService socialService = serviceAPI
                .BuildSocialService ();
        socialService.SetFbAccessToken (fbAccessToken);

        // any methods called by app42 unity api that receive callbacks
        // will have the callback parameter as the last parameter
        UnityCallBack callBack = new UnityCallBack ();
        // success
        callBack.OnCallbackSuccess = (object data) => {
            OnSuccess (data);
        };
        // failure
        callBack.OnCallbackFail = (object data) => {
            OnFail (data);
        };
        
        if (string.IsNullOrEmpty (fbAccessToken)) {
            OnFail (NULL_STRING);
            return;
        }
        if (string.IsNullOrEmpty (link)) {
            OnFail (NULL_STRING);
            return;
        }
        if (string.IsNullOrEmpty (message)) {
            OnFail (NULL_STRING);
            return;
        }
        if (string.IsNullOrEmpty(picUrl)) {
            OnFail (NULL_STRING);
            return;
        }
        if (string.IsNullOrEmpty(fileName)) {
            OnFail (NULL_STRING);
            return;
        }
        if (string.IsNullOrEmpty(description)) {
            OnFail (NULL_STRING);
            return;
        }
        socialService.FacebookLinkPostWithCustomThumbnail (fbAccessToken, link, message, picUrl, fileName, description, callBack);
    }

    /// <summary>
    /// Updates the status for fbid. The token reaches the server only through SetFbAccessToken,
    /// since UpdateFacebookStatus takes just fbid and status.
    /// </summary>
    public static void UpdateFBStatus (string userName, int appIndex, string fbid, string fbAccessToken, string status, LANRITORPluginEventHandler OnSuccess, LANRITORPluginEventHandler OnFail)
    {
        // early out
        if (!LANRITORPlugin.isFacebookEnabled) {
            OnFail (LANRITORFacebookPlugin.NEED_COMPONENT);
            return;
        }
        string serviceAPIDictionaryKey = ConstructServiceAPIDictionaryKey (userName, appIndex.ToString ());
        if (!serviceAPIs.ContainsKey (serviceAPIDictionaryKey)) {
            LANRITORDebug.Log (INVALID_SERVICE_API_KEY);
            OnFail (INVALID_SERVICE_API_KEY);
            return;
        }
        ServiceAPI serviceAPI = serviceAPIs [serviceAPIDictionaryKey];
        com.shephertz.app42.paas.sdk.csharp.social.SocialService socialService = serviceAPI
                .BuildSocialService ();
        socialService.SetFbAccessToken (fbAccessToken);

        // any methods called by app42 unity api that receive callbacks
        // will have the callback parameter as the last parameter
        UnityCallBack callBack = new UnityCallBack ();
        // success
        callBack.OnCallbackSuccess = (object data) => {
            OnSuccess (data);
        };
        // failure
        callBack.OnCallbackFail = (object data) => {
            OnFail (data);
        };
        
        if (string.IsNullOrEmpty (fbAccessToken)) {
            OnFail (NULL_STRING);
            return;
        }
        if (string.IsNullOrEmpty (fbid)) {
            OnFail (NULL_STRING);
            return;
        }
        if (string.IsNullOrEmpty (status)) {
            OnFail (NULL_STRING);
            return;
        }        
        socialService.UpdateFacebookStatus (fbid, status, callBack);
    }

    /// <summary>
    /// Publishes the file at filePath, named fileName, with message through FacebookPublishStream.
    /// filePath is passed on as a string and is not checked for existence here.
    /// </summary>
    public static void PostToWall (string userName, int appIndex, string fbAccessToken, string fileName, string filePath, string message, LANRITORPluginEventHandler OnSuccess, LANRITORPluginEventHandler OnFail)
    {
        // early out
        if (!LANRITORPlugin.isFacebookEnabled) {
            OnFail (LANRITORFacebookPlugin.NEED_COMPONENT);
            return;
        }
        string serviceAPIDictionaryKey = ConstructServiceAPIDictionaryKey (userName, appIndex.ToString ());
        if (!serviceAPIs.ContainsKey (serviceAPIDictionaryKey)) {
            LANRITORDebug.Log (INVALID_SERVICE_API_KEY);
            OnFail (INVALID_SERVICE_API_KEY);
            return;
        }
        ServiceAPI serviceAPI = serviceAPIs [serviceAPIDictionaryKey];
        com.shephertz.app42.paas.sdk.csharp.social.SocialService socialService = serviceAPI
                .BuildSocialService ();
        socialService.SetFbAccessToken (fbAccessToken);

        // any methods called by app42 unity api that receive callbacks
        // will have the callback parameter as the last parameter
        UnityCallBack callBack = new UnityCallBack ();
        // success
        callBack.OnCallbackSuccess = (object data) => {
            OnSuccess (data);
        };
        // failure
        callBack.OnCallbackFail = (object data) => {
            OnFail (data);
        };
        
        if (string.IsNullOrEmpty (fbAccessToken)) {
            OnFail (NULL_STRING);
            return;
        }
        if (string.IsNullOrEmpty (fileName)) {
            OnFail (NULL_STRING);
            return;
        }
        if (string.IsNullOrEmpty (filePath)) {
            OnFail (NULL_STRING);
            return;
        }
        if (string.IsNullOrEmpty (message)) {
            OnFail (NULL_STRING);
            return;
        }
        socialService.FacebookPublishStream (fbAccessToken, fileName, filePath, message, callBack);
}

    /// <summary>
    /// Creates avatar avatarName from the Facebook profile of fbId. If App42 reports
    /// AVATAR_ALREADY_EXISTS, the old avatar is deleted through DeleteAvatar and creation is tried
    /// again.
    /// </summary>
    public static void UpdateAvatarFromFB (string userName, int appIndex, string fbId, string fbAccessToken, string avatarName, string description, LANRITORPluginEventHandler OnSuccess, LANRITORPluginEventHandler OnFail)
    {
        // early out
        if (!LANRITORPlugin.isFacebookEnabled) {
            OnFail (LANRITORFacebookPlugin.NEED_COMPONENT);
            return;
        }
        string serviceAPIDictionaryKey = ConstructServiceAPIDictionaryKey (userName, appIndex.ToString ());
        if (!serviceAPIs.ContainsKey (serviceAPIDictionaryKey)) {
            LANRITORDebug.Log (INVALID_SERVICE_API_KEY);
            OnFail (INVALID_SERVICE_API_KEY);
            return;
        }
        ServiceAPI serviceAPI = serviceAPIs [serviceAPIDictionaryKey];
        AvatarService avatarService = serviceAPI.BuildAvatarService ();
        avatarService.SetFbAccessToken (fbAccessToken);
        
        // any methods called by app42 unity api that receive callbacks
        // will have the callback parameter as the last parameter
        UnityCallBack callback = new UnityCallBack ();
        // success
        callback.OnCallbackSuccess = (object data) => {
            // Success data is cast to Avatar for both the first attempt and the retry, since both
            // use this callback.
            Avatar avatar = (Avatar)data;
            OnSuccess (avatar);
        };
        // failure
        callback.OnCallbackFail = (object data) => {
            // same avatar exists, make sure it's delete then upload new one
            if (data is App42BadParameterException) {
                App42BadParameterException caughtException = (App42BadParameterException)data;
                if (caughtException.GetAppErrorCode () == LANRITORApp42PluginErrorCode.AVATAR_ALREADY_EXISTS.GetHashCode ()) {
                    // The retry reuses the same avatarService and callback, so its outcome reaches
                    // OnSuccess or OnFail through the handlers defined here.
                    LANRITORPluginEventHandler onSuccessDeleteAvatar = (object dataDeleteAvatar) => {
                        // upload avatar
                        // assumes the FB user is the one returned from getting this avatar we are deleting to upload
                        avatarService.CreateAvatarFromFacebook (avatarName, fbId, fbAccessToken, description, callback);
                    };
                    LANRITORPluginEventHandler onFailDeleteAvatar = (object dataDeleteAvatar) => {
                        // failure deleting old avatar
                        OnFail (dataDeleteAvatar);
                    };
                    // DeleteAvatar builds its own avatar service from the same key and repeats the
                    // Facebook and argument checks.
                    DeleteAvatar (userName, appIndex, fbId, fbAccessToken, avatarName, onSuccessDeleteAvatar, onFailDeleteAvatar);
                    return;
                }
            }
            OnFail (data);
        };

        // Unlike the share methods, the id is checked before the token, so an empty fbId is the
        // failure reported when both are empty.
        if (string.IsNullOrEmpty (fbId)) {
            OnFail (NULL_STRING);
            return;
        }
        if (string.IsNullOrEmpty (avatarName)) {
            OnFail (NULL_STRING);
            return;
        }
        if (string.IsNullOrEmpty (fbAccessToken)) {
            OnFail (NULL_STRING);
            return;
        }
        if (string.IsNullOrEmpty (description)) {
            OnFail (NULL_STRING);
            return;
        }
        avatarService.CreateAvatarFromFacebook (avatarName, fbId, fbAccessToken, description, callback);
    }

    /// <summary>
    /// Fetches avatar avatarName for fbId. fbAccessToken is set on the service and must be
    /// non-empty, though GetAvatarByName itself takes only the name and the id.
    /// </summary>
    public static void GetAvatar (string userName, int appIndex, string fbId, string fbAccessToken, string avatarName, LANRITORPluginEventHandler OnSuccess, LANRITORPluginEventHandler OnFail)
    {
        // early out
        if (!LANRITORPlugin.isFacebookEnabled) {
            OnFail (LANRITORFacebookPlugin.NEED_COMPONENT);
            return;
        }
        string serviceAPIDictionaryKey = ConstructServiceAPIDictionaryKey (userName, appIndex.ToString ());
        if (!serviceAPIs.ContainsKey (serviceAPIDictionaryKey)) {
            LANRITORDebug.Log (INVALID_SERVICE_API_KEY);
            OnFail (INVALID_SERVICE_API_KEY);
            return;
        }
        ServiceAPI serviceAPI = serviceAPIs [serviceAPIDictionaryKey];
        AvatarService avatarService = serviceAPI.BuildAvatarService ();
        avatarService.SetFbAccessToken (fbAccessToken);
        
        // any methods called by app42 unity api that receive callbacks
        // will have the callback parameter as the last parameter
        UnityCallBack callback = new UnityCallBack ();
        // success
        callback.OnCallbackSuccess = (object data) => {
            Avatar avatar = (Avatar)data;
            OnSuccess (avatar);
        };
        // failure
        callback.OnCallbackFail = (object data) => {
            OnFail (data);
        };
        
        if (string.IsNullOrEmpty (fbId)) {
            OnFail (NULL_STRING);
            return;
        }
        if (string.IsNullOrEmpty (fbAccessToken)) {
            OnFail (NULL_STRING);
            return;
        }
        if (string.IsNullOrEmpty (avatarName)) {
            OnFail (NULL_STRING);
            return;
        }
        avatarService.GetAvatarByName (avatarName, fbId, callback);
    }

    /// <summary>
    /// Deletes avatar avatarName for fbId. DeleteAvatarByName takes the id first and the name
    /// second, the reverse of GetAvatarByName.
    /// </summary>
    public static void DeleteAvatar (string userName, int appIndex, string fbId, string fbAccessToken, string avatarName, LANRITORPluginEventHandler OnSuccess, LANRITORPluginEventHandler OnFail)
    {
        // early out
        if (!LANRITORPlugin.isFacebookEnabled) {
            OnFail (LANRITORFacebookPlugin.NEED_COMPONENT);
            return;
        }
        string serviceAPIDictionaryKey = ConstructServiceAPIDictionaryKey (userName, appIndex.ToString ());
        if (!serviceAPIs.ContainsKey (serviceAPIDictionaryKey)) {
            LANRITORDebug.Log (INVALID_SERVICE_API_KEY);
            OnFail (INVALID_SERVICE_API_KEY);
            return;
        }
        ServiceAPI serviceAPI = serviceAPIs [serviceAPIDictionaryKey];
        AvatarService avatarService = serviceAPI.BuildAvatarService ();
        avatarService.SetFbAccessToken (fbAccessToken);
        
        // any methods called by app42 unity api that receive callbacks
        // will have the callback parameter as the last parameter
        UnityCallBack callback = new UnityCallBack ();
        // success
        callback.OnCallbackSuccess = (object data) => {
            Avatar avatar = (Avatar)data;
            OnSuccess (avatar);
        };
        // failure
        callback.OnCallbackFail = (object data) => {
            OnFail (data);
        };
        
        if (string.IsNullOrEmpty (fbId)) {
            OnFail (NULL_STRING);
            return;
        }
        if (string.IsNullOrEmpty (fbAccessToken)) {
            OnFail (NULL_STRING);
            return;
        }
        if (string.IsNullOrEmpty (avatarName)) {
            OnFail (NULL_STRING);
            return;
        }
        avatarService.DeleteAvatarByName (fbId, avatarName, callback);
    }

    #endregion

    #region custom code

    /// <summary>
    /// Runs the server-side custom code named customCodeCall with jsonBody as input, attaching
    /// sessionId when given, and forwards the raw reply. jsonBody is passed on without checks.
    /// </summary>
    public static void DoCustomCode (string userName, int appIndex, string sessionId, string customCodeCall, SimpleJSON.JSONClass jsonBody, LANRITORPluginEventHandler OnSuccess, LANRITORPluginEventHandler OnFail)
    {
        string serviceAPIDictionaryKey = ConstructServiceAPIDictionaryKey (userName, appIndex.ToString ());
        if (!serviceAPIs.ContainsKey (serviceAPIDictionaryKey)) {
            LANRITORDebug.Log (INVALID_SERVICE_API_KEY);
            OnFail (INVALID_SERVICE_API_KEY);
            return;
        }
        ServiceAPI serviceAPI = serviceAPIs [serviceAPIDictionaryKey];
        CustomCodeService customCodeService = serviceAPI.BuildCustomCodeService ();

        // set session only if provided
        // using the dashboard to check if the data is stored under the correct user id seems to deny access you don't own unless session is used
        if (!string.IsNullOrEmpty (sessionId)) {
            customCodeService.SetSessionId (sessionId);
        }

        // any methods called by app42 unity api that receive callbacks
        // will have the callback parameter as the last parameter
        UnityCallBack callBack = new UnityCallBack ();
        // success
        callBack.OnCallbackSuccess = (object data) => {
            // The reply is passed on uncast; GetServerTime reads it through ToString.
            OnSuccess (data);
        };
        // failure
        callBack.OnCallbackFail = (object data) => {
            OnFail (data);
        };
        
        if (string.IsNullOrEmpty (customCodeCall)) {
            OnFail (NULL_STRING);
            return;
        }

        // Only the call name is validated before the request.
        customCodeService.RunJavaCode (customCodeCall, jsonBody, callBack);
    }

    #endregion

    public static void ResetVars ()
    {
        // New empty dictionaries replace the old ones. After this, service calls fail with
        // INVALID_SERVICE_API_KEY until CreateServiceAPIForUserName runs again.
        serviceAPIs = new Dictionary<string, ServiceAPI> ();
        adminSessionKeys = new Dictionary<string, string> ();
        
        // Drops the push relay and empties the stored device token, so push registration needs a
        // fresh token report.
        iosPushReceivedCallback = null;
        pushDeviceToken = string.Empty;
        pushListener = null;
    }

    /// <summary>
    /// Public alias that only calls ResetVars.
    /// </summary>
    public static void Reset ()
    {
        ResetVars ();
    }

    /* data init invoked only once per user name, app index combo
     */

    protected static void InitializeAdminUser (string userName, int appIndex, LANRITORPluginEventHandler OnSuccess, LANRITORPluginEventHandler OnFail)
    {
        // Creates the admin account from LANRITORApp42PluginConfig entries at appIndex with the
        // Admin role. On success, the session id of the returned User is kept in adminSessionKeys
        // under the caller's key.
        string serviceAPIDictionaryKey = ConstructServiceAPIDictionaryKey (userName, appIndex.ToString ());
        if (!serviceAPIs.ContainsKey (serviceAPIDictionaryKey)) {
            LANRITORDebug.Log (INVALID_SERVICE_API_KEY);
            OnFail (INVALID_SERVICE_API_KEY);
            return;
        }

        ServiceAPI serviceAPI = serviceAPIs [serviceAPIDictionaryKey];
        UserService userService = serviceAPI.BuildUserService ();
        
        // any methods called by app42 unity api that receive callbacks
        // will have the callback parameter as the last parameter
        UnityCallBack callBack = new UnityCallBack ();
        // success
        callBack.OnCallbackSuccess = (object data) => {
            LANRITORDebug.Log("success data: " + data);
            User user = (User)data;
            adminSessionKeys[serviceAPIDictionaryKey] = user.GetSessionId();
            
            OnSuccess (data);
        };
        // failure
        callBack.OnCallbackFail = (object data) => {
            if (data is App42BadParameterException) {
                App42BadParameterException caughtException = (App42BadParameterException)data;
                // An existing admin counts as success, but OnSuccess then receives the exception
                // object, and adminSessionKeys is not filled for this key.
                if (caughtException.GetAppErrorCode () == LANRITORApp42PluginErrorCode.USER_ALREADY_EXIST.GetHashCode ()) {
                    LANRITORDebug.Log ("tried to create admin user but admin user already exists");
                    OnSuccess (data);
                    return;
                }
            }
            LANRITORDebug.Log ("can't authenticate admin user, make sure to create the user manually in the dashboard, or check the keys: " + data);
            OnFail (data);
        };
        
        // create a special admin user based on LANRITORApp42PluginConfig variables
        if (string.IsNullOrEmpty (LANRITORApp42PluginConfig.adminUserName [appIndex])) {
            // The admin config arrays are indexed by appIndex without a range check; an empty
            // name, password or email fails before any request.
            OnFail (NULL_STRING);
            return;
        }
        if (string.IsNullOrEmpty (LANRITORApp42PluginConfig.adminPassword [appIndex])) {
            OnFail (NULL_STRING);
            return;
        }
        if (string.IsNullOrEmpty (LANRITORApp42PluginConfig.adminEmail [appIndex])) {
            OnFail (NULL_STRING);
            return;
        }
        List<string> userRoleList = new List<string> ();
        userRoleList.Add (ROLE_ADMIN);
        // This CreateUser overload takes a role list, here holding only ROLE_ADMIN, unlike the
        // call in CreateUser above.
        userService.CreateUser (LANRITORApp42PluginConfig.adminUserName [appIndex], LANRITORApp42PluginConfig.adminPassword [appIndex], LANRITORApp42PluginConfig.adminEmail [appIndex], userRoleList, callBack);
    }

    /// <summary>
    /// Sets up the Admin documents. It wraps OnSuccess/OnFail in a UnityCallBack and passes its
    /// delegates on, so InitializeAppVersionCollection runs first and InitializeAppBitcoinTrigger
    /// second, stopping at the first failure.
    /// </summary>
    protected static void InitializeBackendAppCollections (string userName, int appIndex, LANRITORPluginEventHandler OnSuccess, LANRITORPluginEventHandler OnFail)
    {
        // any methods called by app42 unity api that receive callbacks
        // will have the callback parameter as the last parameter
        UnityCallBack callBack = new UnityCallBack ();
        // success
        callBack.OnCallbackSuccess = (object data) => {
            OnSuccess (data);
        };
        // failure
        callBack.OnCallbackFail = (object data) => {
            OnFail (data);
        };

        // chain apps info collection first
        InitializeAppVersionCollection (userName, appIndex, callBack.OnCallbackSuccess, callBack.OnCallbackFail);
    }

    protected static void InitializeAppVersionCollection (string userName, int appIndex, LANRITORPluginEventHandler OnSuccess, LANRITORPluginEventHandler OnFail)
    {
        string serviceAPIDictionaryKey = ConstructServiceAPIDictionaryKey (userName, appIndex.ToString ());
        // No service lookup happens in InitializeBackendAppCollections, so this check is where an
        // unknown user/index pair fails in that chain.
        if (!serviceAPIs.ContainsKey (serviceAPIDictionaryKey)) {
            LANRITORDebug.Log (INVALID_SERVICE_API_KEY);
            OnFail (INVALID_SERVICE_API_KEY);
            return;
        }

        ServiceAPI serviceAPI = serviceAPIs [serviceAPIDictionaryKey];
        StorageService storageService = serviceAPI.BuildStorageService ();

        // A default-constructed AdminDataContentVersion is stored, so the saved fields are that
        // class's defaults; CheckClientVersion later compares its android_ver.
        AdminDataContentVersion versionData = new AdminDataContentVersion ();

        // set the version info for that app
        // any methods called by app42 unity api that receive callbacks
        // will have the callback parameter as the last parameter
        UnityCallBack callBack = new UnityCallBack ();
        // success
        callBack.OnCallbackSuccess = (object data) => {
            // The second write starts only after the first succeeds, and the result of the second
            // write is what reaches OnSuccess.
            LANRITORDebug.Log ("saved client version data");

            UnityCallBack bitcoinRewardTriggerCallBack = new UnityCallBack ();
            // success
            bitcoinRewardTriggerCallBack.OnCallbackSuccess = (object dataBitcoinRewardTrigger) => {
                OnSuccess (dataBitcoinRewardTrigger);
            };
            // failure
            bitcoinRewardTriggerCallBack.OnCallbackFail = (object dataBitcoinRewardTrigger) => {
                OnFail (dataBitcoinRewardTrigger);
            };
            InitializeAppBitcoinTrigger (userName, appIndex, bitcoinRewardTriggerCallBack.OnCallbackSuccess, bitcoinRewardTriggerCallBack.OnCallbackFail);
        };
        // failure
        callBack.OnCallbackFail = (object data) => {
            OnFail (data);
        };

        // Stored in the Admin collection under dataContent = clientver, the same pair
        // CheckClientVersion searches for.
        storageService.SaveOrUpdateDocumentByKeyValue (LANRITORApp42PluginConfig.databaseNames [appIndex], COLLECTION_ADMIN, COLLECTION_ADMIN_DATA_CONTENT, COLLECTION_ADMIN_DATA_CLIENT_VER, JsonWriter.Serialize (versionData), callBack);
    }

    protected static void InitializeAppBitcoinTrigger (string userName, int appIndex, LANRITORPluginEventHandler OnSuccess, LANRITORPluginEventHandler OnFail)
    {
        string serviceAPIDictionaryKey = ConstructServiceAPIDictionaryKey (userName, appIndex.ToString ());
        if (!serviceAPIs.ContainsKey (serviceAPIDictionaryKey)) {
            LANRITORDebug.Log (INVALID_SERVICE_API_KEY);
            OnFail (INVALID_SERVICE_API_KEY);
            return;
        }
        
        ServiceAPI serviceAPI = serviceAPIs [serviceAPIDictionaryKey];
        StorageService storageService = serviceAPI.BuildStorageService ();

        // Default-constructed like the version data, and written under dataContent =
        // bitcoinrewardtrigger.
        AdminDataContentBitcoinNextTrigger bitcoinRewardTriggerData = new AdminDataContentBitcoinNextTrigger ();

        // any methods called by app42 unity api that receive callbacks
        // will have the callback parameter as the last parameter
        UnityCallBack callBack = new UnityCallBack ();
        // success
        callBack.OnCallbackSuccess = (object data) => {
            LANRITORDebug.Log ("saved client bitcoin reward trigger data");
            OnSuccess (data);
        };
        // failure
        callBack.OnCallbackFail = (object data) => {
            OnFail (data);
        };

        // Save-or-update on the same key/value pair, so running the setup again targets the same
        // document.
        storageService.SaveOrUpdateDocumentByKeyValue (LANRITORApp42PluginConfig.databaseNames [appIndex], COLLECTION_ADMIN, COLLECTION_ADMIN_DATA_CONTENT, COLLECTION_ADMIN_DATA_BITCOIN_REWARD_TRIGGER, JsonWriter.Serialize (bitcoinRewardTriggerData), callBack);
    }

    /// <summary>
    /// Every entry in serviceAPIs and adminSessionKeys uses this format: userName, then
    /// LANRITORHelper.UNDERSCORE, then the index as text. A null userName concatenates as empty, so
    /// the key then starts with the separator.
    /// </summary>
    public static string ConstructServiceAPIDictionaryKey (string userName, string appIndex)
    {
        return userName + LANRITORHelper.UNDERSCORE + appIndex;
    }
}
