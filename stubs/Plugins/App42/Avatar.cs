// Stand-in of the App42 (ShepHertz) backend SDK's avatar service: named avatars of a Facebook user
// made from the Facebook profile picture, kept in the app's in-process store (see App42Core.cs).
// Making one needs the access token the Facebook id was last linked with (social service).
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace com.shephertz.app42.paas.sdk.csharp.avatar
{
	/// <summary>One avatar: its user, name, picture URL and description.</summary>
	public class Avatar
	{
		private readonly string userName;
		private readonly string name;
		private readonly string url;
		private readonly string description;
		private readonly DateTime createdOn;

		internal Avatar(App42AvatarRecord record)
		{
			userName = record.userName;
			name = record.name;
			url = record.url;
			description = record.description;
			createdOn = record.createdOn;
		}

		public override string ToString()
		{
			Dictionary<string, object> fields = new Dictionary<string, object>();
			fields["userName"] = userName;
			fields["name"] = name;
			fields["url"] = url;
			fields["description"] = description;
			fields["createdOn"] = createdOn.ToString("o");
			return JsonConvert.SerializeObject(fields);
		}
	}

	public class AvatarService
	{
		private readonly App42App app;
		// Kept as the game sets it; CreateAvatarFromFacebook is given its token, and reading or
		// deleting an avatar needs none.
		private string fbAccessToken;

		internal AvatarService(App42App app)
		{
			this.app = app;
		}

		public void SetFbAccessToken(string fbAccessToken)
		{
			this.fbAccessToken = fbAccessToken;
		}

		/// <summary>
		/// Makes the avatar <paramref name="avatarName"/> of the Facebook user from its profile
		/// picture. A token that is not the one the id was last linked with fails with
		/// App42BadParameterException 3805; a name the user has already fails with
		/// App42BadParameterException AVATAR_ALREADY_EXISTS (3700).
		/// </summary>
		public void CreateAvatarFromFacebook(string avatarName, string fbId, string accessToken, string description, App42CallBack callBack)
		{
			Avatar result = null;
			App42Exception error = null;
			lock (app) {
				if (!app.IsFacebookTokenLinked(fbId, accessToken)) {
					error = App42App.FacebookTokenNotValid(accessToken);
				}
				else if (Find(fbId, avatarName) != null) {
					error = new App42BadParameterException(App42Code.AVATAR_ALREADY_EXISTS, "Bad Request", "Avatar with the name '" + avatarName + "' already exists for the user '" + fbId + "'.");
				}
				else {
					App42AvatarRecord record = new App42AvatarRecord();
					record.userName = fbId;
					record.name = avatarName;
					record.url = "https://graph.facebook.com/" + fbId + "/picture?type=large";
					record.description = description;
					record.createdOn = DateTime.UtcNow;
					app.avatars.Add(record);
					result = new Avatar(record);
				}
			}
			App42App.Answer(callBack, result, error);
		}

		/// <summary>The user's avatar of that name; none is AVATAR_NOT_FOUND (3701).</summary>
		public void GetAvatarByName(string avatarName, string userName, App42CallBack callBack)
		{
			Avatar result = null;
			App42Exception error = null;
			lock (app) {
				App42AvatarRecord record = Find(userName, avatarName);
				if (record == null) {
					error = AvatarNotFound(userName, avatarName);
				}
				else {
					result = new Avatar(record);
				}
			}
			App42App.Answer(callBack, result, error);
		}

		/// <summary>Removes the user's avatar of that name and answers it; none is AVATAR_NOT_FOUND (3701).</summary>
		public void DeleteAvatarByName(string userName, string avatarName, App42CallBack callBack)
		{
			Avatar result = null;
			App42Exception error = null;
			lock (app) {
				App42AvatarRecord record = Find(userName, avatarName);
				if (record == null) {
					error = AvatarNotFound(userName, avatarName);
				}
				else {
					app.avatars.Remove(record);
					result = new Avatar(record);
				}
			}
			App42App.Answer(callBack, result, error);
		}

		private App42AvatarRecord Find(string userName, string avatarName)
		{
			return app.avatars.Find(avatar => avatar.userName == userName && avatar.name == avatarName);
		}

		private static App42Exception AvatarNotFound(string userName, string avatarName)
		{
			return new App42Exception(404, App42Code.AVATAR_NOT_FOUND, "Not Found", "Avatar with the name '" + avatarName + "' does not exist for the user '" + userName + "'.");
		}
	}
}
