using System.Collections.Generic;
using UnityEngine;
using Core.Utils;
using UnityEngine.UI;
using Core.Localisation;
using Core.Notifications;
using Assests.SDKManager.Scripts.Services.GameData;
using Assests.SDKManager.Scripts.Services.Ads;
using Assests.SDKManager.Scripts.Services.Extentions;
using Assests.SDKManager.Scripts.Services.Analytics;

/// <summary>
/// Handles the first time user for the gacha
/// This should be called from the start of home screen and results screen
/// Check if the user can afford a gacha and they don't own all the packs.
/// This will show no matter what command the gacha is in
/// </summary>
public class GachaFTUE : MonoBehaviour
{

    [SerializeField]
    private GameObject m_gachaButton;

    [SerializeField]
    private GameObject m_bg;

    [SerializeField]
    private Transform m_ftueButtonTrans;

    private bool m_isPlaying = false;

    /// <summary>
    /// Shows the FTUE for the Gacha machine.
    /// </summary>
    public void TryShowFTUE()
    {
        // Only common and special pack rarities count. With no such packs, ownAllPacks stays true
        // and nothing is shown.
        bool ownAllPacks = true;

        List<LanneVik.InventoryItem> items = Core.Utils.MonoSingleton<Evrario.Market.InventoryItemManager>.Instance.GetInventoryItemsByCategory("word_packs");

        for (int i = 0; i < items.Count; ++i)
        {
            LanneVik.InventoryItem item = items[i];

            if (item.itemRarityID == "drawit_item_rarity_common_pack" || item.itemRarityID == "drawit_item_rarity_special_pack")
            {
                if (!Core.Utils.MonoSingleton<Evrario.Market.InventoryItemManager>.Instance.GetPlayerOwnsInventoryItem(item))
                {
                    ownAllPacks = false;
                    break;
                }
            }
        }

        DrawItServerObject.DrawItGameSettings gameSettings = DrawItGameSettingsManager.Instance.GetGameSettings();

        int numEvents = SaveDataManager.GetInt("GATCHAS_PURCHASED");

        // The purchase count is capped at the last cost index. With 3 costs and 5 purchases, index
        // 2 is used.
        numEvents = Mathf.Min(numEvents, gameSettings.gatchaSettings.costs.Length - 1);

        int currentCoinBalance = Core.Utils.MonoSingleton<Evrario.Market.BankManager>.Instance.GetCurrencyBalance("coin");

        int cost = gameSettings.gatchaSettings.costs[numEvents];

        bool seenFirstFTUE = SaveDataManager.GetBool("GACHA_FTUE_SEEN");

        Debug.Log(">>>>" + WordsManager.Instance.IsVipPackDue() + " == ownAllPacks == " + !ownAllPacks  + " == seenFirstFTUE ==" + !seenFirstFTUE);
        // When WordsManager.Instance.IsVipPackDue() is true, the hint is shown without checking coins,
        // the seen flag or the counter.
        if (currentCoinBalance >= cost || WordsManager.Instance.IsVipPackDue())
        {
            if (!ownAllPacks)
            {
                if(WordsManager.Instance.IsVipPackDue())
                {
                    ShowFTUE();
                }
                else
                {
                    // Without the first-FTUE flag, the repeat counter neither advances nor shows
                    // anything.
                    if (seenFirstFTUE)
                    {
                        int homeScreenFTUEAfford = Core.Utils.SaveDataManager.GetInt("GACHA_HOME_SCREEN_AFFORD");

                        ++homeScreenFTUEAfford;
                        // Counts affordable visits. With showFTUEEveryXCanAfford of 3, every third
                        // one shows the hint and resets the counter to 0. A value of 1 or less
                        // shows it every time.
                        if (homeScreenFTUEAfford >= ShowFTUEEveryX())
                        {
                            ShowFTUE();

                            homeScreenFTUEAfford = 0;
                        }

                        Core.Utils.SaveDataManager.SetInt("GACHA_HOME_SCREEN_AFFORD", homeScreenFTUEAfford);
                    }
                }

              
            }
        }
    }

    private int ShowFTUEEveryX()
    {
        DrawItServerObject.DrawItGameSettings gameSettings = DrawItGameSettingsManager.Instance.GetGameSettings();

        return gameSettings.gatchaSettings.showFTUEEveryXCanAfford;
    }

    public bool IsPlaying()
    {
        return m_isPlaying;
    }

    private void ShowFTUE()
    {
        // Moves the gacha button under the FTUE transform. Each step is skipped when its reference
        // is unassigned.
        if (m_gachaButton && m_ftueButtonTrans)
        {
            m_gachaButton.transform.SetParent(m_ftueButtonTrans);
        }

        if (m_bg)
        {
            m_bg.SetActive(true);
        }

        m_isPlaying = true;
    }
}
