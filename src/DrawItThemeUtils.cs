/*
 * Decides whether a character is unlocked and which character counts as equipped. A character is
 * unlocked when the player owns its inventory item or has reached its product's level requirement.
 * The equipped character is resolved on every call. The saved clientID is used while that
 * character is unlocked. Otherwise the first unlocked character in the "characters" category is
 * used, and that fallback is never saved back.
 */
using Core.Events;
using Core.Utils;
using Evrario.Market;
using LanneVik;

/// <summary>
/// Which characters are unlocked and which one is equipped (saved under EQUIPPED_CHARACTER).
/// </summary>
public class DrawItThemeUtils : MonoSingleton<DrawItThemeUtils>
{
    private const string EQUIPPED_CHARACTER = "EQUIPPED_CHARACTER";

    protected override void Init()
    {
    }

    /// <summary>
    /// The saved character while it is unlocked, else the first unlocked character (null when none).
    /// </summary>
    public CharacterThemeAccessor GetCurrentlyEquippedCharacter()
    {
        // An accessor that is not a CharacterThemeAccessor casts to null and falls through to the
        // search.
        var saved = InventoryItemThemeManager.Instance.GetItemInformation(SaveDataManager.GetString(EQUIPPED_CHARACTER, string.Empty)) as CharacterThemeAccessor;
        if (saved != null && IsItemUnlocked(saved))
        {
            return saved;
        }
        // Order follows GetInventoryItemsByCategory, and the first unlocked match wins.
        foreach (InventoryItem item in InventoryItemManager.Instance.GetInventoryItemsByCategory("characters"))
        {
            var character = InventoryItemThemeManager.Instance.GetItemInformation(item.clientID) as CharacterThemeAccessor;
            if (character != null && IsItemUnlocked(character))
            {
                return character;
            }
        }
        return null;
    }

    /// <summary>
    /// Owned, or its product's level requirement (1 or more) is reached.
    /// </summary>
    public bool IsItemUnlocked(InventoryItemAccessor item)
    {
        InventoryItem inventoryItem = InventoryItemManager.Instance.GetInventoryItemWithClientID(item.clientID);
        if (inventoryItem != null && InventoryItemManager.Instance.GetPlayerOwnsInventoryItem(inventoryItem))
        {
            return true;
        }
        Product product = ProductManager.Instance.GetProductWithClientID(item.clientID);
        // Worked example: levelUnlockRequirement 5 at level 4 is locked, and at level 5 it is
        // unlocked. With a requirement of 0 or no product, only ownership unlocks the item.
        int level = (product != null && product.extraData != null) ? product.extraData.levelUnlockRequirement : 0;
        return level >= 1 && Core.XP.XPManager.Instance.GetLevel() >= level;
    }

    public bool IsItemEquipped(InventoryItemAccessor item)
    {
        // This compares against the resolved character, fallback included, so with nothing valid
        // saved the first unlocked character reads as equipped.
        CharacterThemeAccessor equipped = GetCurrentlyEquippedCharacter();
        return equipped != null && item != null && equipped.clientID == item.clientID;
    }

    public void EquipItem(InventoryItemAccessor item)
    {
        // No unlock check is made here; a locked choice is saved but ignored by
        // GetCurrentlyEquippedCharacter until it unlocks.
        SaveDataManager.SetString(EQUIPPED_CHARACTER, item.clientID);
        UIEvents.SendItemEquippedEvent(item);
    }

    public void HandleProductsFetched()
    {
        MarketEvents.SendProductsFetchedEvent();
    }

    /// <summary>
    /// This sends the same event as HandleProductsFetched.
    /// </summary>
    public void RedeemCodeHandleProductsFetched()
    {
        MarketEvents.SendProductsFetchedEvent();
    }
}
