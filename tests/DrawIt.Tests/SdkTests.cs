/*
 * Exercises the platform bridge and helpers around it: each SDKTYPE is routed by the factory to a
 * recorded plugin call, notifications are scheduled by system language, and game start is reported
 * as JSON. Further tests cover attribute-driven JSON mapping, an MD5 helper, the SDK settings
 * asset, reloading save data, and the event hub. The plugin records Calls as (method, arg) pairs
 * and is reset before each GetFunction, so each check sees only the calls of one routing.
 */
using System;
using System.Collections.Generic;
using Assests.SDKManager.Scripts;
using Assests.SDKManager.Scripts.GameConfig;
using Assests.SDKManager.Scripts.Services;
using Core.Utils;
using Evrario.Utils;
using NorneFen.Util;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Plugin = com.alvara.helper.U3dPlugin;

public class SdkTests
{
    // SDKTYPE, helper method ("-" none), argument: 0 none, 1 forwarded even when null, 2 dropped when null.
    static readonly string[] Routes = {
        "PLATFORMTYPE GetPlatformType 0", "LANGUAGETYPE - 0", "PERMISSIONSALLOW PermissionsAllow 1",
        "BILLINGPRICE BillingPrice 0", "BILLING Billing 2", "RESTORE Restore 0", "CHECKHUAWEIBILLING CheckHuaWeiBilling 0",
        "CONVERT ConvertCode 2", "PROMOTEHT ShowRecommend 0", "REMOVEPROMOTEHT RemoveRecommend 0",
        "CHECKINTERSTITIALADSREADY CheckInterstitialAd 0", "INTERSTITIALADS InterstitialAD 1", "BANNERADS BannerAD 0",
        "CLOSEBANNERADS CloseBannerAD 0", "NATIVEADS NativeAd 0", "NATIVECLOSEADS NativeCloseAd 0",
        "CHECKVIDEOADSISREADY GetVideoAD 0", "PLAYVIDEOADS PlayVideoAD 1", "DEBUGGINGADS DebuggingAds 0",
        "EVENT EventStatistics 2", "EXITAPP ExitApp 0", "LOGIN Login 1", "LOGINOUT LoginOut 1", "GAMEPAUSE GamePause 0",
        "SHOWACHIEVEMENT ShowAchievement 0", "INCREMENTUNLOCKACHIEVEMENT IncrementAchievement 2",
        "UNLOCKACHIEVEMENT UnLockAchievement 2", "SHOWLEADERBOAEDS ShowLeaderboards 2", "LEADERBOAEDSSCORE CommitScore 2",
        "GETFRIEND GetFriends 0", "ADDFRIEND AddFriends 0", "REVIEWS RatrPanel 0", "CLOUDCHECKFILE CloudCheckFile 1",
        "CLOUDPOSTSAVEFILE CloudPostSaveFile 1", "CLOUDPOSTLOADFILE CloudPostLoadFile 1", "CLOUDREMOVEFILE - 0" };

    [Fact]
    public void EverySdkTypeReachesItsHelperMethod()
    {
        World.Reset();
        // The table must hold one entry per enum name, so adding an SDKTYPE fails this count until
        // a route is added.
        Assert.Equal(Enum.GetNames(typeof(SDKFactory.SDKTYPE)).Length, Routes.Length);
        foreach (string route in Routes)
        {
            string[] r = route.Split(' ');
            var type = Enum.Parse<SDKFactory.SDKTYPE>(r[0]);
            // Each route is tried with a value and with null, to exercise the null-argument modes.
            foreach (string param in new[] { "p", null })
            {
                Plugin.Reset();
                SDKFactory.Instance().GetFunction(type, param);
                var want = new List<(string, string)>();
                // Worked case: "BILLING Billing 2" expects nothing with null and
                // ("Android_Billing", "p") with "p". Mode 0 always expects a null argument,
                // whatever is passed.
                if (r[1] != "-" && (param != null || r[2] != "2"))
                {
                    want.Add(("Android_" + r[1], r[2] == "0" ? null : param));
                }
                // Matching the count and the contents means the factory must make exactly the
                // expected call and nothing more. The route and parameter label any failure.
                Assert.True(want.Count == Plugin.Calls.Count && want.TrueForAll(Plugin.Calls.Contains), route + " " + param);
            }
        }
    }

