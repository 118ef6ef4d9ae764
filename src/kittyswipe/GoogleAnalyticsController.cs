/*
 * Creates the analytics object from the googleAnalytics prefab once, starts its session and keeps
 * it across scenes.
 */
using UnityEngine;

namespace kittyswipe
{
	public class GoogleAnalyticsController : MonoBehaviour
	{
		public GoogleAnalyticsV3 googleAnalyticsv3;
		public GameObject googleAnalytics;

		//Initialize Google Analytics
		private void Start()
		{
			// A clone already in the scene means setup has run, so nothing is done.
			if (GameObject.Find ("GAv3(Clone)") == null) {
				GameObject GA = Instantiate (googleAnalytics) as GameObject;
				GoogleAnalyticsV3.getInstance ().DispatchHits ();
				GoogleAnalyticsV3.getInstance ().StartSession ();

				DontDestroyOnLoad (GA);
			}
		}
	}
}
