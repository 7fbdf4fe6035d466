/*
 * Drives the loading scene and the permission popup, and counts what reaches the native helper
 * under Android_PermissionsAllow: "2" when permissions end up granted and "1" otherwise. Splash
 * asserts that nothing happens before the three-second mark. Switches on Permission decide how the
 * simulated user answers. World.Reset zeroes the recorded helper calls and started activities.
 */
using Assests.SDKManager.Scripts.Services.Extentions;
using Assests.SDKManager.Scripts.Services.Permissions;
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.SceneManagement;
using Xunit;
using Activity = android.app.Activity;

public class SplashTests
{
    /// <summary>
    /// The intent action expected when a don't-ask-again refusal makes the game open the app's
    /// settings page instead of asking.
    /// </summary>
    const string Settings = "android.settings.APPLICATION_DETAILS_SETTINGS";

    static GameObject Window => GameObject.Find("PermissionsExplanationWindow");
    static bool InMain => GameObject.Find("DrawItStart") != null;

    static void Splash()
    {
        SceneManager.LoadScene("LoadingScene");
        EngineHost.Run(2.9f);
        Assert.Empty(com.alvara.helper.U3dPlugin.Calls);
        Assert.Null(Window);
        // The extra 0.2 s moves the clock to 3.1 s, past the point where the permission check must
        // have run.
        EngineHost.Run(0.2f);
    }

    [Fact]
    public void GrantedPermissionsReportTwoAfterThreeSecondsAndLoadMainScene()
    {
        World.Reset();
        Permission.HostGrantAll();
        Splash();
        // One more frame lets the granted path report and load MainScene.
        EngineHost.Step();
        Assert.Equal(1, World.HelperCalls("Android_PermissionsAllow", "2"));
        Assert.True(InMain);
    }

    [Theory]
    [InlineData("YesPermissions", true, "2")]
    [InlineData("YesPermissions", false, "1")]
    [InlineData("NotPermissions", true, "1")]
    public void MissingPermissionsShowTheWindowAndStartAfterTheAnswer(string button, bool userGrants, string report)
    {
        World.Reset();
        Permission.HostAnswer = userGrants;
        Splash();
        Assert.True(Window.activeSelf);
        Assert.False(InMain);
        // Any answer closes the window, reports once and then opens MainScene.
        World.Send("LoadingSplshManager", button);
        Assert.Null(Window);
        Assert.Equal(1, World.HelperCalls("Android_PermissionsAllow", report));
        Assert.Single(com.alvara.helper.U3dPlugin.Calls);
        Assert.Equal(userGrants && button == "YesPermissions", Permission.HasUserAuthorizedPermission("android.permission.READ_PHONE_STATE"));
        Assert.True(InMain);
    }

    [Fact]
    public void AfterDontAskAgainRefusalYesOpensAppSettingsInsteadOfAsking()
    {
        World.Reset();
        Permission.HostAnswer = false;
        Permission.HostDontAskAgain = true;
        PopupPermissions popup = MonoSingleton<PopupPermissions>.Instance;
        popup.RequestPermissions();
        Assert.Equal(1, World.HelperCalls("Android_PermissionsAllow", "1"));
        Assert.Empty(Activity.StartedActivities);
        // The first refusal was flagged don't-ask-again, so the second request skips the dialog
        // and opens settings.
        popup.RequestPermissions();
        Assert.Equal(new[] { Settings }, Activity.StartedActivities);

        // Clears the helper calls so the splash is checked alone: Yes opens settings again,
        // reports nothing and does not load MainScene.
        com.alvara.helper.U3dPlugin.Reset();
        Splash();
        World.Send("LoadingSplshManager", "YesPermissions");
        Assert.Equal(new[] { Settings, Settings }, Activity.StartedActivities);
        Assert.Empty(com.alvara.helper.U3dPlugin.Calls);
        Assert.False(InMain);
    }

    [Fact]
    public void RequestPermissionsReportsAndAsksAgainAfterAPlainRefusal()
    {
        World.Reset();
        Permission.HostAnswer = false;
        PopupPermissions popup = MonoSingleton<PopupPermissions>.Instance;
        popup.RequestPermissions();
        Assert.Equal(1, World.HelperCalls("Android_PermissionsAllow", "1"));
        Permission.HostAnswer = true;
        // Each granted request reports "2", giving three calls in all and no settings page.
        popup.RequestPermissions();
        popup.RequestPermissions();
        Assert.Empty(Activity.StartedActivities);
        Assert.Equal(2, World.HelperCalls("Android_PermissionsAllow", "2"));
        Assert.Equal(3, com.alvara.helper.U3dPlugin.Calls.Count);
    }
}
