// Builders of the boot scenes: splashscreen (with the persistent objects), the cutscene's stand-in and the title page.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using kittyswipe;
using fennonor;

namespace KittySwipeHost
{
	public static partial class Scenes
	{
		static void Splash ()
		{
			GameObject go = Obj ("SplashScreen", typeof (SplashScreen));
			SplashScreen splash = go.GetComponent<SplashScreen> ();
			splash.fltTime = 0.5f;
			foreach (string logo in new[] { "goVeldeto", "goTape", "goLantevia", "goGamedev" }) {
				GameObject l = Child (go, logo, typeof (SpriteRenderer));
				l.GetComponent<SpriteRenderer> ().sprite = Art (logo);
				l.GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 0);
				Set (splash, logo, l);
			}
			splash.goSlider = Add<Slider> (go, "goSlider");
			splash.goLoading = Child (go, "goLoading");
			splash.goLoading.SetActive (false);
			splash.goSlider.transform.SetParent (splash.goLoading.transform, false);

			Obj ("LANRITORPlugin", typeof (LANRITORPlugin), typeof (LANRITORFacebookPlugin));
			Audio_ ();
			Obj ("GameSparksManager", typeof (GameSparksManager), typeof (KS_GameSparks), typeof (KS_GameSparksAccountUIProxy), typeof (KS_GameSparksLeaderboardUIProxy));
			Obj ("EventManager", typeof (EventManager));
			Obj ("FennoNor", typeof (FennoNor));
			GameObject lantevia = Obj ("LanteviaHandler", typeof (LanteviaHandler));
			Set (lantevia.GetComponent<LanteviaHandler> (), "url", game.Lantevia.Url);
			GameObject save = Obj ("LanteviaHandlerSaveData", typeof (LanteviaHandlerSaveData));
			Set (save.GetComponent<LanteviaHandlerSaveData> (), "url", game.Lantevia.Url);
			Obj ("LanteviaRegistration", typeof (LanteviaRegistration));
			Obj ("GeographicLocation", typeof (GeographicLocation)).GetComponent<GeographicLocation> ().isPhilippines = options.Philippines;
			Obj ("InAppShop", typeof (InAppShop));
			Obj ("StartUp", typeof (StartUp));
			GoogleAnalyticsController ga = Obj ("GoogleAnalyticsController", typeof (GoogleAnalyticsController)).GetComponent<GoogleAnalyticsController> ();
			ga.googleAnalytics = Engine.Prefab (new GameObject ("GAv3", typeof (GoogleAnalyticsV3)));
		}

		/// The music and sound sources, in the order AudioController's calls index them.
		static void Audio_ ()
		{
			GameObject go = Obj ("AudioController");
			var audio = go.AddComponent<AudioController> ();
			var counts = new[] { ("goBGM", 2), ("goSFX", 43), ("goLolaGoodSwipe", 3), ("goLolaBadSwipe", 3), ("goLolaGetMystery", 2),
				("goLolaOpenMystery", 2), ("goLolaGameOver", 2), ("goDuhrizzGoodSwipe", 2), ("goDuhrizzBadSwipe", 2) };
			foreach (var (name, count) in counts) {
				GameObject holder = Child (go, name);
				for (int i = 0; i < count; i++) holder.AddComponent<AudioSource> ().clip = Resources.Load<AudioClip> (name + i);
				Set (audio, name, holder);
			}
		}

		/// The cutscene's script is not in the repository: this stand-in plays for a few seconds, then loads the title page.
		static void Cutscene ()
		{
			Obj ("Cutscene", typeof (CutsceneStandIn));
		}
		sealed class CutsceneStandIn : MonoBehaviour
		{
			IEnumerator Start ()
			{
				yield return new WaitForSeconds (3f);
				Application.LoadLevel ("titlepage");
			}
		}

		static void TitlePage ()
		{
			GameObject go = Obj ("TitlePage", typeof (kittyswipe.TitlePage));
			var title = go.GetComponent<kittyswipe.TitlePage> ();
			title.goLoading = Child (go, "goLoading");
			title.goLoading.SetActive (false);
			title.goSlider = Add<Slider> (title.goLoading, "goSlider");
			Obj ("Background", typeof (TitlePageBackgroundAnimationController));
			Obj ("UvAnimation", typeof (UvAnimation));
			Obj ("LolaNidora", typeof (LolaNidoraLobbyTween));
			Obj ("Airplane", typeof (AirplaneTween));
		}
	}
}
