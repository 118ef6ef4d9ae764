// Stand-in of the GameSparks SDK's ScriptMessage (GameSparks.Api.Messages): a message a server script pushes to the
// player, raised through the static Listener. The in-process server's event scripts push none.
using System;

namespace GameSparks.Api.Messages
{
	public class ScriptMessage
	{
		public static event Action<ScriptMessage> Listener;

		public string Title { get; private set; }
		public string SubTitle { get; private set; }
		public string Summary { get; private set; }
	}
}
