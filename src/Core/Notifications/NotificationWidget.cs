/*
 * Decides a badge's visibility by checking each notification against the player's inventory and
 * the read flags kept by NotificationRefresher.
 */
using Evrario.Market;
using LanneVik;
using UnityEngine;

namespace Core.Notifications
{
    /// <summary>
    /// Badge that stays active only while one of its notifications is for an owned item not yet read.
    /// </summary>
    public class NotificationWidget : MonoBehaviour
    {
        private Notification[] m_notifications;

        public void Configure(Notification[] notifications)
        {
            m_notifications = notifications;
            // Visibility is set only here, so the badge keeps its state until Configure is called
            // again.
            gameObject.SetActive(IsShowingNotification());
        }

        public bool IsShowingNotification()
        {
            if (m_notifications == null)
            {
                return false;
            }
            foreach (Notification notification in m_notifications)
            {
                InventoryItem item = InventoryItemManager.Instance.GetInventoryItemWithClientID(notification.id);
                // Unknown ids (null item) and items the player does not own never show the badge,
                // even when unread.
                if (item != null && InventoryItemManager.Instance.GetPlayerOwnsInventoryItem(item)
                    && !NotificationRefresher.Instance.IsNotificationRead(notification))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
