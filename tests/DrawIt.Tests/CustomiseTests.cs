/*
 * Checks the character customise grid. Open builds the main scene with a chosen saved level, owned
 * item and ad readiness, then returns the cells in sibling order, which is the order they are laid
 * out in. The tests tap cells through OnCellPressed and step the engine so the results land. They
 * then read the cells' state, their child labels, the saved equipped character and the helper's
 * video and interstitial calls.
 */
using System;
using System.Linq;
using Core.Events;
using Core.Utils;
using Evrario.Market;
using UnityEngine;
using Xunit;

public class CustomiseTests
{
    /// <summary>
    /// Running 6 s gives the ads poll time to report a ready video; without it a video unlock finds
    /// no ad.
    /// </summary>
    static DrawItCustomiseCell[] Open(bool adsReady = false, int level = 1, string own = null)
    {
        World.StartMainScene();
        SaveDataManager.SetInt("level", level);
        if (own != null) Evrario.MutationHistoryManager.Instance.DoInventoryTransaction(own, 1);
        if (adsReady) EngineHost.Run(6);
        World.Send("StartScreen", "OnCustomisePressed");
        return UnityEngine.Object.FindObjectsOfType<DrawItCustomiseCell>().OrderBy(c => c.transform.GetSiblingIndex()).ToArray();
    }

    /// <summary>
    /// Matches on product clientID; First throws if no cell has that id.
    /// </summary>
    static DrawItCustomiseCell Cell(DrawItCustomiseCell[] cells, string id) => cells.First(c => c.GetCellData().product.clientID == id);

    /// <summary>
    /// Reads the text of the child label with the given name, such as Status or UnlockAtLevel.
    /// </summary>
    static string Txt(DrawItCustomiseCell c, string child) => c.GetComponentsInChildren<UnityEngine.UI.Text>().First(t => t.name == child).text;

    static bool Owns(string code) => InventoryItemManager.Instance.GetPlayerOwnsInventoryItem(InventoryItemManager.Instance.GetInventoryItem(code));

    [Fact]
    public void GridIsSortedAndEachCellShowsItsState()
    {
        var cells = Open(own: "drawit_character_cat");
        // Expected order: VIP, the owned Pencil and Cat, then the level, video and coming-soon
        // unlocks; Character is stripped from each id.
        Assert.Equal("Unicorn Pencil Cat Robot Dino Comingsoon",
            string.Join(" ", cells.Select(c => c.GetCellData().product.clientID.Replace("Character", ""))));
        Assert.Equal("CustomiseCell(Clone)", cells[0].name);
        Assert.True(Cell(cells, "PencilCharacter").IsCellEquipped());
        // Only the two owned characters count as unlocked here; a VIP cell is not unlocked.
        Assert.Equal(new[] { false, true, true, false, false, false }, cells.Select(c => c.IsCellUnlocked()));
        Assert.Equal("Unlocked", Txt(cells[2], "Status"));
        Assert.Equal("VIP", Txt(cells[0], "Status"));
        Assert.Equal("Reach Level 2", Txt(cells[3], "UnlockAtLevel"));
        Assert.Equal("Watch 3 Videos", Txt(cells[4], "VideosRemaining"));
        Assert.Equal("Coming Soon", Txt(cells[5], "UnlockAtLevel"));
    }

