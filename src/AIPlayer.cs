/*
 * Drives one opponent's scoring loop as a coroutine that GameStarted starts and GameOver stops.
 * Each score goes to the ScoreCounter first, and that counter's total is then copied into the
 * shared GameScores slot for this index.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// One opponent (index 1..3): from GameStarted to GameOver it decides once per word after a
/// random delay (aiSettings.aIControls[index - 1]), then skips or scores.
/// </summary>
public class AIPlayer : MonoBehaviour
{
    [SerializeField]
    private int m_index = 1;

    [SerializeField]
    private ScoreCounter m_scoreCounter;

    private Coroutine m_play;

    private void Awake()
    {
        GameEvents.GameStarted += HandleGameStarted;
        GameEvents.GameOver += HandleGameOver;
    }

    private void OnDestroy()
    {
        GameEvents.GameStarted -= HandleGameStarted;
        GameEvents.GameOver -= HandleGameOver;
    }

    private void HandleGameStarted()
    {
        // The null check keeps a repeated GameStarted from starting a second loop that would score
        // twice as often.
        if (m_play == null) m_play = StartCoroutine(Play());
    }

    private void HandleGameOver()
    {
        if (m_play != null) StopCoroutine(m_play);
        m_play = null;
    }

    private IEnumerator Play()
    {
        var control = DrawItGameSettingsManager.Instance.GetGameSettings().aiSettings.aIControls[m_index - 1];
        while (true)
        {
            // With startDelay 1, a range of 0.2 to 0.6 and timeMultiplier 10, each word waits
            // between 3 and 7 seconds.
            yield return new WaitForSeconds(control.startDelay
                + Random.Range(control.decisionMinPercent, control.decisionMaxPercent) * control.timeMultiplier);
            // Random.value * 100 lies between 0 and 100, so a percentageToSkip of 30 skips about
            // three words in ten.
            if (Random.value * 100f < control.percentageToSkip) continue;

            m_scoreCounter.GiveScore();
            SetScore(m_scoreCounter.GetScore());
        }
    }

    /// <summary>
    /// Index 3 and any other value write ai3Score.
    /// </summary>
    private void SetScore(int score)
    {
        switch (m_index)
        {
            case 1: GameScores.ai1Score = score; break;
            case 2: GameScores.ai2Score = score; break;
            default: GameScores.ai3Score = score; break;
        }
    }
}
