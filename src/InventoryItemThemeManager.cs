using Core.Utils;

/// <summary>
/// Finds the theme accessor of an inventory item by its clientID.
/// </summary>
public class InventoryItemThemeManager : MonoSingleton<InventoryItemThemeManager>
{
    private CharacterThemeAccessor[] m_characterAccessors;

    protected override void Init()
    {
    }

    public void Initialise(ThemeInventoryScriptable themeInventoryScriptable)
    {
        m_characterAccessors = themeInventoryScriptable.characterAccessors;
    }

    /// <summary>
    /// The accessor with that clientID, or null.
    /// </summary>
    public InventoryItemAccessor GetItemInformation(string clientID)
    {
        if (m_characterAccessors != null)
        {
            foreach (CharacterThemeAccessor accessor in m_characterAccessors)
            {
                if (accessor != null && accessor.clientID == clientID)
                {
                    return accessor;
                }
            }
        }
        return null;
    }
}
