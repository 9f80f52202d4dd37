/*
 * Exercises launcher components against the engine stubs, in groups: QR textures, voice recording
 * to WAV, screen-ratio layout and the login camera, ad manager setup, resource catalogue queries
 * and hashing, and define symbols. Frames are driven by hand through Player.Frame or Player.Run,
 * so Start, Update and end-of-frame destruction happen at points each test chooses. Non-public
 * members are reached by reflection. Code that caches the screen size is run in a fresh AppDomain
 * for each screen size. Static state that a test changes (gyro rate, platform, data path, flags)
 * is put back in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using App;
using Basketball.Res;
using FairyGUI;
using SDK;
using UnityEngine;
using Xunit;
using ZXing;

public class ComponentTests : Harness
{
    // ---- Job 18: QR code ----

    [Fact]
    public void QrTextureDecodesToTheTextWithATenCellWhiteBorder()
    {
        SDKLaunch.RegisterSDK();
        const string text = "https://example.org/launcher?id=42";

        // 40: the writer's quiet zone is under the 10-cell border.
        foreach (var size in new[] { 256, 40 })
        {
            var texture = SDKManager.Instance.GetMethods("DataMatrixTool")
                .InvokeR<string, int, int, Texture2D>("GetTempleImage", text, size, size);

            int w = texture.width, h = texture.height;
            var pixels = texture.GetPixels32();
            // Only the red channel is used as Gray8 luminance, which matches Dark treating r == 0
            // as black.
            var source = new RGBLuminanceSource(pixels.Select(p => p.r).ToArray(), w, h, RGBLuminanceSource.BitmapFormat.Gray8);
            // PureBarcode tells ZXing the image holds nothing but the code and its margin, so it
            // decodes without searching for the symbol.
            Assert.Equal(text, new BarcodeReaderGeneric { Options = { PureBarcode = true } }.Decode(source)?.Text);
            bool Dark(int x, int y) => pixels[y * w + x].r == 0;
            // Every pixel less than 10 from any edge must be non-dark, for both the 256 and the 40
            // pixel images.
            for (var y = 0; y < h; y++)
                for (var x = 0; x < w; x++)
                    if (x < 10 || y < 10 || x >= w - 10 || y >= h - 10)
                        Assert.False(Dark(x, y), $"border pixel {x},{y}");
            // Three corners just inside the border must be dark, so the modules begin right at the
            // 10-pixel border with no extra margin.
            Assert.True(Dark(10, 10) && Dark(w - 11, 10) && Dark(10, h - 11), "finder patterns start at the border");
        }
    }

    // ---- Job 19: voice recording ----

    static void Feed(RecordAudioListener listener, float value)
    {
        // What the engine hands the audio callback: 480 stereo frames (10 ms at 48 kHz).
        var data = Enumerable.Repeat(value, 960).ToArray();
        // The callback is non-public, so it is invoked by reflection with 960 interleaved samples
        // and 2 channels.
        typeof(RecordAudioListener).GetMethod("OnAudioFilterRead", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(listener, new object[] { data, 2 });
    }

    /// <summary>
    /// The checks tie the RIFF size at byte 4 to length − 8 and the data size at byte 40 to length
    /// − 44, which means a 44-byte header with the samples directly after it; samples are read as
    /// 16-bit values.
    /// </summary>
    short[] ReadWav(out byte[] wav)
    {
        wav = File.ReadAllBytes(Path.Combine(Persistent, "outputVoice.wav"));
        Assert.Equal(wav.Length - 8, BitConverter.ToInt32(wav, 4));
        Assert.Equal(wav.Length - 44, BitConverter.ToInt32(wav, 40));
        var samples = new short[(wav.Length - 44) / 2];
        Buffer.BlockCopy(wav, 44, samples, 0, samples.Length * 2);
        return samples;
    }

    [Fact]
    public void RecordingWritesAPcmWavOfTheCallbacksBetweenStartAndStop()
    {
        var listener = new GameObject("Voice").AddComponent<RecordAudioListener>();

        // A callback before startRecordAudio must add nothing, and likewise the one after
        // stopRecordAudio.
        Feed(listener, 0.9f);
        listener.startRecordAudio();
        Feed(listener, 0.5f);
        Feed(listener, -0.25f);
        listener.stopRecordAudio();
        Feed(listener, 0.9f);

        var samples = ReadWav(out var wav);
        Assert.Equal("RIFF|WAVE|fmt |data", string.Join("|", new[] { 0, 8, 12, 36 }.Select(i => Encoding.ASCII.GetString(wav, i, 4))));
        // The fmt chunk size is 16 and the byte rate is rate × 4 (2 channels × 2 bytes), which is
        // 192000 at 48 kHz.
        Assert.Equal(new[] { 16, Player.SampleRate, Player.SampleRate * 4 }, new[] { 16, 24, 28 }.Select(i => BitConverter.ToInt32(wav, i)));
        // Format 1 (PCM), 2 channels, block align 4 and 16 bits per sample.
        Assert.Equal(new short[] { 1, 2, 4, 16 }, new[] { 20, 22, 32, 34 }.Select(i => BitConverter.ToInt16(wav, i)));
        // Samples are scaled by 32767 and truncated toward zero: 0.5 gives 16383.5, stored as
        // 16383, and −0.25 gives −8191.75, stored as −8191; each Feed gives 960 of them.
        Assert.Equal(Enumerable.Repeat((short)16383, 960).Concat(Enumerable.Repeat((short)-8191, 960)), samples);
    }

    [Fact]
    public void GapsLongerThanTenCallbacksArePaddedWithSilenceUpToTheStop()
    {
        var listener = new GameObject("Voice").AddComponent<RecordAudioListener>();
        listener.startRecordAudio();
        Feed(listener, 0.5f);
        // 300 ms at 10 ms per callback is about 30 callbacks of silence.
        Thread.Sleep(300);
        Feed(listener, 0.5f);
        Thread.Sleep(300);
        listener.stopRecordAudio();

        // sound, about 30 callbacks of silence, sound, about 30 callbacks of silence
        var samples = ReadWav(out _);
        // The second burst is the first non-zero sample after the first 960.
        var second = Array.FindIndex(samples, 960, v => v != 0);
        Assert.Equal(Enumerable.Repeat((short)16383, 1920), samples.Take(960).Concat(samples.Skip(second).Take(960)));
        Assert.True(samples.Skip(960).Take(second - 960).Concat(samples.Skip(second + 960)).All(v => v == 0));
        // Each silent stretch, including the one after the second burst up to the stop, must be
        // whole callbacks (multiples of 960) and between 29 and 60 of them, which leaves room for
        // sleep timing.
        foreach (var silence in new[] { second - 960, samples.Length - second - 960 })
            Assert.True(silence % 960 == 0 && silence / 960 >= 29 && silence / 960 <= 60, "silence samples " + silence);
    }

    [Fact]
    public void AStopDuringAnAudioCallbackWaitsForItsSamples()
    {
        var listener = new GameObject("Voice").AddComponent<RecordAudioListener>();
        listener.startRecordAudio();
        // 96000 samples in 2 channels is one second at 48 kHz per call, so the stop is likely to
        // fall inside a call.
        var data = Enumerable.Repeat(0.5f, 96000).ToArray();
        Exception thrown = null;
        var audio = new Thread(() =>
        {
            try
            {
                for (var i = 0; i < 50; i++)
                    listener.OnRecordAudioData(data, 2);
            }
            catch (Exception e)
            {
                thrown = e;
            }
        });
        audio.Start();
        // Waiting for the file means recording has begun writing, unless the audio thread has
        // already finished.
        while (!File.Exists(listener.audioFilePath) && audio.IsAlive)
            Thread.Sleep(1);
        Thread.Sleep(5);
        listener.stopRecordAudio();
        audio.Join();

        Assert.Null(thrown);
        var samples = ReadWav(out _).Length;
        // A sample count that is a whole multiple of 96000 shows the stop never cut a callback
        // short, and the thread threw nothing.
        Assert.True(samples > 0 && samples % data.Length == 0, "samples " + samples);
    }

    [Fact]
    public void SizesAreWrittenWhenDestroyedWhileRecording()
    {
        // A listener that has had no audio callback yet stops without a file.
        new GameObject("Quiet").AddComponent<RecordAudioListener>().stopRecordAudio();

        var go = new GameObject("Voice");
        var listener = go.AddComponent<RecordAudioListener>();
        listener.startRecordAudio();
        Feed(listener, 0.5f);

        // Destroy only marks the object; the frame's end-of-frame pass destroys it, and the
        // listener must then fill in the WAV sizes.
        UnityEngine.Object.Destroy(go);
        Player.Frame();

        // 960 samples, the one callback fed before the destroy.
        Assert.Equal(960, ReadWav(out _).Length);
    }

    // ---- Job 20: screen-ratio layout ----

    /// <summary>
    /// Runs in a fresh AppDomain, since Utils reads the screen size once, at its first use: the
    /// download page as UIDownloadView builds it, with two fringe items, then the layout reset.
    /// </summary>
    public class ScreenProbe : MarshalByRefObject
    {
        /// <summary>
        /// The screen size and the 1.6 scale factor are set before Utils is first used in this
        /// domain, so they are the values it caches.
        /// </summary>
        public string Run(int width, int height)
        {
            Player.ScreenWidth = width;
            Player.ScreenHeight = height;
            UIContentScaler.scaleFactor = 1.6f;
            var page = Utils.GetUIObject("Download.Main").Component;
            // Both fringe items start at x = 100, so any shift shows as a change from 100.
            var left = page.AddChild(new GObject { name = "FringeL1", x = 100 });
            var right = page.AddChild(new GObject { name = "FringeR10", x = 100 });
            Utils.InitFringeLayout(page);
            var shifted = $"{left.x} {right.x}";
            Utils.ResetFringeLayout(page);
            // Returns ratio class, page size, both x values after InitFringeLayout, then both
            // after ResetFringeLayout.
            return $"{(Utils.Table_RatioType)Utils.RatioType} {page.width}x{page.height} {shifted} {left.x} {right.x}";
        }
    }

    static string Probe(int width, int height)
    {
        // One domain per probe, unloaded afterwards, so Utils reads the screen size anew for each
        // call; the same ApplicationBase lets the test assemblies load there.
        var domain = AppDomain.CreateDomain("screen", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
        try
        {
            var probe = (ScreenProbe)domain.CreateInstanceAndUnwrap(typeof(ScreenProbe).Assembly.FullName, typeof(ScreenProbe).FullName);
            return probe.Run(width, height);
        }
        finally
        {
            AppDomain.Unload(domain);
        }
    }

    [Fact]
    public void PageIsSizedToTheScreenAndFringeItemsShiftOnlyOn21x10UntilReset()
    {
        // The page is the screen divided by 1.6 (2340/1.6 = 1462.5 shows as 1463, 1080/1.6 = 675).
        // On 21:10 the left item moves right and the right item moves left by the same amount (57,
        // then 50), and the reset puts both back at 100; 16:9 shifts nothing.
        Assert.Equal("R21_10 1463x675 157 43 100 100", Probe(2340, 1080));
        Assert.Equal("R21_10 1950x900 150 50 100 100", Probe(3120, 1440));
        Assert.Equal("R16_9 1200x675 100 100 100 100", Probe(1920, 1080));
    }

    [Fact]
    public void RatioClassIsPickedInItsOrder()
    {
        // 2.08 is in the 21:10 and 2:1 windows, 1.89 in the 2:1 and 16:9 ones, 1:1 in none.
        var sizes = new[] { (2246, 1080), (2041, 1080), (1024, 768), (1000, 1000) };
        // 2246/1080 ≈ 2.08 gives R21_10 because that class is checked first; 2041/1080 ≈ 1.89
        // gives R2_1 ahead of 16:9; 1024/768 gives R4_3; a square screen matches none and ends as
        // R2_1.
        Assert.Equal(new[] { "R21_10", "R2_1", "R4_3", "R2_1" },
            sizes.Select(s => Probe(s.Item1, s.Item2).Split(' ')[0]));
    }

    [Fact]
    public void LoginCameraIsPlacedForTheRatioAndTheGyroIsAccumulatedAndClamped()
    {
        var camera = new GameObject("Camera").AddComponent<Camera>();
        var go = new GameObject("Login");
        go.SetActive(false);
        var modify = go.AddComponent<ParamsModify>();
        // What the scene holds, set before the object wakes: the first entry for the ratio wins.
        var entries = new[] { (Utils.RatioType + 1) % 4, Utils.RatioType, Utils.RatioType }
            .Select((ratio, i) => new ParamsModify.LoginPos { ratioType = ratio, pos = new Vector3(i, 0, 0), cameraSize = 5 + i }).ToArray();
        typeof(ParamsModify).GetField("loginPosParams", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(modify, entries);
        modify.camera = camera;
        go.SetActive(true);
        // Entry 0 has another ratio; entries 1 and 2 match, and entry 1 (x = 1, size 6) is the one
        // applied.
        Assert.Equal((1f, 6f), (camera.transform.localPosition.x, camera.orthographicSize));

        try
        {
            Input.gyro.rotationRateUnbiased = new Vector3(-2, 1, 0);
            Player.Run(maxFrames: 6); // one 0.033 s step every two frames
            // Six frames are three steps, which turn the rate (−2, 1) into rotX 0.3 and rotY 0.6.
            Assert.Equal(0.3f, modify.rotX, 4);
            Assert.Equal(0.6f, modify.rotY, 4);
            Input.gyro.rotationRateUnbiased = new Vector3(50, -50, 0);
            Player.Run(maxFrames: 4);
            // A large rate pushes both angles past their limit, and they stop at −π.
            Assert.Equal((-Mathf.PI, -Mathf.PI), (modify.rotX, modify.rotY));
        }
        finally
        {
            // The gyro is static and shared, so its rate is set back to zero for other tests.
            Input.gyro.rotationRateUnbiased = Vector3.zero;
        }
    }

    // ---- Job 21: ad managers ----

    static GameObject StartSdkObject()
    {
        SDKLaunch.RegisterSDK();
        // One frame runs Start on the components that RegisterSDK added.
        Player.Frame();
        return SDKManager.Instance.gameObject;
    }

    [Fact]
    public void AdmixStartsUnlessDisabledAndTakesTheGdprStringOnceStarted()
    {
        var admix = StartSdkObject().GetComponent<AdmixManager>();
        Assert.Same(admix, AdmixManager.Instance);

        // EnableAdmix is static, so it is set back in finally; while it is false, InitAdmix must
        // create no core.
        AdmixManager.EnableAdmix = false;
        try
        {
            admix.InitAdmix();
        }
        finally
        {
            AdmixManager.EnableAdmix = true;
        }
        Assert.Null(Admix.AdmixCore.AdmixManager.Instance);
        // A GDPR string sent before the core exists is not kept, as the null on the new core
        // shows.
        admix.CMP_SetGdprString("dropped");
        admix.InitAdmix();
        var core = Admix.AdmixCore.AdmixManager.Instance;
        Assert.NotNull(core);
        Assert.Null(core.GDPRString);
        admix.CMP_SetGdprString("CPXxRfAPXxRfAAfKABENB-CgAAAAAAAAAAAAAAAAAAAA");
        Assert.Equal("CPXxRfAPXxRfAAfKABENB-CgAAAAAAAAAAAAAAAAAAAA", core.GDPRString);
    }

    [Fact]
    public void AnzuKeyAndAppIdFollowTheRegionSymbolAndThePlatform()
    {
        var platform = Player.Platform;
        try
        {
            // All four pairs of region and platform, each after Restart so the SDK object is
            // created anew.
            foreach (var (na, ios) in new[] { (false, false), (false, true), (true, false), (true, true) })
            {
                Restart();
                Player.Platform = ios ? RuntimePlatform.IPhonePlayer : RuntimePlatform.Android;
                // The region symbol is added before the SDK starts, since the keys are chosen at
                // start.
                if (na)
                    SymbolDefines.AddDefines(SymbolDefines.SDK_USE_IXMETRA_NA);
                var anzu = StartSdkObject().GetComponent<AnzuManager>();
                var expected = na
                    ? (ios ? anzu.jjna_ios_appkey : anzu.jjna_android_appkey, anzu.jjna_app_id)
                    : (ios ? anzu.jj_ios_appkey : anzu.jj_android_appkey, anzu.jj_app_id);
                Assert.Same(anzu, AnzuManager.Instance);
                Assert.Equal(expected, (anzu.AnzuAppKey, anzu.AnzuAppIdentifier));
            }
        }
        finally
        {
            Player.Platform = platform;
        }
    }

    [Fact]
    public void AdmixSettingsAreCopiedForRegionAndPlatformAndAMissingSourceThrows()
    {
        // A copy of the project's settings folders, so the run leaves src as it was.
        var project = Path.Combine(Persistent, "project");
        foreach (var file in new[] { "tw", "tw_na", "Admix" }.SelectMany(d => Directory.GetFiles(Path.Combine(Player.DataPath, d), "*", SearchOption.AllDirectories)))
        {
            // The path relative to the data folder keeps the folder layout under project.
            var target = Path.Combine(project, file.Substring(Player.DataPath.Length).TrimStart('/'));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
        var (dataPath, platform) = (Player.DataPath, Player.Platform);
        Player.DataPath = project;
        string Read(string folder) =>
            File.ReadAllText(Path.Combine(project, folder, "Resources/SharedSettings.json")) + File.ReadAllText(Path.Combine(project, folder, "AdmixEditorPreferences.asset"));
        try
        {
            // Each row is region, target platform, running platform and expected source folder.
            // The third row shows that running on iPhone picks the iOS folder even when the target
            // is Android.
            foreach (var (na, target, running, folder) in new[]
            {
                (true, RuntimePlatform.Android, RuntimePlatform.LinuxPlayer, "tw_na/Admix_android"),
                (false, RuntimePlatform.IPhonePlayer, RuntimePlatform.LinuxPlayer, "tw/Admix_ios"),
                (true, RuntimePlatform.Android, RuntimePlatform.IPhonePlayer, "tw_na/Admix_ios"),
                (false, RuntimePlatform.Android, RuntimePlatform.LinuxPlayer, "tw/Admix_android"),
            })
            {
                Player.Platform = running;
                AdmixManager.AutoSettingAdmixApp(na, target);
                // Both files copied into Admix/AdmixAssets must match those in the chosen source
                // folder.
                Assert.Equal(Read(folder), Read("Admix/AdmixAssets"));
            }
            File.Delete(Path.Combine(project, "tw_na/Admix_android/Resources/SharedSettings.json"));
            // With the tw_na Android settings file deleted, the call must throw an IOException or
            // a subclass of it.
            Assert.ThrowsAny<IOException>(() => AdmixManager.AutoSettingAdmixApp(true));
        }
        finally
        {
            (Player.DataPath, Player.Platform) = (dataPath, platform);
        }
    }

    // ---- Job 22: catalogue queries ----

    const string Catalogue = @"{'version': '7', 'svnVersion': '1234', 'preLoadList': ['data/shader'], 'list': [
        {'hashName': 'h1', 'orginName': 'data/anim/m/base'},
        {'hashName': 'h2', 'orginName': 'data/texture/atlas/lobby'},
        {'hashName': 'h3', 'orginName': 'data/texture/atlas/battle_hud'},
        {'hashName': 'h4', 'orginName': 'data/texture/atlas/Guide'},
        {'hashName': 'h5', 'orginName': 'data/texture/atlas/icon_items'},
        {'hashName': 'h6', 'orginName': 'data/texture/atlas/Common'},
        {'hashName': 'h7', 'orginName': 'data/ui/login', 'fileVersion': 3}]}";

    static ResourceReader Reader()
    {
        var reader = new ResourceReader();
        // The catalogue is written with single quotes; swapping them for double quotes makes it
        // JSON.
        reader.Initialize(Catalogue.Replace('\'', '"'));
        return reader;
    }

    [Fact]
    public void CatalogueIsLookedUpByHashAndNameUntilTheEditorCatalogueReplacesIt()
    {
        var reader = Reader();
        Assert.Equal("data/ui/login", reader.GetAbInfoByFileHash("h7").orginName);
        Assert.Equal(3, reader.GetAbInfoByFileName("data/ui/login").fileVersion);
        Assert.True(reader.IsFileExisted("data/texture/atlas/lobby"));
        // Hash and name lookups are separate tables, so a name given as a hash finds nothing.
        Assert.Null(reader.GetAbInfoByFileHash("data/ui/login"));
        // The versions are static fields set from the catalogue; the preload count is the one
        // preLoadList entry.
        Assert.Equal(("7", "1234", 1), (ResourceReader.ResVersion, ResourceReader.SvnVersion, reader.PreAssetCount));

        // The editor catalogue drops every entry, sets the versions to "0" and "???", and uses the
        // static PreLoadAssetList as the preload list.
        reader.InitializeEditor();

        Assert.Null(reader.GetAbInfoByFileHash("h7"));
        Assert.False(reader.IsFileExisted("data/ui/login"));
        Assert.Equal(("0", "???"), (ResourceReader.ResVersion, ResourceReader.SvnVersion));
        Assert.Same(ResourceReader.PreLoadAssetList, reader.PreAssetList);
    }

    [Fact]
    public void FatherAssetNameComesFromTheCatalogueTheSoundTableOrThePath()
    {
        // The only GenerateTable calls in the test run: the table is built once.
        ResourceReader.GenerateTable(new List<string> { "fx/hit" });
        ResourceReader.GenerateTable(new List<string> { "fx/miss" });
        var reader = Reader();
        (bool, string, string) Father(string name)
        {
            string bundle = null, shortName = null;
            var inBundle = reader.GetFatherAssetName(name, ref bundle, ref shortName);
            return (inBundle, bundle, shortName);
        }

        // A name outside every bundle comes back lowercased, with false and an empty short name.
        Assert.Equal((false, "data/ui/login", ""), Father("Data/UI/Login"));
        // fx/hit is in the sound table, so it belongs to data/audio/sound as "fx/hit" without its
        // extension.
        Assert.Equal((true, "data/audio/sound", "fx/hit"), Father("data/audio/sound/fx/hit.ogg"));
        // fx/miss is not in the table, so the path is split at its last slash instead.
        Assert.Equal((true, "data/audio/sound/fx", "miss"), Father("data/audio/sound/fx/miss.ogg"));
        // Under the catalogue entry data/anim/m/base, the short name is the lowercased file name
        // without its extension.
        Assert.Equal((true, "data/anim/m/base", "run"), Father("data/anim/m/base/Run.anim"));
        // Only the first call's name is in the table, which shows the second call changed nothing.
        Assert.Equal(new[] { "fx/hit" }, ResourceReader.shortName2FullName.Keys);
    }

    [Fact]
    public void AtlasBundlesLeaveOutBattleGuideIconAndCommon()
    {
        // Of the six atlas entries, only lobby is kept; battle_hud, Guide, icon_items and Common
        // are left out.
        Assert.Equal(new Dictionary<string, string> { ["data/texture/atlas/lobby"] = "h2" }, Reader().GetAllUIAtlasAssetBundleName());
    }

    [Fact]
    public void FileListsSitAtTheTopOfThePersistentFolderAndBundlesInTheirVersionFolder()
    {
        var list = ResourceReader.GetPersistentDataPath(new AssetBundleDesc { orginName = "data/config/filelist.json", hashName = "f1", fileVersion = 3 });
        var update = ResourceReader.GetPersistentDataPath(new AssetBundleDesc { orginName = "data/config/updatefilelist.json", hashName = "f2", fileVersion = 3 });
        var bundle = ResourceReader.GetPersistentDataPath(Reader().GetAbInfoByFileHash("h7"));

        var top = Defines.PersistentDataPath;
        // File lists sit directly in the persistent folder under their hash name; other bundles go
        // in v<fileVersion>/.
        Assert.Equal((top + "f1", top + "f2", top + "v3/h7"), (list, update, bundle));
    }

    [Fact]
    public void HashNamesAreSha1HexAndBundleOffsetsAreFixedNumbers()
    {
        // The standard SHA-1 of "abc", in lowercase hex.
        Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", HashUtil.Get("abc"));
        var file = Path.Combine(Persistent, "abc.txt");
        File.WriteAllText(file, "abc");
        Assert.Equal(HashUtil.Get("abc"), HashUtil.GetHash(file));
        var stream = new MemoryStream(Encoding.UTF8.GetBytes("abc"));
        Assert.Equal(HashUtil.Get("abc"), HashUtil.Get(stream));
        // Hashing a stream also closes it.
        Assert.False(stream.CanRead);

        // The catalogue bundle's offset, and one name with a negative string hash.
        Assert.Equal(550UL, HashUtil.GetHashCode(HashUtil.Get("data/config/filelist.json") + ".ab"));
        Assert.Equal(2327UL, HashUtil.GetHashCode("data/anim/m/base"));
        // A null name gives offset 0, that is, no padding.
        Assert.Equal(0UL, HashUtil.GetHashCode(null));
    }

    // ---- Job 23: define symbol settings ----

    [Fact]
    public void DefineSymbolSettingsHasReadsCustomAndCommonOnly()
    {
        var settings = new DefineSymbolSettings();
        settings.Custom.Add("USE_IXMETRA_NA");
        settings.Common.Add("USE_GUIDE");

        Assert.True(settings.Has("USE_IXMETRA_NA") && settings.Has("USE_GUIDE"));
        // A symbol added to neither list reads as absent.
        Assert.False(settings.Has("AB_MODE"));
    }
}
