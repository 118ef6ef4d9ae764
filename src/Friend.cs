/*
 * A MonoBehaviour holding invite fields; sendInvite has an empty body.
 */
using UnityEngine;

public class Friend : MonoBehaviour {

    string[] to = new string[1];
    static string inviteID;

    public void sendInvite()
    {
    }
}
