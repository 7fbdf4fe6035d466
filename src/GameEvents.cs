/*
 * Holds static events shared by the drawing area, timer and round logic. Each Send method raises
 * its event for whoever is subscribed at that moment. Because the events are static, subscriptions
 * outlive any one screen. Subscribers must remove their handlers, as GameTimer does in OnDestroy.
 */
using System.Collections.Generic;

/// <summary>
/// Events of a game round. Senders check for null, so sending with no subscriber does nothing.
/// </summary>
public static class GameEvents
{
    public delegate void BasicEvent();
    public delegate void StringEvent(string text);
    /// <summary>
    /// The list arrives best first, as DrawingArea builds it from the recognizer's results.
    /// </summary>
    public delegate void DrawGuessEvent(List<DrawingGuess> guesses);

    #region Drawing
    /// <summary>
    /// DrawingArea raises this on pointer press, when a new stroke begins.
    /// </summary>
    public static event BasicEvent StartedStroke;
    public static void SendStartedStroke()
    {
        if (StartedStroke != null) StartedStroke.Invoke();
    }

    /// <summary>
    /// DrawingArea raises this on release, including a press and release within one frame.
    /// </summary>
    public static event BasicEvent FinishedStroke;
    public static void SendFinishedStroke()
    {
        if (FinishedStroke != null) FinishedStroke.Invoke();
    }

    public static event DrawGuessEvent DrawGuess;
    public static void SendDrawGuess(List<DrawingGuess> guesses)
    {
        // DrawingArea sends this only when at least one stroke exists.
        if (DrawGuess != null) DrawGuess.Invoke(guesses);
    }

    public static event StringEvent RobotSays;
    public static void SendRobotSaysStarted(string guess)
    {
        // The handler receives the guessed word as text.
        if (RobotSays != null) RobotSays.Invoke(guess);
    }
    #endregion

    #region Round
    public static event BasicEvent GameStarted;
    public static void SendGameStarted()
    {
        if (GameStarted != null) GameStarted.Invoke();
    }

    public static event BasicEvent NextWordStarted;
    public static void SendNextWordStartedStarted()
    {
        if (NextWordStarted != null) NextWordStarted.Invoke();
    }

    public static event BasicEvent GameOver;
    public static void SendGameOver()
    {
        // GameTimer raises this once, when its countdown reaches zero.
        if (GameOver != null) GameOver.Invoke();
    }

    public static event BasicEvent CorrectGuess;
    public static void SendCorrectGuessEvent()
    {
        if (CorrectGuess != null) CorrectGuess.Invoke();
    }

    public static event BasicEvent IncorrectGuess;
    public static void SendIncorrectGuessEvent()
    {
        if (IncorrectGuess != null) IncorrectGuess.Invoke();
    }

    public static event BasicEvent TriggerSkipWord;
    public static void SendTriggerSkipWord()
    {
        // Kangaroo raises this when its in-animation finishes.
        if (TriggerSkipWord != null) TriggerSkipWord.Invoke();
    }

    public static event BasicEvent ClearRibbon;
    public static void SendClearRibbon()
    {
        if (ClearRibbon != null) ClearRibbon.Invoke();
    }
    #endregion

    #region Buttons
    public static event BasicEvent ClearPressed;
    public static void SendClearPressed()
    {
        if (ClearPressed != null) ClearPressed.Invoke();
    }

    public static event BasicEvent SkipPressed;
    public static void SendSkipPressed()
    {
        if (SkipPressed != null) SkipPressed.Invoke();
    }
    #endregion
}
