using UnityEngine;
using UnityEngine.UI;
using Core.Localisation;
using Evrario.Market;
using LanneVik;

/// <summary>
/// One word pack in the owned-packs grid: its name, and a lock while it is not owned.
/// </summary>
public class GridWordPackCell : MonoBehaviour
{
    [SerializeField]
    private Text m_nameText;
    [SerializeField]
    private GameObject m_lockedObject;

    private InventoryItem m_item;

    public void Config(InventoryItem item)
    {
        m_item = item;
        DrawItServerObject.WordPacks.Pack pack = WordsManager.Instance.GetPack(item.code);
        m_nameText.text = TextManager.Get(WordsManager.Instance.GetPackAccessor(pack.name).localeKey);
        Refresh();
    }

    public void Refresh()
    {
        m_lockedObject.SetActive(!InventoryItemManager.Instance.GetPlayerOwnsInventoryItem(m_item));
    }
}
