/*
 * Spins the word-pack gacha. Open gives coins and a level, runs 6 s so an ad is ready, then opens
 * the screen. Each test checks the coins, the packs owned and the pack codes saved for spins.
 * Prizes arrive after the spin or, for video spins, after the next step, and the screen returns
 * home 4 s after the last spin.
 */
using System.Linq;
using Core.Utils;
using Evrario;
using Evrario.Market;
using UnityEngine;
using Xunit;

public class GachaTests
{
    static WordPacksScreen Open(int coins, int level = 1)
    {
        World.StartMainScene();
        SaveDataManager.SetInt("level", level);
        MutationHistoryManager.Instance.DoBankTransaction("coin", coins, "t");
        EngineHost.Run(6);
        World.Send("StartScreen", "OnWordPacksPressed");
        return World.Get<WordPacksScreen>();
    }

    static bool Owns(string pack) => InventoryItemManager.Instance.GetPlayerOwnsInventoryItem(InventoryItemManager.Instance.GetInventoryItem("drawit_pack_" + pack));

    /// <summary>
    /// Counts the pack cells whose second child is active.
    /// </summary>
    static int Locked() => Object.FindObjectsOfType<GridWordPackCell>().Count(c => c.transform.GetChild(1).gameObject.activeSelf);

    static string Saved(string key) => SaveDataManager.GetString(key, null);

    [Fact]
    public void PaidSpinAwardsACommonPackThenAVideoSpinAwardsARareOne()
    {
        // With 150 coins a spin costs 100 and leaves 50, and five packs start locked.
        Open(150);
        Assert.Equal(5, Locked());
        World.Send("WordPacksScreen", "OnSpinPressed");
        Assert.Equal(50, ResultsTests.Bal("coin"));
        Assert.Equal(1, SaveDataManager.GetInt("GATCHAS_PURCHASED"));
        Assert.True(Owns("home"));
        Assert.Equal("drawit_pack_home", Saved("MUST_INCLUDE_WORD_PACK_CODE"));
        // After 4 s one fewer pack is locked, and the button offers a video spin.
        EngineHost.Run(4);
        Assert.Equal(4, Locked());
        Assert.True(GameObject.Find("SpinButton/SpinAds").activeSelf);

        // The second spin plays a video tagged OnSpinPressed; its finish on the next step grants
        // space for no coins.
        World.Send("WordPacksScreen", "OnSpinPressed");
        Assert.Equal(1, World.HelperCalls("Android_PlayVideoAD", "OnSpinPressed"));
        EngineHost.Step();
        Assert.True(Owns("space"));
        Assert.Equal("drawit_pack_space", Saved("MUST_INCLUDE_WORD_PACK_CODE_SPIN_AGAIN"));
        Assert.Equal(50, ResultsTests.Bal("coin"));
        // Four seconds after the video spin the screen returns home.
        EngineHost.Run(4);
        Assert.NotNull(GameObject.Find("StartScreen(Clone)"));
        Assert.Null(GameObject.Find("WordPacksScreen(Clone)"));
    }

    [Fact]
    public void VipPrizeIsFreeAndHeldUntilItsVideo()
    {
        // At level 4 the spin takes no coins and uses up the due VIP prize, but royal is not
        // granted yet.
        Open(100, level: 4);
        World.Send("WordPacksScreen", "OnSpinPressed");
        Assert.Equal(100, ResultsTests.Bal("coin"));
        Assert.False(WordsManager.Instance.IsVipPackDue());
        Assert.False(Owns("royal"));
        EngineHost.Run(4);
        // The button then reads GET, and the video tagged OnVipSpinPressed grants royal only and
        // goes home.
        Assert.Equal("GET", GameObject.Find("SpinButton/SpinText").GetComponent<UnityEngine.UI.Text>().text);
        World.Send("WordPacksScreen", "OnSpinPressed");
        Assert.Equal(1, World.HelperCalls("Android_PlayVideoAD", "OnVipSpinPressed"));
        EngineHost.Step();
        Assert.True(Owns("royal"));
        Assert.False(Owns("space"));
        Assert.Equal("drawit_pack_royal", Saved("MUST_INCLUDE_WORD_PACK_CODE_SPIN_AGAIN"));
        Assert.NotNull(GameObject.Find("StartScreen(Clone)"));
    }

    [Fact]
    public void CloseAfterTheFirstSpinGoesHome()
    {
        Open(100);
        // There is no close button before the first spin.
        Assert.Null(GameObject.Find("WordPacksScreen(Clone)/CloseButton"));
        World.Send("WordPacksScreen", "OnSpinPressed");
        EngineHost.Run(4);
        // Closing after a spin goes home and requests a WordPack interstitial, with no video.
        World.Send("WordPacksScreen", "OnClosePressed");
        Assert.NotNull(GameObject.Find("StartScreen(Clone)"));
        Assert.Null(GameObject.Find("WordPacksScreen(Clone)"));
        Assert.Equal(1, World.HelperCalls("Android_InterstitialAD", "WordPack"));
        Assert.Equal(0, World.HelperCalls("Android_PlayVideoAD"));
    }
}
