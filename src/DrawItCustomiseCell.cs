/*
 * Shows one character in the customise grid and handles taps on it. Config stores the product and
 * theme pair and the press callback, then calls Refresh. Refresh runs ConfigState, which works out
 * a lock state and an unlock route from the theme utils and the product's extra data.
 * ConfigVisuals then picks the animation and text from those two values. A tap equips an unlocked
 * character, starts a rewarded video or opens the subscription popup; each counted video raises a
 * saved per-character counter, and reaching the product's requirement grants the inventory item
 * and equips it.
 */
using System.Collections.Generic;
using Core.Events;
using Core.Localisation;
using Core.Notifications;
using Core.Utils;
using LanneVik;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Assests.SDKManager.Scripts.Services.Ads;
using Assests.SDKManager.Scripts.Services.Analytics;

public class DrawItCustomiseCell : BaseBehaviour
{
    #region Inner Class

    /// <summary>
    /// Pairs a shop product with its character theme: the product supplies the unlock rules, and
    /// the accessor supplies the portrait and the client ID used for save keys and equipping.
    /// </summary>
    public class CellData
    {
        public Product product;
        public CharacterThemeAccessor itemAccessor;
        
        public CellData (Product prod, CharacterThemeAccessor accessor)
        {
            product = prod;
            itemAccessor = accessor;
        }
    }

    public enum CellState
    {
        LOCKED,
        UNLOCKED,
        EQUIPPED,
    }

    public enum UnlockType
    {
        NONE,
        LEVEL,
        VIDEO,
        VIP
    }

    #endregion

    /// <summary>
    /// Notification category paired with the product's client ID in SetNotificationWidget.
    /// </summary>
    public const string INVENTORY = "inventory";
    const string REWARD_FOR_THEME = "CUSTOMISE_REWARD_FOR_THEME";

    #region Serialized fields
    [SerializeField]
    private Image m_displayImage;
    [SerializeField]
    private UIAnimator m_anim;
    [SerializeField]
    private Text m_statusText;
    [SerializeField]
    private Text m_unlockAtLevel;
    [SerializeField]
    private Text m_videosRemainingText;
    [SerializeField]
    private Animator m_unicornAnimator;
    [SerializeField]
    private Image m_unicornStar;
    #endregion


    #region Anim Constants
    private const string ANIM_LOCKEDVIDEOREQUIREMENT = "LockedVideoRequirement";
    private const string ANIM_SELECTED = "Selected";
    private const string ANIM_UNLOCKED = "Unlocked";
    private const string ANIM_LOCKEDLEVELREQUIREMENT = "LockedLevelRequirement";
    private const string ANIM_LOCKEDVIP = "LockedVIP";
    #endregion

    #region Private fields
    private System.Action m_pressedCallback;
    private CellData m_cellData;
    /// <summary>
    /// Recomputed by ConfigState on every Refresh; it stays LOCKED until Config runs.
    /// </summary>
    private CellState m_cellState = CellState.LOCKED;
    /// <summary>
    /// When no branch in ConfigState matches, the value from the previous Refresh is kept, which on
    /// a first Refresh is NONE.
    /// </summary>
    private UnlockType m_unlockType = UnlockType.NONE;
    /// <summary>
    /// Stays null when the cell has no NotificationWidget child; OnCellPressed passes it to
    /// SetNotificationsRead either way.
    /// </summary>
    private Notification[] m_notifications;
    private NotificationWidget m_notificationWidget;

    #endregion

    /// <summary>
    /// Called from the customise screen when the grid is created
    /// </summary>
    /// <param name="pressedCallback">Pressed callback.</param>
    /// <param name="data">Data.</param>
    public void Config(System.Action pressedCallback, CellData data)
    {
        // Cell data must be stored before Refresh, which reads it through ConfigState and
        // ConfigVisuals.
        m_cellData = data;
        m_pressedCallback = pressedCallback;

        Refresh();
        SetNotificationWidget();
    }

    private void SetNotificationWidget()
    {
        m_notificationWidget = GetComponentInChildren<NotificationWidget>();
        if (m_notificationWidget != null)
        {
            m_notifications = new Notification[] { new Notification(m_cellData.product.clientID, INVENTORY) };

            m_notificationWidget.Configure(m_notifications);
        }
    }

    public void Refresh()
    {
        ConfigState();

        ConfigVisuals();
    }

