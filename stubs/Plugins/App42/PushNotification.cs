// Stand-in of the App42 (ShepHertz) backend SDK's push notification service: device tokens per user
// and the push messages sent to them, kept in the app's in-process store (see App42Core.cs). A
// message is recorded, not delivered to any device.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace com.shephertz.app42.paas.sdk.csharp.pushNotification
{
	/// <summary>The device types a token is stored with.</summary>
	public static class DeviceType
	{
		public const string ANDROID = "ANDROID";
		public const string WP7 = "WP7";
	}

	/// <summary>The answer of a push call: the user, and the token or the message concerned.</summary>
	public class PushNotification
	{
		private readonly string userName;
		private readonly string deviceToken;
		private readonly string type;
		private readonly string message;
		private readonly int deviceCount;

		internal PushNotification(string userName, string deviceToken, string type, string message, int deviceCount)
		{
			this.userName = userName;
			this.deviceToken = deviceToken;
			this.type = type;
			this.message = message;
			this.deviceCount = deviceCount;
		}

		public override string ToString()
		{
			Dictionary<string, object> fields = new Dictionary<string, object>();
			fields["userName"] = userName;
			fields["deviceToken"] = deviceToken;
			fields["type"] = type;
			fields["message"] = message;
			fields["deviceCount"] = deviceCount;
			return JsonConvert.SerializeObject(fields);
		}
	}

	public class PushNotificationService
	{
		private readonly App42App app;
		private string sessionId;

		internal PushNotificationService(App42App app)
		{
			this.app = app;
		}

		public void SetSessionId(string sessionId)
		{
			this.sessionId = sessionId;
		}

		/// <summary>
		/// Stores the device token for the user. A token that is stored already (for any user) fails
		/// with App42BadParameterException DEVICE_TOKEN_ALREADY_EXISTS (1700).
		/// </summary>
		public void StoreDeviceToken(string userName, string deviceToken, string deviceType, App42CallBack callBack)
		{
			PushNotification result = null;
			App42Exception error = null;
			lock (app) {
				app.SessionUser(sessionId, out error);
				if (error == null) {
					if (app.devices.Exists(device => device.deviceToken == deviceToken)) {
						error = new App42BadParameterException(App42Code.DEVICE_TOKEN_ALREADY_EXISTS, "Bad Request", "The device token '" + deviceToken + "' is already registered.");
					}
					else {
						App42DeviceRecord record = new App42DeviceRecord();
						record.userName = userName;
						record.deviceToken = deviceToken;
						record.deviceType = deviceType;
						app.devices.Add(record);
						result = new PushNotification(userName, deviceToken, deviceType, null, app.devices.FindAll(device => device.userName == userName).Count);
					}
				}
			}
			App42App.Answer(callBack, result, error);
		}

		/// <summary>Removes every token of the user. A user with none fails with DEVICE_HAS_NO_TOKENS (1701).</summary>
		public void DeleteAllDevices(string userName, App42CallBack callBack)
		{
			PushNotification result = null;
			App42Exception error = null;
			lock (app) {
				app.SessionUser(sessionId, out error);
				if (error == null) {
					int removed = app.devices.RemoveAll(device => device.userName == userName);
					if (removed == 0) {
						error = new App42Exception(404, App42Code.DEVICE_HAS_NO_TOKENS, "Not Found", "The user '" + userName + "' has no device tokens.");
					}
					else {
						result = new PushNotification(userName, null, null, null, removed);
					}
				}
			}
			App42App.Answer(callBack, result, error);
		}

		/// <summary>Records the message for every device of the user. A user with none fails with USER_HAS_NO_DEVICES (1702).</summary>
		public void SendPushMessageToUser(string userName, string message, App42CallBack callBack)
		{
			PushNotification result = null;
			App42Exception error = null;
			lock (app) {
				app.SessionUser(sessionId, out error);
				if (error == null) {
					List<App42DeviceRecord> targets = app.devices.FindAll(device => device.userName == userName);
					if (targets.Count == 0) {
						error = new App42Exception(404, App42Code.USER_HAS_NO_DEVICES, "Not Found", "No device is registered for the user '" + userName + "'.");
					}
					else {
						App42PushRecord record = new App42PushRecord();
						record.userName = userName;
						record.message = message;
						record.deviceTokens = targets.ConvertAll(device => device.deviceToken);
						record.sentOn = DateTime.UtcNow;
						app.pushes.Add(record);
						result = new PushNotification(userName, null, null, message, targets.Count);
					}
				}
			}
			App42App.Answer(callBack, result, error);
		}
	}
}
