using System;

namespace Core.Events
{
    public static class UIEvents
    {
        /// <summary>
        /// Raised with the item the player just equipped.
        /// </summary>
        public static event Action<InventoryItemAccessor> ItemEquipped;

        public static void SendItemEquippedEvent(InventoryItemAccessor item)
        {
            if (ItemEquipped != null)
            {
                ItemEquipped.Invoke(item);
            }
        }
    }
}
