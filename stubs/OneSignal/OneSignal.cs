// Stands in for the OneSignal push SDK for Unity: one player id per install (derived from
// SystemInfo.deviceUniqueIdentifier), known once EndInit has run. PostNotification checks its
// include_player_ids against the registered players, keeps the notification and answers inside
// the call: success with an id and the recipient count, or failure when no target is valid.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class OSNotificationPayload
{
    public string body;
    public Dictionary<string, object> additionalData;
}

public class OSNotification
{
    public OSNotificationPayload payload = new OSNotificationPayload();
}

public class OSNotificationOpenedResult
{
    public OSNotification notification = new OSNotification();
}

public class OneSignal
{
    public enum OSInFocusDisplayOption { Notification }

    public delegate void NotificationOpened(OSNotificationOpenedResult result);
    public delegate void IdsAvailableCallback(string playerID, string pushToken);
    public delegate void OnPostNotificationSuccess(Dictionary<string, object> response);
    public delegate void OnPostNotificationFailure(Dictionary<string, object> response);

    public class UnityBuilder
    {
        public UnityBuilder HandleNotificationOpened(NotificationOpened handler)
        {
            notificationOpened = handler;
            return this;
        }

        public void EndInit()
        {
            var hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier));
            PlayerId = new Guid(hash).ToString();
            pushToken = BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
            Debug.Log("[ONESIGNAL] Initialized " + AppId + ", player " + PlayerId);
            idsAvailable?.Invoke(PlayerId, pushToken);
            idsAvailable = null;
        }
    }

    public static OSInFocusDisplayOption inFocusDisplayType;
    public static string AppId, PlayerId, Email;
    /// <summary> Every notification posted, delivered or not. </summary>
    public static readonly List<Dictionary<string, object>> Notifications = new List<Dictionary<string, object>>();

    static string pushToken;
    static NotificationOpened notificationOpened;
    static IdsAvailableCallback idsAvailable;

    /// <summary> A fresh install for the next run (the host resets between tests). </summary>
    public static void Reset()
    {
        AppId = PlayerId = Email = pushToken = null;
        notificationOpened = null;
        idsAvailable = null;
        Notifications.Clear();
    }

    public static UnityBuilder StartInit(string appId)
    {
        AppId = appId;
        return new UnityBuilder();
    }

    /// <summary> Answers now when this install is registered, otherwise once EndInit runs. </summary>
    public static void IdsAvailable(IdsAvailableCallback callback)
    {
        if (PlayerId != null) callback(PlayerId, pushToken);
        else idsAvailable += callback;
    }

    public static void SetEmail(string email)
    {
        Email = email;
        Debug.Log("[ONESIGNAL] Email " + email);
    }

    public static void PostNotification(Dictionary<string, object> data, OnPostNotificationSuccess onSuccess, OnPostNotificationFailure onFailure)
    {
        Notifications.Add(data);
        var ids = data.TryGetValue("include_player_ids", out var v) && v is IEnumerable<string> list ? list.ToList() : new List<string>();
        int recipients = ids.Count(id => !string.IsNullOrEmpty(id) && id == PlayerId);
        Debug.Log("[ONESIGNAL] Notification to " + string.Join(",", ids) + ": " + recipients + " recipients");
        if (recipients == 0)
            onFailure?.Invoke(new Dictionary<string, object> { { "errors", new[] { "All included players are not subscribed" } } });
        else
            onSuccess?.Invoke(new Dictionary<string, object> { { "id", Guid.NewGuid().ToString() }, { "recipients", recipients } });
    }
}
