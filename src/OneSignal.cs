/*
 * Declares a screen-position enum and the OneSignalPlatform interface, whose implementers supply
 * push registration, tag sending, reading and deletion, pause handling and notification-received
 * dispatch; log levels and the callback type come from the OneSignal class.
 */
using UnityEngine;
using System.Collections;
using OneSignalPush.MiniJSON;
using System.Collections.Generic;

/// <summary>
/// Nine cells of a three-by-three grid, listed row by row, so UpperLeft is 0 and LowerRight is 8.
/// </summary>
public enum ScreenPosition
{
    UpperLeft, UpperMiddle, UpperRight,
    Left, Middle, Right,
    LowerLeft, LowerMiddle, LowerRight
}

public interface OneSignalPlatform
{
    void SetLogLevel(OneSignal.LOG_LEVEL logLevel, OneSignal.LOG_LEVEL visualLevel);
    void RegisterForPushNotifications();
    void SendTag(string tagName, string tagValue);
    void SendTags(IDictionary<string, string> tags);
    void GetTags();
    void DeleteTag(string key);
    void DeleteTags(IList<string> keys);
    void OnApplicationPause(bool paused);
    void IdsAvailable();
    void FireNotificationReceivedEvent(string jsonString, OneSignal.NotificationReceived notificationReceived);
}