    public bool IsCellUnlocked() { return (m_cellState != CellState.LOCKED); }
    public CellData GetCellData() { return m_cellData; }
    /// <summary>
    /// Turns false once OnCellPressed has destroyed the widget, so the screen no longer prefers
    /// this cell when it picks a scroll target.
    /// </summary>
    public bool HasNotification() { return m_notificationWidget != null && m_notificationWidget.IsShowingNotification(); }


    public bool IsCellEquipped()
    {
        return (m_cellState == CellState.EQUIPPED);
    }

    private void ConfigState()
    {
        var unlocked = MonoSingleton<DrawItThemeUtils>.Instance.IsItemUnlocked(m_cellData.itemAccessor);
        var equipped = MonoSingleton<DrawItThemeUtils>.Instance.IsItemEquipped(m_cellData.itemAccessor);

        if (unlocked)
        {
            // Equipped only counts when the item is unlocked; a locked item that is reported as
            // equipped still shows as LOCKED.
            m_cellState = (equipped) ? CellState.EQUIPPED : CellState.UNLOCKED;
        }
        else
        {
            m_cellState = CellState.LOCKED;
        }
        // Unlock routes are checked in priority order, so a product needing both 3 videos and
        // level 5 is treated as VIDEO.
        if (m_cellData.product.extraData.rewardVideoRequirement >= 1)
        {
            m_unlockType = UnlockType.VIDEO;
        }
        else if (m_cellData.product.extraData.levelUnlockRequirement >= 1)
        {
            m_unlockType = UnlockType.LEVEL;
        }
        else if (m_cellData.product.requiresStoreReceipt)
        {
            m_unlockType = UnlockType.VIP;
        }
        else if(m_cellData.product.clientID.Equals("ComingsoonCharacter"))
        {
            m_unlockType = UnlockType.NONE;
        }
    }

    /// <summary>
    /// Sets up the cell for its final state
    /// </summary>
    public void ConfigVisuals()
    {
        m_displayImage.sprite = m_cellData.itemAccessor.m_characterPortrait;

        // This method only ever enables the unicorn animator and never disables it.
        if(m_unlockType == UnlockType.VIP)
        {
            m_unicornAnimator.enabled = true;
        }

        // Hidden first so that the star shows only for the UnicornCharacter product, whatever the
        // cell showed before.
        m_unicornStar.gameObject.SetActive(false);

        if (m_cellData.product.clientID.Equals("UnicornCharacter"))
        {
            m_unicornStar.gameObject.SetActive(true);
        }

        switch (m_cellState)
        {
            case CellState.LOCKED:
                {
                    switch (m_unlockType)
                    {
                        case UnlockType.LEVEL:
                            {
                                m_anim.PlayAnimation(ANIM_LOCKEDLEVELREQUIREMENT);

                                m_unlockAtLevel.text = string.Format(TextManager.Get("CustomiseCell.GetToLevel"), m_cellData.product.extraData.levelUnlockRequirement);
                            }
                            break;
                        case UnlockType.VIDEO:
                            {
                                m_anim.PlayAnimation(ANIM_LOCKEDVIDEOREQUIREMENT);
                                // Reads the same per-character counter that TryRewardTheme
                                // increments; with a requirement of 3 and 1 video watched, the
                                // text shows 2.
                                var count = SaveDataManager.GetInt("VIDEO_REWARD_KEY_", m_cellData.itemAccessor.clientID);
                                var remaining = m_cellData.product.extraData.rewardVideoRequirement - count;

                                m_videosRemainingText.text = string.Format(TextManager.Get("CustomiseCell.WatchXVideos"), remaining);
                            }
                            break;
                        // NONE is the coming-soon route: it reuses the level-lock animation but
                        // shows a fixed label instead of a level number.
                        case UnlockType.NONE:
                            {
                                m_anim.PlayAnimation(ANIM_LOCKEDLEVELREQUIREMENT);

                                m_unlockAtLevel.text = TextManager.Get("CharacterName.Comingsoon");
                            }
                            break;
                        // Reached for VIP, the only other value that ConfigState can assign.
                        default:
                            {
                                m_anim.PlayAnimation(ANIM_LOCKEDVIP);

                                m_statusText.text = TextManager.Get("CustomiseCell.VIP");
                            }
                            break;
                    }
                }
                break;
            case CellState.UNLOCKED:
                {
                    m_anim.PlayAnimation(ANIM_UNLOCKED);

                    m_statusText.text = TextManager.Get("CustomiseCell.Unlocked");
                }
                break;
            case CellState.EQUIPPED:
                {
                    m_anim.PlayAnimation(ANIM_SELECTED);
                }
                break;
        }
    }

