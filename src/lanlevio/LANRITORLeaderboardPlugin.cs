/*
 * Declares an empty MonoBehaviour in the lanlevio namespace, with no members.
 */
using UnityEngine;

namespace lanlevio {
	public class LANRITORLeaderboardPlugin : MonoBehaviour {
	
	}
}
