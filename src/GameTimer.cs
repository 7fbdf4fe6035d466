using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the round's gameplay.gameDuration (ms, scaled time) from GameStarted, shows the seconds
/// left and sends GameOver once at zero.
/// </summary>
public class GameTimer : MonoBehaviour
{
    [SerializeField]
    private Text m_text;

    private float m_secondsLeft;
    private bool m_running;

    private void Awake()
    {
        GameEvents.GameStarted += HandleGameStarted;
        m_secondsLeft = DrawItGameSettingsManager.Instance.GetGameSettings().gameplay.gameDuration / 1000f;
        ShowTime();
    }

    private void OnDestroy()
    {
        GameEvents.GameStarted -= HandleGameStarted;
    }

    private void HandleGameStarted()
    {
        m_running = true;
    }

    private void Update()
    {
        if (!m_running) return;

        m_secondsLeft = Mathf.Max(0f, m_secondsLeft - Time.deltaTime);
        ShowTime();
        if (m_secondsLeft <= 0f)
        {
            m_running = false;
            GameEvents.SendGameOver();
        }
    }

    private void ShowTime()
    {
        m_text.text = Mathf.CeilToInt(m_secondsLeft).ToString();
    }
}
