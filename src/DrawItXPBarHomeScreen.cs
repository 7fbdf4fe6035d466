/// <summary>
/// Class to override the base XPBar to specifically work in Draw It in the Home Screen
/// </summary>
public class DrawItXPBarHomeScreen : XPBar
{
    /// <summary>
    /// Home-screen XP bar: shows the current XP with no text and no level-up handling.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        gameObject.SetActive(true);
    }

    /// <summary>
    /// Sets all the values required
    /// </summary>
    public override void SetValues()
    {
        // A speed of 0 freezes the bar animation, so the bar is set directly.
        m_barAnim.speed = 0;
        int startingXP = Core.Utils.MonoSingleton<Core.XP.XPManager>.Instance.GetXP();
        SetText(startingXP);
        SetInitBar();

        m_barMax = Core.Utils.MonoSingleton<Core.XP.XPManager>.Instance.GetNextLevelXPForLevel();

        // XP already at the next-level threshold starts the bar empty. With a max of 100 and XP of
        // 100, the bar value is 0.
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

    protected override void SetText(float textValue)
    {
    }

    /// <summary>
    /// Left empty so the home screen never runs the level-up flow.
    /// </summary>
    protected override void LevelUpEvent() { }
}
