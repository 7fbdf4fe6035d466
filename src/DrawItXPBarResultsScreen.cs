/*
 * Adapts the XP bar for the results screen. The bar starts from the current XP and writes no text.
 * When filling ends, or when a level-up display is due, it tells the results screen and hides the
 * lock-out overlay. A level-up also warns the results screen about the coming popup before
 * PopupLevelUpReward is shown.
 */
using UnityEngine;
using Core.Events;
using Core.Utils;

/// <summary>
/// Class to override the base XPBar to specifically work in Draw It in the Results Screen
/// </summary>
public class DrawItXPBarResultsScreen : XPBar
{
    [Header("ChildOptions")]
    [SerializeField] GameObject m_lockOut;
    [SerializeField] ResultsScreen m_resultsScreen;

    private bool m_xpBarFillDone;

    //Animation constants
    private const string ANIM_LEVELFILL = "LevelFill";
    private const string ANIM_LEVELDEFAULT = "LevelDefault";


    #region Life Cycle


    protected override void Awake()
    {
        base.Awake();

        XPSystemEvents.XPBarFinishedFilling += HandleXPBarFinishedFilling;

        gameObject.SetActive(true);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        XPSystemEvents.XPBarFinishedFilling -= HandleXPBarFinishedFilling;
    }

    #endregion

    #region Set Values

    /// <summary>
    /// Sets all the values required
    /// </summary>
    public override void SetValues()
    {
        m_barAnim.speed = 0;
        int startingXP = Core.Utils.MonoSingleton<Core.XP.XPManager>.Instance.GetXP();

        SetText(startingXP);
        SetInitBar();

        m_barMax = Core.Utils.MonoSingleton<Core.XP.XPManager>.Instance.GetNextLevelXPForLevel();

        // At or past the next-level threshold the bar starts empty: with a threshold of 100, 120
        // XP starts at 0, while 60 XP starts at 60.
        if (startingXP >= m_barMax)
        {
            m_barValue = 0f;
        }
        else
        {
            m_barValue = Core.Utils.MonoSingleton<Core.XP.XPManager>.Instance.GetXP();
        }
        m_floatTempBarValue = m_barValue;

        if (m_audioSource != null)
        {
            m_xpBarSFXVolume = m_audioSource.volume;
        }

        //if you hit the back butto from level complete then you can get a stray xp ball particle
        if (m_rewardBalls != null)
        {
            m_rewardBalls.Stop();
        }
    }

    /// <summary>
    /// Left empty so no XP number is ever written on this bar.
    /// </summary>
    protected override void SetText(float textValue)
    {
    }

    protected override void HandleXPUpdated(int xp)
    {
        base.HandleXPUpdated(xp);
    }

    protected override void StopLoopingXPSound()
    {
        base.StopLoopingXPSound();
    }

    #endregion

    private void HandleXPBarFinishedFilling(bool goingToResults)
    {
        m_resultsScreen.XPBarFillFinishedFill();
        m_lockOut.SetActive(false);
    }

    protected override void ShowLevelUpDisplay()
    {
        m_resultsScreen.XPBarFillFinishedFill();
        m_lockOut.SetActive(false);

        // The results screen is warned about the popup before it opens, after the fill-finished
        // handling above has run.
        m_resultsScreen.WillShowLevelUpPopup();

        PopupBase.ShowPopup<PopupLevelUpReward>("Prefabs/Popups/PopupLevelUpReward");
    }
}
