/*
 * Keeps the first copy alive across scene loads; every later copy destroys its own GameObject.
 */
using UnityEngine;

public class GameSparksManager : MonoBehaviour {

	private static GameSparksManager instance = null;

	void Awake() {
		if(instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy(gameObject);
		}
	}
}
