/*
 * Fills one carousel cell from an inventory code. The code resolves to a pack and its display
 * data, and the item's rarity decides which decoration objects show and which background color is
 * used. A second field, the VIP rarity, sets a gold band object against the rest of its set.
 */
using LanneVik;
using UnityEngine;
using UnityEngine.UI;

public class WordPackGatchaCell : MonoBehaviour
{
    [SerializeField]
    RawImage m_rawImagePack;
    [SerializeField]
    Text m_namePack;
    [SerializeField]
    Image m_backgroundImage;

    [SerializeField]
    GameObject[] m_standardObjects;
    [SerializeField]
    GameObject[] m_specialObjects;

    public void Configure(string invItemCode, Color commonColor, Color rareColor)
    {
        // The pack name, not the inventory code, is the key for the accessor that holds the
        // texture and locale key.
        DrawItServerObject.WordPacks.Pack packArgs = WordsManager.Instance.GetPack(invItemCode);
        WordPackAccessor wordPackAccessor =
            WordsManager.Instance.GetPackAccessor(packArgs.name);

        m_rawImagePack.texture = wordPackAccessor.displayTexture;
        m_rawImagePack.SetNativeSize();

        m_namePack.text = Core.Localisation.TextManager.Get(wordPackAccessor.localeKey);

        LanneVik.InventoryItem item = Evrario.Market.InventoryItemManager.Instance.GetInventoryItem(invItemCode);

        // Only the special rarity counts as rare; every other rarity gets the standard objects and
        // the common color.
        if (item.itemRarityID == "drawit_item_rarity_special_pack")
        {
            ChangeGameObjectActiveStates(m_standardObjects, false, item);
            ChangeGameObjectActiveStates(m_specialObjects, true, item);
            m_backgroundImage.color = rareColor;
        }
        else
        {
            ChangeGameObjectActiveStates(m_standardObjects, true, item);
            ChangeGameObjectActiveStates(m_specialObjects, false, item);
            m_backgroundImage.color = commonColor;
        }
    }

    void ChangeGameObjectActiveStates(GameObject[] gameObjects, bool active, LanneVik.InventoryItem invItem)
    {
        foreach (GameObject obj in gameObjects)
        {
            //特殊道具的VIP ITem 包 给金色Band
            if (invItem.itemRarityVipID == "drawit_item_rarity_vip_pack")
            {
                // For VIP items, an object named GoldBand gets the opposite state of its set, so
                // it shows in the set being hidden.
                if (obj.name.Equals("GoldBand"))
                {
                    obj.SetActive(!active);
                }
                else
                {
                    obj.SetActive(active);
                }
            }
            else if (obj.name.Equals("GoldSpecial"))
            {
                // Without VIP rarity, an object named GoldSpecial stays hidden in either set.
                obj.SetActive(false);
            }
            else
            {
                obj.SetActive(active);
            }
        }
    }

    public Color GetBackgroundColor()
    {
        return m_backgroundImage.color;
    }
}
