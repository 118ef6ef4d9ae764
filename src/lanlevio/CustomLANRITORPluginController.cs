/*
 * Declares an empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;

namespace lanlevio
{
	public class CustomLANRITORPluginController : MonoBehaviour
	{

	}
}
