/*
 * Covers the results screen: placings and coin payouts worked out from the static GameScores, the
 * continue, double-coins and extra-skips flows, the tie comparers, the skip offer, and XP after
 * the intro. Open is the shared setup. It starts the home screen, may wait for ads, grants skips,
 * writes the four scores and AI names, then swaps to the results screen and steps once so the
 * screen wakes and fills its labels. Bal reads balances from the bank singleton.
 */
using System.Collections.Generic;
using Core.Utils;
using Evrario;
using Evrario.Market;
using UnityEngine;
using Xunit;
using SC = ResultsScreen.ScoreCont;

public class ResultsTests
{
    /// <summary>Home screen with ads ready (or not), then the results of a round with these scores.</summary>
    internal static ResultsScreen Open(int player, int ai1, int ai2, int ai3, bool adsReady = true, int skips = 0)
    {
        World.StartMainScene();
        // Six seconds lets the ads become ready. Tests that pass false rely on videos being
        // unavailable.
        if (adsReady) EngineHost.Run(6);
        // Sent even when skips is 0, in which case it changes nothing.
        MutationHistoryManager.Instance.DoBankTransaction("skip", skips, "test");
        GameScores.playerScore = player; GameScores.ai1Score = ai1; GameScores.ai2Score = ai2; GameScores.ai3Score = ai3;
        GameScores.ai1Name = "Ann"; GameScores.ai2Name = "Bob"; GameScores.ai3Name = "Cy";
        DrawItScreenManager.ReplaceAllScreens(DrawItScreenManager.Screen.RESULTS_SCREEN);
        EngineHost.Step();
        return World.Get<ResultsScreen>();
    }

    internal static int Bal(string c) => MonoSingleton<BankManager>.Instance.GetCurrencyBalance(c);

    [Fact]
    public void ContinuePaysThePlaceCoinsOnceSavesAndGoesHomeWithAnInterstitial()
    {
        ResultsScreen s = Open(5, 10, 3, 1);
        // Second place: (30 bonus + 10 initial + 5 points * 2) * 1 = 50.
        Assert.Equal(new[] { "Ann", "", "Bob", "Cy" }, new[] { s.m_firstPlaceName.text, s.m_secondPlaceName.text, s.m_thirdPlaceName.text, s.m_forthPlaceName.text });
        // Each row uses the same formula with its own place bonus: first is 50+10+10*2=80, third
        // 20+10+3*2=36, fourth 10+10+1*2=22, so the bonuses run 50, 30, 20, 10.
        Assert.Equal(new[] { "80", "50", "36", "22" }, new[] { s.m_firstPlaceCoins.text, s.m_secondPlaceCoins.text, s.m_thirdPlaceCoins.text, s.m_forthPlaceCoins.text });
        Assert.Equal("50", s.m_playerEarnings.text);
        // Opening the results has already counted the game and a completed challenge, before
        // Continue is pressed.
        Assert.Equal((1, 1), (SaveDataManager.GetInt("GAMES_PLAYED", 0), SaveDataManager.GetInt("CHALLENGES_COMPLETED", 0)));
        World.Send("ResultsScreen", "OnContinuePressed");
        // Continue pays the player's 50 into a bank that started at 0.
        Assert.Equal(50, Bal("coin"));
        Assert.NotNull(GameObject.Find("StartScreen(Clone)"));
        Assert.Null(GameObject.Find("ResultsScreen(Clone)"));
        // Exactly one interstitial is requested, tagged Continue.
        Assert.Equal(1, World.HelperCalls("Android_InterstitialAD", "Continue"));
    }

    [Fact]
    public void TieModesPutThePlayerBehindAheadOrAtRandom()
    {
        var player = new SC(5, "me", true, 1);
        var ai = new SC(5, "ai", false, 2);
        var list = new List<SC> { player, ai, new SC(9, "top", false, 3) };
        list.Sort(ResultsScreen.SortByScoreLoseTie);
        // The two tied 5s are ordered by mode: lose-tie puts the player behind the AI (3,2,1) and
        // win-tie ahead of it (3,1,2). The 9 stays first in both.
        Assert.Equal(new[] { 3, 2, 1 }, list.ConvertAll(c => c.id));
        list.Sort(ResultsScreen.SortByScoreWinTie);
        Assert.Equal(new[] { 3, 1, 2 }, list.ConvertAll(c => c.id));
        var seen = new HashSet<int>();
        // A tie that involves the player returns -1 or 1 at random, and forty draws are expected
        // to produce both values.
        for (int i = 0; i < 40; i++) seen.Add(ResultsScreen.SortByScoreRandomTie(player, ai));
        Assert.Equal(new HashSet<int> { -1, 1 }, seen);
        // Two tied non-players compare as 0, so randomness only applies when the player is in the
        // tie.
        Assert.Equal(0, ResultsScreen.SortByScoreRandomTie(ai, new SC(5, "x", false, 4)));

        // The setting picks the comparer: mode 0 puts the tied player second.
        World.StartMainScene();
        DrawItGameSettingsManager.Instance.GetGameSettings().levelCompleteSettings.playerPositionInTieMode = 0;
        GameScores.ai1Score = 4;
        GameScores.playerScore = 4;
        DrawItScreenManager.ReplaceAllScreens(DrawItScreenManager.Screen.RESULTS_SCREEN);
        EngineHost.Step();
        Assert.Equal("", World.Get<ResultsScreen>().m_secondPlaceName.text);
    }

