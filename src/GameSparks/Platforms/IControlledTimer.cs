namespace GameSparks.Platforms
{
	/// <summary>
	/// This is an extension to the IGameSparksTimer that allows the library
	/// to control the ticking of the timer.
	///
	/// In most environments this will not be used, as the timer will be running
	/// independently.
	///
	/// In some environments though such as Unity WebGL this will be used to
	/// simulate a timer thread.
	/// </summary>
	public interface IControlledTimer : IGameSparksTimer
	{
		/// <summary>
		/// Tell the timer that some ticks have elapsed and that
		/// the queued events need to be fired.
		/// </summary>
		/// <param name="ticks">The number of ticks that have passed.</param>
		void Update(long ticks);
	}
}
