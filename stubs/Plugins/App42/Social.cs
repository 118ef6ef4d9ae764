// Stand-in of the App42 (ShepHertz) backend SDK's social service: links a Facebook id to its access
// token and records the status updates and posts made with a linked token, in the app's in-process
// store (see App42Core.cs). Nothing reaches Facebook. A token that is not the one last linked
// counts as expired: App42BadParameterException 3805, cured by linking the account again.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace com.shephertz.app42.paas.sdk.csharp.social
{
	/// <summary>The answer of a social call: the user and what was linked or posted.</summary>
	public class Social
	{
		private readonly Dictionary<string, object> fields = new Dictionary<string, object>();

		internal Social(string userName, string facebookAccessToken)
		{
			fields["userName"] = userName;
			fields["facebookAccessToken"] = facebookAccessToken;
		}

		internal Social(App42FacebookPostRecord post)
		{
			fields["userName"] = post.fbId;
			fields["facebookAccessToken"] = post.accessToken;
			fields["kind"] = post.kind;
			fields["status"] = post.kind == "status" ? post.message : null;
			fields["link"] = post.link;
			fields["message"] = post.message;
			fields["picUrl"] = post.picUrl;
			fields["fileName"] = post.fileName;
			fields["description"] = post.description;
			fields["postedOn"] = post.postedOn.ToString("o");
		}

		public override string ToString()
		{
			return JsonConvert.SerializeObject(fields);
		}
	}

	public class SocialService
	{
		private readonly App42App app;
		private string fbAccessToken;

		internal SocialService(App42App app)
		{
			this.app = app;
		}

		public void SetFbAccessToken(string fbAccessToken)
		{
			this.fbAccessToken = fbAccessToken;
		}

		/// <summary>Links the user (here a Facebook id) to the access token; a later link replaces it.</summary>
		public void LinkUserFacebookAccount(string userName, string accessToken, App42CallBack callBack)
		{
			Social result;
			lock (app) {
				app.facebookLinks[userName] = accessToken;
				result = new Social(userName, accessToken);
			}
			App42App.Answer(callBack, result, null);
		}

		/// <summary>Records the status of the linked user; the service's access token must be the one it was linked with.</summary>
		public void UpdateFacebookStatus(string userName, string status, App42CallBack callBack)
		{
			App42FacebookPostRecord post = new App42FacebookPostRecord();
			post.kind = "status";
			post.fbId = userName;
			post.accessToken = fbAccessToken;
			post.message = status;
			Post(post, callBack);
		}

		public void FacebookLinkPost(string accessToken, string link, string message, App42CallBack callBack)
		{
			App42FacebookPostRecord post = new App42FacebookPostRecord();
			post.kind = "link";
			post.accessToken = accessToken;
			post.link = link;
			post.message = message;
			Post(post, callBack);
		}

		public void FacebookLinkPostWithCustomThumbnail(string accessToken, string link, string message, string pictureUrl, string fileName, string description, App42CallBack callBack)
		{
			App42FacebookPostRecord post = new App42FacebookPostRecord();
			post.kind = "link";
			post.accessToken = accessToken;
			post.link = link;
			post.message = message;
			post.picUrl = pictureUrl;
			post.fileName = fileName;
			post.description = description;
			Post(post, callBack);
		}

		/// <summary>Posts a local picture file with a message; a file that is not there is an error (3806).</summary>
		public void FacebookPublishStream(string accessToken, string fileName, string filePath, string message, App42CallBack callBack)
		{
			App42FacebookPostRecord post = new App42FacebookPostRecord();
			post.kind = "stream";
			post.accessToken = accessToken;
			post.fileName = fileName;
			post.message = message;
			if (!System.IO.File.Exists(filePath)) {
				App42App.Answer(callBack, null, new App42BadParameterException(App42Code.FACEBOOK_FILE_NOT_FOUND, "Bad Request", "The file '" + filePath + "' does not exist."));
				return;
			}
			Post(post, callBack);
		}

		// Records the post when its token is the one linked to its user (given), or to any user
		// (not given: the user is then the one linked with that token).
		private void Post(App42FacebookPostRecord post, App42CallBack callBack)
		{
			Social result = null;
			App42Exception error = null;
			lock (app) {
				bool isTokenLinked = post.fbId != null ? app.IsFacebookTokenLinked(post.fbId, post.accessToken) : app.IsFacebookTokenLinked(post.accessToken);
				if (!isTokenLinked) {
					error = App42App.FacebookTokenNotValid(post.accessToken);
				}
				else {
					if (post.fbId == null) {
						foreach (KeyValuePair<string, string> link in app.facebookLinks) {
							if (link.Value == post.accessToken) {
								post.fbId = link.Key;
								break;
							}
						}
					}
					post.postedOn = DateTime.UtcNow;
					app.facebookPosts.Add(post);
					result = new Social(post);
				}
			}
			App42App.Answer(callBack, result, error);
		}
	}
}
