// Stands in for the push-notification service: keeps what is posted.
using System;
using System.Collections.Generic;

/// <summary>Notifications handed to the push service, in order.</summary>
public static class PushService
{
    public class Notification
    {
        public string AppId;
        public Dictionary<string, string> Contents;
        public DateTime SendAfter;
    }

    public static readonly List<Notification> Notifications = new List<Notification>();

    /// <summary>Schedules a notification: contents by language code, sent at sendAfter.</summary>
    public static void PostNotification(string appId, Dictionary<string, string> contents, DateTime sendAfter)
    {
        Notifications.Add(new Notification { AppId = appId, Contents = contents, SendAfter = sendAfter });
    }

    public static void Reset() { Notifications.Clear(); }
}