    [Theory]
    [InlineData(SystemLanguage.French, "fr")]
    [InlineData(SystemLanguage.Dutch, "en")]
    public void NotificationsGoToThePushServiceKeyedByTheSystemLanguage(SystemLanguage language, string key)
    {
        World.Reset();
        // The language is set before the save manager and the scene start, so the scheduling code
        // sees it.
        Application.systemLanguage = language;
        _ = EvrarioSaveDataManager.Instance;
        SaveDataManager.SetBool("COMPLETED_FTUE", true);
        SceneManager.LoadScene("MainScene");
        EngineHost.Run(0.1f);
        World.Send("StartScreen", "OnCustomisePressed");
        // Read between the two sends, so it brackets the moment the notifications are scheduled.
        DateTime now = DateTime.Now;
        World.Send("CustomiseScreen", "OnBackButtonPressed");
        var sent = PushService.Notifications;
        Assert.Equal(2, sent.Count);
        Assert.Equal("Your friends are drawing. Come back and play!", sent[0].Contents[key]);
        // Only the system language's key is filled, and Dutch falls back to "en".
        Assert.Single(sent[0].Contents);
        // Due one day later: 86400 s, give or take a second.
        Assert.InRange((sent[0].SendAfter - now).TotalSeconds, 86399, 86401);
    }

    [Fact]
    public void GameStartReportsEventsAsJsonAndVibrates()
    {
        World.StartMainScene();
        World.Send("StartScreen", "OnPlayPressed");
        EngineHost.Run(5f);
        var ev = Plugin.Calls.Find(c => c.method == "Android_EventStatistics" && c.arg.Contains("LevelIn"));
        // The event argument is a JSON object with the event name and a properties map. Levels in
        // that map is the string "1", not a number.
        var json = (Dictionary<string, object>)MiniJSON.Json.Deserialize(ev.arg);
        Assert.Equal("LevelIn", json["event"]);
        Assert.Equal("1", ((Dictionary<string, object>)json["properties"])["Levels"]);
        // Starting a game also triggers at least one vibration.
        Assert.True(Handheld.VibrateCount > 0);
    }

    class Inner { [JSONField] public double d; }

    class Doc
    {
        /// <summary>
        /// With a filter of "", every marked member is written. With a non-empty filter, only
        /// members that list that name are written, so n, inner and inners are left out under "a".
        /// </summary>
        [JSONField] public int n;
        [JSONField("a")] public string S { get; set; } = "";
        [JSONField("a", "b")] public int[] arr = new int[3];
        [JSONField] public Inner inner = new Inner();
        [JSONField] public Inner[] inners = { new Inner() };
        /// <summary>
        /// Has no attribute, so it is never written.
        /// </summary>
        public int plain;
    }

