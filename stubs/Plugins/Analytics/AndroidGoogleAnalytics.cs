// Stand-in of Stan's Assets' AndroidGoogleAnalytics (Google Analytics on Android): in-process, nothing
// leaves the machine. Each call is written as one line to the console and kept in Sent for tests.
using System.Collections.Generic;
using UnityEngine;

public class AndroidGoogleAnalytics : SA_Singleton<AndroidGoogleAnalytics>
{
	/// <summary>
	/// Every call sent so far, one line each, oldest first (e.g. "view Title Screen").
	/// </summary>
	public static readonly List<string> Sent = new List<string>();

	public void StartTracking()
	{
		Send("start tracking");
	}

	public void EnableAdvertisingIdCollection(bool enable)
	{
		Send("advertising id collection " + (enable ? "on" : "off"));
	}

	public void SendView(string screenName)
	{
		Send("view " + screenName);
	}

	private static void Send(string line)
	{
		Sent.Add(line);
		Debug.Log("[AndroidGoogleAnalytics] " + line);
	}
}
