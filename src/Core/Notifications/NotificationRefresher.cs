/*
 * Stores which notification badges were read as save-data bools and turns the game settings' push
 * list into scheduled local notifications. Read state is tracked per category and id, so the same
 * id in two categories counts separately. This class only ever writes true.
 */
using Assests.SDKManager.Scripts.Services.Push;
using Core.Utils;
using LanneVik;

namespace Core.Notifications
{
    /// <summary>
    /// Keeps which notifications were read (save key "NOTIFICATION_READ_" + category + "_" + id)
    /// and schedules the settings' local push notifications.
    /// </summary>
    public class NotificationRefresher : MonoSingleton<NotificationRefresher>
    {
        private const string READ_KEY = "NOTIFICATION_READ_";

        /// <summary>
        /// Left empty but required, since the base declares Init abstract.
        /// </summary>
        protected override void Init()
        {
        }

        private static string GetReadKey(Notification notification)
        {
            // Category "skins" and id "cat" give the key "NOTIFICATION_READ_skins_cat".
            return READ_KEY + notification.category + "_" + notification.id;
        }

        public bool IsNotificationRead(Notification notification)
        {
            // The false default means a notification never marked is unread.
            return SaveDataManager.GetBool(GetReadKey(notification), false);
        }

        public void SetNotificationsRead(Notification[] notifications)
        {
            // A null array is ignored rather than throwing.
            if (notifications == null)
            {
                return;
            }
            foreach (Notification notification in notifications)
            {
                SaveDataManager.SetBool(GetReadKey(notification), true);
            }
        }

        /// <summary>
        /// Registers each of the settings' pushNotifications, sent timeInMilliSeconds from now.
        /// </summary>
        public void RefreshLocalNotifications()
        {
            PushNotificationInfo[] infos = DrawItGameSettingsManager.Instance.GetGameSettings().pushNotifications;
            if (infos == null)
            {
                return;
            }
            foreach (PushNotificationInfo info in infos)
            {
                // Milliseconds become seconds; 90000 gives 90.0, and dividing by 1000.0 keeps
                // fractions such as 1500 giving 1.5.
                PushNotifications.Instance.RegisterNotification(info.message, info.timeInMilliSeconds / 1000.0);
            }
        }
    }
}
