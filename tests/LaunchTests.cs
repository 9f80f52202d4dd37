/*
 * Runs the launcher from a fresh scene, or calls its statics directly, then steps frames with
 * RunUntil and checks what the UI root shows, what PlayerPrefs holds and which notices fire. Tests
 * wait on the first element of the next page, found by name through Visible, rather than on a
 * frame count. Restart inside a test keeps persistent data and prefs, so a second launch sees what
 * the first one saved.
 */
using System.Collections.Generic;
using System.IO;
using App;
using FairyGUI;
using GameTaiyou;
using UnityEngine;
using Xunit;

public class LaunchTests : Harness
{
    /// <summary>
    /// Observer for the game-quit notice only; Notified is set on the first message and never
    /// reset, so a test learns whether the notice arrived at all.
    /// </summary>
    class QuitListener : IObserver
    {
        public bool Notified;
        public List<int> MessageList => new List<int> { (int)NoticeConstApp.NOTICE_GAME_QUIT_NOTIFY };
        public void OnMessage(IMessage message) => Notified = true;
    }

    /// <summary>
    /// Text of the shown txtTips label, or null while no such object is visible, so comparisons
    /// fail instead of throwing before the loading screen exists.
    /// </summary>
    string Tips => Visible("txtTips")?.text;

    [Fact]
    public void FirstRunBootsThroughSplashToTheLanguagePage()
    {
        // A cached file left in the data folder before the first launch; the identity check during
        // launch must delete it and then save the current identity.
        var oldCache = Path.Combine(Persistent, "data", "old.ab");
        Directory.CreateDirectory(Path.GetDirectoryName(oldCache));
        File.WriteAllText(oldCache, "x");

        StartLaunch();
        // Both settings are checked right after the component is added, before any frame has run.
        Assert.Equal(0.01f, Time.fixedDeltaTime);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        // Waiting for the zh_cn button covers the splash, the SDK setup and the language loading,
        // within the default cap of 3000 frames.
        RunUntil(() => Visible("zh_cn") != null);

        Assert.False(File.Exists(oldCache));
        // The splash item of the playlist prefab played to its end before the language page.
        Assert.EndsWith("video/splash.mp4", DownloadUICtrl.listPlayer.MediaPath);
        Assert.Equal(3, DownloadUICtrl.listPlayer.Control.GetCurrentTime());
        Assert.Equal(Defines.Identification.ToString(), PlayerPrefs.GetString(Defines.IdentifyKey));
        // Before any language is picked, the strings come from the tw branch, which matches
        // UIPackage.branch below.
        Assert.Equal("正在初始化，請稍候...", LanguageContent.config["GameUpdate_SDK_Init"]);
        var sdk = GameObject.Find("SDKManager");
        Assert.NotNull(sdk.GetComponent<SDK.SDKManager>());
        Assert.NotNull(sdk.GetComponent<AdmixManager>());
        Assert.NotNull(sdk.GetComponent<AnzuManager>());
        Assert.NotNull(SDK.SDKManager.Instance.GetMethods("DataMatrixTool"));
        Assert.Equal("tw", UIPackage.branch);
        foreach (var name in new[] { "zh_tw", "en", "jp" })
            Assert.NotNull(Visible(name));
    }

    [Fact]
    public void IdentityCheckKeepsTheCacheOfTheSameOrANewerBuild()
    {
        var cache = Path.Combine(Persistent, "data", "kept.ab");
        Directory.CreateDirectory(Path.GetDirectoryName(cache));
        File.WriteAllText(cache, "x");
        PlayerPrefs.SetString(Defines.IdentifyKey, Defines.Identification.ToString());
        Defines.CheckAppIdentifyKey();
        Assert.True(File.Exists(cache));

        // An identity one lower than the build's counts as an older build, so the check removes
        // the cache and ASSERT_VERSION and writes the current identity back.
        PlayerPrefs.SetString(Defines.IdentifyKey, (Defines.Identification - 1).ToString());
        Defines.SetUnzipStatus(5);
        Defines.CheckAppIdentifyKey();
        Assert.False(File.Exists(cache));
        Assert.False(PlayerPrefs.HasKey(Defines.ASSERT_VERSION));
        Assert.Equal(Defines.Identification.ToString(), PlayerPrefs.GetString(Defines.IdentifyKey));
    }

