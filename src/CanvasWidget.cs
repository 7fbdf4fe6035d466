/*
 * Runs the in-game drawing screen by listening to static game, currency and ad events and to the
 * player's Clear, Skip and Key buttons. A finished stroke starts a short timer, and Update passes
 * the drawing to DrawingArea once the timer runs out. A skip is paid from the bank's "skip"
 * balance or by a rewarded video, whose completion comes back through WatchVideoForSkipsCallback.
 * A coroutine that restarts itself flashes the skip button on a settings interval until a correct
 * guess or game over stops it. Every subscription made in Awake or Start is removed in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Core.Utils;
using Core.Events;
using Evrario;
using Evrario.Market;
using Core.Audio;
using Assests.SDKManager.Scripts.Services.Ads;
using Assests.SDKManager.Scripts.Services.HapticFeedback;
using DrawItServerObject;

public class CanvasWidget : MonoBehaviour
{
    private const string IN_GAME_SKIP_REWARD = "in_game_skip_reward";
    /// <summary>
    /// Seconds between the end of a stroke and processing of the drawing; each stroke that ends
    /// restarts this wait.
    /// </summary>
    private const float EVALUATION_TIME = 0.1f;
    private const float PAUSE_DELAY = 0.5f;
    private const string ANIM_IDLE = "Idle";
    private const string ANIM_INTRO = "Intro";
    private const string ANIM_OUTRO = "Outro";

    [SerializeField]
    private UIAnimator m_paintTip;

    [SerializeField]
    private DrawingArea m_drawingArea;

    [SerializeField]
    private GameScreen m_gameScreen;

    [SerializeField]
    private Kangaroo m_skippedKangaroo;

    [SerializeField]
    private ScoreCounter m_scoreCounter;

    [SerializeField]
    private TimeUp m_timeUp;

    [SerializeField]
    private GameObject m_skipVideoIcon;

    [SerializeField]
    private GameObject m_skipVideoIconHigh;


    [SerializeField]
    private CorrectHand m_correctHand;

    [SerializeField]
    private Text m_playerName;

    [SerializeField]
    private Text m_ai1Name;

    [SerializeField]
    private Text m_ai2Name;

    [SerializeField]
    private Text m_ai3Name;

    [SerializeField]
    private CurrencyButtons m_currencyButtons;

    private UIAnimator m_animator;
    /// <summary>
    /// Set by IntroFinished; the next stroke clears it and plays the paint tip's outro.
    /// </summary>
    private bool m_newPaint;
    private bool m_drawinPendingToEvaluate;
    private float m_evaluationTimer;
    /// <summary>
    /// Mirrors DrawingArea.Enabled so IntroFinished can reapply it and OnSkipPressed can check it.
    /// </summary>
    private bool m_drawingEnabled = true;
    private Coroutine m_skipbuttonFlash;

    private PopupPausedAfterSoftReset m_pausePopUp;
    private PopupClearInterstitial m_clearInterstialPopup;
    private Coroutine m_clearInterstitialCoroutine;

    /// <summary>
    /// Once set by game over, OnApplicationPause stops offering the pause popup.
    /// </summary>
    private bool m_gameOver;

    /// <summary>
    /// Drawing starts disabled and turns on only through GameStarted or NextWordStarted; the name
    /// labels are filled once here.
    /// </summary>
    private void Awake()
    {
        GameEvents.StartedStroke += GameEvents_StartedStroke;
        GameEvents.FinishedStroke += GameEvents_FinishedStroke;
        GameEvents.NextWordStarted += HandleNextWordStarted;

        GameEvents.GameStarted += HandleGameStarted;
        GameEvents.GameOver += HandleGameOver;

        GameEvents.CorrectGuess += HandleCorrectGuess;

        CurrencyEvents.CurrencyUpdated += HandleCurrencyUpdated;
        m_animator = GetComponent<UIAnimator>();

        EnableDrawing(false);

        if (m_playerName)
        {
            m_playerName.text = SaveDataManager.GetString("PLAYER_NAME", string.Empty);
        }

        if (m_ai1Name)
        {
            m_ai1Name.text = GameScores.ai1Name;
        }

        if (m_ai2Name)
        {
            m_ai2Name.text = GameScores.ai2Name;
        }

        if (m_ai3Name)
        {
            m_ai3Name.text = GameScores.ai3Name;
        }
        m_skipbuttonFlash = StartCoroutine(TryShowFlash());
    }

    /// <summary>
    /// Runs after the Awake calls of the loaded scene, so the skip visuals read a ready bank; the
    /// ad handler added here is removed in OnDestroy.
    /// </summary>
    private void Start()
    {
        ConfigSkipbuttonVisual();

        AdManager.AdRewardVideoFinished += WatchVideoForSkipsCallback;
    }

    private void HandleCurrencyUpdated(int balance)
    {
        ConfigSkipbuttonVisual();
    }

    private void OnDestroy()
    {
        GameEvents.StartedStroke -= GameEvents_StartedStroke;
        GameEvents.FinishedStroke -= GameEvents_FinishedStroke;
        GameEvents.NextWordStarted -= HandleNextWordStarted;

        GameEvents.GameStarted -= HandleGameStarted;
        GameEvents.GameOver -= HandleGameOver;

        GameEvents.CorrectGuess -= HandleCorrectGuess;

        CurrencyEvents.CurrencyUpdated -= HandleCurrencyUpdated;

        AdManager.AdRewardVideoFinished -= WatchVideoForSkipsCallback;

        m_drawingArea.ClearDrawing();
    }

    /// <summary>
    /// Slot 3 is where the draw sound plays; FinishedStroke and EnableDrawing(false) stop that same
    /// slot.
    /// </summary>
    private void GameEvents_StartedStroke()
    {
        if (m_newPaint)
        {
            m_newPaint = false;
            m_paintTip.PlayAnimation(ANIM_OUTRO);
        }
        MonoSingleton<AudioManager>.Instance.Play(AudioClips.DRAW, 3);
    }

    /// <summary>
    /// Restarts the countdown instead of processing at once: strokes ending 0.05 s apart reset the
    /// timer to 0.1 on the second, so OnProcessDrawing runs once.
    /// </summary>
    private void GameEvents_FinishedStroke()
    {
        m_drawinPendingToEvaluate = true;
        m_evaluationTimer = EVALUATION_TIME;
        MonoSingleton<AudioManager>.Instance.Stop(3);
    }

    /// <summary>
    /// Stops the old flash chain first, so the new word gets a full interval before the first
    /// flash.
    /// </summary>
    private void HandleNextWordStarted()
    {
        EnableDrawing(true);
        if(m_skipbuttonFlash != null)
        {
            StopCoroutine(m_skipbuttonFlash);
            m_skipbuttonFlash = null;
        }
        m_skipbuttonFlash = StartCoroutine(TryShowFlash());
    }
    /// <summary>
    /// Waits skipFlashTimer divided by 1000 as a long, so 2500 waits 2 seconds, then flashes and
    /// starts a fresh copy of itself whose handle replaces m_skipbuttonFlash, so StopCoroutine
    /// always targets the newest link.
    /// </summary>
    private IEnumerator TryShowFlash()
    {
        DrawItGameSettings settings = DrawItGameSettingsManager.Instance.GetGameSettings();
        yield return new WaitForSeconds(settings.gameplay.skipFlashTimer / 1000);
        m_currencyButtons.TryShowSkipFlash();
        m_skipbuttonFlash = StartCoroutine(TryShowFlash());
    }

    private void HandleGameStarted()
    {
        EnableDrawing(true);
    }

    /// <summary>
    /// Stops the flash loop and drawing, shows the time-up object and stores the counter's score in
    /// GameScores.playerScore.
    /// </summary>
    private void HandleGameOver()
    {
        StopCoroutine(m_skipbuttonFlash);
        EnableDrawing(false);
        m_drawingArea.ClearDrawing();
        m_timeUp.gameObject.SetActive(true);
        int score = m_scoreCounter.GetScore();
        GameScores.playerScore = score;
        m_gameOver = true;
    }

    /// <summary>
    /// At 60 fps the 0.1 s wait ends after about six frames.
    /// </summary>
    private void Update()
    {
        if (m_drawinPendingToEvaluate)
        {
            m_evaluationTimer -= Time.deltaTime;
            if (m_evaluationTimer <= 0)
            {
                m_drawinPendingToEvaluate = false;
                m_drawingArea.OnProcessDrawing();
            }
        }
    }

    private IEnumerator ShowClearInterstitialPopUpAfterDelay()
    {
        yield return new WaitForSeconds(0.5f);
        m_clearInterstialPopup = PopupBase.ShowPopup<PopupClearInterstitial>("Prefabs/PopUps/ClearInterstitialPopup", null);
    }

    public void ShowInterstitialPopUpAfterDelay()
    {
        PopupPausedAfterSoftReset.TryToShow();
    }

    /// <summary>
    /// ClearInterstitialClosed closes any held clear popup and sends ClearPressed; this method also
    /// counts the clear and swaps the draw sound for the clear sound.
    /// </summary>
    public void OnClearPressed()
    {
        m_drawingArea.ClearDrawing();
        ClearInterstitialClosed();
        GameScreen.ANALYTICS_CLEARS_USED++;
        MonoSingleton<AudioManager>.Instance.Stop(3);
        MonoSingleton<AudioManager>.Instance.PlayOneShot(AudioClips.CLEAR);
    }

    private void ClearInterstitialClosed()
    {
        m_drawingArea.ClearDrawing();

        if(m_clearInterstitialCoroutine != null)
        {
            StopCoroutine(m_clearInterstitialCoroutine);
        }

        if (m_clearInterstialPopup)
        {
            m_clearInterstialPopup.OnClosePressed();
            m_clearInterstialPopup = null;
        }

        GameEvents.SendClearPressed();
    }

    /// <summary>
    /// With no skips left and video rewards allowed, the video icons show and the tally hides;
    /// otherwise the reverse. A balance of 0 with videos disabled still shows the tally.
    /// </summary>
    private void ConfigSkipbuttonVisual()
    {
 
        if (MonoSingleton<BankManager>.Instance.GetCurrencyBalance("skip") <= 0 && AllowVideoRewardForSkip())
        {
            if (m_skipVideoIcon)
            {
                m_skipVideoIcon.SetActive(true);
            }

            if (m_skipVideoIconHigh)
            {
                m_skipVideoIconHigh.SetActive(true);
            }

            m_currencyButtons.ShowSkipTallyCount(false);
        }
        else
        {
            m_currencyButtons.ShowSkipTallyCount(true);

            if (m_skipVideoIcon)
            {
                m_skipVideoIcon.SetActive(false);
            }

            if (m_skipVideoIconHigh)
            {
                m_skipVideoIconHigh.SetActive(false);
            }
        }
    }
    private bool AllowVideoRewardForSkip()
    {
        DrawItGameSettings settings = DrawItGameSettingsManager.Instance.GetGameSettings();
        return settings.gameplay.allowVideoRewardForSkip;
    }

    /// <summary>
    /// SkipPressed is sent on every press, even when drawing is disabled and nothing else happens.
    /// </summary>
    public void OnSkipPressed()
    {
        GameEvents.SendSkipPressed();

        if (IsDrawingEnabled())
        {
            // With no skip left and video allowed, a rewarded video pays for the skip instead
            // (WatchVideoForSkipsCallback finishes it).
            if (MonoSingleton<BankManager>.Instance.GetCurrencyBalance("skip") <= 0 && AllowVideoRewardForSkip())
            {
                // The tag "OnSkipPressed" is what WatchVideoForSkipsCallback matches later; with
                // no ad ready, a no-connection popup appears and no skip happens.
                if (AdManager.Instance.IsRewardVideoAdReady)
                    AdManager.Instance.ShowRewardedAd("OnSkipPressed");
                else
                    PopupBase.ShowPopup<PopUpNoConnection>("Prefabs/PopUps/PopUpNoConnection");
                return;
            }
            // Paid skip: lock the canvas, play the skipped animation, take one skip from the bank,
            // then refresh the icons for the new balance.
            m_drawingArea.ClearDrawing();
            EnableDrawing(false);
            m_skippedKangaroo.PlayIn();
            MonoSingleton<MutationHistoryManager>.Instance.DoBankTransaction("skip", -1, "use_skip");
            GameScreen.ANALYTICS_SKIPS_USED++;
            ConfigSkipbuttonVisual();

            MonoSingleton<AudioManager>.Instance.PlayOneShot(AudioClips.SKIP);
        }
    }

    /// <summary>
    /// Drawing comes back only while the time-up object is hidden, so closing a popup after the
    /// game ends leaves drawing off; option is ignored.
    /// </summary>
    private void PopupClosedEnableDrawing(int option)
    {
        if (!m_timeUp.gameObject.activeSelf)
        {
            EnableDrawing(true);
        }
    }
    

    /// <summary>
    /// Receives every rewarded-video completion but acts only on the "OnSkipPressed" tag, repeating
    /// the paid skip without a bank transaction or sound.
    /// </summary>
    public void WatchVideoForSkipsCallback(string s)
    {
        if (s == "OnSkipPressed")
        {
            if(m_clearInterstitialCoroutine != null)
            {
                StopCoroutine(m_clearInterstitialCoroutine);
            }

            if (m_pausePopUp)
            {
                m_pausePopUp.OnClosePressed();
                m_pausePopUp = null;
            }
            m_drawingArea.ClearDrawing();
            EnableDrawing(false);
            m_skippedKangaroo.PlayIn();
            GameScreen.ANALYTICS_SKIPS_USED++;
            ConfigSkipbuttonVisual();
        }
    }

    public void OnUseKeyPressed()
    {
        if (MonoSingleton<BankManager>.Instance.GetCurrencyBalance("key") > 0)
        {
            MonoSingleton<MutationHistoryManager>.Instance.DoBankTransaction("key", -1, "use_key");
        }
    }

    /// <summary>
    /// Disabling also stops the draw sound on slot 3.
    /// </summary>
    private void EnableDrawing(bool enabled)
    {
        m_drawingEnabled = enabled;
        m_drawingArea.Enabled = enabled;

        if (!enabled)
        {
            MonoSingleton<AudioManager>.Instance.Stop(3);
        }
    }

    public bool IsDrawingEnabled()
    {
        return m_drawingEnabled;
    }

    /// <summary>
    /// Reapplies the stored drawing flag to the area and primes m_newPaint for the tip's outro.
    /// </summary>
    private void IntroFinished()
    {
        m_newPaint = true;
        m_paintTip.PlayAnimation(ANIM_INTRO);
        m_drawingArea.Enabled = m_drawingEnabled;
    }

    /// <summary>
    /// Drawing stays locked and the flash loop stopped until NextWordStarted turns both back on.
    /// </summary>
    private void HandleCorrectGuess()
    {

        m_drawingArea.ClearDrawing();
        if (m_scoreCounter)
        {
            m_scoreCounter.GiveScorePlayer();
        }
        m_correctHand.PlayIn();

        Assests.SDKManager.Scripts.Services.Extentions.MonoSingleton<HapticFeedbackManager>.Instance.ImpactHeavyHapticFeedback();
        EnableDrawing(false);
        StopCoroutine(m_skipbuttonFlash);
    }

    /// <summary>
    /// Offers the pause popup on app pause unless one is held, the game is over or the saved
    /// COMPLETED_FTUE flag is false.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause && m_pausePopUp == null && !m_gameOver && SaveDataManager.GetBool("COMPLETED_FTUE", false) == true)
        {
            PopupPausedAfterSoftReset.TryToShow();
        }
    }
}
