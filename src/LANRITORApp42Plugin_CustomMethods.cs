/*
 * Adds a server-time call that runs the custom code named "getservertime" through DoCustomCode and
 * hands only the resp_long value of the reply to the caller.
 */
using UnityEngine;
using System.Security;

using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.customcode;
using SimpleJSON;

public partial class LANRITORApp42Plugin : LANRITORPlugin
{   
    public static void GetServerTime (string userName, int appIndex, string sessionId, JSONClass jsonBody, LANRITORPluginEventHandler OnSuccess, LANRITORPluginEventHandler OnFail)
    {
        // The raw reply is read through ToString and deserialized by JsonFx into ServerTime;
        // OnSuccess receives resp_long and not the whole object.
        LANRITORPluginEventHandler customCodeOnSuccess = (object data) => {
            // custom code jsonreader needs to map resp attribute, otherwise when empty, null pointer exception is thrown
            ServerTime serverTime = JsonFx.Json.JsonReader.Deserialize<ServerTime> (data.ToString ());
            Debug.Log("successfully got server time: " + serverTime.resp_long);
            OnSuccess(serverTime.resp_long);
        };
        LANRITORPluginEventHandler customCodeOnFail = (object data) => {
            Debug.Log("failed to get server time");
            OnFail (data);
        };
        // DoCustomCode does the service lookup and session handling, so this fails with
        // INVALID_SERVICE_API_KEY until the service entry exists.
        DoCustomCode (userName, appIndex, sessionId, "getservertime", jsonBody, customCodeOnSuccess, customCodeOnFail);
    }
}
