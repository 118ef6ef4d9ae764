/*
 * On scene start, registers the SDK key, then prints the identifier the SDK reports.
 */
using UnityEngine;

public class StartUp : MonoBehaviour {
	
	void Start () {
		
		// configure your AppsFlyer Dev-Key
		AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY_HERE");
		
		print ("AppsFlyerId = " + AppsFlyer.getAppsFlyerId ());
 
	}

	void Update () {

	}
}
