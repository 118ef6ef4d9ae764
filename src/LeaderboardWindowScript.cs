/*
 * Drives the leaderboard window: it registers itself as the static instance and with the
 * GameSparks UI proxy, asks the proxy for more players as the view scrolls, counts, clears and
 * resizes the grid, and fires OnLeaderBoardLoaded from EnableButtons.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using kittyswipe;
using GameSparks;
using GameSparks.Api.Requests;
using GameSparks.Core;

/// <summary>
/// Name: LeaderboardWindowScript.cs
/// Date Finished: Aug 01, 2018
/// Description: Controller of Leaderboard_Default window, for showing leaderboard page
/// and displaying all leaderboard entries
/// </summary>
public class LeaderboardWindowScript : MonoBehaviour
{
	public static LeaderboardWindowScript instance;

	public static bool isDisplayMaxed;

	public GameObject goGrid;
	public GameObject goBG;
	public GameObject goSelfItem;

	public Button goReloadBtn;
	public Button goCloseBtn;

	public Action OnLeaderBoardLoaded;

	void Start()
	{		
		instance = this;
		KS_GameSparksLeaderboardUIProxy.leaderboardWindowScript = this;

	}
	/// <summary>
	/// Registration repeats here so that re-enabling the window points the static references back
	/// at it.
	/// </summary>
	void OnEnable()
	{
		instance = this;
		KS_GameSparksLeaderboardUIProxy.leaderboardWindowScript = this;
	}

	public void OnValueChange(Vector2 scrollPosition)//Get Scroll Position
	{
		// Paging stops at 100 entries, after which isDisplayMaxed is set instead of loading more.
		if(KS_GameSparks.CreateLeaderboardEntries().Count < 100)
			KS_GameSparksLeaderboardUIProxy.instance.LoadMorePlayers(scrollPosition);
		else isDisplayMaxed = true;
	}

	public void Initialize(Sprite background)
	{

	}

	private void ChangeSprite(Sprite background)
	{

	}

	public int GridChildrenCount()
	{
		int iCount = 0;
		foreach(Transform go in goGrid.transform)
		{
			iCount++;
		}
		// A postfix increment returns the value before adding, so the result is the child count.
		return iCount++;
	}

	public void DestroyAllChildren()
	{
		foreach(Transform go in goGrid.transform)
		{
			Destroy(go.gameObject);
		}
	}

	public void ResetGridSize()
	{
		goGrid.GetComponent<RectTransform>().sizeDelta = new Vector2(396f, 100f);
	}

	public void DisableButtons()
	{

	}

	public void EnableButtons()
	{
		// Without a subscribed callback, only a debug message is logged.
		if (OnLeaderBoardLoaded != null)
		{
			OnLeaderBoardLoaded();
		}
		else
		{
			Debug.Log("no callback after leaderboard load");
		}
	}
}
