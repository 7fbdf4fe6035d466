/*
 * Follows the app from the start of MainScene through the tutorial and the finding-players screen
 * into the game. Tests build the scene through World, advance host time and read screens by their
 * clone names. Restart reloads the scene over the same saved data, which lets the tests check what
 * persists across launches. Services depend on the SDKManagerSetting asset, and the ads poll runs
 * in the background from scene start.
 */
using System.Linq;
using Assests.SDKManager.Scripts;
using Assests.SDKManager.Scripts.Services.Ads;
using Assests.SDKManager.Scripts.Services.Push;
using Assests.SDKManager.Scripts.Services.Store;
using Core.Localisation;
using Core.Utils;
using Evrario;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The start of MainScene, the tutorial, finding players.</summary>
public class FlowTests
{
    /// <summary>The app started again on the same saved data.</summary>
    static void Restart()
    {
        // LoadScene only queues the load, so two frames are run to let the load step build the
        // scene.
        EngineHost.Reset();
        SceneManager.LoadScene("MainScene");
        EngineHost.Run(2 * EngineHost.FrameSeconds);
    }

    [Fact]
    public void StartCreatesTheServicesAndOpensHomeOnceTheTutorialIsDone()
    {
        World.StartMainScene();
        Assert.NotNull(GameObject.Find("StartScreen(Clone)"));
        Assert.Null(GameObject.Find("TutorialScreen(Clone)"));
        Assert.NotNull(GameObject.Find("UnityHelper"));
        Assert.NotEmpty(Object.FindObjectsOfType<StoreManager>());
        Assert.NotEmpty(Object.FindObjectsOfType<PushNotifications>());
        // 5.1 s is enough for the first ads poll to run.
        EngineHost.Run(5.1f);
        // The ads poll asks the helper, whose answer reaches AdManager through UnityHelper.
        Assert.True(World.HelperCalls("Android_GetVideoAD") > 0 && World.HelperCalls("Android_CheckInterstitialAd") > 0);
        Assert.True(AdManager.Instance.IsRewardVideoAdReady);
    }

    [Fact]
    public void ServicesSwitchedOffInTheSettingAreNotCreated()
    {
        World.Reset();
        // The setting is an asset: the world reset drops edits to it.
        SDKManagerSetting sdk = SDKManagerSetting.Instance;
        sdk.enableStoreManager = sdk.enableAdManager = sdk.enablePushNotifications = false;
        // Loading the scene by hand after the reset lets the setting edits apply before the
        // services are created.
        SceneManager.LoadScene("MainScene");
        EngineHost.Run(6f);
        // Fresh data shows the tutorial, and 6 s pass with no store, push or ads objects and no
        // video polling.
        Assert.NotNull(GameObject.Find("TutorialScreen(Clone)"));
        Assert.Empty(Object.FindObjectsOfType<StoreManager>());
        Assert.Empty(Object.FindObjectsOfType<PushNotifications>());
        Assert.Equal(0, World.HelperCalls("Android_GetVideoAD"));
    }

    [Fact]
    public void TheStarterItemsAreGivenOnce()
    {
        World.StartMainScene();
        Restart();
        // After a restart each starter balance is still 1, so the grant is not repeated.
        Assert.Equal(1, MutationHistoryManager.Instance.GetInventoryItemBalance("drawit_pack_basics"));
        Assert.Equal(1, MutationHistoryManager.Instance.GetInventoryItemBalance("drawit_character_pencil"));
    }

    [Fact]
    public void TutorialPlayOpensAfterTheVideoAndIsRememberedAfterARestart()
    {
        World.StartMainScene(completedTutorial: false);
        Button play = GameObject.Find("TutorialScreen(Clone)/PlayButton").GetComponent<Button>();
        // Play turns interactable between 2.8 s and 3.1 s after the scene starts.
        EngineHost.Run(2.8f);
        Assert.False(play.interactable);
        EngineHost.Run(0.3f);
        Assert.True(play.interactable);

        World.Send("TutorialScreen", "OnPlayPressed");
        Assert.NotNull(GameObject.Find("FindingPlayersScreen(Clone)"));
        // TUTORIAL_TIME is in milliseconds: a press about 3.1 s in is expected to save between
        // 3000 and 3500.
        Assert.InRange(long.Parse(SaveDataManager.GetString("TUTORIAL_TIME", "0")), 3000, 3500);
        Restart();
        Assert.NotNull(GameObject.Find("StartScreen(Clone)"));
        Assert.Null(GameObject.Find("TutorialScreen(Clone)"));
    }

    [Fact]
    public void FindingPlayersNamesThreeOpponentsResetsScoresShowsATipThenOpensTheGame()
    {
        World.StartMainScene();
        // Scores are set to 4 so the reset to zero on play can be seen.
        GameScores.playerScore = GameScores.ai1Score = GameScores.ai2Score = GameScores.ai3Score = 4;
        World.Send("StartScreen", "OnPlayPressed");

        string[] names = { GameScores.ai1Name, GameScores.ai2Name, GameScores.ai3Name };
        // The three opponents get distinct names from a fixed list of six.
        Assert.Equal(3, names.Distinct().Count());
        Assert.All(names, n => Assert.Contains(n, new[] { "Alex", "Sam", "Mia", "Leo", "Zoe", "Max" }));
        Assert.Equal(0, GameScores.playerScore + GameScores.ai1Score + GameScores.ai2Score + GameScores.ai3Score);
        Assert.Contains(GameObject.Find("FindingPlayersScreen(Clone)/Tip").GetComponent<Text>().text,
            new[] { 1, 2, 3 }.Select(i => TextManager.Get("FindingPlayers.Tip" + i)));
        // The words come from the starter packs (Basics, Nature), the only ones owned.
        string[] owned = { "circle", "square", "triangle", "line", "sun", "mountain", "wave", "tree" };
        DrawingDataParse.WordPair pair = DrawingDataParse.Instance.GetWordPair(0);
        Assert.Subset(owned.ToHashSet(), new[] { pair.word1, pair.word2 }.ToHashSet());

        // The game screen opens between 2.9 s and 3.1 s after play.
        EngineHost.Run(2.9f);
        Assert.Null(GameObject.Find("GameScreen(Clone)"));
        EngineHost.Run(0.2f);
        Assert.NotNull(GameObject.Find("GameScreen(Clone)"));
        // The third opponent's name is shown on the AI3 score row.
        Assert.Equal(names[2], GameObject.Find("AI3Score/Name").GetComponent<Text>().text);
    }
}
