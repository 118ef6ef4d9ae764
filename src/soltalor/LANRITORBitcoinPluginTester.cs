/*
 * Declares a MonoBehaviour component with no fields or methods.
 */
using UnityEngine;

namespace soltalor
{
	public class LANRITORBitcoinPluginTester : MonoBehaviour
	{
	}
}
