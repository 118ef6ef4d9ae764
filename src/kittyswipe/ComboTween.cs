/*
 * Shakes the UI element's rotation for 0.3 seconds, then snaps its local rotation back to identity
 * so the next shake starts level.
 */
using UnityEngine;

namespace kittyswipe{
	public class ComboTween : MonoBehaviour {

		public ComboTween () {

		}

		public void Shake () {

			LeanTween.rotate(gameObject.GetComponent<RectTransform>(), 5F, 0.3F).setEase(LeanTweenType.easeShake).setLoopPingPong(1).setOnComplete(CompleteShake);

		}


		void CompleteShake () {

			gameObject.transform.localRotation = Quaternion.identity;

		}


	}
}
