// Stand-in for the OneSignal push service: keeps the handler, flags and tags; the host hands it opened notifications.
using System.Collections.Generic;
using UnityEngine;

public static class OneSignal
{
    public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);

    public static NotificationReceived handler;
    public static bool vibrate, inAppAlerts;
    public static readonly Dictionary<string, string> tags = new Dictionary<string, string>();

    public static void Init(string appId, string googleProjectNumber, NotificationReceived notificationHandler) => handler = notificationHandler;
    public static void EnableVibrate(bool enable) => vibrate = enable;
    public static void EnableInAppAlertNotification(bool enable) => inAppAlerts = enable;

    public static void SendTag(string key, string value)
    {
        tags[key] = value;
        Debug.Log("push tag " + key + "=" + value);
    }
}
