/*
 * Every 1.5 seconds, squashes the bowl's scale (x minus 0.25, y plus 0.25) over 0.1 seconds and
 * plays it ping-pong once.
 */
using UnityEngine;
using System.Collections;

public class CatBowlTween : MonoBehaviour {

	void Start () {

		StartCoroutine(OnTween());
	
	}


	void Update () {
	
	}

	IEnumerator OnTween () {

		yield return new WaitForSeconds(1.5f);

		LeanTween.scale(gameObject.GetComponent<RectTransform>(), new Vector3(gameObject.transform.localScale.x-0.25f,gameObject.transform.localScale.y+0.25f,gameObject.transform.localScale.z) , 0.1F).setEase(LeanTweenType.easeInOutBounce).setLoopPingPong(1);
		
		// The coroutine restarts itself rather than looping the tween, which keeps the 1.5-second
		// pause between squashes.
		StartCoroutine(OnTween());

	}

}
