/*
 * Groups static helpers: a debug logger that adds a fixed prefix, string pieces that callers join
 * into Facebook Graph paths, parameters and field lists, and a Unix timestamp function.
 */
using UnityEngine;

/// <summary>
/// LANRITOR debug functions
/// </summary>
public static class LANRITORDebug
{
	public static void Log(string msg)
	{
		// Every message gets the same prefix so plugin output can be filtered in the console; a
		// null msg just leaves the prefix, since string concatenation treats null as empty.
		Debug.Log ("LANRITOR Unity Plugin" + " - " + msg);
	}
}

/// <summary>
/// Common LANRITOR helper functions and constants
/// </summary>
public static class LANRITORHelper
{	//text reference constants
	public static readonly string COLON = ":";
	public static readonly string COMMA = ",";
	public static readonly string QUESTION_MARK = "?";
	public static readonly string FORWARD_SLASH = "/";
	public static readonly string EQUALS = "=";
	public static readonly string AMPERSAND_AND = "&";
	public static readonly string UNDERSCORE = "_";
	public static readonly string GRANTED = "granted";
	public static readonly string DECLINED = "declined";
	public static readonly string NO_INTERNET_CONNECTION = "No internet connection";

	//common JSON constants
	public static readonly string EMAIL = "email";
	public static readonly string ID = "id";
	public static readonly string NAME = "name";
	
	//facebook API constants
	public static readonly string FB_API_ME = "/me";
	public static readonly string FB_API_PERMISSIONS = "/permissions";
	public static readonly string FB_API_PICTURE = "/picture";
	public static readonly string FB_API_EMAIL = EMAIL;
	public static readonly string FB_API_FRIENDS = "friends";
	/// <summary>
	/// Evaluates to "id,name,installed" when the type initializes; static readonly fields
	/// initialize in textual order, so ID, COMMA and NAME must stay declared above this line or
	/// they would still be null here.
	/// </summary>
	public static readonly string FB_API_FRIENDS_PARAMS = ID + COMMA + NAME + COMMA + "installed";
	public static readonly string FB_API_FRIENDS_LIMIT = "limit";
	public static readonly string FB_API_FRIENDS_OFFSET = "offset";
	public static readonly string FB_API_FIELDS = "fields";
	public static readonly string FB_API_URL = "url";
	public static readonly string FB_API_WIDTH = "width";
	public static readonly string FB_API_HEIGHT = "height";
	public static readonly string FB_API_ACCESS_TOKEN = "access_token";

	//my common functions
	public static long GetUTCTimeStampNow()
	{
		System.DateTime time = System.DateTime.UtcNow;
		// This value's Kind is Unspecified, but DateTime subtraction ignores Kind, so subtracting
		// it from UtcNow gives the time since the Unix epoch in UTC.
		System.DateTime unixBegin = new System.DateTime(1970, 1, 1);
		System.TimeSpan timeSpan = time.Subtract(unixBegin);
		// The cast truncates the fraction, so 90.7 elapsed seconds returns 90.
		return (long)timeSpan.TotalSeconds;
	}
}
