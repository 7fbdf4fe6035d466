using UnityEngine;

/// <summary>
/// A character's art: its customise-cell portrait and its time-up picture.
/// </summary>
public class CharacterThemeAccessor : InventoryItemAccessor
{
    public Sprite m_characterPortrait;
    public Sprite m_characterUnlock;
}
