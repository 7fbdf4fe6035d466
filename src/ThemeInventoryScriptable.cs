using System;
using LanneVik;
using UnityEngine;

/// <summary>
/// The inventory data (Resources "Data/ThemeInventory"): items, groups, categories, rarities and the
/// character theme accessors.
/// </summary>
public class ThemeInventoryScriptable : ScriptableObject
{
    public InventoryContainer inventoryContainer;
    public CharacterThemeAccessor[] characterAccessors;

    [Serializable]
    public class InventoryContainer
    {
        public InventoryItem[] inventoryItems;
        public InventoryGroup[] inventoryGroups;
        public InventoryCategory[] inventoryCategories;
        public ItemRarity[] inventoryRarities;
    }
}
