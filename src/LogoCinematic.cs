/*
 * Plays a logo intro at Start: each object is first offset from its resting pose and then tweened
 * back. Every tween ends by calling playBoom, which synthesizes a short sound with LeanAudio from
 * two curves and plays it at the origin.
 */
using UnityEngine;

public class LogoCinematic : MonoBehaviour
{
	public GameObject lean;
	public GameObject tween;

	void Awake ()
	{
	
	}

	// Use this for initialization
	void Start ()
	{
		// Shifted 15 units left, then moved back over 0.4 s, so the tween ends at the original
		// local x.
		tween.transform.localPosition += -Vector3.right * 15f;
		LeanTween.moveLocalX (tween, tween.transform.localPosition.x + 15f, .4f).setEase (LeanTweenType.linear).setDelay (0f).setOnComplete(playBoom);


		// Turned -30 degrees about its own position, then turned back 30 degrees after a 0.4 s
		// delay, starting as the slide ends.
		tween.transform.RotateAround(tween.transform.position, Vector3.forward, -30f);
		LeanTween.rotateAround(tween, Vector3.forward, 30f, .4f).setEase(LeanTweenType.easeInQuad).setDelay(.4f).setOnComplete(playBoom);

		lean.transform.position += Vector3.up * 5.1f;
		// Raised 5.1 units and dropped back after a 0.6 s delay, so the three booms fall at about
		// 0.4, 0.8 and 1.2 s.
		LeanTween.moveY(lean, lean.transform.position.y - 5.1f, .6f).setEase(LeanTweenType.easeInQuad).setDelay(.6f).setOnComplete(playBoom);
	}


	void playBoom()
	{
		AnimationCurve chirpFunction = new AnimationCurve( 
		                                                  new Keyframe(-0.001454365f,0.006141067f,-3.698472f,-3.698472f),
		                                                  new Keyframe(0.01393294f,2f,-3.613532f,-3.613532f),
		                                                  new Keyframe(0.9999977f,0.00601998f,-0.1788428f,-0.1788428f)
		                                                  );
		                                                  
		AnimationCurve vibrationFunction = new AnimationCurve( 
		                                                      new Keyframe(2.99277e-05f,0.002244899f,0.01912267f,0.01912267f),
		                                                      new Keyframe(0.9984757f,0.06040816f,0f,0f)
		                                                      );
		                                                      
		AudioClip cc = LeanAudio.createAudio(chirpFunction, vibrationFunction, new LeanAudioOptions().setVibrato(new Vector3[]{new Vector3(0.1f,0f,0f)}).setFrequency(11025));
		LeanAudio.playClipAt(cc, Vector3.zero);
	}
}
