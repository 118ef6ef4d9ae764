using UnityEngine;

/// <summary>
/// class to hold information regarding no internet connection
/// </summary>
public class LANRITORNoInternetConnectionError
{
	public string errMessage;
	
	/// <summary>
	/// Default message comes from the shared helper constant.
	/// </summary>
	public LANRITORNoInternetConnectionError()
	{
		errMessage = LANRITORHelper.NO_INTERNET_CONNECTION;
	}
	
	/// <summary>
	/// The message is stored as given; null or empty is kept.
	/// </summary>
	public LANRITORNoInternetConnectionError(string message)
	{
		errMessage = message;
	}
}