    [Fact]
    public void JsonFieldsRoundTripMarkedMembersAndFilterByUrl()
    {
        World.Reset();
        var src = new Doc { n = 4, S = "s", arr = new[] { 1, 2, 3 }, plain = 9 };
        src.inner.d = 1.5;
        src.inners[0].d = 2.5;
        string all = JSONFields.ToJSONString(src, "");
        Assert.DoesNotContain("plain", all);
        // The array is written at its actual length, two elements here.
        Assert.Equal("{\"arr\":[1,2]}", JSONFields.ToJSONString(new Doc { arr = new[] { 1, 2 } }, "b"));
        Assert.Equal(new[] { "arr", "S" }, JSONFields.ToJSON(src, "a").Keys);

        var dst = new Doc();
        int[] arr = dst.arr;
        Assert.True(JSONFields.FromJSONString(dst, all));
        // Reading into an existing array fills it in place rather than replacing the instance.
        Assert.Same(arr, dst.arr);
        Assert.Equal((4, "s", 1.5, 2.5), (dst.n, dst.S, dst.inner.d, dst.inners[0].d));
        Assert.Equal(new[] { 1, 2, 3 }, dst.arr);

        Assert.True(JSONFields.FromJSONString(dst, "{\"arr\":[7,8,9,10],\"n\":2.7}"));
        // A JSON array longer than the target is ignored as a whole.
        Assert.Equal(new[] { 1, 2, 3 }, dst.arr);
        // 2.7 is stored in the int field as 3.
        Assert.Equal(3, dst.n);
        Assert.True(JSONFields.FromJSONString(dst, "{\"arr\":[5]}"));
        // A shorter array overwrites only the leading elements: [5] on 1,2,3 gives 5,2,3.
        Assert.Equal(new[] { 5, 2, 3 }, dst.arr);
        Assert.True(JSONFields.FromJSONString(dst, "{\"n\":null,\"S\":null}"));
        // JSON nulls leave the current values alone.
        Assert.Equal((3, "s"), (dst.n, dst.S));
        // A null string is written as JSON null, and the default three-element array as zeros.
        Assert.Equal("{\"arr\":[0,0,0],\"S\":null}", JSONFields.ToJSONString(new Doc { S = null }, "a"));
        // A top-level array is rejected with false.
        Assert.False(JSONFields.FromJSONString(dst, "[1]"));
    }

    [Fact]
    public void Md5AndSdkSettingsAsset()
    {
        World.Reset();
        // The expected value is the MD5 digest of "abc" in lowercase hex.
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", GameGlobalConfig.GetMD5Hash("abc"));
        Assert.True(SDKManagerSetting.Instance.enableAdManager);
        Assert.False(SDKManagerSetting.Instance.enableSyncDataManager);
    }

    [Fact]
    public void SaveDataSurvivesAReload()
    {
        World.Reset();
        EvrarioSaveDataManager data = EvrarioSaveDataManager.Instance;
        SaveDataManager.SetInt("TIMES_", "sun", 3);
        SaveDataManager.SetString("s", "v");
        SaveDataManager.SetBool("b", true);
        // Save writes the values out, and after EngineHost.Reset a new manager instance reads them
        // back.
        data.Save(false);
        EngineHost.Reset();
        Assert.NotSame(data, EvrarioSaveDataManager.Instance);
        // The two-part key "TIMES_", "sun" resolves to the single key "TIMES_sun". A missing key
        // returns the given default of 7.
        Assert.Equal((3, "v", true, 7), (SaveDataManager.GetInt("TIMES_sun"), SaveDataManager.GetString("s", ""),
            SaveDataManager.GetBool("b"), SaveDataManager.GetInt("x", 7)));
    }

    [Fact]
    public void EvrarioEventsReachSubscribersOnly()
    {
        World.Reset();
        int n = 0;
        EvrarioEvents.BasicEvent h = () => n++;
        EvrarioEvents.GameSettingsUpdated += h;
        EvrarioEvents.InventoryItemsFetched += h;
        EvrarioEvents.BankFetched += h;
        EvrarioEvents.ServerRecievedCountryCode += h;
        Action send = () =>
        {
            EvrarioEvents.SendGameSettingsUpdatedEvent();
            EvrarioEvents.SendInventoryItemsFetchedEvent();
            EvrarioEvents.SendBankFetchedEvent();
            EvrarioEvents.SendServerRecievedCountryCodeEvent();
        };
        send();
        // One handler on four events is called once for each send.
        Assert.Equal(4, n);
        EvrarioEvents.GameSettingsUpdated -= h;
        EvrarioEvents.InventoryItemsFetched -= h;
        EvrarioEvents.BankFetched -= h;
        EvrarioEvents.ServerRecievedCountryCode -= h;
        send();
        // After unsubscribing, sending again leaves the count at 4.
        Assert.Equal(4, n);
    }
}
