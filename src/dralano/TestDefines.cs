using UnityEngine;

namespace dralano
{
	/// <summary>
	/// Logs once at Start; the second message carries the plugin prefix.
	/// </summary>
	public class TestDefines : MonoBehaviour
	{
		// Use this for initialization
		void Start ()
		{
			Debug.Log ("checking defines...");

#if LANRITOR_FB_ENABLED
			LANRITORDebug.Log ("LANRITOR_FB_ENABLED is defined!");
#endif
		}
	}
}
