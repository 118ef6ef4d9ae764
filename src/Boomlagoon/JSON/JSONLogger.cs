/*
 * Wraps logging for this JSON namespace; Log passes its text unchanged to Unity's console.
 */
namespace Boomlagoon.JSON
{
	using UnityEngine;

	internal static class JSONLogger
    {
        public static void Log(string str)
        {
			Debug.Log(str);
        }

        public static void Error(string str)
        {
        }
	}
}
