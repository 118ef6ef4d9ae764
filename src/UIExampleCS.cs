/*
 * Starts a set of tweens once, on start. Value tweens pass each interpolated value to a callback,
 * which moves the button, recolours its Image, lifts this object and logs a float. Move, rotate
 * and scale tweens on the button then run at one-second steps.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIExampleCS : MonoBehaviour {
	public RectTransform button;

	// Use this for initialization
	void Start ()  {
		Debug.Log ("For better examples unzip the 4.6_Examples folder!");
		// Every tween below reads the button, so the method logs and stops early when it is
		// unassigned.
		if(button==null){
			Debug.LogError("Button not assigned! Create a new button via Hierarchy->Create->UI->Button. Then assign it to the button variable");
			return;
		}
		// A value tween only interpolates. The callback must write each frame's value back, here
		// moving the anchored position from where it is now to (200,100).
		LeanTween.value(button.gameObject, button.anchoredPosition, new Vector2(200,100), 1.0f)
			.setOnUpdate( (Vector2 position)=>{
				button.anchoredPosition = position;
			});
		LeanTween.value(this.gameObject,1f,.5f, 1.0f).setOnUpdate( (float volume)=>{
			Debug.Log ("volume:"+volume);
		});
		LeanTween.value(this.gameObject, gameObject.transform.position, gameObject.transform.position + new Vector3(0,1,0), 1.0f).setOnUpdate( (Vector3 position)=>{
			gameObject.transform.position = position;
		});
		LeanTween.value(this.gameObject, Color.red, Color.green, 1.0f).setOnUpdate ((Color color)=> {
			// The Image is looked up again on every update tick rather than cached.
			Image img = (Image)button.gameObject.GetComponent (typeof(Image));
			img.color = color;
		});

		// Move:
		LeanTween.move( button, new Vector3(200,-100,0), 1.0f ).setDelay(1.0f);

		// Rotate:
		LeanTween.rotateAround( button, Vector3.forward, 90.0F, 1.0f ).setDelay(2.0f);

		// Scale:
		LeanTween.scale( button, button.localScale*2.0f, 1.0f ).setDelay(3.0f);

		// Rotate with ease:
		LeanTween.rotateAround( button, Vector3.forward, -90.0F, 1.0f ).setDelay(4.0f).setEase(LeanTweenType.easeInOutSine);
	}
	
}
