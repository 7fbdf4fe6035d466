/*
 * Sets up and tears down the gameplay screen. Awake subscribes to game and banner events, resets
 * the static skip and clear counters to zero and hides the background. Start sends two analytics
 * events, keeps one of the two button layouts based on the game settings, and shows a banner ad
 * unless ads are turned off. Game over reveals the time-over object, and the end of a banner click
 * tries to show the pause popup.
 */
using System.Collections.Generic;
using UnityEngine;

using Core.Audio;
using Core.Utils;
using Core.Events;
using UI;
using Core.Localisation;
using Assests.SDKManager.Scripts.Services.Ads;
using Assests.SDKManager.Scripts.Services.GameData;
using Assests.SDKManager.Scripts.Services.Analytics;

public class GameScreen : UI.Screen
{
    [SerializeField] GameObject m_bottomButtons;
    [SerializeField] GameObject m_highButtons;

    public GameObject m_timeOver;
    private const float HIGH_BUTTON_Y_POS = 750f;
    /// <summary>
    /// These counters are static and reset to 0 in each Awake, so they cover only the current game
    /// screen.
    /// </summary>
    public static int ANALYTICS_SKIPS_USED = 0;
    public static int ANALYTICS_CLEARS_USED = 0;

    //used to block the banner being hit during the transition
    [SerializeField] GameObject m_bannerBlocker;

    protected override void Awake()
    {
        base.Awake();

        GameEvents.FinishedStroke += GameEventsFinishedStroke;
        GameEvents.GameOver += GameEvents_GameOver;


        AdManager.AdBannerClickFinished += ShowPause;

        ANALYTICS_SKIPS_USED = 0;
        ANALYTICS_CLEARS_USED = 0;
        MonoSingleton<BackgroundManager>.Instance.TurnBackgroundOff();
        // The blocker stays on while a banner is expected; Start turns it off only when ads are
        // disabled.
        m_bannerBlocker.SetActive(true);
    }

    protected override void Start()
    {
        MonoSingleton<Core.Audio.AudioManager>.Instance.Stop(1);
        Dictionary<string, string> prop = new Dictionary<string, string>();
        prop.Add("Levels", MonoSingleton<Core.XP.XPManager>.Instance.GetLevel().ToString());
        prop.Add("Coins", MonoSingleton<Evrario.Market.BankManager>.Instance.GetCurrencyBalance("coin").ToString());
        prop.Add("Words", SaveDataManager.GetInt("ownsPacks").ToString());
        Debug.Log(prop["Levels"] + "  " + prop["Coins"] + "   " + prop["Words"]);
        Assests.SDKManager.Scripts.Services.Extentions.MonoSingleton<AnalyticsManager>.Instance.UpLoadTDEvent("LevelIn",prop);
        Dictionary<string, string> properties = new Dictionary<string, string>();
        properties.Add("Levels_" + MonoSingleton<Core.XP.XPManager>.Instance.GetLevel().ToString(), MonoSingleton<DrawItThemeUtils>.Instance.GetCurrentlyEquippedCharacter().clientID);
        Assests.SDKManager.Scripts.Services.Extentions.MonoSingleton<AnalyticsManager>.Instance.UpLoadTDEvent("Characters", properties);
        DrawItServerObject.DrawItGameSettings settings = DrawItGameSettingsManager.Instance.GetGameSettings();

        // Exactly one layout survives: the unused button group is destroyed and its field set to
        // null.
        if (settings.gameplay.highClearSkipButtons)
        {
            Destroy(m_bottomButtons);
            m_bottomButtons = null;

            m_highButtons.SetActive(true);
        }
        else
        {
            Destroy(m_highButtons);
            m_highButtons = null;
        }
        if (!GameDataManager.GameNotAds)
        {
            Assests.SDKManager.Scripts.Services.Extentions.MonoSingleton<AdManager>.Instance.ShowBannerAd();
        }
        else
        {
            m_bannerBlocker.SetActive(false);
        }
    }

    private void ShowPause(string isClick)
    {
        PopupPausedAfterSoftReset.TryToShow();
    }

    private void GameEvents_GameOver()
    {
        m_timeOver.SetActive(true);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        GameEvents.FinishedStroke -= GameEventsFinishedStroke;
        GameEvents.GameOver -= GameEvents_GameOver;

        // Restores the background that Awake turned off.
        MonoSingleton<BackgroundManager>.Instance.TurnBackgroundOn();

        AdManager.AdBannerClickFinished -= ShowPause;
    }

    private void GameEventsFinishedStroke()
    {
    }
}
