/// <summary>
/// Permission scopes are comma-joined strings; the required scope must be a subset of the standard
/// one.
/// </summary>
public static class LPIFacebookPluginConfig
{
    //Please configure your permission scopes required by your game.
    //You may changed the scope to SplitString for more permission scopes//Required for registration with GameSparks
    public static readonly string REQUIRED_PERMISSIONS_SCOPE = LANRITORFacebookPlugin.PERMISSION_EMAIL;


    //Optional Permission
    public static readonly string STANDARD_PERMISSIONS_SCOPE = LANRITORFacebookPlugin.PERMISSION_EMAIL + LANRITORHelper.COMMA +
                                                               LANRITORFacebookPlugin.PERMISSION_PUBLISH + LANRITORHelper.COMMA +
                                                               LANRITORFacebookPlugin.PERMISSION_USER_FRIENDS;

    /// <summary>
    /// Mutable static, unlike the readonly scopes, so it can be changed at runtime. Sets how many
    /// friends each friend request fetches.
    /// </summary>
    public static int FRIENDS_GET_LIMIT = 10; //Maximum number of friends per Friend Request https://developers.facebook.com/docs/graph-api/reference/user/invitable_friends/
}