    /// <summary>
    /// Called when the cell is clicked
    /// </summary>
    public void OnCellPressed()
    {
        // Coming-soon characters ignore taps completely: no notification clearing, no equip and no
        // sound.
        if (m_cellData.itemAccessor.clientID.Equals("ComingsoonCharacter"))
        {
            Debug.Log("当前是即将开启角色不做购买" + m_cellData.itemAccessor.clientID);
            return;
        }
        MonoSingleton<NotificationRefresher>.Instance.SetNotificationsRead(m_notifications);

        Debug.Log(m_cellData.itemAccessor.clientID);

        // The widget is removed on the first tap, so the badge disappears at once and
        // HasNotification returns false.
        if (m_notificationWidget != null)
        {
            Destroy(m_notificationWidget.gameObject);
            m_notificationWidget = null;
        }

        // An EQUIPPED cell falls through both branches, and a LOCKED cell with a LEVEL or NONE
        // route does nothing; both still play the confirm sound.
        if (m_cellState == CellState.UNLOCKED)
        {
            //try to equip
            MonoSingleton<DrawItThemeUtils>.Instance.EquipItem(m_cellData.itemAccessor);
        }
        else if (m_cellState == CellState.LOCKED)
        {
            if (m_unlockType == UnlockType.VIDEO)
            {
                if (Assests.SDKManager.Scripts.Services.Extentions.MonoSingleton<AdManager>.Instance.IsRewardVideoAdReady)
                {
                    // Subscribing before ShowRewardedAd means the finish event cannot arrive
                    // unheard; the placement string passed below is the one the callback compares
                    // against.
                    AdManager.AdRewardVideoFinished += WatchVideoForCharacterCallback;

                    Assests.SDKManager.Scripts.Services.Extentions.MonoSingleton<AdManager>.Instance.ShowRewardedAd("OnCellPressed");
                }
                else
                {
                    PopupBase.ShowPopup<PopUpNoConnection>("Prefabs/PopUps/PopUpNoConnection");
                }
            }
            else if (m_unlockType == UnlockType.VIP)
            {
                PopupBase.ShowPopup<PopUpSubscription>("Prefabs/PopUps/PopUpSubscription");
            }
        }

        MonoSingleton<Core.Audio.AudioManager>.Instance.Play(AudioClips.AUDIO_SFX_CONFIRM);
    }

    private void WatchVideoForCharacterCallback(string s)
    {
        // Only a finish reported for the OnCellPressed placement counts as a watch, but the
        // handler unsubscribes itself after any finish event.
        if (s == "OnCellPressed") { TryRewardTheme(); }
        AdManager.AdRewardVideoFinished -= WatchVideoForCharacterCallback;
    }
    private void TryRewardTheme()
    {
        var count = 0;
        count = SaveDataManager.GetInt("VIDEO_REWARD_KEY_", m_cellData.itemAccessor.clientID);

        // Each call counts one more video for this character and saves the new total before
        // checking the requirement.
        count++;

        SaveDataManager.SetInt("VIDEO_REWARD_KEY_", m_cellData.itemAccessor.clientID, count);

        // With a requirement of 3, the third counted video gives a count of 3 and unlocks; earlier
        // videos only redraw the remaining-count text.
        var reached = m_cellData.product.extraData.rewardVideoRequirement <= count;

        if (reached)
        {
            //mutate our inventory
            var inventoryItem = MonoSingleton<Evrario.Market.InventoryItemManager>.Instance.
                                                    GetInventoryItemWithClientID(m_cellData.itemAccessor.clientID);

            // Grants one unit of the inventory item that matches the character's client ID, then
            // equips the character.
            MonoSingleton<Evrario.MutationHistoryManager>.Instance.DoInventoryTransaction(inventoryItem.code, 1);

            MonoSingleton<DrawItThemeUtils>.Instance.EquipItem(m_cellData.itemAccessor);
        }
        else
        {
            //refresh
            ConfigVisuals();
        }
        // A Reward_Video analytics event is sent on every counted watch, keyed by the player's
        // current level, with Character as the value.
        Dictionary<string, string> prop = new Dictionary<string, string>();
        prop.Add("Levels_" + MonoSingleton<Core.XP.XPManager>.Instance.GetLevel().ToString(), "Character");
        Assests.SDKManager.Scripts.Services.Extentions.MonoSingleton<AnalyticsManager>.Instance.UpLoadTDEvent("Reward_Video", prop);
    }
}
