/*
 * Drives the launcher's UI through the Harness base. Each test either starts a full launch against
 * a CdnFolder or only builds the loading screen. It then finds widgets by name with Visible,
 * clicks them, and asserts on controllers, texts, PlayerPrefs, Defines and captured log lines. The
 * constructor fixes the language and subscribes to Unity's log so tests can assert on messages.
 * Dispose unsubscribes and resets the static Defines values some tests change before the base
 * cleanup. Frames and time advance only through Player and RunUntil, so delays such as the
 * half-second quit are measured with Time.time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using App;
using Basketball.Res;
using FairyGUI;
using Newtonsoft.Json;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using Xunit;

/// <summary>The launcher's pages: repair, the debug server picker, the notice box and the videos.</summary>
public class UiTests : Harness
{
    /// <summary>
    /// Text of every Unity log message seen since construction. The debug-server tests search it
    /// for request lines, and Open clears it so only the latest pull counts.
    /// </summary>
    readonly List<string> log = new List<string>();

    public UiTests()
    {
        // The literal English texts asserted below assume language 2; the video test later sets 4
        // to leave the table's range.
        Defines.Language = 2;
        // Removed again in Dispose; otherwise later tests' messages would keep landing in this
        // instance's list.
        Application.logMessageReceived += OnLog;
    }

    void OnLog(string condition, string stackTrace, LogType type) => log.Add(condition);

    public override void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        // Defines is static and shared by every test, so the channel, server and command values
        // the debug-server tests change are put back here.
        Defines.CDNType = "USE_MAINUPDATE";
        Defines.ServerType = "LOGIN_TWZ";
        Defines.LoginServerName = null;
        Defines.DebugCmdText = string.Empty;
        base.Dispose();
    }

    /// <summary>
    /// Expected texts come from the loaded language table rather than being hard-coded, so they
    /// follow whatever Language selects.
    /// </summary>
    static string Text(string key) => LanguageContent.config[key];
    static GComponent Page(string name) => (GComponent)Visible(name);
    /// <summary>
    /// Fails with the widget name as the message when the click is not delivered; a missing widget
    /// throws a NullReferenceException on the null result instead.
    /// </summary>
    static void Click(string name) => Assert.True(Visible(name).SimulateClick(), name);

    /// <summary>The loading screen as the launch shows it, without the launch.</summary>
    static void LoadingScreen()
    {
        // Defines and the language table are set up before the UI is shown, because Text and the
        // notice boxes read the loaded table.
        SymbolDefines.Init_New();
        LanguageContent.Load();
        DownloadUICtrl.ShowLoadingProgressUI();
    }

    /// <summary>
    /// Marks the persistent data as belonging to this build, so files written there before
    /// StartLaunch are kept. The repair test later expects this key to be cleared.
    /// </summary>
    static void KeepCache() => PlayerPrefs.SetString(Defines.IdentifyKey, Defines.Identification.ToString());

    // ---- Job 3: repair ----

    [Fact]
    public void RepairAsksFirstThenClearsTheCacheAndQuitsHalfASecondLater()
    {
        using (var cdn = new CdnFolder())
        {
            KeepCache();
            // repair: true is what makes buttonRepair available to click below.
            cdn.Version(CdnFolder.GameInfo(cdnEnable: false, repair: true));
            var cached = Path.Combine(Defines.PersistentDataPath, "v1", "cached.ab");
            CdnFolder.Write(cached, new byte[] { 1 });
            StartLaunch();
            // Waiting until ASSERT_VERSION is written means the launch has passed the asset step,
            // so the repair has that key to delete.
            RunUntil(() => PlayerPrefs.HasKey(Defines.ASSERT_VERSION), 20000);

            Click("buttonRepair");
            // Index 3 is the three-button page; the notice-box test shows ThreeButtonType selects
            // the same index and the repairGameText field.
            Assert.Equal(3, GRoot.inst.FindController("noticeType").selectedIndex);
            Assert.Equal(Text("Repair_Game_Desc"), Visible("repairGameText").text);
            // Cancel must close the box and leave both the cached file and the identity key in
            // place.
            Click("CancelRepairBtn");
            Assert.Null(Visible("repairGameText"));
            Assert.True(File.Exists(cached) && PlayerPrefs.HasKey(Defines.IdentifyKey));

            Click("buttonRepair");
            Click("ConfirmRepairBtn");
            // Confirm deletes the whole persistent folder and both keys before any further frame
            // runs.
            Assert.False(Directory.Exists(Defines.PersistentDataPath));
            Assert.False(PlayerPrefs.HasKey(Defines.ASSERT_VERSION) || PlayerPrefs.HasKey(Defines.IdentifyKey));
            var confirmed = Time.time;
            // Advancing a little first proves the quit is deferred rather than immediate. The
            // window then allows at most 0.05 s past the half-second delay.
            Player.Run(null, 29);
            Assert.False(Player.Quitting);
            RunUntil(() => Player.Quitting);
            Assert.InRange(Time.time - confirmed, 0.5f, 0.55f);
        }
    }

    // ---- Job 4: debug server picker ----

    [Fact]
    public void DebugBuildPicksChannelFlagsAndServerThenTheUpdateStarts()
    {
        // The picker reads the saved channel back: USE_TESTUPDATE shows as CDNCtrl index 2.
        PlayerPrefs.SetString("CDNType", "USE_TESTUPDATE");
        StartLaunch();
        SymbolDefines.AddDefines("USE_DEBUG");
        SymbolDefines.AddDefines("USE_DEBUG_SERVER");
        RunUntil(() => Visible("OKBtn") != null);

        var channel = GRoot.inst.FindController("CDNCtrl");
        Assert.Equal(2, channel.selectedIndex);
        // Setting the controller index writes both Defines.CDNType and the CDNType pref at once;
        // index 1 maps to USE_DEVUPDATE.
        channel.selectedIndex = 1;
        Assert.Equal("USE_DEVUPDATE", Defines.CDNType);
        Assert.Equal("USE_DEVUPDATE", PlayerPrefs.GetString("CDNType"));

        // Debug UI starts selected. After one click on each of the two toggles, neither
        // USE_DEBUGUI nor USE_GUIDE is defined.
        Assert.True(Visible("btnUseDebugUI").asButton.selected);
        Click("btnUseDebugUI");
        Click("btnUseGuide");
        Assert.False(SymbolDefines.Has("USE_DEBUGUI") || SymbolDefines.Has("USE_GUIDE"));
        // The SDK debug toggle is shown only while USE_TTSDK is on. The second click turns the SDK
        // off again before confirming.
        Assert.Null(Visible("btnUseSDKDebug"));
        Click("btnUseSDK");
        Assert.True(SymbolDefines.Has("USE_TTSDK") && Visible("btnUseSDKDebug") != null);
        Click("btnUseSDK");

        // Current-server text has the form "[NAME] host:port"; row 1 of the list is LOGIN_USZ.
        Assert.Equal("[LOGIN_TWZ] login.game.example:9300", Visible("TextCurrentIP").text);
        Assert.True(Visible("ListItem").asList.SimulateClickItem(1));
        Assert.Equal("[LOGIN_USZ] us-login.game.example:9300", Visible("TextCurrentIP").text);
        Visible("cmdInput").text = "gm level 30";
        // OK copies the picked address and name, the server type and the command text into
        // Defines, saves the name, and closes the page.
        Click("OKBtn");

        Assert.Null(Visible("OKBtn"));
        Assert.Equal("LOGIN_USZ", PlayerPrefs.GetString(Defines.LAST_LOGIN_SERVER_NAME));
        Assert.Equal(("us-login.game.example:9300", "LOGIN_USZ", "LOGIN_USZ", "gm level 30"),
            (Defines.LoginServerUrl, Defines.LoginServerName, Defines.ServerType, Defines.DebugCmdText));
        // The update then starts on the chosen dev channel. Its request URL to the dev patch host
        // is logged, and the run ends in the network-unavailable box.
        RunUntil(() => Visible("describeLbl2")?.text == Text("Network_NotAvailable"), 20000);
        Assert.Contains(log, l => l.Contains("patch1.dev.example"));
    }

    [Fact]
    public void ServerListIsDefaultsThenNewRemoteNamesAndPreselectsSavedThenServerTypeThenRowZero()
    {
        LoadingScreen();
        SymbolDefines.AddDefines("USE_TAIYOU");
        // Re-finds the list on every call instead of holding one from before Open.
        var list = new Func<GList>(() => Visible("ListItem").asList);
        void Open()
        {
            // Clearing the log first makes the wait below match only this opening's pull.
            log.Clear();
            UIDebugServerView.Init(new Parameter());
            // The pull logs a line with this prefix both when the request fails (first Open) and
            // when it succeeds (second Open), so it marks the list as final.
            RunUntil(() => log.Exists(l => l.StartsWith("PullRemoteData >> ")), 20000);
        }

        // No CDN: the failed request keeps the defaults; nothing saved, so ServerType is picked.
        Defines.ServerType = "LOGIN_USZ";
        Open();
        // Failed pull: the list is just Defines.Servers. With nothing saved, the row named like
        // ServerType (LOGIN_USZ, row 1) is preselected.
        Assert.Equal((Defines.Servers.Count, 1), (list().numItems, list().selectedIndex));
        Click("CancelBtn");
        // Cancel still saves the preselected name and sets LoginServerUrl from it.
        Assert.Equal(("LOGIN_USZ", "us-login.game.example:9300"), (PlayerPrefs.GetString(Defines.LAST_LOGIN_SERVER_NAME), Defines.LoginServerUrl));

        using (var cdn = new CdnFolder())
        {
            // The remote JSON maps names to host:port. LOGIN_TWZ already exists and keeps its
            // default address in row 0; only LOGIN_NEW adds a row, appended last.
            CdnFolder.Write(Path.Combine(cdn.Root, "online/Android/resource/debugserver.json"),
                Encoding.UTF8.GetBytes("{\"LOGIN_TWZ\":\"198.51.100.1:1\",\"LOGIN_NEW\":\"198.51.100.2:2\"}"));
            PlayerPrefs.SetString(Defines.LAST_LOGIN_SERVER_NAME, "LOGIN_NEW");
            Open();
            Assert.Equal(Defines.Servers.Count + 1, list().numItems);
            Assert.Equal("login.game.example:9300", list().GetChildAt(0).asCom.GetChild("TextIP").text);
            // The saved LOGIN_NEW outranks ServerType, so the new last row is selected.
            Assert.Equal(list().numItems - 1, list().selectedIndex);
            Assert.Equal("[LOGIN_NEW] 198.51.100.2:2", Visible("TextCurrentIP").text);
            Click("OKBtn");
        }

        PlayerPrefs.DeleteKey(Defines.LAST_LOGIN_SERVER_NAME);
        // With nothing saved and a ServerType matching no row, selection falls back to row 0.
        Defines.ServerType = "LOGIN_GONE";
        Open();
        Assert.Equal(0, list().selectedIndex);
    }

    [Fact]
    public void ListListenerOfANamedChildListTakesItsRowClicks()
    {
        LoadingScreen();
        SymbolDefines.AddDefines("USE_TAIYOU");
        UIDebugServerView.Init(new Parameter());
        var picked = new List<object>();

        // Registers on the child named ListItem inside the page. context.data is the clicked row
        // object, so clicking row 1 must yield the list's child 1 exactly once.
        Utils.AddListListener(Page("DebugServerPage"), "ListItem", context => picked.Add(context.data));
        var list = Visible("ListItem").asList;
        Assert.True(list.SimulateClickItem(1));

        Assert.Equal(new object[] { list.GetChildAt(1) }, picked);
    }

    // ---- Job 10: notice box ----

    [Fact]
    public void NoticeBoxIsOnePerKeyAndClosesBeforeCallingBack()
    {
        LoadingScreen();
        var calls = new List<string>();
        // Each callback records whether the box title is still visible when it runs, which tells
        // whether the box closed first.
        Action Note(string what) => () => calls.Add(what + (Visible("TextTitle") == null ? " after close" : " while open"));

        Utils.UpdateBoxUI("UILoad_Network_Anomaly", ENoticeBoxType.NormalType, Note("first ok"), Note("first cancel"));
        // The second call with the same key replaces the first call's callbacks rather than
        // opening another box, so GRoot holds the loading screen plus one box.
        Utils.UpdateBoxUI("UILoad_Network_Anomaly", ENoticeBoxType.NormalType, Note("ok"), Note("cancel"));
        Assert.Equal(2, GRoot.inst.numChildren);
        Click("ConfirmBtn");
        Utils.UpdateBoxUI("UILoad_Network_Anomaly", ENoticeBoxType.NormalType, Note("ok"), Note("cancel"));
        Click("closeBtn");

        // Only the latest callbacks run, one per button, each after the box has gone.
        Assert.Equal(new[] { "ok after close", "cancel after close" }, calls);
    }

    [Fact]
    public void NoticeBoxShowsTheParameterMessageElseTheKeysFormattedTextElseTheKey()
    {
        LoadingScreen();
        // Formats as controller index|title|message field, so one assertion covers the page
        // chosen, the title and the text.
        string Shown(string field) => $"{GRoot.inst.FindController("noticeType").selectedIndex}|{Visible("TextTitle").text}|{Visible(field).text}";

        // A Parameter carrying title and message overrides the key's own text; SimpleType selects
        // page 1.
        Utils.UpdateBoxUI("Repair_Game_Desc", ENoticeBoxType.SimpleType, null, null, new Parameter("title", "Title", "message", "Message"), 1);
        Assert.Equal("1|Title|Message", Shown("describeLbl"));
        Click("ConfirmSingleBtn");

        // The fourth argument fills the key's format placeholder, giving the Wi-Fi prompt with
        // 12.5M. NormalRichType is page 2, and the default title is Notice.
        Utils.UpdateBoxUI("UpdateResourceDescrible", ENoticeBoxType.NormalRichType, null, "12.5M");
        Assert.Equal("2|Notice|You are not on Wi-Fi. This update will download 12.5M. Continue?", Shown("describeLbl2"));
        Click("CancelBtn");

        // An unknown key is shown as the key itself. The cast selects the overload taking an
        // Action, and ThreeButtonType is page 3.
        Utils.UpdateBoxUI("No_Such_Key", ENoticeBoxType.ThreeButtonType, null, (Action)null);
        Assert.Equal("3|Notice|No_Such_Key", Shown("repairGameText"));
        // The three-button page labels its buttons with the confirm and cancel texts, not
        // repair-specific ones.
        Assert.Equal((Text("UI_TIP_CONFIRM"), Text("UI_TIP_CANCLE")), (Visible("ConfirmRepairBtn").asButton.title, Visible("CancelRepairBtn").asButton.title));
    }

    // ---- Job 11: videos ----

    /// <summary>An MP4 of the given length: a moov box with its mvhd (timescale 1000).</summary>
    static byte[] Mp4(int milliseconds)
    {
        // 116 bytes: an 8-byte moov header followed by one 108-byte mvhd box (8 + 108 = 116).
        var data = new byte[116];
        // Writes a 32-bit big-endian integer. HostToNetworkOrder swaps on little-endian hosts
        // before GetBytes lays out the bytes, giving the order MP4 box fields use.
        void Put(int at, int value) => Array.Copy(BitConverter.GetBytes(System.Net.IPAddress.HostToNetworkOrder(value)), 0, data, at, 4);
        Put(0, 116);
        Encoding.ASCII.GetBytes("moov").CopyTo(data, 4);
        Put(8, 108);
        Encoding.ASCII.GetBytes("mvhd").CopyTo(data, 12);
        // In a version-0 mvhd starting at offset 8, the header, version/flags and two time fields
        // put timescale at 28 and duration at 32. A timescale of 1000 makes duration milliseconds,
        // so Mp4(250) lasts 0.25 s.
        Put(28, 1000);
        Put(32, milliseconds);
        return data;
    }

    /// <summary>
    /// hashName is HashUtil.Get of the same data/video path, matching the name the background test
    /// expects at the end of the media path.
    /// </summary>
    static AssetBundleDesc Video(string name) =>
        new AssetBundleDesc { orginName = "data/video/" + name, hashName = HashUtil.Get("data/video/" + name) };

    /// <summary>
    /// Found by the instantiated prefab's clone name; null once the video object has been
    /// destroyed.
    /// </summary>
    static GameObject VideoObject => GameObject.Find("VideoCom_Background_StretchToFill(Clone)");
    static MediaPlayer VideoPlayer => VideoObject.transform.Find("mediaPlayer").GetComponent<MediaPlayer>();
    static GObject Tool(string name) => Page("ScreenVideoPage").GetChild("toolBar").asCom.GetChild(name);

    [Fact]
    public void BackgroundVideoOfTheAssetPacksShowsFromItsFirstFrameWithTapControlsAndToolBar()
    {
        using (var cdn = new CdnFolder())
        {
            KeepCache();
            var pack = cdn.CacheFile("data/pack/a", new byte[] { 1, 2, 3 });
            // With an asset pack to install, the launch shows the background video; the wait below
            // is for its FullScreenBtn.
            var local = new JsonBundleData { version = "2.11.1", list = { pack, Video("login_1920x1080_en.mp4") }, assetPackList = { pack.orginName } };
            var catalogue = HashUtil.Get("data/config/filelist.json") + ".ab";
            // The local catalogue is stored as a bundle named by the hash of its config path plus
            // .ab.
            CdnFolder.Write(Defines.PersistentDataPath + catalogue, CdnFolder.Bundle(catalogue, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(local))));
            cdn.Version(CdnFolder.GameInfo(unzipId: 2, cdnEnable: false));
            StartLaunch();
            RunUntil(() => Visible("FullScreenBtn") != null, 20000);

            Assert.NotNull(Visible("txtTips"));
            // The video is played from StreamingAssets/video under its hash name, not from
            // persistent data.
            Assert.EndsWith("StreamingAssets/video/" + HashUtil.Get("data/video/login_1920x1080_en.mp4"), VideoPlayer.MediaPath);
            var videoObj = VideoObject.transform.Find("VideoObj").gameObject;
            // Full screen hides the video object, with no close button, in the same frame; the
            // object is active again one frame later.
            Click("FullScreenBtn");
            Assert.False(videoObj.activeSelf || Visible("CloseBtn") != null);
            Player.Frame();
            Assert.True(videoObj.activeSelf);
            Click("FullScreenBtn");
            Click("MuteBtn");
            Assert.True(VideoPlayer.Control.IsMuted());

            var control = VideoPlayer.Control;
            Tool("StopBtn").onClick.Call();
            Assert.False(control.IsPlaying());
            Tool("StartBtn").onClick.Call();
            Assert.True(control.IsPlaying());
            var slider = Tool("VideoSlider").asSlider;
            // Only the last change counts: slider value 1 leaves the play position at 0.03 s,
            // compared to three decimals.
            slider.value = 99.5;
            slider.onChanged.Call();
            slider.value = 1;
            slider.onChanged.Call();
            Assert.Equal(0.03, control.GetCurrentTime(), 3);
            // One frame runs before Replay, which must then put the position back to 0.
            Player.Frame();
            Tool("ReplayBtn").onClick.Call();
            Assert.Equal(0, control.GetCurrentTime());

            // Closing removes the page at once and returns to the tips; the video object is
            // destroyed a frame later.
            Click("CloseBtn");
            Assert.Null(Visible("FullScreenBtn"));
            Assert.NotNull(Visible("txtTips"));
            Player.Frame();
            Assert.Null(VideoObject);
        }
    }

    [Fact]
    public void VideoClosesOnFinishErrorUnknownFileOrNoticeAndCallsItsHandlerOnce()
    {
        LoadingScreen();
        var cg = Video("login_cg_1920x1080.mp4");
        // The catalogue entry uses the hash name "cg", so the persistent file path below is built
        // from that name.
        cg.hashName = "cg";
        var reader = new ResourceReader();
        reader.Initialize(JsonConvert.SerializeObject(new JsonBundleData { version = "1", list = { cg } }));
        // ShowVideoByCG looks the video up through this reader; the third case swaps in a reader
        // without the entry.
        DownloadUICtrl.Instance.DepInfoReader = reader;
        var file = ResourceReader.GetPersistentDataPath(cg);
        // One counter per case; the final check requires each handler to have run exactly once.
        var calls = new int[5];

        // A 250 ms clip finishes on its own and calls back, within 0.05 s after its length.
        CdnFolder.Write(file, Mp4(250));
        DownloadUICtrl.ShowVideoByCG(() => calls[0]++);
        RunUntil(() => calls[0] > 0);
        Assert.InRange(Time.time, 0.25f, 0.3f);

        // With the file deleted the page still opens, then the playback error closes it and calls
        // back.
        File.Delete(file);
        DownloadUICtrl.ShowVideoByCG(() => calls[1]++);
        Assert.NotNull(Visible("FullScreenBtn"));
        RunUntil(() => calls[1] > 0);
        Assert.Null(Visible("FullScreenBtn"));

        // A catalogue without the entry calls the handler synchronously and shows no page.
        DownloadUICtrl.Instance.DepInfoReader = new ResourceReader();
        DownloadUICtrl.Instance.DepInfoReader.Initialize("{\"version\":\"1\"}");
        DownloadUICtrl.ShowVideoByCG(() => calls[2]++);
        Assert.Equal(1, calls[2]);
        Assert.Null(Visible("FullScreenBtn"));

        DownloadUICtrl.Instance.DepInfoReader = reader;
        // A 60 s clip is closed by CloseVideoView instead. The extra frames after closing give any
        // late second callback a chance to show in the count.
        CdnFolder.Write(file, Mp4(60000));
        DownloadUICtrl.ShowVideoByCG(() => calls[3]++);
        Player.Run(null, 10);
        DownloadUICtrl.CloseVideoView();
        Assert.Null(Visible("FullScreenBtn"));
        Player.Run(null, 10);

        // A language out of the table's range shows no video and still calls back.
        Defines.Language = 4;
        DownloadUICtrl.ShowVideoByCG(() => calls[4]++);
        Assert.Null(Visible("FullScreenBtn"));
        Assert.Equal(new[] { 1, 1, 1, 1, 1 }, calls);
    }
}
