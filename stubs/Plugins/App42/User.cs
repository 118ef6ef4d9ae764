// Stand-in of the App42 (ShepHertz) backend SDK's user service: users with passwords, login
// sessions and logout, kept in the app's in-process store (see App42Core.cs).
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace com.shephertz.app42.paas.sdk.csharp.user
{
	/// <summary>A user as the backend answers it. sessionId is set only by Authenticate.</summary>
	public class User
	{
		public string userName;
		public string sessionId;
		private readonly string email;
		private readonly List<string> roleList;

		internal User(App42UserRecord record, string sessionId)
		{
			userName = record.userName;
			email = record.email;
			roleList = new List<string>(record.roles);
			this.sessionId = sessionId;
		}

		public string GetSessionId()
		{
			return sessionId;
		}

		public override string ToString()
		{
			Dictionary<string, object> fields = new Dictionary<string, object>();
			fields["userName"] = userName;
			fields["email"] = email;
			fields["roles"] = roleList;
			fields["sessionId"] = sessionId;
			return JsonConvert.SerializeObject(fields);
		}
	}

	public class UserService
	{
		private readonly App42App app;
		// Kept as the game sets it; Logout is given its session id.
		private string sessionId;

		internal UserService(App42App app)
		{
			this.app = app;
		}

		public void SetSessionId(string sessionId)
		{
			this.sessionId = sessionId;
		}

		public void CreateUser(string userName, string password, string emailAddress, App42CallBack callBack)
		{
			CreateUser(userName, password, emailAddress, null, callBack);
		}

		/// <summary>A name that is taken fails with App42BadParameterException USER_ALREADY_EXISTS (2001).</summary>
		public void CreateUser(string userName, string password, string emailAddress, IList<string> roleList, App42CallBack callBack)
		{
			User result = null;
			App42Exception error = null;
			lock (app) {
				if (app.users.ContainsKey(userName)) {
					error = new App42BadParameterException(App42Code.USER_ALREADY_EXISTS, "Bad Request", "The request parameters are invalid. Username '" + userName + "' already exists.");
				}
				else {
					App42UserRecord record = new App42UserRecord();
					record.userName = userName;
					record.password = password;
					record.email = emailAddress;
					if (roleList != null) {
						record.roles.AddRange(roleList);
					}
					app.users[userName] = record;
					result = new User(record, null);
				}
			}
			App42App.Answer(callBack, result, error);
		}

		public void GetUser(string userName, App42CallBack callBack)
		{
			User result = null;
			App42Exception error = null;
			lock (app) {
				App42UserRecord record;
				if (app.users.TryGetValue(userName, out record)) {
					result = new User(record, null);
				}
				else {
					error = UserNotFound(userName);
				}
			}
			App42App.Answer(callBack, result, error);
		}

		/// <summary>Opens a new session for the user: the answer's sessionId names it.</summary>
		public void Authenticate(string userName, string password, App42CallBack callBack)
		{
			User result = null;
			App42Exception error = null;
			lock (app) {
				App42UserRecord record;
				if (!app.users.TryGetValue(userName, out record)) {
					error = UserNotFound(userName);
				}
				else if (record.password != password) {
					error = new App42Exception(401, App42Code.USER_PASSWORD_MISMATCH, "UnAuthorized Access", "Username/Password did not match. Authentication failed.");
				}
				else {
					string newSessionId = Guid.NewGuid().ToString("N");
					app.sessions[newSessionId] = userName;
					result = new User(record, newSessionId);
				}
			}
			App42App.Answer(callBack, result, error);
		}

		/// <summary>Closes the session; the answer is its user, with no session.</summary>
		public void Logout(string sessionId, App42CallBack callBack)
		{
			User result = null;
			App42Exception error = null;
			lock (app) {
				string userName;
				App42UserRecord record;
				if (sessionId == null || !app.sessions.TryGetValue(sessionId, out userName)) {
					error = new App42Exception(404, App42Code.SESSION_NOT_FOUND, "Not Found", "Session with the id '" + sessionId + "' does not exist.");
				}
				else {
					app.sessions.Remove(sessionId);
					if (app.users.TryGetValue(userName, out record)) {
						result = new User(record, null);
					}
					else {
						error = UserNotFound(userName);
					}
				}
			}
			App42App.Answer(callBack, result, error);
		}

		private static App42Exception UserNotFound(string userName)
		{
			return new App42Exception(404, App42Code.USER_NOT_FOUND, "Not Found", "User by the name '" + userName + "' does not exist.");
		}
	}
}
