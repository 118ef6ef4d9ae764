/*
 * Bobs the button toward a point 7 units below its starting local position and back, one second
 * each way, forever.
 */
using UnityEngine;

namespace kittyswipe{
	public class LureButtonTween : MonoBehaviour {

		public LureButtonTween () {

		}

		private void Start () {

			LeanTween.move(gameObject.GetComponent<RectTransform>(), new Vector2(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y - 7F), 1F).setEase(LeanTweenType.linear).setLoopType(LeanTweenType.pingPong);
		
		}

		private void Update () {
		
		}

	}
}
