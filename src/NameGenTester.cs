/*
 * Two debug buttons log a random full name, built from the male or female first-name list.
 */
using UnityEngine;

using utilities;

public class NameGenTester : MonoBehaviour
{

	private void OnGUI() {
		if (GUI.Button (new Rect (10, 10, 200, 50), "Generate Male Name")) 
		{
			Debug.Log(NameGenerator.GenerateRandomName("MaleNames.txt"));
		}
		if (GUI.Button (new Rect (10, 70, 200, 50), "Generate Female Name")) 
		{
			Debug.Log(NameGenerator.GenerateRandomName("FemaleNames.txt"));
		}
	}

}
