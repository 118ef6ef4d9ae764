using UnityEngine;

namespace kittyswipe
{
	/// <summary>
	/// Persistent singleton (made in the splash screen) telling whether the player is in the
	/// Philippines, where the carrier subscription flow runs. The scene sets the flag.
	/// </summary>
	public class GeographicLocation : MonoBehaviour
	{
		public static GeographicLocation instance;

		public bool isPhilippines;

		void Awake()
		{
			if (instance == null)
			{
				instance = this;
				DontDestroyOnLoad(gameObject);
			}
			else if (instance != this)
			{
				Destroy(gameObject);
			}
		}
	}
}
