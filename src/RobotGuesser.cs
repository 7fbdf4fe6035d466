/*
 * Shows the robot's top guess for the current drawing. Guess lists arrive through
 * GameEvents.DrawGuess, the first entry is checked against the ribbon, and a new name updates the
 * text and plays the Predict animation. That animation then calls AnimEventCheckPrediction, which
 * announces the shown guess and picks a sound from the last correctness check. Next-word, clear,
 * skip and clear-ribbon events reset the guess state, and game over stops both guessing and
 * announcing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RobotGuesser : MonoBehaviour
{
    private const string ANIM_DEFAULT = "Default";
    private const string ANIM_PREDICT = "Predict";

    public UI.UIAnimator m_uiAnimator;
    public Ribbon m_ribbon;

    public Text m_guessText;

    DrawingGuess m_machineThinksGuess;
    DrawingGuess m_lastGuess;

    private bool m_gameOver;
    private bool m_wasCorrectGuess;

    public void Awake()
    {
        // Every handler added here is removed again in OnDestroy, so the static events keep no
        // reference to a destroyed object.
        GameEvents.DrawGuess += HandleDrawGuess;
        GameEvents.NextWordStarted += HandleNextWordStarted;
        GameEvents.GameOver += HandleGameOver;
        GameEvents.ClearPressed += HandleClearPressed;
        GameEvents.SkipPressed += HandleSkipPressed;
        GameEvents.ClearRibbon += HandleClearRibbon;
    }

    public void OnDestroy()
    {
        GameEvents.DrawGuess -= HandleDrawGuess;
        GameEvents.NextWordStarted -= HandleNextWordStarted;
        GameEvents.GameOver -= HandleGameOver;
        GameEvents.ClearPressed -= HandleClearPressed;
        GameEvents.SkipPressed -= HandleSkipPressed;
        GameEvents.ClearRibbon -= HandleClearRibbon;
    }

    private void HandleNextWordStarted()
    {
        // The four reset handlers share this body: dropping both guesses lets the next guess list
        // play Predict again, even if it repeats the old name.
        m_machineThinksGuess = null;
        m_lastGuess = null;
        m_uiAnimator.PlayAnimation(ANIM_DEFAULT);
    }

    private void HandleClearPressed()
    {
        m_machineThinksGuess = null;
        m_lastGuess = null;
        m_uiAnimator.PlayAnimation(ANIM_DEFAULT);
    }

    private void HandleSkipPressed()
    {
        m_machineThinksGuess = null;
        m_lastGuess = null;
        m_uiAnimator.PlayAnimation(ANIM_DEFAULT);
    }

    private void HandleClearRibbon()
    {
        m_machineThinksGuess = null;
        m_lastGuess = null;
        m_uiAnimator.PlayAnimation(ANIM_DEFAULT);
    }

    private void HandleGameOver()
    {
        m_gameOver = true;
    }

    private void HandleDrawGuess(List<DrawingGuess> guesses)
    {
        if (m_gameOver)
        {
            return;
        }

        // Once a correct guess is held, later lists are ignored until a reset clears
        // m_machineThinksGuess.
        if (m_machineThinksGuess == null)
        {
            if (guesses != null && guesses.Count > 0)
            {
                // The correctness flag is refreshed on every non-empty list, even when the top
                // name has not changed.
                m_wasCorrectGuess = m_ribbon.IsCorrectGuess(guesses[0].name);

                if (m_wasCorrectGuess)
                {
                    m_machineThinksGuess = guesses[0];
                }

                // Only a change of top name replays Predict; with none correct, lists topped by
                // cat, cat, dog play it twice.
                if (m_lastGuess == null || m_lastGuess.name != guesses[0].name)
                {
                    m_lastGuess = guesses[0];

                    WordAccessor wa = WordsManager.Instance.GetWordAccessor(m_lastGuess.name);
                    string displayName = Core.Localisation.TextManager.Get(wa.m_localisationKey);
                    m_guessText.text = displayName + "?";

                    m_uiAnimator.PlayAnimation(ANIM_PREDICT);
                }
            }
        }
    }

    //anim event
    public void AnimEventCheckPrediction()
    {
        if (m_gameOver)
        {
            return;
        }

        GameEvents.SendRobotSaysStarted(m_lastGuess.name);

        if (m_wasCorrectGuess)
        {
            Core.Audio.AudioManager.Instance.PlayOneShot(AudioClips.CORRECT_ROBOT_GUESS);
        }
        else
        {
            Core.Audio.AudioManager.Instance.PlayOneShot(AudioClips.ROBOT_GUESS);
        }
    }
}
