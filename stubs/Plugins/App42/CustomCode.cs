// Stand-in of the App42 (ShepHertz) backend SDK's custom code service: runs the server-side code
// the game deploys, computed here in-process. Only "getservertime" exists: it answers the current
// time as {"name":"getservertime","resp_long":<milliseconds since 1970-01-01 UTC>}.
using System;
using Newtonsoft.Json.Linq;
using SimpleJSON;

namespace com.shephertz.app42.paas.sdk.csharp.customcode
{
	public class CustomCodeService
	{
		private readonly App42App app;
		private string sessionId;

		internal CustomCodeService(App42App app)
		{
			this.app = app;
		}

		public void SetSessionId(string sessionId)
		{
			this.sessionId = sessionId;
		}

		/// <summary>
		/// Runs the named code with the request body; the answer is the code's JSON response (a
		/// Newtonsoft JObject: ToString gives the JSON text). An unknown name fails with
		/// CUSTOM_CODE_NOT_FOUND (1800).
		/// </summary>
		public void RunJavaCode(string name, JSONClass jsonBody, App42CallBack callBack)
		{
			JObject result = null;
			App42Exception error = null;
			lock (app) {
				app.SessionUser(sessionId, out error);
			}
			if (error == null) {
				switch (name) {
				case "getservertime":
					result = new JObject();
					result["name"] = name;
					result["resp_long"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
					break;
				default:
					error = new App42Exception(404, App42Code.CUSTOM_CODE_NOT_FOUND, "Not Found", "Custom code by the name '" + name + "' is not deployed.");
					break;
				}
			}
			App42App.Answer(callBack, result, error);
		}
	}
}