    [Fact]
    public void TappingAnUnlockedCellEquipsItAndTappingReadsTheNotification()
    {
        // Level 2 unlocks the robot without owning it, and the pencil starts with an unread
        // notification.
        var cells = Open(level: 2);
        var pencil = Cell(cells, "PencilCharacter");
        var robot = Cell(cells, "RobotCharacter");
        Assert.True(pencil.HasNotification());
        Assert.Equal("Unlocked", Txt(robot, "Status"));
        string equipped = null;
        Action<InventoryItemAccessor> h = a => equipped = a.clientID;
        UIEvents.ItemEquipped += h;
        try
        {
            // Tapping the already equipped pencil raises no ItemEquipped event, but it does read
            // its notification.
            pencil.OnCellPressed();
            Assert.Null(equipped);
            robot.OnCellPressed();
        }
        finally { UIEvents.ItemEquipped -= h; }
        // After one step the robot is saved as EQUIPPED_CHARACTER and the pencil falls back to
        // Unlocked.
        EngineHost.Step();
        Assert.False(pencil.HasNotification());
        Assert.True(MonoSingleton<Core.Notifications.NotificationRefresher>.Instance.IsNotificationRead(new Core.Notifications.Notification("PencilCharacter", DrawItCustomiseCell.INVENTORY)));
        Assert.Equal("RobotCharacter", equipped);
        Assert.Equal("RobotCharacter", SaveDataManager.GetString("EQUIPPED_CHARACTER", ""));
        Assert.True(robot.IsCellEquipped());
        Assert.Equal("Unlocked", Txt(pencil, "Status"));
        Assert.False(pencil.IsCellEquipped());
    }

    [Fact]
    public void VideoUnlockCountsToTheRequirementThenOwnsAndEquips()
    {
        var cells = Open();
        var dino = Cell(cells, "DinoCharacter");
        // With no ad ready, the tap opens the no-connection popup instead of a video.
        dino.OnCellPressed();
        EngineHost.Step();
        Assert.Single(UnityEngine.Object.FindObjectsOfType<PopUpNoConnection>());
        // Each round the label counts down 3, 2, 1; 6 s makes a video ready, the tap plays it, and
        // two steps let the finish and its effects land.
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal($"Watch {3 - i} Videos", Txt(dino, "VideosRemaining"));
            Assert.False(Owns("drawit_character_dino"));
            EngineHost.Run(6);
            dino.OnCellPressed();
            EngineHost.Step();
            EngineHost.Step();
        }
        // All three plays carry the OnCellPressed tag, and the third both grants and equips the
        // dino.
        Assert.Equal(3, World.HelperCalls("Android_PlayVideoAD", "OnCellPressed"));
        Assert.True(Owns("drawit_character_dino"));
        Assert.True(dino.IsCellEquipped());
    }

    [Fact]
    public void VipTapOpensTheSubscriptionAndComingSoonTapDoesNothing()
    {
        var cells = Open(adsReady: true);
        // The coming-soon cell opens no popup and plays no video, even with ads ready.
        cells[5].OnCellPressed();
        EngineHost.Step();
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<PopupBase>());
        Assert.Equal(0, World.HelperCalls("Android_PlayVideoAD"));
        // The VIP cell opens the subscription popup.
        cells[0].OnCellPressed();
        EngineHost.Step();
        Assert.Single(UnityEngine.Object.FindObjectsOfType<PopUpSubscription>());
    }

    [Fact]
    public void BackShowsAnInterstitialOnlyWhenAdsAreOnAndGoesHome()
    {
        Open(adsReady: true);
        // Back goes home at once and requests an interstitial tagged with the handler name.
        World.Send("CustomiseScreen", "OnBackButtonPressed");
        Assert.NotNull(GameObject.Find("StartScreen(Clone)"));
        Assert.Null(GameObject.Find("CustomiseScreen(Clone)"));
        Assert.Equal(1, World.HelperCalls("Android_InterstitialAD", "OnBackButtonPressed"));

        // With GameNotAds set, back still goes home, but the interstitial count stays at 1 even
        // though ads are ready again.
        Assests.SDKManager.Scripts.Services.GameData.GameDataManager.GameNotAds = true;
        EngineHost.Run(6);
        World.Send("StartScreen", "OnCustomisePressed");
        World.Send("CustomiseScreen", "OnBackButtonPressed");
        Assert.NotNull(GameObject.Find("StartScreen(Clone)"));
        Assert.Equal(1, World.HelperCalls("Android_InterstitialAD"));
    }
}
