namespace GameSparks.Platforms
{
	/// <summary>
	/// This is an extension to the IGameSparksWebSocket that allows us to
	/// trigger the C# eventhandlers without having a 'real' websocket.
	///
	/// <br/><br/>
	/// In some environments web sockets are not available. Examples inlcude Unity's
	/// WebGL platform where there is no support for websockets.
	///
	/// <br/><br/>
	/// In these environments the
	/// IGameSparksWebSocket can be implemented in javascript and allow the
	/// calls to trigger the C#'s underlying OnMessage handlers.
	/// </summary>
	public interface IControlledWebSocket : IGameSparksWebSocket
	{
		/// <summary>
		/// Trigger the onClose eventhandler.
		/// </summary>
		void TriggerOnClose();
		/// <summary>
		/// Trigger the onOpen eventhandler.
		/// </summary>
		void TriggerOnOpen();
		/// <summary>
		/// Trigger the onError eventhandler and pass the error message.
		/// </summary>
		/// <param name="message">The error message.</param>
		void TriggerOnError(string message);
		/// <summary>
		/// Trigger the onMessage eventhandler and pass the message.
		/// </summary>
		/// <param name="message">The received message.</param>
		void TriggerOnMessage(string message);
		/// <summary>
		/// Get the internal socket id of this socket.
		/// </summary>
		int SocketId { get; }
    }
}
