/*
 * A settings screen that loads saved music and effect volumes into its sliders, passes slider
 * changes to Audio, and pans the menu and cat cameras back to the main screen. Input events are
 * disabled while the pan runs and are re-enabled in the callback iTween fires when the menu camera
 * arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using kittyswipe;
using utilities;

using GameAnalyticsSDK;
using UnityEngine.SocialPlatforms.GameCenter;

namespace kittyswipe{
	public class Settings : MonoBehaviour {
		public GameObject menuCam;
		public Slider bgmSlider;
		public Slider sfxSlider;

		public static Settings instance;

		void Start() {
			// GetFloat returns 0 for a missing key, so on first launch both sliders show 0.
			bgmSlider.value = PlayerPrefs.GetFloat ("BGMVolume");
			sfxSlider.value = PlayerPrefs.GetFloat ("SFXVolume");

			Settings.instance = this;
		}

		public void OnBGMVolume(float fltVolume) {
			Audio.BGMVolume (fltVolume);
		}

		public void OnSFXVolume(float fltVolume) {
			Audio.SFXVolume (fltVolume);
		}

	//pan the cameras back to the main screen
	public void OnClickBack() {
			EventManager.canDoEvent = false;

			// oncompletetarget sends the completion callback to this object instead of to the menu
			// camera being moved. Only this tween has a callback; the cat cameras' one-second
			// tweens finish without one.
			iTween.MoveTo (menuCam, iTween.Hash ("islocal", true, "x", 0f, "easetype", iTween.EaseType.easeOutExpo, "time", 1f, "oncomplete", "OnCompleteBackToMain", "oncompletetarget", this.gameObject));
			for (int i = 0; i < LandingScreen.Instance.catCam.Length; i++) {
				iTween.MoveTo (LandingScreen.Instance.catCam [i].gameObject, iTween.Hash ("islocal", true, "x", 0f, "easetype", iTween.EaseType.easeOutExpo, "time", 1f));
			}
            EventManager.RemoveListener(OnClickBack);
            LandingScreen.Instance.OnClickBack ();

			Audio.audioControlInstance.PlaySFX ("panback");
		}

		void OnCompleteBackToMain() {
            EventManager.AddListener(LandingScreen.Instance.OnShowQuitWindow);
            EventManager.canDoEvent = true;
			LandingScreen.Instance.OnEnableButtons ();
		}

		public void OnClickShare() {
			DraveVia.DesignEvent("FB_SHARE", 1f);
		}

		public void OnClickTerms() {
			Application.OpenURL("http://www.solretec.com");
		}

		public void OnClickPrivacy() {
			Application.OpenURL("http://www.solretec.com/policy");
		}
	}

}
