/*
 * Shows the coin and skip balances from BankManager on the currency buttons and controls the skip
 * button's animations. Configure refreshes the labels in Awake and, outside the results screen, on
 * every currency update. CanvasWidget calls ShowSkipTallyCount to hide or show the tally and calls
 * TryShowSkipFlash on its timer. The animator used for the flash belongs to either the normal or
 * the large skip button, chosen once from game settings.
 */
using UnityEngine;
using UnityEngine.UI;
using UI;
using DrawItServerObject;
using Core.Utils; using Core.Audio; using Core.Events; 
using Evrario; using Evrario.Market; 

public class CurrencyButtons : BaseBehaviour
{
    enum Location
    {
        HOME_SCREEN,
        RESULTS_SCREEN
    }

    [SerializeField] Text m_coinsText;

    [SerializeField] GameObject m_skipButtonObject;
    [SerializeField] GameObject m_skipButtonObjectHigh;

    [SerializeField] GameObject m_keyButtonObject;

    [SerializeField] Text m_skipCurrencyValueText;
    [SerializeField] Text m_skipCurrencyValueHighText;
    [SerializeField] Text m_keyCurrencyValueText;

    [SerializeField] GameObject m_skipTallyHolder;
    [SerializeField] GameObject m_skipTallyHolderHigh;

    /// <summary>
    /// A RESULTS_SCREEN instance never subscribes, so its labels keep the balances read in Awake.
    /// </summary>
    [SerializeField] Location m_location;

    private const string ANIM_SKIPLOOP = "SkipLoop";
    private const string ANIM_SKIPFLASH = "SkipFlash";
    private UIAnimator m_skipButtonAnim;
    

    /// <summary>
    /// Settings pick the large button's animator only when highClearSkipButtons is set and that
    /// button exists; otherwise the normal one is used if present, else none.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        if (m_location != Location.RESULTS_SCREEN)
        {
            CurrencyEvents.CurrencyUpdated += HandleCurrencyUpdated;
        }
        Configure();

        DrawItGameSettings settings = DrawItGameSettingsManager.Instance.GetGameSettings();
        if(settings.gameplay.highClearSkipButtons && m_skipButtonObjectHigh != null)
        {
             m_skipButtonAnim = m_skipButtonObjectHigh.GetComponent<UIAnimator>();
        } else if (m_skipButtonObject != null){
             m_skipButtonAnim = m_skipButtonObject.GetComponent<UIAnimator>();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        CurrencyEvents.CurrencyUpdated -= HandleCurrencyUpdated;
    }

    private void HandleCurrencyUpdated(int val)
    {
        Configure();
    }

    /// <summary>
    /// The key button is hidden on every refresh; both skip labels show the same balance.
    /// </summary>
    private void Configure()
    {
        if (m_coinsText != null)
        {
            var currentBalance = MonoSingleton<BankManager>.Instance.GetCurrencyBalance("coin");
            m_coinsText.text = currentBalance.ToString();
        }

        if (m_keyButtonObject != null)
        {
            m_keyButtonObject.SetActive(false);
        }

        if (m_skipCurrencyValueText != null)
        {
            m_skipCurrencyValueText.text = MonoSingleton<BankManager>.Instance.GetCurrencyBalance("skip").ToString();
        }

        if (m_skipCurrencyValueHighText != null)
        {
            m_skipCurrencyValueHighText.text = MonoSingleton<BankManager>.Instance.GetCurrencyBalance("skip").ToString();
        }
    }

    /// <summary>
    /// Text and holder objects for both button sizes toggle together.
    /// </summary>
    public void ShowSkipTallyCount(bool show)
    {
        if (m_skipCurrencyValueText)
        {
            m_skipCurrencyValueText.gameObject.SetActive(show);
        }

        if (m_skipCurrencyValueHighText)
        {
            m_skipCurrencyValueHighText.gameObject.SetActive(show);
        }

        if (m_skipTallyHolder != null)
        {
            m_skipTallyHolder.gameObject.SetActive(show);
        }

        if (m_skipTallyHolderHigh != null)
        {
            m_skipTallyHolderHigh.gameObject.SetActive(show);
        }
    }

    public void TryShowSkipFlash()
    {
        if(m_skipButtonAnim)
        {
            m_skipButtonAnim.PlayAnimation(ANIM_SKIPFLASH);
        }
    }

    /// <summary>
    /// Passes itself to PlayAnimation, so each time the animator calls back, SkipLoop is requested
    /// again.
    /// </summary>
    public void SkipButtonDefault()
    {
        if(m_skipButtonAnim)
        {
            m_skipButtonAnim.PlayAnimation(ANIM_SKIPLOOP, SkipButtonDefault);
        }
    }
}
