// Stand-in of the App42 (ShepHertz) backend SDK: ServiceAPI, the callback interface, the exceptions
// and the in-process backend that every service works on. No network: each app (api key) keeps its
// users, sessions, documents, files, device tokens, pushes, Facebook links, posts and avatars in a
// static store shared by all ServiceAPI instances made with that api key. Answers come synchronously.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace com.shephertz.app42.paas.sdk.csharp
{
	/// <summary>The receiver of a service call's answer: one of the two methods is called once.</summary>
	public interface App42CallBack
	{
		void OnSuccess(object response);
		void OnException(Exception e);
	}

	/// <summary>
	/// An error from the backend. ToString gives the error as JSON with "httpErrorCode",
	/// "appErrorCode", "message" and "details" at the top level.
	/// </summary>
	public class App42Exception : Exception
	{
		private readonly int httpErrorCode;
		private readonly int appErrorCode;
		private readonly string details;

		internal App42Exception(int httpErrorCode, int appErrorCode, string message, string details) : base(message)
		{
			this.httpErrorCode = httpErrorCode;
			this.appErrorCode = appErrorCode;
			this.details = details;
		}

		public int GetAppErrorCode()
		{
			return appErrorCode;
		}

		public override string ToString()
		{
			Dictionary<string, object> fault = new Dictionary<string, object>();
			fault["httpErrorCode"] = httpErrorCode;
			fault["appErrorCode"] = appErrorCode;
			fault["message"] = Message;
			fault["details"] = details;
			return JsonConvert.SerializeObject(fault);
		}
	}

	/// <summary>An error about the request's arguments or a conflict with stored data (HTTP 400).</summary>
	public class App42BadParameterException : App42Exception
	{
		internal App42BadParameterException(int appErrorCode, string message, string details) : base(400, appErrorCode, message, details)
		{
		}
	}

	/// <summary>Entry point: builds the services of one app, named by its api key.</summary>
	public class ServiceAPI
	{
		private readonly App42App app;

		// The secret key is not checked: every caller of this stand-in is trusted.
		public ServiceAPI(string apiKey, string secretKey)
		{
			app = App42App.ForApiKey(apiKey);
		}

		public user.UserService BuildUserService()
		{
			return new user.UserService(app);
		}

		public storage.StorageService BuildStorageService()
		{
			return new storage.StorageService(app);
		}

		public upload.UploadService BuildUploadService()
		{
			return new upload.UploadService(app);
		}

		public pushNotification.PushNotificationService BuildPushNotificationService()
		{
			return new pushNotification.PushNotificationService(app);
		}

		public customcode.CustomCodeService BuildCustomCodeService()
		{
			return new customcode.CustomCodeService(app);
		}

		public avatar.AvatarService BuildAvatarService()
		{
			return new avatar.AvatarService(app);
		}

		public social.SocialService BuildSocialService()
		{
			return new social.SocialService(app);
		}
	}

	/// <summary>The error codes this backend raises (appErrorCode).</summary>
	internal static class App42Code
	{
		public const int SESSION_NOT_VALID = 1401;

		public const int DEVICE_TOKEN_ALREADY_EXISTS = 1700;
		public const int DEVICE_HAS_NO_TOKENS = 1701;
		public const int USER_HAS_NO_DEVICES = 1702;

		public const int CUSTOM_CODE_NOT_FOUND = 1800;

		public const int USER_NOT_FOUND = 2000;
		public const int USER_ALREADY_EXISTS = 2001;
		public const int USER_PASSWORD_MISMATCH = 2002;
		public const int SESSION_NOT_FOUND = 2003;

		public const int FILE_NOT_FOUND = 2100;
		public const int FILE_ALREADY_EXISTS = 2101;

		public const int DOCUMENT_NOT_FOUND = 2600;
		public const int DOCUMENT_NOT_JSON = 2601;

		public const int AVATAR_ALREADY_EXISTS = 3700;
		public const int AVATAR_NOT_FOUND = 3701;

		public const int FACEBOOK_ACCESS_TOKEN_NOT_VALID = 3805;
		public const int FACEBOOK_FILE_NOT_FOUND = 3806;
	}

	internal class App42UserRecord
	{
		public string userName;
		public string password;
		public string email;
		public List<string> roles = new List<string>();
	}

	internal class App42DocumentRecord
	{
		public string docId;
		public string dbName;
		public string collectionName;
		public string owner;
		public string json;
	}

	internal class App42FileRecord
	{
		public string userName;
		public string name;
		public string url;
	}

	internal class App42DeviceRecord
	{
		public string userName;
		public string deviceToken;
		public string deviceType;
	}

	internal class App42PushRecord
	{
		public string userName;
		public string message;
		public List<string> deviceTokens;
		public DateTime sentOn;
	}

	internal class App42FacebookPostRecord
	{
		public string kind;
		public string fbId;
		public string accessToken;
		public string link;
		public string message;
		public string picUrl;
		public string fileName;
		public string description;
		public DateTime postedOn;
	}

	internal class App42AvatarRecord
	{
		public string userName;
		public string name;
		public string url;
		public string description;
		public DateTime createdOn;
	}

	/// <summary>
	/// The backend of one app. Services lock it while they read or change it and answer the
	/// callback after the lock is released.
	/// </summary>
	internal class App42App
	{
		private static readonly Dictionary<string, App42App> apps = new Dictionary<string, App42App>();

		public readonly Dictionary<string, App42UserRecord> users = new Dictionary<string, App42UserRecord>();
		// session id -> user name
		public readonly Dictionary<string, string> sessions = new Dictionary<string, string>();
		public readonly List<App42DocumentRecord> documents = new List<App42DocumentRecord>();
		// Nothing in the game uploads a file: the files are put here as the App42 console does (UploadFileForUser).
		public readonly List<App42FileRecord> files = new List<App42FileRecord>();
		public readonly List<App42DeviceRecord> devices = new List<App42DeviceRecord>();
		public readonly List<App42PushRecord> pushes = new List<App42PushRecord>();
		// Facebook user id (or user name) -> the access token it was last linked with
		public readonly Dictionary<string, string> facebookLinks = new Dictionary<string, string>();
		public readonly List<App42FacebookPostRecord> facebookPosts = new List<App42FacebookPostRecord>();
		public readonly List<App42AvatarRecord> avatars = new List<App42AvatarRecord>();
		public int nextDocId = 1;

		public static App42App ForApiKey(string apiKey)
		{
			string key = apiKey ?? string.Empty;
			lock (apps) {
				App42App app;
				if (!apps.TryGetValue(key, out app)) {
					app = new App42App();
					apps[key] = app;
				}
				return app;
			}
		}

		/// <summary>
		/// The user of a session id set on a service: null when no session is set. A session that is
		/// not open (never given, or logged out) is an error. Call inside the lock.
		/// </summary>
		public string SessionUser(string sessionId, out App42Exception error)
		{
			error = null;
			if (string.IsNullOrEmpty(sessionId)) {
				return null;
			}
			string userName;
			if (!sessions.TryGetValue(sessionId, out userName)) {
				error = new App42Exception(401, App42Code.SESSION_NOT_VALID, "UnAuthorized Access", "The session id '" + sessionId + "' is not valid or has expired.");
				return null;
			}
			return userName;
		}

		/// <summary>Whether the access token is the one the Facebook id was last linked with. Call inside the lock.</summary>
		public bool IsFacebookTokenLinked(string fbId, string accessToken)
		{
			string linked;
			return !string.IsNullOrEmpty(accessToken) && fbId != null && facebookLinks.TryGetValue(fbId, out linked) && linked == accessToken;
		}

		/// <summary>Whether some Facebook id was last linked with this access token. Call inside the lock.</summary>
		public bool IsFacebookTokenLinked(string accessToken)
		{
			return !string.IsNullOrEmpty(accessToken) && facebookLinks.ContainsValue(accessToken);
		}

		public static App42Exception FacebookTokenNotValid(string accessToken)
		{
			return new App42BadParameterException(App42Code.FACEBOOK_ACCESS_TOKEN_NOT_VALID, "Bad Request", "The Facebook access token '" + accessToken + "' is not valid or has expired. Link the Facebook account again.");
		}

		/// <summary>Hands the answer to the callback: the error if there is one, else the result.</summary>
		public static void Answer(App42CallBack callBack, object result, App42Exception error)
		{
			if (callBack == null) {
				return;
			}
			if (error != null) {
				callBack.OnException(error);
			}
			else {
				callBack.OnSuccess(result);
			}
		}
	}
}
