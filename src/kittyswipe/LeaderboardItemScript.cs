using UnityEngine;
using UnityEngine.UI;

namespace kittyswipe
{
	/// <summary>
	/// Name: LeaderboardItemScript.cs
	/// Date Finished: Aug 01, 2018
	/// Description: Controller for leaderboardItemPf object, used
	/// as a template for rendering leaderboard entries
	/// </summary>
	public class LeaderboardItemScript : MonoBehaviour {

		public string strPlayerRank;
		public string strPlayerName;
		public string strPlayerScore;
		public string strPlayerReward = string.Empty;

		public Text txtPlayerName;
		public Text txtPlayerRank;
		public Text txtPlayerScore;
		public Text txtPlayerReward;

		/// <summary>
		/// Name: Initialize
		/// Date Finished: Aug 01, 2018
		/// Description: Render values set to leaderboardItem object
		/// </summary>
		public void Initialize()
		{
			//populate txts
			txtPlayerName.text = strPlayerName;
			txtPlayerRank.text = strPlayerRank;
			// The score is shown as given, so "1200" becomes "1200 pts.".
			txtPlayerScore.text = strPlayerScore + " pts.";

			//set player reward
			int iRank;
			// A rank that doesn't parse as an integer shows a reward of 0.
			if(int.TryParse(strPlayerRank, out iRank))
			{
				// Ranks 1 to 5 each get their own reward; the range checks below cover 6 and up.
				switch(iRank)
				{
				case 1:
					txtPlayerReward.text = "20000";
					break;
				case 2:
					txtPlayerReward.text = "15000";
					break;
				case 3:
					txtPlayerReward.text = "10000";
					break;
				case 4:
					txtPlayerReward.text = "7500";
					break;
				case 5:
					txtPlayerReward.text = "5000";
					break;
				}

				// Ranks below 1 match no branch and keep whatever reward text was already shown.
				if(iRank >= 6 && iRank <= 10)
				{
					txtPlayerReward.text = "4000";
				}
				else if(iRank >= 11 && iRank <= 20)
				{
					txtPlayerReward.text = "3000";
				}
				else if(iRank >= 21 && iRank <= 30)
				{
					txtPlayerReward.text = "2000";
				}
				else if(iRank >= 31 && iRank <= 40)
				{
					txtPlayerReward.text = "1000";
				}
				else if(iRank >= 41 && iRank <= 50)
				{
					txtPlayerReward.text = "500";
				}
				else if(iRank >= 51)
				{
					txtPlayerReward.text = "0";
				} 
			}
			else
			{
				txtPlayerReward.text = "0";
			}
		}
	}
}
