using System;
using System.IO;
using System.Reflection;
using App;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh start of the player for each test: a new persistent folder, a fresh scene, and the
/// launcher's static state as the engine leaves it at process start.
/// </summary>
public abstract class Harness : IDisposable
{
    protected readonly string Persistent;

    protected Harness()
    {
        Persistent = Path.Combine(Path.GetTempPath(), "launcher-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Persistent);
        Player.PersistentDataPath = Persistent;
        Player.SdkInt = 33;
        Player.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Restart();
    }

    /// <summary>The app is started anew (as after a quit); persistent data and prefs stay.</summary>
    protected static void Restart()
    {
        Player.Reset();
        ClearStatic(typeof(SymbolDefines), "defines");
        ClearStatic(typeof(Utils), "uiObjects");
        ClearStatic(typeof(ObserverEvent), "m_MessageDict");
        FairyGUI.GRoot.inst.RemoveChildren();
        FairyGUI.UIPackage.RemoveAllPackages();
        DownloadUICtrl.Instance = null;
        UIDownloadView.Instance = null;
        SDK.SDKManager.Instance = null;
        GameTaiyou.TaiyouSDK.ResetStandIn();
        typeof(Basketball.Res.ResourceReader).GetField("isInitPersistentDataPath", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        Player.Hosts.Clear();
        Defines.RepairStatus = true;
        Defines.ReviewStatus = false;
        Defines.LoginServerUrl = null;
    }

    static void ClearStatic(Type type, string field)
    {
        var value = type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        value.GetType().GetMethod("Clear").Invoke(value, null);
    }

    /// <summary>Creates what the scene holds: a GameObject with Basketball.Launch.</summary>
    protected static Basketball.Launch StartLaunch()
    {
        return new GameObject("Launch").AddComponent<Basketball.Launch>();
    }

    /// <summary>Runs frames until the condition holds; fails when it never does.</summary>
    protected static void RunUntil(Func<bool> condition, int maxFrames = 3000)
    {
        Player.Run(condition, maxFrames);
        Assert.True(condition(), "condition not reached; stage:\n" + FairyGUI.GRoot.inst.Describe());
    }

    protected static FairyGUI.GObject Visible(string name) => FairyGUI.GRoot.inst.FindVisible(name);

    public virtual void Dispose()
    {
        Player.Reset();
        try
        {
            Directory.Delete(Persistent, true);
        }
        catch (IOException)
        {
        }
    }
}
