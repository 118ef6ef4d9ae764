// Builders of the decorative objects (tweens, background scrolls, tips) that the title page and the lobby hold.
using UnityEngine;
using UnityEngine.UI;
using kittyswipe;

namespace KittySwipeHost
{
	public static partial class Scenes
	{
		/// The title page's scrolling background (three strips, each wrapping back when it has gone one strip width),
		/// Lola Nidora waving and the airplane drifting across.
		static void TitleDecor ()
		{
			GameObject bg = Obj ("Background", typeof (TitlePageBackgroundAnimationController));
			var scroll = bg.GetComponent<TitlePageBackgroundAnimationController> ();
			scroll.speed = 0.5f;
			scroll.yellowBg = Strip (bg, "yellowBg", 2f, true);
			scroll.blueBg = Strip (bg, "blueBg", 0f, false);
			scroll.greenBg = Strip (bg, "greenBg", -2f, false);

			GameObject lola = Obj ("LolaNidora", typeof (SpriteRenderer), typeof (Animator), typeof (LolaNidoraLobbyTween));
			lola.GetComponent<SpriteRenderer> ().sprite = Art ("lola_nidora");
			lola.GetComponent<Animator> ().AddClip ("pabebe", 1.5f, "idle");
			lola.transform.position = new Vector3 (0, -2.5f, 0);

			GameObject plane = Obj ("Airplane", typeof (SpriteRenderer), typeof (AirplaneTween));
			plane.GetComponent<SpriteRenderer> ().sprite = Art ("airplane");
			plane.transform.position = new Vector3 (-5.5f, 3.5f, 0);
		}

		/// One background strip, as wide as the screen (5.625 units at the camera's size 5): it wraps after one width.
		static GameObject Strip (GameObject parent, string name, float y, bool right)
		{
			const float width = 5.625f;
			GameObject strip = Child (parent, name, typeof (SpriteRenderer), typeof (UvAnimation));
			strip.GetComponent<SpriteRenderer> ().sprite = Art (name);
			strip.transform.localPosition = new Vector3 (0, y, 0);
			var uv = strip.GetComponent<UvAnimation> ();
			uv.startPosX = 0f;
			uv.endPosX = right ? width : -width;
			uv.isRight = right;
			return strip;
		}

		/// The lobby's lure button (it bobs; its cat bowl squashes every 1.5 s; a press plays the click animation, whose
		/// end runs the button's listeners) and the loading page with its tip.
		static void LobbyDecor (GameObject lobby)
		{
			GameObject lure = Child (lobby, "goLureButton", typeof (RectTransform), typeof (Image), typeof (Button), typeof (Animator),
				typeof (ClickAnimationController), typeof (LureButtonTween));
			lure.GetComponent<Image> ().sprite = Art ("btn_lure");
			lure.transform.localPosition = new Vector3 (0, -400, 0);
			lure.GetComponent<Animator> ()
				.AddClip ("Highlighted", 0.25f, "Normal", new AnimationEvent { time = 0f, functionName = "ClickButtonSFX" },
					new AnimationEvent { time = 0.25f, functionName = "OnClickListenerButton" })
				.AddClip ("Normal", 0f, null);
			GameObject bowl = Child (lure, "CatBowl", typeof (RectTransform), typeof (Image), typeof (CatBowlTween));
			bowl.GetComponent<Image> ().sprite = Art ("cat_bowl");

			GameObject loading = Child (lobby, "goLoading", typeof (Image), typeof (LoadingPageTips));
			loading.GetComponent<Image> ().sprite = Art ("loading_page");
			loading.GetComponent<LoadingPageTips> ().tipsTxt = Add<Text> (loading, "tipsTxt");
			loading.SetActive (false);
		}
	}
}