    [Fact]
    public void PickedLanguageIsSavedAndALaterRunSkipsThePicker()
    {
        StartLaunch();
        RunUntil(() => Visible("en") != null);
        // The click stores 2 in used_language, switches the branch to en and reloads the strings,
        // so Tips already shows the English SDK-init text.
        Visible("en").SimulateClick();

        Assert.Null(Visible("zh_cn"));
        Assert.Equal(2, PlayerPrefs.GetInt("used_language"));
        Assert.Equal("en", UIPackage.branch);
        Assert.Equal("Notice", LanguageContent.config["UI_TIP_NOTICE"]);
        Assert.Equal(LanguageContent.config["GameUpdate_SDK_Init"], Tips);
        // SDK_INT 33: the update starts at once; without a CDN the network box shows.
        RunUntil(() => Visible("ConfirmBtn") != null);
        Player.Run(null, 2);

        // Prefs survive Restart, so the saved used_language takes the second launch straight to
        // the loading tips without the picker.
        Restart();
        StartLaunch();
        RunUntil(() => Visible("txtTips") != null);
        Assert.Null(Visible("en"));
        Assert.Equal("en", UIPackage.branch);
    }

    [Fact]
    public void LoadingScreenShowsEveryUpdateTipInTheChosenLanguage()
    {
        // Language 3 selects the Japanese table, as the check on UILoad_CheckAsset_Ing shows; the
        // loading UI is built without any launch.
        Defines.Language = 3;
        SymbolDefines.Init_New();
        LanguageContent.Load();
        DownloadUICtrl.ShowLoadingProgressUI();

        var tips = new[] { "GameUpdate_SDK_Init", "GameUpdate_SDK_ForceDownload", "UILoad_CheckAsset_Ing", "UILoad_Network_Available",
            "UILoad_Network_Anomaly", "UILoad_Unzip_Desc", "Meepo_Download_Start", "Meepo_CheckAsset_Ing", "Meepo_Unzip_Ing", "GameUpdate_Desc" };
        var japanese = new HashSet<string>();
        foreach (var key in tips)
        {
            // Each NOTICE_UPDATE_TIPS message carries a key, and the label shows that key's text
            // from the loaded table.
            ObserverEvent.SendMessageCommand(NoticeConstApp.NOTICE_UPDATE_TIPS, key);
            Assert.Equal(LanguageContent.config[key], Tips);
            japanese.Add(Tips);
        }
        // The set holds as many texts as there are keys, so no two tips share a text.
        Assert.Equal(tips.Length, japanese.Count);
        Assert.Contains("リソース", LanguageContent.config["UILoad_CheckAsset_Ing"]);
    }

    [Theory]
    [InlineData("granted", false)]
    [InlineData("denied", true)]
    public void BelowApi33TheStoragePermissionDecides(string answer, bool quits)
    {
        // SDK_INT 30 takes the path below API 33 that asks for storage; the language is set
        // beforehand so the launch does not stop at the picker.
        Defines.Language = 2;
        Player.SdkInt = 30;
        SDKPermission.Answer = answer;
        var quit = new QuitListener();
        ObserverEvent.RegisterCommand(quit, quit.MessageList);

        StartLaunch();
        // Either ending satisfies the wait: a denial quits and sends the quit notice, while a
        // grant reaches the network box.
        RunUntil(() => Player.Quitting || Visible("ConfirmBtn") != null);

        Assert.Equal(quits, Player.Quitting);
        Assert.Equal(quits, quit.Notified);
        // Granted goes on to the version check, whose network box quits on OK.
        if (!quits)
        {
            Visible("ConfirmBtn").SimulateClick();
            Assert.True(Player.Quitting);
        }
    }

    [Fact]
    public void QuitOnAndroidAlsoExitsAndTheInGameBoxAsksFirst()
    {
        // finally restores LinuxPlayer, so later tests do not run as Android.
        Player.Platform = RuntimePlatform.Android;
        try
        {
            SymbolDefines.Init_New();
            LanguageContent.Load();
            SDKLaunch.RegisterSDK();
            var quit = new QuitListener();
            ObserverEvent.RegisterCommand(quit, quit.MessageList);
            // Calls is shared static state; clearing it leaves only this test's calls for the exit
            // check.
            AndroidJavaObject.Calls.Clear();

            // The box opens without quitting; only its confirm button sends the quit notice,
            // quits, and on Android also calls System.exit(0).
            Utils.QuitGameShowSDKDialog();
            Assert.False(Player.Quitting);
            Assert.Equal(LanguageContent.config["QuitGame_Desc"], Visible("describeLbl2").text);
            Visible("ConfirmBtn").SimulateClick();

            Assert.True(quit.Notified);
            Assert.True(Player.Quitting);
            Assert.Contains("java.lang.System.exit(0)", AndroidJavaObject.Calls);
        }
        finally
        {
            Player.Platform = RuntimePlatform.LinuxPlayer;
        }
    }
}
