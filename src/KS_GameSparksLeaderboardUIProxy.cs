/*
 * Fetches and shows a paged leaderboard through KS_GameSparks and submits scores. LoadLeaderboard
 * requests a page at intLeaderboardOffset, fetches the player and, if authenticated, their own
 * ranking; ShowLeaderboard then fills the grid through LoadLeaderboardData and sets the player's
 * own row. Paging offset, grid sizing and load flags are static, so they are shared and kept
 * across scenes until ResetLeaderBoardElements clears them. Fetch errors send the player back
 * through Leaderboard.instance.OnClickBack, except a leaderboard that does not exist yet, which
 * shows an empty own row. SubmitScore checks the account through KS_GameSparksAccountUIProxy first
 * and keeps the best submitted score locally in ObscuredPrefs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using kittyswipe;
using CodeStage.AntiCheat.ObscuredTypes;

public class KS_GameSparksLeaderboardUIProxy : MonoBehaviour 
{
	public static KS_GameSparksLeaderboardUIProxy instance;
	/// <summary>
	/// Index of the first ranking requested; LoadMorePlayers steps it by intLeaderboardEntryCount.
	/// </summary>
	private static int intLeaderboardOffset = 0;	//leaderboard ranking offset
	private static int intLeaderboardEntryCount = 10;	//leaderboard entry count
	public GameObject goLeaderBoardItem;
	/// <summary>
	/// Height given to the grid for the next added row; it starts at 100, grows by 50 per row and
	/// is restored by ResetLeaderBoardElements.
	/// </summary>
	private static float fltGridSize = 100;				//gridsize offset
	private static float fltLeaderBoardItemPosition = 185;	//gridelement vertical position offset

	public GameObject goLeaderboardWindow;
	public Sprite leaderBoardSkin;

	/// <summary>
	/// isLoadingLeaderboard blocks LoadMorePlayers while a request is pending; isLeaderboardLoaded
	/// makes LoadLeaderboard only reactivate the existing board.
	/// </summary>
	private static bool isLoadingLeaderboard = false;
	private static bool isLeaderboardLoaded = false;

	/// <summary>
	/// Read by LoadLeaderboard and ShowLeaderboard, which cache its LeaderboardWindowScript in
	/// leaderboardWindowScript.
	/// </summary>
	public static GameObject leaderBoard;
	public static LeaderboardWindowScript leaderboardWindowScript;

	//FUNCTIONS

	private void Start()
	{ 
		if (instance == null) 
		{
			instance = this;
			DontDestroyOnLoad (this.gameObject);
		} 
		else 
		{
			Destroy (this.gameObject);
		}

	}

	//The LoadLeaderboard function initializes how the leaderboard prefab from within the prefab ladnscape canvas
	//functions with its data
	public void LoadLeaderboard()
	{
		if (!isLeaderboardLoaded) {
			isLoadingLeaderboard = true;

			KS_GameSparks.GetLeaderboard(intLeaderboardOffset, intLeaderboardEntryCount, 
				(data) => 
				{
					Debug.Log("ks gamesparks lbproxy: leaderboard ok");
					KS_GameSparks.GetPlayer
					( 
						(dataPlayer) => 
						{
							// The own ranking is requested only for an authenticated player;
							// otherwise the board shows without it.
							if( KS_GameSparks.Authenticated() )
							{
								KS_GameSparks.GetUserLeaderboardRanking(
									(dataOwnScore) => 
									{
										Debug.Log("ks gamesparks lbproxy: own score ok");
										ShowLeaderboard();
									},
									(dataOwnScore) => 
									{
										Debug.Log("ks gamesparks lbproxy: own score error");
										Leaderboard.instance.OnClickBack();
									}
								);
							}
							else
							{
								ShowLeaderboard();
							}
						}, 
						(dataPlayer) => 
						{
							Debug.Log("ks gamesparks lbproxy: error in getting player for leaderboard, returning to landing screen");
							Leaderboard.instance.OnClickBack();
						}
					);
				},
				(data) => 
				{
					// Only a GSData reply whose leaderboardShortCode is "INVALID" counts as a
					// leaderboard with no entries yet; any other failure returns to the previous
					// screen.
					if( data is GameSparks.Core.GSData )
					{
						GameSparks.Core.GSData dataBuffer = (GameSparks.Core.GSData) data;

						if( String.Equals(dataBuffer.GetString("leaderboardShortCode"), "INVALID") )
						{
							Debug.Log("ks gamesparks lbproxy: leaderboard does not yet exist, continuing to load leaderboard");

							KS_GameSparks.GetPlayer
							( 
								(dataPlayer) => 
								{
									string strPlayerDisplayName = KS_GameSparks.GetPlayerName();

									if(leaderboardWindowScript == null) leaderboardWindowScript = leaderBoard.GetComponent<LeaderboardWindowScript>();
									LeaderboardItemScript selfItemScript = leaderboardWindowScript.goSelfItem.GetComponent<LeaderboardItemScript>();
									selfItemScript.strPlayerName = strPlayerDisplayName;

									KS_LeaderboardEntry leaderboardEntry = KS_GameSparks.CreateUserLeaderboardEntry();

									// With no leaderboard yet, the own row shows score 0 and rank
									// "-", and the load is marked finished here without
									// LoadLeaderboardData.
									selfItemScript.strPlayerScore = "0";
									selfItemScript.strPlayerRank = "-";
									selfItemScript.Initialize();

									isLeaderboardLoaded = true;
									isLoadingLeaderboard = false;
									leaderboardWindowScript.EnableButtons();
								}, 
								(dataPlayer) => 
								{
									Debug.Log("ks gamesparks lbproxy: error in getting player for leaderboard, returning to landing screen");
									Leaderboard.instance.OnClickBack();
								}
							);
						}
						else
						{
							Debug.Log("ks gamesparks lbproxy: error in getting leaderboard, returning to landing screen");
							Leaderboard.instance.OnClickBack();
						}
					}
					else
					{
						Debug.Log("ks gamesparks lbproxy: error in getting leaderboard, returning to landing screen");
						Leaderboard.instance.OnClickBack();
					}
				}
			);
		} else {
			leaderBoard.SetActive(true);
		}
	}
	//the Showleaderboard function enables the components of the leaderboard prefab
	public void ShowLeaderboard()
	{
		if (leaderBoard != null) { leaderBoard.SetActive(true); }

		if(leaderboardWindowScript == null)
		{
			Debug.Log("ks gamesparks lbproxy: Showing Leaderboard...");

			leaderboardWindowScript = leaderBoard.GetComponent<LeaderboardWindowScript>();
			LoadLeaderboardData();
		}
		else
		{
			LoadLeaderboardData();
		}

		//Shows own score
		if (KS_GameSparks.Authenticated ()) 
		{
			LeaderboardItemScript selfItemScript = leaderboardWindowScript.goSelfItem.GetComponent<LeaderboardItemScript>();
			string strPlayerDisplayName = KS_GameSparks.GetPlayerName();
			selfItemScript.strPlayerName = strPlayerDisplayName;

			KS_LeaderboardEntry leaderboardEntry = KS_GameSparks.CreateUserLeaderboardEntry();
			// An own entry with an empty name is shown as score 0 and rank "-".
			if (string.IsNullOrEmpty(leaderboardEntry.name)) 
			{
				selfItemScript.strPlayerScore = "0";
				selfItemScript.strPlayerRank = "-";
			} 
			else 
			{
				selfItemScript.strPlayerScore = leaderboardEntry.score;
				selfItemScript.strPlayerRank = leaderboardEntry.rank;
			}
			selfItemScript.Initialize();
		}
	}
		
	private void LoadLeaderboardData()
	{
		//get gridsize count
		int intCurrentCount = leaderboardWindowScript.GridChildrenCount();

		//get the top 10 players from leaderboard and display them
		List<KS_LeaderboardEntry> entries = KS_GameSparks.CreateLeaderboardEntries();
		// Rows are added only for indexes at or past the grid's current child count, so rows
		// already on the grid are kept as they are. Example: 4 existing children and 10 entries
		// add rows for entries 4 to 9.
		for (int i = 0; i < entries.Count; i++) {
			if (i >= intCurrentCount) {
				GameObject goLeaderBoardObject = Instantiate(goLeaderBoardItem);
				goLeaderBoardObject.transform.SetParent(leaderboardWindowScript.goGrid.transform);
				goLeaderBoardObject.transform.localScale = Vector2.one;

				LeaderboardItemScript leaderboardItemScript = goLeaderBoardObject.GetComponent<LeaderboardItemScript>();

				// The height is set before the increment. For 10 new rows from a reset state it
				// goes 100, 150, and so on up to 550, leaving fltGridSize at 600.
				leaderboardWindowScript.goGrid.GetComponent<RectTransform>().sizeDelta = new Vector2(396, fltGridSize);

				KS_LeaderboardEntry leaderboardEntry = entries[i];
				leaderboardItemScript.strPlayerName = leaderboardEntry.name;
				leaderboardItemScript.strPlayerScore = leaderboardEntry.score;
				leaderboardItemScript.strPlayerRank = leaderboardEntry.rank;

				leaderboardItemScript.Initialize();

				fltGridSize += 50;
				fltLeaderBoardItemPosition -= 60;
			}
		}

		isLeaderboardLoaded = true;
		isLoadingLeaderboard = false;

		leaderboardWindowScript.EnableButtons();
	}

	//this function reloads the leaderboard by resetting gameobject elements
	public void ReloadLeaderboard()
	{
		// Clearing the state and destroying the grid's children first makes LoadLeaderboard fetch
		// again from offset 0 and rebuild every row.
		ResetLeaderBoardElements();
		leaderboardWindowScript.DestroyAllChildren();
		leaderboardWindowScript.ResetGridSize();
		LoadLeaderboard();
	}

	public void LoadMorePlayers(Vector2 scrollPosition)
	{
		Debug.Log(scrollPosition.y);
		// Only a negative vertical scroll position while no load is pending fetches the next page.
		if (scrollPosition.y < 0f && !isLoadingLeaderboard)
		{
			leaderboardWindowScript.DisableButtons();
			isLeaderboardLoaded = false;
			// The offset moves one page ahead but stays within 0 to 90 for pages of 10: 80 becomes
			// 90, and 90 stays 90.
			intLeaderboardOffset = Mathf.Clamp(intLeaderboardOffset + intLeaderboardEntryCount, 0, 100 - intLeaderboardEntryCount);
			LoadLeaderboard();
		}
	}

	public void ResetLeaderBoardElements()
	{
		isLeaderboardLoaded = false;
		isLoadingLeaderboard = false;
		intLeaderboardOffset = 0;
		fltLeaderBoardItemPosition = 185;
		fltGridSize = 100;
	}

	public void SubmitScore(int score, Action onSuccess = null, Action onFail = null)
	{

		// askNameIfNeeded is false, so a player without a name gets onFail and no score is sent,
		// instead of a prompt.
		KS_GameSparksAccountUIProxy.instance.CheckPlayerAccount (
			(data) => 
			{ //onPlayerExists
				Debug.Log("gamesparks ui lbproxy: player account already exists");

				KS_GameSparks.SubmitScore
				(score,
					(checkSubmit) => 
					{
						OnSubmitScore(score, onSuccess);
					}, 
					(checkSubmit) => 
					{
						if( onFail != null )
						{
							onFail();
						}
					}
				);
			}, 
			(data) => 
			{ //onAskPlayerName
				if( onFail != null )
				{
					onFail();
				}
			},
			(data) => 
			{ //onFail
				Debug.Log("gamesparks ui proxy: error during player account checking: " + data.ToString());

				if( onFail != null )
				{
					onFail();
				}
			},
			false
		);
	}

	private void OnSubmitScore(int savedScore, Action onSuccess = null)
	{
		// Only a higher score replaces the stored best, and a missing key counts as 0. With 120
		// stored, a saved 150 stores 150, while a saved 90 leaves 120.
		if( savedScore > ObscuredPrefs.GetInt("currHighScore", 0) )
		{
			ObscuredPrefs.SetInt("currHighScore", savedScore);
		}

		if( onSuccess != null )
		{
			onSuccess();
		}
	}
}
