using UnityEngine;
using UnityEngine.UI;

namespace kittyswipe{
	public class Timer : MonoBehaviour {

		[SerializeField] private Text 	txtTimer;

		[SerializeField] private int		intStartingTime;

		private int		intTimer;
		
		private float	fltTimer;

		void Awake () {
			// The label is filled in Awake so that Start can parse the starting time back from it.
			txtTimer.text = string.Empty + intStartingTime;
		}
		
		// Use this for initialization
		void Start () {
			intTimer = int.Parse(txtTimer.text);
			fltTimer = intTimer;
		}
		
		// Update is called once per frame
		void Update () {
			//PLAY TIMERR
			
			fltTimer -= Time.deltaTime * 1f;
			
			// The cast truncates toward zero, so 4.7 shows as 4, and from -0.99 up to 0.99 shows
			// as 0. The count keeps going below zero.
			txtTimer.text = string.Empty + (int)fltTimer;
		}
	}
}
