/*
 * Keeps one score count and shows it in two steps: a give-score call raises the count and the
 * target label at once, and the animation it starts later calls AnimChangeNumber to copy the count
 * into the current label.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreCounter : MonoBehaviour
{
    private const string ANIM_OPPONENTPOINT = "OpponentPoint";
    private const string ANIM_POINT = "Point";
    private const string ANIM_DEFAULT = "Default";

    public Text m_currentScoreText;
    public Text m_toScoreText;
    public UI.UIAnimator m_uiAnimator;

    public GameObject m_scorePillToHide;

    int m_currentScore;

    protected void Awake()
    {
        m_currentScoreText.text = "0";
        m_toScoreText.text = "0";

        var gameSettings = DrawItGameSettingsManager.Instance.GetGameSettings();
        // The score pill is hidden when showAIScores is off; a null pill reference is skipped.
        if (m_scorePillToHide != null && !gameSettings.gameplay.showAIScores)
        {
            m_scorePillToHide.SetActive(false);
        }
    }

    public void GiveScore()
    {
        // Both give methods raise the same counter and differ only in the animation they play.
        m_currentScore++;
        m_toScoreText.text = m_currentScore.ToString();
        m_uiAnimator.PlayAnimation(ANIM_OPPONENTPOINT);
    }

    public void GiveScorePlayer()
    {
        m_currentScore++;
        m_toScoreText.text = m_currentScore.ToString();
        m_uiAnimator.PlayAnimation(ANIM_POINT);
    }

    //animation event
    public void AnimChangeNumber()
    {
        m_currentScoreText.text = m_currentScore.ToString();
    }

    public int GetScore()
    {
        return m_currentScore;
    }
}
