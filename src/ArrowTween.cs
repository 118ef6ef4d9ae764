/*
 * Bobs the object's local Y between its starting value and 2, taking 0.3 seconds each way,
 * forever.
 */
using UnityEngine;

public class ArrowTween : MonoBehaviour {

	public ArrowTween () 
	{

	}

	private void Start ()
	{

		LeanTween.moveLocalY(gameObject, 2F, 0.3F).setEase(LeanTweenType.linear).setLoopType(LeanTweenType.pingPong);

	}
	
	private void OnEnable ()
	{

	}

	private void Update ()
	{
	
	}

}
