/*
 * Runs a Facebook invite flow from an on-screen button: LANRITORFacebookPlugin.StartPlugin's
 * callback calls Login, and the login callback calls InviteFriends, whose returned recipient ids
 * are collected and passed to AddToExcludedIDS. Separately, the public StartPlugin method asks
 * FB.API for up to 20 invitable friends and hands the response to a coroutine. For each friend,
 * that coroutine loads the picture, adds a Friend prefab under goGrid and sends a request.
 */
using UnityEngine;
using System.Collections;
using Facebook;
using Facebook.MiniJSON;
using SimpleJSON;
using System.Collections.Generic;

public class FriendInvitePlugin : MonoBehaviour
{
	public GameObject goGrid;
	/// <summary>
	/// This list is never cleared, so each AddToExcludedIDS call receives every id gathered so far,
	/// duplicates included.
	/// </summary>
	private List<string> invitedIds = new List<string>();
	private string[] to = new string[1];

	private void OnGUI() {
		if (GUI.Button(new Rect (10, 10, 200, 50), "Start Plugin")) {
			to[0] = "100000000000001";
			LANRITORFacebookPlugin.StartPlugin (OnStartPluginSuccess, null, null);
		}
	}

	public void StartPlugin ()
	{	
		FB.API ("/me/invitable_friends?fields=id,name,picture.type(normal)&limit=20", HttpMethod.GET, OnLoadInvitableFriends);
	}

	private void OnStartPluginSuccess (object result)
	{
		LANRITORFacebookPlugin.Login(OnLoginSuccess, null, null);
	}

	private void OnGetFriends (FBResult result)
	{
		Debug.Log ("ON GET FRIENDS!: " + result.Text);
	}

	private void OnLoginSuccess (object result)
	{
		LANRITORFacebookPlugin.InviteFriends ("MESSAGE", 10, "DATA", "TITLE", OnInviteSuccess, OnInviteFail);
	}

	private void OnInviteSuccess (object result)
	{
		Debug.Log ("Invite Success: " + ((FBResult)result).Text);
		var data = JSON.Parse (((FBResult)result).Text);

		//addresses
		for (int i = 0; i < data["to"].Count; i++)
		{
			// Reads the recipient ids from the "to" array in the dialog's JSON result text.
			invitedIds.Add (data["to"][i]);
		}

		LANRITORFacebookPlugin.AddToExcludedIDS (invitedIds.ToArray());
	}

	private void OnInviteFail (object result)
	{
		Debug.Log ("Invite Fail: " + ((FBResult)result).Text);
	}

	private void OnLoadInvitableFriends (FBResult result)
	{
		StartCoroutine (OnGetFriendsCallback (result));
	}

	IEnumerator OnGetFriendsCallback (FBResult result)
	{
		Debug.Log ("GET FRIENDS!: " + result.Text);

		var data = JSON.Parse (result.Text);
		// The same text is parsed twice: the MiniJSON dictionary supplies the friend count, and
		// the SimpleJSON node is indexed for each friend's fields.
		Dictionary<string,  object> dict = Json.Deserialize (result.Text) as Dictionary<string, object>;
		List<object> friendList = new List<object>();

		friendList = (List<object>)dict["data"];

		int _friendCount = friendList.Count;

		Debug.Log("Found friends on FB, _friendCount ... " + _friendCount);
		
		List<string> friendIDsFromFB = new List<string>();
		
		for(int i = 0; i < _friendCount; i++)
		{
			string friendFBID = data ["data"] [i] ["id"];
			string friendName = data ["data"] [i] ["name"].ToString ();
			string picture = data ["data"] [i] ["picture"].ToString ();
			Debug.Log(picture);

			// ToString turns the picture node back into text, which is parsed again to reach
			// data.url.
			JSONNode picData = JSON.Parse(picture);
			string friendPic = picData["data"]["url"];

			WWW www = new WWW(friendPic);
			// Yielding the WWW suspends the coroutine until the download ends, so friends are
			// handled one at a time in list order.
			yield return www;

			GameObject goFriend = (GameObject)Instantiate (Resources.Load ("FriendInvite/Friend"));
			Friend friendObj = goFriend.GetComponent<Friend>();
			
			goFriend.transform.parent = goGrid.transform;
			goFriend.transform.localScale = new Vector3(1f, 1f, 0f);

			// One request per friend, addressed to that friend's id alone.
			FriendInviter.SendInvite ("MESSAGE", new string[] { friendFBID }, "DATA", "TITLE", OnSendInvite);

			Debug.Log(i + "/" + _friendCount + " " + friendFBID + " " + friendName);
			friendIDsFromFB.Add(friendFBID);
		}
		yield return null;
	}

	private void OnSendInvite(FBResult result)
	{
		Debug.Log ("INVITE RESULTS!: " + result.Text);
	}
}
