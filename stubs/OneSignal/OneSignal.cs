// Stand-in for the OneSignal push notification service: the host delivers notifications.
using System.Collections.Generic;

public static class OneSignal
{
    public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);

    static NotificationReceived handler;
    public static string AppId { get; private set; }
    public static bool InAppAlerts { get; private set; }
    public static bool WhenActive { get; private set; }

    public static void Init(string appId, string googleProjectNumber, NotificationReceived notificationReceived)
    {
        AppId = appId;
        handler = notificationReceived;
    }

    public static void EnableInAppAlertNotification(bool enable) => InAppAlerts = enable;
    public static void EnableNotificationsWhenActive(bool enable) => WhenActive = enable;

    /// <summary>The host's side: a notification arrives; it reaches the handler given to Init, if any.</summary>
    public static void Deliver(string message, Dictionary<string, object> additionalData, bool isActive) => handler?.Invoke(message, additionalData, isActive);

    /// <summary>The host's side: forget Init.</summary>
    public static void Reset() { handler = null; AppId = null; }
}
