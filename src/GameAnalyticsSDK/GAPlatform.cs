/*
 * Platform enums; iOS is 1 here but 0 in GAPlatformSignUp.
 */
namespace GameAnalyticsSDK
{
	public enum GAPlatform
	{
		None = 0,
		iOS = 1,
		Android = 2
	}
	
	/// <summary>
	/// Has no None member, so default(GAPlatformSignUp) is iOS.
	/// </summary>
	public enum GAPlatformSignUp
	{
		iOS,
		Android
	}
}
