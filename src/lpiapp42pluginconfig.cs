/*
 * Holds data types and static settings for the App42 side. The AdminDataContent classes are
 * records whose dataContent field names which admin record they are. UnityCallBack passes App42
 * results to two plugin handlers. LANRITORApp42PluginConfig keeps parallel per-app arrays beside
 * an APPS enum.
 */
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;

public class AdminDataContent {
	public string dataContent;
	
	public AdminDataContent() {
		// Subclasses run this first and may overwrite dataContent, as
		// AdminDataContentBitcoinNextTrigger does.
		dataContent = LANRITORApp42Plugin.COLLECTION_ADMIN_DATA_CLIENT_VER;
	}
	
}

public class AdminDataContentVersion : AdminDataContent {
	public string ios_ver;
	public string android_ver;
	public string mac_ver;
	public string win_ver;
	
	public AdminDataContentVersion() : base() {
		ios_ver = "0.0.1";
		android_ver = "0.0.1";
		mac_ver = "0.0.1";
		win_ver = "0.0.1";
	}
	
}

public class AdminDataContentBitcoinNextTrigger : AdminDataContent {
	public string nextTrigger;
	
	public AdminDataContentBitcoinNextTrigger() : base() {
		nextTrigger = string.Empty;
		// This replaces the client-version tag set by the base constructor, marking the record as
		// the bitcoin reward trigger.
		dataContent = LANRITORApp42Plugin.COLLECTION_ADMIN_DATA_BITCOIN_REWARD_TRIGGER;
	}
	
}

/// <summary>
/// Both handler fields must be set before the SDK calls back, since each method invokes its field
/// without a null check. The exception is logged before it is forwarded.
/// </summary>
public class UnityCallBack : App42CallBack {
	public LANRITORPlugin.LANRITORPluginEventHandler OnCallbackSuccess;
	public LANRITORPlugin.LANRITORPluginEventHandler OnCallbackFail;
	
	public UnityCallBack() {
	}

	public void OnSuccess(object response) {
		OnCallbackSuccess(response);
	}

	public void OnException(System.Exception e) {
		LANRITORDebug.Log("Exception : "+e);
		OnCallbackFail(e);
	}
}

public class ServerTime {
	public long resp_long;
	
	public ServerTime() {
	}
}

/// <summary>
/// Each array holds four entries, one for each APPS member, and they line up by position. Keep the
/// order of every array matched to the enum when adding or moving an app.
/// </summary>
public static class LANRITORApp42PluginConfig {
	// set admin info
	public enum APPS {
		CRITTERCAMP_TEST,
		CRITTERCAMP_TEST_ACL,
		BITCOIN_WALLET,
		OH_CROP,
	}
	
	// isACL app?
	public static bool[] isACLApp = {
		false,
		true,
		false,
		false
	};
	
	public static string[] apiKeys = {
		"<APP42_API_KEY_1>",
		"<APP42_API_KEY_2>",
		"<APP42_API_KEY_3>",
		"<APP42_API_KEY_4>",
	};
	public static string[] secretKeys = {
		"<APP42_SECRET_KEY_1>",
		"<APP42_SECRET_KEY_2>",
		"<APP42_SECRET_KEY_3>",
		"<APP42_SECRET_KEY_4>",
	};
	
	public static string[] adminKeys = {
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty
	};
	public static string[] adminUserName = {
		"dontdeleteme",
		"acladmin",
		"bitcoinUser",
		"dontdeleteme"
	};
	public static string[] adminPassword = {
		"<ADMIN_PASSWORD_1>",
		"<ADMIN_PASSWORD_2>",
		"<ADMIN_PASSWORD_3>",
		"<ADMIN_PASSWORD_1>"
	};
	public static string[] adminEmail = {
		"dontdeleteme@studio.example",
		"acladmin@mail.example",
		"walletadmin@mail.example",
		"dontdeleteme@studio.example"
	};
	
	// database names
	public static string[] databaseNames = {
		"MONSTERS",
		"MONSTERS",
		"WALLET",
		"ALIENS"
	};
	
	// collection names
	public static string[] adminCollection = {
		"Admin",
		"Admin",
		"Admin",
		"Admin"
	};
}
