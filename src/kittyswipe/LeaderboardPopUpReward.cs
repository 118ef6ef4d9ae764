using UnityEngine;
using UnityEngine.UI;

namespace kittyswipe
{
	/// <summary>
	/// The lobby popup telling the player that a leaderboard prize has arrived; the prize itself is
	/// already in the mailbox.
	/// </summary>
	public class LeaderboardPopUpReward : MonoBehaviour
	{
		public static LeaderboardPopUpReward instance;

		public GameObject goPopUp;
		public Text txtRank;
		public Text txtReward;

		void Awake()
		{
			instance = this;
		}

		public void OnRecieveReward(KS_MailboxItem item)
		{
			txtRank.text = "You placed #" + item.rank + " on the leaderboard!";

			int amount;
			string strAmount = int.TryParse(item.rewardAmt, out amount) ? amount.ToString("N0") : item.rewardAmt;
			txtReward.text = strAmount + " " + item.rewardType + " is waiting in your mailbox.";

			goPopUp.SetActive(true);

			// While the popup is open, back closes it.
			EventManager.AddListener(OnClickClose);

			if (MailBox.instance != null)
			{
				MailBox.instance.UpdateCount();
			}
		}

		/// <summary>The popup's close button.</summary>
		public void OnClickClose()
		{
			EventManager.RemoveListener(OnClickClose);
			goPopUp.SetActive(false);
			if (Audio.audioControlInstance != null)
			{
				Audio.audioControlInstance.PlaySFX("button");
			}
		}
	}
}
