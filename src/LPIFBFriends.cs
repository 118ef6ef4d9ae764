using System.Collections.Generic;
using System.Text;

/// <summary>
/// The player's Facebook friends who also play the game.
/// </summary>
public class LPIFBFriends {
	public List<LPIFBFriend> data = new List<LPIFBFriend>();

	public LPIFBFriends() {
	}

	// one friend per line, id:...,name:...
	public override string ToString() {
		StringBuilder strBuilder = new StringBuilder();

		for(int i=0;i<this.data.Count;i++) {
			strBuilder.Append(this.data[i].ToString() + "\n");
		}

		return strBuilder.ToString();
	}
}
