// Stand-in of the GameSparks SDK's platform interfaces (GameSparks.Platforms) that src/GameSparks/Platforms extends
// (IControlledTimer, IControlledWebSocket). The in-process stand-in has no timer thread or web socket, and the
// game's scripts call no member of these, so they declare none.
namespace GameSparks.Platforms
{
	public interface IGameSparksTimer
	{
	}

	public interface IGameSparksWebSocket
	{
	}
}
