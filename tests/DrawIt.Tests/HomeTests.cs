/*
 * Checks the home screen: its balance labels, its XP bar, the gacha hint and the guards on its
 * buttons. Visit replaces every screen with the one asked for and steps a frame, so each call
 * counts as a fresh visit for the hint rules. The FTUE keys, the saved level and the packs owned
 * all decide whether the hint shows and whether the word packs screen opens.
 */
using System.Reflection;
using Core.Utils;
using Evrario;
using UnityEngine;
using Xunit;

public class HomeTests
{
    /// <summary>
    /// Stepping one frame lets the replacement screen build before World.Get looks it up.
    /// </summary>
    internal static T Visit<T>(DrawItScreenManager.Screen screen) where T : Object
    {
        DrawItScreenManager.ReplaceAllScreens(screen);
        EngineHost.Step();
        return World.Get<T>();
    }

    /// <summary>
    /// Each call rebuilds home, so it counts as one more visit.
    /// </summary>
    static bool HintShown() => Visit<GachaFTUE>(DrawItScreenManager.Screen.START_SCREEN).IsPlaying();

    /// <summary>
    /// With the two starter packs these four make six of the seven packs owned.
    /// </summary>
    internal static void OwnAllPacks()
    {
        foreach (string p in new[] { "home", "food", "space", "music" })
            MutationHistoryManager.Instance.DoInventoryTransaction("drawit_pack_" + p, 1);
    }

    [Fact]
    public void HomeShowsBalancesXPAndWordsUnlocked()
    {
        World.StartMainScene();
        MutationHistoryManager.Instance.DoBankTransaction("coin", 120, "t");
        MutationHistoryManager.Instance.DoBankTransaction("skip", 2, "t");
        SaveDataManager.SetInt("xp", 40);
        Visit<StartScreen>(DrawItScreenManager.Screen.START_SCREEN);
        Assert.Equal("120", GameObject.Find("CurrencyButtons/Coins").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("2", GameObject.Find("CurrencyButtons/Skips").GetComponent<UnityEngine.UI.Text>().text);
        // Two starter packs out of seven are shown, and the count is also saved as ownsPacks.
        Assert.Equal("2/7 Word Packs", GameObject.Find("WordsUnlocked").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(2, SaveDataManager.GetInt("ownsPacks", 0));
        // Reads XPBar's private bar value by reflection; 40 xp gives a value of 40.
        Assert.Equal(40f, typeof(XPBar).GetField("m_barValue", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(World.Get<DrawItXPBarHomeScreen>()));
    }

    [Fact]
    public void GachaHintFollowsTheFTUERules()
    {
        World.StartMainScene();
        Assert.False(World.Get<GachaFTUE>().IsPlaying());
        MutationHistoryManager.Instance.DoBankTransaction("coin", 100, "t");
        // Affordable, but the first gacha visit was not seen yet: no hint and no counting.
        Assert.False(HintShown());
        Assert.Equal(0, SaveDataManager.GetInt("GACHA_HOME_SCREEN_AFFORD"));
        SaveDataManager.SetBool("GACHA_FTUE_SEEN", true);
        // Once the first gacha visit is marked seen, the hint shows on the third affordable visit
        // only, then not on the fourth, and the counter saves 1.
        Assert.Equal(new[] { false, false, true }, new[] { HintShown(), HintShown(), HintShown() });
        Assert.NotNull(GameObject.Find("GachaFTUE/FTUEBackground"));
        Assert.False(HintShown());
        Assert.Equal(1, SaveDataManager.GetInt("GACHA_HOME_SCREEN_AFFORD"));
        // The VIP pack is due: shown every time, coins or not.
        MutationHistoryManager.Instance.DoBankTransaction("coin", -100, "t");
        SaveDataManager.SetInt("level", 4);
        Assert.True(HintShown() && HintShown());
        OwnAllPacks();
        // After OwnAllPacks the hint stops showing, even at level 4.
        Assert.False(HintShown());
    }

    [Fact]
    public void HomeLeadsToPlayCustomiseAndAGuardedGacha()
    {
        World.StartMainScene();
        World.Send("StartScreen", "OnPlayPressed");
        Assert.NotNull(GameObject.Find("FindingPlayersScreen(Clone)"));
        Visit<StartScreen>(DrawItScreenManager.Screen.START_SCREEN);
        World.Send("StartScreen", "OnCustomisePressed");
        Assert.NotNull(GameObject.Find("CustomiseScreen(Clone)"));
        Assert.Null(GameObject.Find("StartScreen(Clone)"));

        Visit<StartScreen>(DrawItScreenManager.Screen.START_SCREEN);
        // With 99 coins the gacha stays closed, and level 4 opens it without coins.
        MutationHistoryManager.Instance.DoBankTransaction("coin", 99, "t");
        World.Send("StartScreen", "OnWordPacksPressed");
        Assert.Null(GameObject.Find("WordPacksScreen(Clone)"));
        SaveDataManager.SetInt("level", 4);
        World.Send("StartScreen", "OnWordPacksPressed");
        Assert.NotNull(GameObject.Find("WordPacksScreen(Clone)"));

        Visit<StartScreen>(DrawItScreenManager.Screen.START_SCREEN);
        SaveDataManager.SetInt("level", 1);
        // Level 1 with 100 coins opens the gacha again.
        MutationHistoryManager.Instance.DoBankTransaction("coin", 1, "t");
        World.Send("StartScreen", "OnWordPacksPressed");
        Assert.NotNull(GameObject.Find("WordPacksScreen(Clone)"));

        Visit<StartScreen>(DrawItScreenManager.Screen.START_SCREEN);
        // Once the packs are owned, the gacha stays closed even with 100 coins.
        OwnAllPacks();
        World.Send("StartScreen", "OnWordPacksPressed");
        Assert.Null(GameObject.Find("WordPacksScreen(Clone)"));
    }
}
