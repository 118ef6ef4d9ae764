// Builders of the scenes not built yet.
namespace KittySwipeHost
{
	public static partial class Scenes
	{
		static void Lobby () { }
		static void GameNormal () { }
		static void GameTimed () { }
		static void Tutorial () { }
		static void CatAlbum () { }
		static void MainPrototype () { }
		static void FbTester () { }
		static void App42Tester () { }
		static void FriendInvite () { }
		static void NameGen () { }
		static void LeanTweenExamples () { }
		static void PluginTesterScene () { }
	}
}
