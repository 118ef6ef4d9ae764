/*
 * Wraps FB.AppRequest; excluded is a shared static list whose ids are passed as the exclusion list
 * on every call.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook;

public class FriendInviter : MonoBehaviour
{
	public static GameObject goGrid;

	public static List<string> excluded = new List<string>();
	public static void SendInvite (string message = "", string[] to = null, string data = "", string title = "", FacebookDelegate FBcallback = null)
	{
		Debug.Log ("Inviting...");
		FB.AppRequest ("Come play this great game!", to, null, excluded.ToArray (), 1, data, title, FBcallback);
	}
}
