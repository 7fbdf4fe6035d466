/*
 * Drives a drawing round from the first words through skip, clear and pause to time-up and
 * results, using World messages, GameEvents and simulated engine time. StartRound runs until the
 * ribbon shows the first pair, and later timings count from that point. Guesses reach the round
 * either through a drawn template stroke or directly through GameEvents.SendRobotSaysStarted.
 * Tests that count wrong guesses hook IncorrectGuess to a shared static counter and unhook it in
 * finally, so no stale handler carries over to later tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using Core.Utils;
using Evrario;
using Evrario.Market;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A drawing round, skip and clear, pause, game over.</summary>
public class RoundTests
{
    /// <summary>Home → Play → finding players → game screen, run until the ribbon has opened the round.</summary>
    static void StartRound(Action setup = null)
    {
        World.StartMainScene();
        // Setup runs after the scene starts but before Play, so settings and reachability changed
        // here are already in force when the round reads them.
        setup?.Invoke();
        World.Send("StartScreen", "OnPlayPressed");
        EngineHost.Run(4.7f);
    }

    /// <summary>
    /// Index 0 is the round's first pair and 1 the pair that follows it.
    /// </summary>
    static DrawingDataParse.WordPair Pair(int i) => DrawingDataParse.Instance.GetWordPair(i);

    static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;

    /// <summary>
    /// Ribbon labels are localised, so expected words go through TextManager under the Words.
    /// prefix.
    /// </summary>
    static string Word1Of(int pair) => Core.Localisation.TextManager.Get("Words." + Pair(pair).word1);

    /// <summary>
    /// Instantiated prefabs carry a "(Clone)" suffix. Find ignores inactive objects, so these count
    /// as not showing.
    /// </summary>
    static bool Showing(string name) => GameObject.Find(name + "(Clone)") != null;

    /// <summary>The clip the object's animator plays (null when none or a clip with no data).</summary>
    static string Clip(string name) => (typeof(UI.UIAnimator).GetField("m_clip", BindingFlags.NonPublic | BindingFlags.Instance)
        .GetValue(GameObject.Find(name).GetComponent<UI.UIAnimator>()) as UI.UIAnimator.Clip)?.name;

    static int Skips => BankManager.Instance.GetCurrencyBalance("skip");

    /// <summary>The word's template polyline (0..100) drawn as one stroke at 100..400.</summary>
    static void DrawWord(string word)
    {
        // Templates are read from the test output folder, keyed by word, each as a list of [x, y]
        // points.
        var templates = JsonSerializer.Deserialize<Dictionary<string, float[][]>>(
            File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Doodle", "templates.json")));
        // Each point maps to 3v + 100 and is flattened into an x,y sequence: for example (50, 0)
        // becomes 250, 100, so the 0..100 range lands on 100..400.
        World.Draw(templates[word].SelectMany(p => new[] { p[0] * 3 + 100, p[1] * 3 + 100 }).ToArray());
    }

    /// <summary>A word of the starter packs that is in neither word of the first pair.</summary>
    static string OtherWord() => new[] { "square", "wave", "circle" }.First(w => w != Pair(0).word1 && w != Pair(0).word2);

    /// <summary>
    /// Static so the static handler can reach it. Each test zeroes it right after subscribing.
    /// </summary>
    static int s_incorrect;
    static void CountIncorrect() { s_incorrect++; }

    [Fact]
    public void DrawingTheWordIsGuessedAndScores()
    {
        StartRound();
        string word = Pair(0).word1;
        DrawWord(word);
        // The guess label is still empty right after the stroke, then shows the localised word
        // with a question mark 0.1 s later.
        Assert.Equal("", Text("RobotGuesser/Guess"));
        EngineHost.Run(0.1f);
        Assert.Equal(Core.Localisation.TextManager.Get("Words." + word) + "?", Text("RobotGuesser/Guess"));
        Assert.Equal("0", Text("PlayerScore/ToScore"));
        EngineHost.Run(0.5f);
        // The score goes from 0 to 1 within a further 0.5 s, and the correct-hand clip plays.
        Assert.Equal("1", Text("PlayerScore/ToScore"));
        Assert.Equal("CorrectHandIn", Clip("CorrectHand"));
        EngineHost.Run(1.1f);
        Assert.Equal(Word1Of(1), Text("Ribbon/Word1"));
        // By 1.1 s later the ribbon holds pair 1 and drawing is enabled again.
        Assert.True(World.Get<DrawingArea>().Enabled);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TheRibbonIgnoresCaseAndInSingleWordModeTakesOnlyWord1(bool singleWord)
    {
        StartRound(() => DrawItGameSettingsManager.Instance.GetGameSettings().gameplay.singleWordOption = singleWord);
        // Only the words in play are counted.
        Assert.Equal(singleWord ? 0 : 1, SaveDataManager.GetInt("TIMES_WORD_USED_", Pair(0).word2, 0));
        GameEvents.IncorrectGuess += CountIncorrect;
        s_incorrect = 0;
        try
        {
            // An upper-cased word2 tests case-insensitive matching. It is accepted when two words
            // are in play, and counts as one incorrect guess in single-word mode.
            GameEvents.SendRobotSaysStarted(Pair(0).word2.ToUpper());
            Assert.Equal(singleWord ? 1 : 0, s_incorrect);
            // A correct guess closes guessing until the next words.
            GameEvents.SendRobotSaysStarted(Pair(0).word1.ToUpper());
            GameEvents.SendRobotSaysStarted(Pair(0).word1);
            EngineHost.Step();
            // One step lets the score label update, and it reads 1 in both modes.
            Assert.Equal("1", Text("PlayerScore/ToScore"));
        }
        finally
        {
            GameEvents.IncorrectGuess -= CountIncorrect;
        }
    }

    [Fact]
    public void DrawingAnotherWordIsIncorrect()
    {
        StartRound();
        GameEvents.IncorrectGuess += CountIncorrect;
        s_incorrect = 0;
        try
        {
            DrawWord(OtherWord());
            EngineHost.Run(0.7f);
            // A drawing of neither ribbon word raises exactly one incorrect guess within 0.7 s and
            // scores nothing.
            Assert.Equal(1, s_incorrect);
            Assert.Equal("0", Text("PlayerScore/ToScore"));
        }
        finally
        {
            GameEvents.IncorrectGuess -= CountIncorrect;
        }
    }

    [Fact]
    public void SkipSpendsASkipAndTheKangarooBringsTheNextWords()
    {
        StartRound();
        MutationHistoryManager.Instance.DoBankTransaction("skip", 2, "test");
        World.Send("CanvasWidget", "OnSkipPressed");
        World.Send("CanvasWidget", "OnSkipPressed");
        // Two presses with two skips leave one, so the second press, made during the transition,
        // spends nothing.
        Assert.Equal(1, Skips);
        EngineHost.Run(0.4f);
        // The first pair stays on the ribbon for at least 0.4 s, and the next pair is in place by
        // 1.6 s.
        Assert.Equal(Word1Of(0), Text("Ribbon/Word1"));
        EngineHost.Run(1.2f);
        Assert.Equal(Word1Of(1), Text("Ribbon/Word1"));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void WithoutSkipsAVideoPaysForTheSkipOrNoConnectionShows(bool online)
    {
        StartRound(() => Application.internetReachability = online ?
            NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable);
        EngineHost.Run(0.5f);
        World.Send("CanvasWidget", "OnSkipPressed");
        EngineHost.Run(1.6f);
        // With no skips, going online makes one video request tagged OnSkipPressed, and the skip
        // goes ahead. Offline shows the no-connection popup and the words stay.
        Assert.Equal(online ? 1 : 0, World.HelperCalls("Android_PlayVideoAD", "OnSkipPressed"));
        Assert.Equal(!online, Showing("PopUpNoConnection"));
        Assert.Equal(Word1Of(online ? 1 : 0), Text("Ribbon/Word1"));
        // The balance stays 0 both ways: the video pays for the skip directly rather than granting
        // one.
        Assert.Equal(0, Skips);
        // A video watched for something else skips nothing.
        World.Send("UnityHelper", "OnAdFinished", "2|Other");
        EngineHost.Run(1.6f);
        Assert.Equal(Word1Of(online ? 1 : 0), Text("Ribbon/Word1"));
    }

    [Fact]
    public void ClearWipesTheDrawingAndResetsTheRobot()
    {
        StartRound();
        GameEvents.IncorrectGuess += CountIncorrect;
        s_incorrect = 0;
        try
        {
            DrawWord(OtherWord());
            EngineHost.Run(0.2f);
            // 0.2 s after drawing, the robot is in the middle of a prediction.
            Assert.Equal("Predict", Clip("RobotGuesser"));
            World.Send("CanvasWidget", "OnClearPressed");
            // Clear stops the robot's clip at once, without waiting for a step.
            Assert.Null(Clip("RobotGuesser"));
            World.Get<DrawingArea>().OnProcessDrawing();
            EngineHost.Run(1f);
            // Processing the now empty area and then waiting a second raises no incorrect guess.
            Assert.Equal(0, s_incorrect);
            // The robot forgot its guess: the same drawing is announced again.
            DrawWord(OtherWord());
            EngineHost.Run(0.7f);
            Assert.Equal(1, s_incorrect);
        }
        finally
        {
            GameEvents.IncorrectGuess -= CountIncorrect;
        }
    }

    [Fact]
    public void PausingTheAppStopsTimeAndSoundUntilThePopupCloses()
    {
        StartRound();
        EngineHost.SendApplicationPause(true);
        EngineHost.Step();
        Assert.True(Showing("PopupPausedAfterSoftReset"));
        // While the popup shows, time scale and volume are both 0, and the timer label does not
        // change over two seconds.
        Assert.Equal((0f, 0f), (Time.timeScale, AudioListener.volume));
        string secondsLeft = Text("GameTimer");
        EngineHost.Run(2f);
        Assert.Equal(secondsLeft, Text("GameTimer"));
        World.Send("PopupPausedAfterSoftReset", "OnClosePressed");
        Assert.False(Showing("PopupPausedAfterSoftReset"));
        // Closing the popup puts time scale and volume back to 1.
        Assert.Equal((1f, 1f), (Time.timeScale, AudioListener.volume));
    }

    [Fact]
    public void ABannerClickOpensOnePausePopupThatTheBackKeyCloses()
    {
        StartRound();
        World.Send("UnityHelper", "OnAdBannerClick", "1");
        World.Send("UnityHelper", "OnAdBannerClick", "1");
        // A second banner click does not open a second popup.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<PopupPausedAfterSoftReset>());
        Assert.Equal(0f, Time.timeScale);
        Input.HostKeyDown(KeyCode.Escape);
        EngineHost.Step();
        EngineHost.Step();
        // After Escape and two steps, the popup is gone and time and sound are restored.
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<PopupPausedAfterSoftReset>());
        Assert.Equal((1f, 1f), (Time.timeScale, AudioListener.volume));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void NoPausePopupBeforeTheTutorialIsDoneOrAfterGameOver(bool gameOver)
    {
        StartRound();
        if (gameOver)
        {
            // Sixty seconds runs the round out.
            EngineHost.Run(60f);
        }
        else
        {
            // Clearing the tutorial flag suppresses the pause popup as well.
            SaveDataManager.SetBool("COMPLETED_FTUE", false);
        }
        EngineHost.SendApplicationPause(true);
        EngineHost.Step();
        Assert.False(Showing("PopupPausedAfterSoftReset"));
    }

    [Fact]
    public void TheTimerEndsTheRoundWithTheEquippedCharacterThenShowsResults()
    {
        StartRound();
        // Granting and equipping the robot makes the time-up panel show that character's unlock
        // sprite.
        MutationHistoryManager.Instance.DoInventoryTransaction("drawit_character_robot", 1);
        SaveDataManager.SetString("EQUIPPED_CHARACTER", "RobotCharacter");
        // One accepted guess, so the player ends on 1.
        GameEvents.SendRobotSaysStarted(Pair(0).word1);
        EngineHost.Run(59.5f);
        Assert.Null(GameObject.Find("TimeUp"));
        EngineHost.Run(0.5f);
        // The round timer runs out between 59.5 s and 60 s after StartRound.
        Assert.NotNull(GameObject.Find("TimeUp"));
        Assert.False(World.Get<DrawingArea>().Enabled);
        Assert.Same(((CharacterThemeAccessor)InventoryItemThemeManager.Instance.GetItemInformation("RobotCharacter")).m_characterUnlock,
            GameObject.Find("TimeUp/Character").GetComponent<Image>().sprite);
        Assert.Equal(1, GameScores.playerScore);
        int[] ai = { GameScores.ai1Score, GameScores.ai2Score, GameScores.ai3Score };
        Assert.All(ai, s => Assert.True(s > 0));

        EngineHost.Run(1.8f);
        Assert.False(Showing("ResultsScreen"));
        Assert.Equal(ai, new[] { GameScores.ai1Score, GameScores.ai2Score, GameScores.ai3Score });
        EngineHost.Run(0.3f);
        // Results appear between 1.8 s and 2.1 s after time-up.
        Assert.True(Showing("ResultsScreen"));
    }

    [Theory]
    [InlineData("AnimEvent", true)]
    [InlineData("Other", false)]
    public void AnInterstitialClosedWithTagAnimEventOpensTheResults(string tag, bool results)
    {
        StartRound();
        EngineHost.Run(60f);
        World.Send("UnityHelper", "OnIntertialFinished", "2|" + tag);
        // After game over, only an interstitial closed with the AnimEvent tag opens the results.
        Assert.Equal(results, Showing("ResultsScreen"));
    }
}
