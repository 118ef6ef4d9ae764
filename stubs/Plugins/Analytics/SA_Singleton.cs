// Stand-in of Stan's Assets' SA_Singleton<T>: a MonoBehaviour singleton that is found in the scene or,
// on first use, created on its own GameObject and kept across scene loads.
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T instance
	{
		get
		{
			// A destroyed component compares equal to null, so a lost one is found or made again.
			if (_instance == null)
			{
				_instance = FindObjectOfType<T>();
				if (_instance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					_instance = go.AddComponent<T>();
					DontDestroyOnLoad(go);
				}
			}
			return _instance;
		}
	}
}
