using Core.Events;
using UnityEngine;

/// <summary>
/// Base of the XP bars: shows the XP within the level and, on XPUpdated, fills by the XP given
/// over frames, levelling up each time it passes the max.
/// </summary>
public class XPBar : MonoBehaviour
{
    /// <summary>
    /// Bar maxima filled per second.
    /// </summary>
    private const float FILL_SPEED = 1f;

    [SerializeField]
    protected Animator m_barAnim;
    [SerializeField]
    protected AudioSource m_audioSource;
    [SerializeField]
    protected ParticleSystem m_rewardBalls;

    protected float m_barMax;
    protected float m_barValue;
    protected float m_floatTempBarValue;
    protected float m_xpBarSFXVolume;

    private int m_barLevel;
    private float m_xpToFill;
    private bool m_filling;

    protected virtual void Awake()
    {
        XPSystemEvents.XPUpdated += HandleXPUpdated;
    }

    private void Start()
    {
        SetValues();
        m_barLevel = Core.XP.XPManager.Instance.GetLevel();
    }

    protected virtual void OnDestroy()
    {
        XPSystemEvents.XPUpdated -= HandleXPUpdated;
    }

    /// <summary>
    /// Reads the level, XP and max to show; called at Start.
    /// </summary>
    public virtual void SetValues()
    {
    }

    protected virtual void SetText(float textValue)
    {
    }

    /// <summary>
    /// Puts the bar at its start before the values are read (nothing to do in the base).
    /// </summary>
    protected virtual void SetInitBar()
    {
    }

    /// <summary>
    /// Starts (or extends) filling by the XP given, with the looping fill sound.
    /// </summary>
    protected virtual void HandleXPUpdated(int xp)
    {
        m_xpToFill += xp;
        if (!m_filling)
        {
            m_filling = true;
            if (m_audioSource != null)
            {
                m_audioSource.loop = true;
                m_audioSource.volume = m_xpBarSFXVolume;
                m_audioSource.Play();
            }
        }
    }

    private void Update()
    {
        if (!m_filling)
        {
            return;
        }
        float step = m_barMax > 0f ? Mathf.Min(m_xpToFill, m_barMax * FILL_SPEED * Time.deltaTime) : m_xpToFill;
        m_xpToFill -= step;
        m_floatTempBarValue += step;
        // XP is whole: the half-point margin absorbs the float drift of the per-frame steps.
        if (m_barMax > 0 && m_floatTempBarValue >= m_barMax - 0.5f)
        {
            m_floatTempBarValue = Mathf.Max(0f, m_floatTempBarValue - m_barMax);
            m_barLevel++;
            m_barMax = Core.XP.XPManager.Instance.GetNextLevelXPForLevel(m_barLevel);
            LevelUpEvent();
        }
        m_barValue = m_floatTempBarValue;
        SetText(m_barValue);
        if (m_xpToFill <= 0f)
        {
            m_filling = false;
            StopLoopingXPSound();
            XPSystemEvents.SendXPBarFinishedFillingEvent(false);
        }
    }

    protected virtual void LevelUpEvent()
    {
        ShowLevelUpDisplay();
    }

    protected virtual void ShowLevelUpDisplay()
    {
    }

    protected virtual void StopLoopingXPSound()
    {
        if (m_audioSource != null)
        {
            m_audioSource.Stop();
        }
    }
}
