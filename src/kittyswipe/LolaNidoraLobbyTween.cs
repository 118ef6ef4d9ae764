/*
 * Replays the "pabebe" Animator state from its start every 5 seconds, beginning as soon as the
 * object starts.
 */
using UnityEngine;
using System.Collections;

namespace kittyswipe{
	public class LolaNidoraLobbyTween : MonoBehaviour {
		
		public LolaNidoraLobbyTween () 
		{

		}

		private void Start ()
		{
			OnPabebeWave();
		}

		private void Update ()
		{
		
		}

		public void OnPabebeWave ()
		{	
			StartCoroutine(PabebeWave());
		}

		private IEnumerator PabebeWave ()
		{
			
			yield return new WaitForSeconds(5);
			
			gameObject.GetComponent<Animator>().Play("pabebe", 0, 0);
			
			// Each pass starts a fresh coroutine, so every extra OnPabebeWave call adds another
			// independent 5-second cycle.
			StartCoroutine(PabebeWave());
			
		}

	}
}
