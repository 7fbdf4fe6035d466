using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Core.Utils;
using Evrario.Utils;
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Test helper: clears the stand-in world (engine, phone, native helper, push service, saved data) and starts the
/// game's scenes the way the host does.
/// </summary>
public static class World
{
    public static void Reset()
    {
        EngineHost.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "drawit-tests", Guid.NewGuid().ToString("N"));
        Application.systemLanguage = SystemLanguage.English;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        PlayerPrefs.HostReload();
        Permission.HostReset();
        com.alvara.helper.U3dPlugin.Reset();
        PushService.Reset();
        android.app.Activity.StartedActivities.Clear();
        Handheld.VibrateCount = 0;
        Assests.SDKManager.Scripts.Logger.bDebug = false;
        UnityEngine.Random.InitState(7);
        GameScores.playerScore = GameScores.ai1Score = GameScores.ai2Score = GameScores.ai3Score = 0;
        typeof(PopupPausedAfterSoftReset).GetField("s_showing", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
    }

    /// <summary>Resets, loads MainScene (tutorial done or not) and runs its first frames.</summary>
    public static void StartMainScene(bool completedTutorial = true)
    {
        Reset();
        if (completedTutorial)
        {
            _ = EvrarioSaveDataManager.Instance;
            SaveDataManager.SetBool("COMPLETED_FTUE", true);
        }
        SceneManager.LoadScene("MainScene");
        EngineHost.Step();
        EngineHost.Step();
    }

    /// <summary>The live component of type T (fails when there is none).</summary>
    public static T Get<T>() where T : UnityEngine.Object
    {
        T[] found = UnityEngine.Object.FindObjectsOfType<T>();
        Assert.NotEmpty(found);
        return found[0];
    }

    /// <summary>As the host's send command: a method on the named object, then one frame.</summary>
    public static void Send(string objectName, string method, object arg = null)
    {
        GameObject target = GameObject.Find(objectName) ?? GameObject.Find(objectName + "(Clone)");
        Assert.NotNull(target);
        if (arg == null)
        {
            target.SendMessage(method);
        }
        else
        {
            target.SendMessage(method, arg);
        }
        EngineHost.Step();
    }

    /// <summary>One stroke through the given points, a frame a point, as the host's draw command.</summary>
    public static void Draw(params float[] xy)
    {
        List<Vector3> points = new List<Vector3>();
        for (int i = 0; i < xy.Length; i += 2)
        {
            points.Add(new Vector3(xy[i], xy[i + 1], 0));
        }
        EngineHost.Stroke(points);
    }

    /// <summary>Finished calls made to the native helper under that Java method name.</summary>
    public static int HelperCalls(string method, string arg = null)
    {
        return com.alvara.helper.U3dPlugin.Calls.FindAll(c => c.method == method && (arg == null || c.arg == arg)).Count;
    }
}
