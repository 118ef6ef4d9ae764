// Stand-in of the Google Analytics v3 plugin: in-process, nothing leaves the machine. Each call is
// written as one line to the console and kept in Sent for tests.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	/// <summary>
	/// Every call sent so far, one line each, oldest first (e.g. "start session").
	/// </summary>
	public static readonly List<string> Sent = new List<string>();

	private static GoogleAnalyticsV3 _instance;

	/// <summary>
	/// The tracker of the scene (the one on the analytics prefab); made on its own kept GameObject when
	/// there is none.
	/// </summary>
	public static GoogleAnalyticsV3 getInstance()
	{
		if (_instance == null)
		{
			_instance = FindObjectOfType<GoogleAnalyticsV3>();
			if (_instance == null)
			{
				GameObject go = new GameObject("GoogleAnalyticsV3");
				_instance = go.AddComponent<GoogleAnalyticsV3>();
				DontDestroyOnLoad(go);
			}
		}
		return _instance;
	}

	public void DispatchHits()
	{
		Send("dispatch hits");
	}

	public void StartSession()
	{
		Send("start session");
	}

	private static void Send(string line)
	{
		Sent.Add(line);
		Debug.Log("[GoogleAnalyticsV3] " + line);
	}
}
