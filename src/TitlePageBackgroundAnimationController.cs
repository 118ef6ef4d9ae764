/*
 * Scrolls three title backgrounds each frame, yellow rightward and blue and green leftward, at
 * speed world units per second.
 */
using UnityEngine;

public class TitlePageBackgroundAnimationController : MonoBehaviour {
	public GameObject yellowBg;
	public GameObject blueBg;
	public GameObject greenBg;
	public float speed;

	void Start () {
	
	}
	
	void Update () {
		yellowBg.transform.position += Vector3.right * (speed * Time.deltaTime);
		blueBg.transform.position += Vector3.left * (speed * Time.deltaTime);
		greenBg.transform.position += Vector3.left * (speed * Time.deltaTime);
	}
}
