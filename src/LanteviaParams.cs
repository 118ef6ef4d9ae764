using UnityEngine;

/*
 *  Parameter class for server communication.
 *  Contains all the fields needed for sending asynchronous data to and from the server.
 */

[System.Serializable]
public class LanteviaParams
{
    /// <summary>
    /// code, resend and saveData are posted only when non-empty; the other posted fields are always
    /// added.
    /// </summary>
    public string sID = "YOUR_SERVICE_ID";
    public string password = "YOUR_SERVICE_PASSWORD";
    public string strMobileNumber;
    public string transType;
    public string code;
    public string resend;
    public string deviceIdentifier;
    public string heartsCount;
    public string mode;
    public string saveData;
}