    [Fact]
    public void SkipOfferShowsAtTheThresholdAndItsRewardGrowsAfterThreePasses()
    {
        ResultsScreen s = Open(5, 1, 1, 1, adsReady: false, skips: 2);
        // With two skips and no ads, the skip offer is hidden and the double-coins offer shows.
        // Continuing does not count as passing a skip offer.
        Assert.False(s.m_skipsOfferButtonObject.activeSelf);
        Assert.True(s.m_doubleOfferButtonObject.activeSelf);
        World.Send("ResultsScreen", "OnContinuePressed");
        Assert.Equal(0, SaveDataManager.GetInt("SKIPS_PASSED", 0));

        // One skip is enough to bring the skip offer up on each of the following results screens.
        MutationHistoryManager.Instance.DoBankTransaction("skip", -1, "test");
        string[] texts = new string[4];
        for (int i = 0; i < 4; i++)
        {
            DrawItScreenManager.ReplaceAllScreens(DrawItScreenManager.Screen.RESULTS_SCREEN);
            EngineHost.Step();
            s = World.Get<ResultsScreen>();
            Assert.True(s.m_skipsOfferButtonObject.activeSelf && !s.m_doubleOfferButtonObject.activeSelf);
            // The text is read before Continue, so the fourth screen shows the effect of three
            // earlier passes.
            texts[i] = s.m_skipRewardText.text;
            World.Send("ResultsScreen", "OnContinuePressed");
        }
        Assert.Equal(new[] { "+3 Skips", "+3 Skips", "+3 Skips", "+5 Skips" }, texts);
        // Four passes leave the counter at 1, not 4, and the fourth offer had grown to +5.
        Assert.Equal(1, SaveDataManager.GetInt("SKIPS_PASSED", 0));
        // Five games in all: the first results screen plus the four in the loop.
        Assert.Equal(5, SaveDataManager.GetInt("GAMES_PLAYED", 0));
    }

    [Fact]
    public void DoubleCoinsVideoPaysTwiceTheEarnings()
    {
        Open(20, 1, 1, 1);
        World.Send("ResultsScreen", "OnExtraCoinsPressed");
        // The video request is tagged with the handler name, and the step that follows delivers
        // the doubled payout and the move home.
        Assert.Equal(1, World.HelperCalls("Android_PlayVideoAD", "OnExtraCoinsPressed"));
        EngineHost.Step();
        // First place: (50 + 10 + 20 * 2) = 100, paid twice.
        Assert.Equal(200, Bal("coin"));
        Assert.NotNull(GameObject.Find("StartScreen(Clone)"));
    }

    [Fact]
    public void ExtraSkipsVideoPaysTheSkipsAndTheCoins()
    {
        Open(20, 1, 1, 1);
        World.Send("ResultsScreen", "OnExtraSkipsPressed");
        EngineHost.Step();
        // Three skips plus the usual 100 coins for first place, and no skip pass is recorded.
        Assert.Equal(3, Bal("skip"));
        Assert.Equal(100, Bal("coin"));
        Assert.Equal(0, SaveDataManager.GetInt("SKIPS_PASSED", 0));
        Assert.NotNull(GameObject.Find("StartScreen(Clone)"));
    }

    [Fact]
    public void WithoutAReadyVideoBothOffersShowNoConnection()
    {
        Open(20, 1, 1, 1, adsReady: false);
        World.Send("ResultsScreen", "OnExtraCoinsPressed");
        World.Send("ResultsScreen", "OnExtraSkipsPressed");
        // Each press opens its own no-connection popup. No video is requested, and the screen
        // stays.
        Assert.Equal(2, Object.FindObjectsOfType<PopUpNoConnection>().Length);
        Assert.Equal(0, World.HelperCalls("Android_PlayVideoAD"));
        Assert.NotNull(GameObject.Find("ResultsScreen(Clone)"));
    }

    [Fact]
    public void XPAfterTheIntroFillsTheBarAndLevelsUpWithThePopup()
    {
        ResultsScreen s = Open(20, 1, 1, 1, adsReady: false);
        EngineHost.Run(1.5f);
        // Nothing is credited while the intro runs.
        Assert.Equal(0, SaveDataManager.GetInt("xp", 0));
        // 20 points * xpModifier 5 = 100 XP: level 1 needs 100.
        EngineHost.Run(0.6f);
        // The level has already moved to 2 here, but the level-up popup only appears after another
        // 1.5 s.
        Assert.Equal(2, Core.XP.XPManager.Instance.GetLevel());
        Assert.Empty(Object.FindObjectsOfType<PopupLevelUpReward>());
        EngineHost.Run(1.5f);
        Assert.Single(Object.FindObjectsOfType<PopupLevelUpReward>());
    }
}
