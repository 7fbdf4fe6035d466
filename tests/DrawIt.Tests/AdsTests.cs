/*
 * Drives AdManager inside a simulated main scene. Each test advances the engine clock with
 * EngineHost.Run and Step and sends native replies through World.Send to the UnityHelper object.
 * It then checks the helper calls that World.HelperCalls counts. The AdManager singleton, its
 * static events, the plugin call log and Logger.bDebug are shared static state, so each handler is
 * removed again before the test ends.
 */
using Assests.SDKManager.Scripts.Services.Ads;
using Core.Utils;
using Evrario.Market;
using UnityEngine;
using Xunit;

public class AdsTests
{
    static AdManager Ads => AdManager.Instance;

    [Fact]
    public void PolledRewardedVideoMutesUntilItEndsAndHandsTheTagOn()
    {
        World.StartMainScene();
        // At 4.5 s no video poll has reached the helper yet, and one more second is enough for
        // both ads to be reported ready.
        EngineHost.Run(4.5f);
        Assert.Equal(0, World.HelperCalls("Android_GetVideoAD"));
        EngineHost.Run(1f);
        Assert.True(Ads.IsRewardVideoAdReady && Ads.IsInterstitialAdReady);
        EngineHost.Run(5f);
        // Once both ads are ready, ten more seconds add no plugin calls, so polling stops.
        int polls = com.alvara.helper.U3dPlugin.Calls.Count;
        EngineHost.Run(10f);
        Assert.Equal(polls, com.alvara.helper.U3dPlugin.Calls.Count);

        string got = "none";
        System.Action<string> h = t => got = t;
        // The handler stays subscribed through the second show, so got records the tag of each
        // finished rewarded video.
        AdManager.AdRewardVideoFinished += h;
        Ads.ShowRewardedAd("Skips");
        // Audio is muted as soon as the video is requested, and the finish that arrives on the
        // next step restores it.
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(1, World.HelperCalls("Android_PlayVideoAD", "Skips"));
        EngineHost.Step();
        Assert.Equal("Skips", got);
        Assert.Equal(1f, AudioListener.volume);
        Assert.False(Ads.IsRewardVideoAdReady);
        // Playing clears readiness, and a fresh poll within 5.5 s reports a video again.
        EngineHost.Run(5.5f);
        Assert.True(Ads.IsRewardVideoAdReady);

        Ads.ShowRewardedAd("X");
        // Clearing the plugin log means only the manual finish below is delivered, which the
        // subscriber receives as null rather than X.
        com.alvara.helper.U3dPlugin.Reset();
        World.Send("UnityHelper", "OnAdFinished", "1|X");
        AdManager.AdRewardVideoFinished -= h;
        Assert.Null(got);
        Assert.Equal(1f, AudioListener.volume);
        // A ready message right after a show still leaves the rewarded video not ready.
        World.Send("UnityHelper", "OnAdRewardedVideoAdReady", "1");
        Assert.False(Ads.IsRewardVideoAdReady);
    }

    [Fact]
    public void PollingSkipsChecksWhileOffline()
    {
        World.StartMainScene();
        // With no network for 11 s the poll makes no video check; once reachability returns, a
        // video is ready within 5 s.
        Application.internetReachability = NetworkReachability.NotReachable;
        EngineHost.Run(11f);
        Assert.Equal(0, World.HelperCalls("Android_GetVideoAD"));
        Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        EngineHost.Run(5f);
        Assert.True(Ads.IsRewardVideoAdReady);
    }

    [Fact]
    public void InterstitialOnLeavingCustomiseHandsItsTagOn()
    {
        World.StartMainScene();
        EngineHost.Run(5.5f);
        string got = null;
        System.Action<string> h = t => got = t;
        AdManager.InstertitalFinished += h;
        // Leaving customise requests an interstitial tagged with the handler name, and its finish
        // is delivered on the next step.
        World.Send("StartScreen", "OnCustomisePressed");
        World.Send("CustomiseScreen", "OnBackButtonPressed");
        EngineHost.Step();
        AdManager.InstertitalFinished -= h;
        Assert.Equal(1, World.HelperCalls("Android_InterstitialAD", "OnBackButtonPressed"));
        Assert.Equal("OnBackButtonPressed", got);
        Assert.False(Ads.IsInterstitialAdReady);
    }

    [Fact]
    public void BannerShownInGameClickReachesSubscribersNativeAndCloseReachHelper()
    {
        World.StartMainScene();
        // Entering the game shows one banner within 3.5 s.
        World.Send("StartScreen", "OnPlayPressed");
        EngineHost.Run(3.5f);
        Assert.Equal(1, World.HelperCalls("Android_BannerAD"));
        string got = null;
        System.Action<string> h = t => got = t;
        AdManager.AdBannerClickFinished += h;
        // A banner click passes its payload string unchanged to the subscribers.
        World.Send("UnityHelper", "OnAdBannerClick", "1");
        AdManager.AdBannerClickFinished -= h;
        Assert.Equal("1", got);
        Ads.CloseBannerAd();
        Ads.ShowNativeAD();
        Ads.CloseNativeAd();
        foreach (string m in new[] { "Android_CloseBannerAD", "Android_NativeAd", "Android_NativeCloseAd" })
        {
            Assert.Equal(1, World.HelperCalls(m));
        }
    }

    [Fact]
    public void DebugButtonsWorkOnlyWithBDebug()
    {
        World.StartMainScene();
        int coins = BankManager.Instance.GetCurrencyBalance("coin");
        // Without Logger.bDebug the AddCoin debug button leaves the balance unchanged.
        GUI.HostClick("AddCoin");
        EngineHost.Step();
        Assert.Equal(coins, BankManager.Instance.GetCurrencyBalance("coin"));
        GUI.HostReset();

        // With debug on, one step handles all three clicks: one debug-ads helper call, level 4 and
        // 500 more coins; a second Uplevel gives level 5.
        Assests.SDKManager.Scripts.Logger.bDebug = true;
        foreach (string b in new[] { "AdsDebug", "Uplevel", "AddCoin" })
        {
            GUI.HostClick(b);
        }
        EngineHost.Step();
        Assert.Equal(1, World.HelperCalls("Android_DebuggingAds"));
        Assert.Equal(4, SaveDataManager.GetInt("level", 1));
        Assert.Equal(coins + 500, BankManager.Instance.GetCurrencyBalance("coin"));
        GUI.HostClick("Uplevel");
        EngineHost.Step();
        Assert.Equal(5, SaveDataManager.GetInt("level", 1));
    }
}
