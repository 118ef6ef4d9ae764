// Builders of the social tester scenes: fbtester (the Facebook plugin tester), friendinvite and app42tester, each a
// build of its own. The plugins' connectivity check is pointed at the host's Lantevia stand-in, the one server that
// answers on this machine; the App42 backend is given what its console held (the admin client version and the file
// the tester asks for); a stand-in of the native push registration hands the App42 plugin its device token.
using System.IO;
using System.Text;
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;

namespace KittySwipeHost
{
	public static partial class Scenes
	{
		static void FbTester ()
		{
			Online ();
			Obj ("LANRITORPlugin", typeof (LANRITORFacebookPlugin));
			GameObject go = Obj ("LPIFBPluginTester", typeof (garvevia.LPIFBPluginTester));
			var tester = go.GetComponent<garvevia.LPIFBPluginTester> ();
			Set (tester, "sr", Add<SpriteRenderer> (go, "sr"));
			Set (tester, "srFriend", Add<SpriteRenderer> (go, "srFriend"));
		}

		static void FriendInvite ()
		{
			Online ();
			Obj ("LANRITORPlugin", typeof (LANRITORFacebookPlugin));
			GameObject go = Obj ("FriendInvitePlugin", typeof (FriendInvitePlugin), typeof (FriendInviter));
			go.GetComponent<FriendInvitePlugin> ().goGrid = Child (go, "goGrid");
			// The project's Resources/FriendInvite/Friend prefab: a grid row with the Friend component and its blank art.
			var friend = new GameObject ("Friend", typeof (Friend), typeof (UnityEngine.UI.Image));
			friend.GetComponent<UnityEngine.UI.Image> ().sprite = Art ("friend");
			Resources.Add ("FriendInvite/Friend", Engine.Prefab (friend));
		}

		static void App42Tester ()
		{
			Online ();
			Obj ("LANRITORPlugin", typeof (LANRITORApp42Plugin), typeof (LANRITORFacebookPlugin), typeof (NativePushStandIn));
			var tester = Obj ("LANRITORApp42PluginTester", typeof (soltalor.LANRITORApp42PluginTester)).GetComponent<soltalor.LANRITORApp42PluginTester> ();
			tester.testClientVersion = "0.0.1";
			tester.newUserName = tester.loginUserName = "kittytester";
			tester.newUserPassword = tester.loginUserPassword = "meow1234";
			tester.newUserEmail = tester.loginUserEmail = "kittytester@studio.example";
			tester.dummyDataKey = "favouriteCat";
			tester.dummyDataValue = "Lola";
			tester.fileNameToGet = "catalog.json";
			tester.fileNameToGetVersion = "1.0";
			tester.fbLinkPostLink = "http://games.example/";
			tester.fbLinkPostMessage = "Playing Kitty Swipe!";
			tester.fbLinkPostPicUrl = "http://cdn.example/files/share_icon.jpg";
			tester.fbLinkPostFileName = "share_icon.jpg";
			tester.fbLinkPostDescription = "Swipe the cats!";
			tester.fbUpdateStatusStr = "Swiping cats in Kitty Swipe";
			tester.fbPostToWallLocalFileName = "share.png";
			tester.fbPostToWallLocalFilePath = Path.Combine (Application.persistentDataPath, "share.png");
			tester.avatarName = "fbAvatar";
			tester.avatarDescription = "my Facebook picture";
			App42Console (tester.fileNameToGet, tester.fileNameToGetVersion);
		}

		/// No outside network here: the connectivity check asks the Lantevia stand-in on 127.0.0.1 instead of google.com.
		static void Online ()
		{
			LANRITORPlugin.URL_GOOGLE_COM = game.CarrierUrl;
		}

		/// What the App42 console held for each configured app: the admin client version document (written from the
		/// editor, which the host is not) and the file the tester fetches. Storing them again changes nothing.
		static void App42Console (string fileName, string fileUser)
		{
			for (int i = 0; i < LANRITORApp42PluginConfig.apiKeys.Length; i++) {
				var api = new ServiceAPI (LANRITORApp42PluginConfig.apiKeys[i], LANRITORApp42PluginConfig.secretKeys[i]);
				api.BuildStorageService ().SaveOrUpdateDocumentByKeyValue (LANRITORApp42PluginConfig.databaseNames[i], LANRITORApp42Plugin.COLLECTION_ADMIN,
					LANRITORApp42Plugin.COLLECTION_ADMIN_DATA_CONTENT, LANRITORApp42Plugin.COLLECTION_ADMIN_DATA_CLIENT_VER, JsonFx.Json.JsonWriter.Serialize (new AdminDataContentVersion ()), null);
				api.BuildUploadService ().UploadFileForUser (fileName, fileUser, new MemoryStream (Encoding.UTF8.GetBytes ("{}")), "application/json", "tester file", null);
			}
		}

		/// The native push registration (the iOS plugin is not in the repository): it hands the plugin the device token
		/// by message, as the native side does once the app runs.
		sealed class NativePushStandIn : MonoBehaviour
		{
			void Start ()
			{
				SendMessage ("onDidRegisterForRemoteNotificationsWithDeviceToken", "device-" + SystemInfo.deviceUniqueIdentifier);
			}
		}
	}
}
