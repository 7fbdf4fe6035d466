using UnityEngine;

/// <summary>
/// Client-side data of an inventory item, found by its clientID.
/// </summary>
public class InventoryItemAccessor : ScriptableObject
{
    public string clientID;
}
