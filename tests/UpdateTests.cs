/*
 * Runs full launches of the update flow, each against its own CdnFolder, and checks what ends up
 * in Defines, PlayerPrefs, the persistent folder, the loaded catalogue and the log. Tests prepare
 * the CDN's version answer, cached files and catalogues before StartLaunch. They then wait for a
 * UI widget or for the download-complete log line. The constructor clears the hotfix entry slot in
 * AppDomain data so the hot-update tests can detect entry. Dispose restores reachability and
 * disposes the CDN folder. Two tests skip the launch and call the unzip step or AppMain.LoadDLLs
 * directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using App;
using Basketball.Res;
using UnityEngine;
using Xunit;

public class UpdateTests : Harness
{
    /// <summary>
    /// Created in the constructor, so each test starts with its own folder.
    /// </summary>
    readonly CdnFolder cdn;
    readonly List<string> log = new List<string>();

    public UpdateTests()
    {
        cdn = new CdnFolder();
        Defines.Language = 2;
        Application.logMessageReceived += OnLog;
        // AppDomain data outlives the test instance; the hotfix tests treat a non-null value in
        // this slot as entry.
        AppDomain.CurrentDomain.SetData("HotfixManager.Entry", null);
    }

    void OnLog(string condition, string stackTrace, LogType type) => log.Add(condition);

    public override void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        // The offline and carrier-data tests change the shared Player reachability, so it is put
        // back to LAN here.
        Player.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        cdn.Dispose();
        base.Dispose();
    }

    /// <summary>
    /// Matches the exact line the download step logs on completion; tests use it as the success
    /// signal.
    /// </summary>
    bool Downloaded => log.Contains("DownLoadCtrl >> 资源更新下载完成");
    string Tips => Visible("txtTips")?.text;
    static string Text(string key) => LanguageContent.config[key];
    string LocalData => Defines.PersistentDataPath;

    /// <summary>A previous run of this build: the identity check keeps the persistent data.</summary>
    void KeepCache() => PlayerPrefs.SetString(Defines.IdentifyKey, Defines.Identification.ToString());

    void LaunchUntil(Func<bool> condition)
    {
        StartLaunch();
        RunUntil(condition, 20000);
    }

    void LocalFile(AssetBundleDesc desc)
    {
        // Copies the file the CDN cache holds under v<fileVersion>/<hashName> to the persistent
        // path the reader computes, so it looks already installed.
        var source = Path.Combine(cdn.CacheDir, "v" + desc.fileVersion, desc.hashName);
        CdnFolder.Write(ResourceReader.GetPersistentDataPath(desc), File.ReadAllBytes(source));
    }

    [Fact]
    public void VersionEntryOfAppAndChannelIsAppliedFromTheShippedCatalogue()
    {
        // unzipId 3 is stored per channel under UnzipAssetVersion_USE_MAINUPDATE, and repair false
        // leaves no buttonRepair.
        cdn.Version(CdnFolder.GameInfo(unzipId: 3, cdnEnable: false, repair: false));

        LaunchUntil(() => Downloaded);

        // Server URL, timeout and review status come from the version entry, while the catalogue
        // stays the shipped 2.11.1.
        Assert.Equal("login.test:9300", Defines.LoginServerUrl);
        Assert.Equal(7, Defines.TimeOutNumber);
        Assert.Equal(3, PlayerPrefs.GetInt("UnzipAssetVersion_USE_MAINUPDATE"));
        Assert.False(Defines.ReviewStatus);
        Assert.Null(Visible("buttonRepair"));
        Assert.Equal("2.11.1", DownloadUICtrl.Instance.DepInfoReader.json.version);
    }

    [Theory]
    [InlineData(null, "UILoad_CheckAsset_Ing")]
    [InlineData("<html><body>blocked</body></html>", "UILoad_Network_Anomaly")]
    [InlineData("{}", "UILoad_Network_Available")]
    [InlineData("{\"gameInfo_2.11.1_other\":\"x\"}", "UILoad_CheckAsset_Ing")]
    public void AWrongVersionAnswerShowsItsTipAndTheNetworkBoxQuits(string answer, string tip)
    {
        // A null answer leaves version.json as CdnFolder wrote it, without any cdn.Version call.
        // The others overwrite it with HTML, an empty object, or an object whose only key names
        // another channel.
        if (answer != null)
            CdnFolder.Write(Path.Combine(cdn.ResourceDir, "version.json"), Encoding.UTF8.GetBytes(answer));

        LaunchUntil(() => Visible("ConfirmBtn") != null);

        // Each answer stops the launch at a different stage, shown by the tip. All of them end in
        // the same network box, whose confirm quits.
        Assert.Equal(Text(tip), Tips);
        Assert.Equal(Text("Network_NotAvailable"), Visible("describeLbl2").text);
        Visible("ConfirmBtn").SimulateClick();
        Assert.True(Player.Quitting);
    }

    [Fact]
    public void WithoutNetworkTheBoxRetriesAndADeadFirstMirrorIsPassed()
    {
        Player.Reachability = NetworkReachability.NotReachable;
        // Points the first mirror at a closed local port. The Cannot connect line logged with i=1
        // shows that attempt failed while the launch still finished.
        Player.Hosts["cdn1.game.example"] = "127.0.0.1:1";
        cdn.Version(CdnFolder.GameInfo(cdnEnable: false));

        // While unreachable, the box shows the Network_Available tip. Confirming after
        // reachability returns retries, and the update completes without quitting.
        LaunchUntil(() => Visible("ConfirmBtn") != null);
        Assert.Equal(Text("UILoad_Network_Available"), Tips);
        Player.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Visible("ConfirmBtn").SimulateClick();
        RunUntil(() => Downloaded, 20000);

        Assert.False(Player.Quitting);
        Assert.Contains(log, l => l.StartsWith("DownloadBytesFile: i=1 ,Error=Cannot connect"));
    }

    [Fact]
    public void AssetPacksMissingOrChangedOnDiskAreDownloadedAndChecked()
    {
        KeepCache();
        // 3000 zero bytes exist only on the CDN, so the launch must download them.
        var fresh = cdn.CacheFile("data/pack/a", new byte[3000]);
        var kept = cdn.CacheFile("data/pack/b", new byte[] { 1, 2 });
        LocalFile(kept);
        // kept is installed and then removed from the CDN cache, so the test passes only if the
        // local copy is kept rather than fetched.
        File.Delete(Path.Combine(cdn.CacheDir, "v1", kept.hashName));
        var local = new JsonBundleData { version = "2.11.1", list = { fresh, kept }, assetPackList = { fresh.orginName, kept.orginName } };
        CdnFolder.Write(LocalData + HashUtil.Get("data/config/filelist.json") + ".ab",
            CdnFolder.Bundle(HashUtil.Get("data/config/filelist.json") + ".ab", Encoding.UTF8.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(local))));
        cdn.Version(CdnFolder.GameInfo(unzipId: 2, cdnEnable: false));

        LaunchUntil(() => Downloaded);

        // The downloaded pack must match its catalogue MD5, both packs stay listed, ASSERT_VERSION
        // takes unzipId 2, and the video page must have been opened.
        Assert.Equal(fresh.bundleMd5, Utils.Md5file(ResourceReader.GetPersistentDataPath(fresh)));
        Assert.Equal(2, DownloadUICtrl.Instance.DepInfoReader.json.assetPackList.Count);
        Assert.Equal(2, PlayerPrefs.GetInt(Defines.ASSERT_VERSION));
        Assert.Contains("UIScreenVideoView >> init View ", log);
    }

    [Fact]
    public void AFailedUnzipOfTheShippedFilesFailsTheAssetPackStep()
    {
        // Builds the loading screen by hand, then calls the private SartAssetBundleUnzip through
        // reflection with skipUnzip false.
        SymbolDefines.Init_New();
        LanguageContent.Load();
        DownloadUICtrl.ShowLoadingProgressUI();
        var pack = cdn.CacheFile("data/pack/a", new byte[] { 1 });
        // absent has no file in the CDN cache or anywhere else.
        var absent = new AssetBundleDesc { orginName = "data/ui/absent", hashName = "absent", fileVersion = 1 };
        var reader = new ResourceReader();
        reader.Initialize(Newtonsoft.Json.JsonConvert.SerializeObject(new JsonBundleData { version = "2.11.1", list = { pack, absent }, assetPackList = { pack.orginName } }));
        bool? result = null;

        typeof(DownLoadCtrl).GetMethod("SartAssetBundleUnzip", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(new DownLoadCtrl { skipUnzip = false }, new object[] { reader, new Action<bool>(ok => result = ok) });
        RunUntil(() => result != null, 20000);

        // The failure reaches the callback as false, and the pack is not installed even though the
        // CDN has it.
        Assert.False(result);
        Assert.False(File.Exists(ResourceReader.GetPersistentDataPath(pack)));
    }

    /// <summary>
    /// The local 2.11.1 catalogue holds same and old, both installed. The CDN's 2.11.2 catalogues
    /// hold same, changed (fileVersion 2, 20000 bytes) and added. same is removed from the CDN
    /// cache, so only changed and added can be downloaded; they are returned.
    /// </summary>
    AssetBundleDesc[] CatalogueUpdate(bool wifi)
    {
        KeepCache();
        var same = cdn.CacheFile("data/ui/same", new byte[] { 1 });
        var old = cdn.CacheFile("data/ui/changed", new byte[] { 2 });
        var changed = cdn.CacheFile("data/ui/changed", new byte[20000], 2);
        var added = cdn.CacheFile("data/ui/added", new byte[] { 4 });
        LocalFile(same);
        LocalFile(old);
        File.Delete(Path.Combine(cdn.CacheDir, "v1", same.hashName));
        CdnFolder.Catalogue(LocalData, "data/config/filelist.json", "2.11.1", same, old);
        CdnFolder.Catalogue(cdn.ResourceDir, "data/config/updatefilelist.json", "2.11.2", same, changed, added);
        CdnFolder.Catalogue(cdn.ResourceDir, "data/config/filelist.json", "2.11.2", same, changed, added);
        cdn.Version(CdnFolder.GameInfo());
        // Carrier data makes the launch ask before downloading.
        if (!wifi)
            Player.Reachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        return new[] { changed, added };
    }

    [Fact]
    public void IncrementalUpdateDownloadsOnlyChangedFilesAndAdoptsTheNewCatalogue()
    {
        var expected = CatalogueUpdate(wifi: true);

        LaunchUntil(() => Downloaded);

        foreach (var desc in expected)
            Assert.Equal(desc.bundleMd5, Utils.Md5file(ResourceReader.GetPersistentDataPath(desc)));
        Assert.Equal("2.11.2", DownloadUICtrl.Instance.DepInfoReader.json.version);
        // Only the first five characters of the downloading text are compared; the rest must carry
        // a size in KB.
        Assert.StartsWith(Text("UILoad_Download_Ing").Substring(0, 5), Tips);
        Assert.Contains("KB", Tips);
    }

    [Fact]
    public void OffWifiTheUpdateAsksFirstWithItsSize()
    {
        var files = CatalogueUpdate(wifi: false);

        LaunchUntil(() => Visible("ConfirmBtn") != null);
        // The expected prompt is UpdateResourceDescrible formatted with the two downloads' size
        // fields followed by KB.
        Assert.Equal(string.Format(Text("UpdateResourceDescrible"), files[0].size + files[1].size + "KB"), Visible("describeLbl2").text);
        Visible("ConfirmBtn").SimulateClick();
        RunUntil(() => Downloaded, 20000);

        Assert.Equal("2.11.2", DownloadUICtrl.Instance.DepInfoReader.json.version);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AFileMissingOrWithAWrongMd5ShowsTheAnomalyBoxThatQuits(bool missing)
    {
        var changed = CatalogueUpdate(wifi: true)[0];
        // The v2 copy on the CDN is removed or replaced by one byte, so either the download or its
        // MD5 check fails; both show the anomaly box and the success line is never logged.
        var path = Path.Combine(cdn.CacheDir, "v2", changed.hashName);
        if (missing)
            File.Delete(path);
        else
            File.WriteAllBytes(path, new byte[] { 9 });

        LaunchUntil(() => Visible("ConfirmBtn") != null);

        Assert.Equal(Text("UILoad_Network_Anomaly"), Visible("describeLbl2").text);
        Assert.False(Downloaded);
        Visible("ConfirmBtn").SimulateClick();
        Assert.True(Player.Quitting);
    }

    /// <summary>
    /// The test project's hotfix assembly, used as the content of every code bundle.
    /// </summary>
    static byte[] HotfixImage => File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Scripts.Hotfix.dll"));

    [Fact]
    public void HotUpdateBootLoadsMetadataAndTheCodeBundlesThenEntersTheGame()
    {
        KeepCache();
        // mscorlib's metadata is expected to come from this persistent copy, since its logged
        // length is this file's length.
        CdnFolder.Write(LocalData + "mscorlib.dll", File.ReadAllBytes(typeof(object).Assembly.Location));
        var code = new List<AssetBundleDesc>();
        // Each code bundle is placed on the CDN, installed locally, and then listed in the local
        // catalogue.
        foreach (var name in new[] { AppMain.BCommonPath, AppMain.BGamePath, AppMain.HotFixPath })
        {
            code.Add(cdn.CacheFile(name, HotfixImage));
            LocalFile(code[code.Count - 1]);
        }
        CdnFolder.Catalogue(LocalData, "data/config/filelist.json", "2.11.1", code.ToArray());
        cdn.Version(CdnFolder.GameInfo(cdnEnable: false));

        // Entering the game is observed through the AppDomain slot the constructor cleared.
        LaunchUntil(() => AppDomain.CurrentDomain.GetData("HotfixManager.Entry") != null);

        Assert.Contains("LoadMetadataForAOTAssembly:mscorlib.dll. mode:SuperSet ret:OK, len:" + new FileInfo(LocalData + "mscorlib.dll").Length + ",i:0", log);
        // The build's copies in StreamingAssets; Scripts.3rdParty.dll has none and fails three times.
        foreach (var name in new[] { "System.dll", "System.Core.dll", "Scripts.App.dll" })
            Assert.Contains("LoadMetadataForAOTAssembly:" + name + ". mode:SuperSet ret:OK, len:" + new FileInfo(Path.Combine(Application.streamingAssetsPath, name)).Length + ",i:0", log);
        // Attempts are indexed from 0, so the failing line must end at i:2.
        Assert.Contains(log, l => l.StartsWith("LoadMetadataForAOTAssembly:Scripts.3rdParty.dll. mode:SuperSet ret:BAD_IMAGE") && l.EndsWith("i:2"));
    }

    [Fact]
    public void WithoutHybridClrTheLoadedHotfixAssemblyIsEntered()
    {
        // The hotfix assembly is loaded into the domain first, because without the HybridCLR
        // define LoadDLLs enters the already loaded assembly.
        Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Scripts.Hotfix.dll"));
        SymbolDefines.Init_New();
        SymbolDefines.RemoveDefines(SymbolDefines.HybridCLR);

        new AppMain().LoadDLLs();

        Assert.Equal("entered", AppDomain.CurrentDomain.GetData("HotfixManager.Entry"));
    }
}
