/// <summary>
/// App42 error codes (appErrorCode) that the App42 plugin handles itself instead of passing the
/// error on. The plugin compares them as integers.
/// </summary>
public enum LANRITORApp42PluginErrorCode {
	/// <summary>Create user: a user by that name already exists.</summary>
	USER_ALREADY_EXIST = 2001,
	/// <summary>Create avatar: the user already has an avatar by that name.</summary>
	AVATAR_ALREADY_EXISTS = 3700,
	/// <summary>Store device token: this device's token is already stored.</summary>
	DEVICE_TOKEN_NODE_ID_ALREADY_EXISTS = 1700,
	/// <summary>Unregister all device tokens: the user has none.</summary>
	DEVICE_HAS_NO_TOKENS = 1701
}
