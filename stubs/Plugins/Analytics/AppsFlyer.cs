// Stand-in of the AppsFlyer SDK (install attribution): in-process, nothing leaves the machine. Each call
// is written as one line to the console and kept in Sent for tests.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
	/// <summary>
	/// Every call sent so far, one line each, oldest first (e.g. "dev key KEY").
	/// </summary>
	public static readonly List<string> Sent = new List<string>();

	private static string appsFlyerId;

	public static void setAppsFlyerKey(string key)
	{
		Send("dev key " + key);
	}

	/// <summary>
	/// This install's id: made on first ask from the time and a random part, then the same for the run.
	/// </summary>
	public static string getAppsFlyerId()
	{
		if (appsFlyerId == null)
		{
			appsFlyerId = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + "-" + Guid.NewGuid().ToString("N").Substring(0, 16);
		}
		Send("id asked: " + appsFlyerId);
		return appsFlyerId;
	}

	private static void Send(string line)
	{
		Sent.Add(line);
		Debug.Log("[AppsFlyer] " + line);
	}
}
