/*
 * A tutorial-only window that stays active when the stored "tutorial" value is 0 and starts the
 * walkthrough's second part. Otherwise it deactivates itself in Awake. Pressing Play closes it and
 * hides the walkthrough arrow.
 */
using UnityEngine;
using UnityEngine.UI;
using utilities;
using kittyswipe;
using GameAnalyticsSDK;
using CodeStage.AntiCheat.ObscuredTypes;

namespace kittyswipe{
	public class ScrollViewWindowTutorial : MonoBehaviour{
		public static ScrollViewWindowTutorial _instance;

		public Button goPlayButton;
		public bool isTutorial;
		void Awake() {
			if (ObscuredPrefs.GetInt ("tutorial") == 0) {
				isTutorial = true;
			} else {
				isTutorial = false;
				this.gameObject.SetActive (false);
				return;
			}

		}

		void Start(){
			if (isTutorial){
				WalkthroughTutorial.instance.Part2 ();
			}
		}

		public void OnClickPlay() {
			this.gameObject.SetActive (false);
			WalkthroughTutorial.instance.ArrowDeactivate ();
		}

	}
}
