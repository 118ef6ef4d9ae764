/*
 * Slides the object 11 units right over 20 seconds, restarting from the start each loop, while
 * jittering its height by 0.03 units back and forth.
 */
using UnityEngine;

public class AirplaneTween : MonoBehaviour {
	

	void Start () {

		LeanTween.moveX(gameObject, gameObject.transform.position.x + 11f, 20F).setEase(LeanTweenType.linear).setLoopClamp();

		LeanTween.moveY(gameObject, gameObject.transform.position.y + 0.03f, 0.03F).setEase(LeanTweenType.linear).setLoopType(LeanTweenType.pingPong);

	}

	void Update () {
	
	}
}
