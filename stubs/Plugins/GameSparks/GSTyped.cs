// Stand-in of the GameSparks SDK's request/response base classes (GameSparks.Core): Send queues the request for the
// in-process server, and the reply is built and handed to the callback by the pump on a later frame.
using System;
using System.Collections.Generic;

namespace GameSparks.Core
{
	public abstract class GSTypedRequest<TRequest, TResponse> where TResponse : GSTypedResponse, new()
	{
		public void Send(Action<TResponse> callback) {
			GSStandIn.Enqueue(() => {
				TResponse response = new TResponse();
				response.data = Handle();
				if(callback != null) callback(response);
			});
		}

		// Runs on the server side when the pump delivers the request; returns the reply's JSON.
		internal abstract GSData Handle();
	}

	public abstract class GSTypedResponse
	{
		internal GSData data = new GSData();

		public bool HasErrors {
			get { return Errors != null; }
		}

		/// <summary>The "error" object of the reply (e.g. {"leaderboardShortCode":"INVALID"}), null when it succeeded.</summary>
		public GSData Errors {
			get { return data.GetGSData("error"); }
		}

		public GSData ScriptData {
			get { return data.GetGSData("scriptData"); }
		}

		public string JSONString {
			get { return data.ToJSON(); }
		}

		public GSData BaseData {
			get { return data; }
		}

		public IDictionary<string, object> JSONData {
			get { return data.JSONData; }
		}
	}
}
