/*
 * Drives the channel SDK bridges with no device attached. Register runs Init_New, adds any extra
 * symbol flags, calls RegisterSDK, and routes each answer passed to OnSDKCallBack into the answers
 * list. Outgoing Java calls are recorded as strings in AndroidJavaObject.Calls, and Java-side
 * return values are preset in AndroidJavaObject.Answers. Each test then checks which calls went
 * out and feeds replies by passing JSON built by Json to the bridge's OnSDKCallback. ZJMethod is
 * the MethodComposer that the channel bridge fills, and commands are invoked on it by their
 * SDK_OnMsgCmd names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using App;
using Basketball.Res;
using GameTaiyou;
using Newtonsoft.Json.Linq;
using SDK;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 13-17: the channel SDK bridges as SDKLaunch.RegisterSDK creates them, called through
/// SDKManager and its ZJMethod; the Java side answers through the bridge's OnSDKCallback.
/// </summary>
public class SdkTests : Harness
{
    /// <summary>
    /// Every JSON answer the SDK manager passes to OnSDKCallBack, kept in arrival order.
    /// </summary>
    readonly List<string> answers = new List<string>();
    static List<string> Calls => AndroidJavaObject.Calls;

    public SdkTests()
    {
        // Both recorders are statics that outlive a test, so they are cleared here, and Answers is
        // cleared again in Dispose.
        Calls.Clear();
        AndroidJavaObject.Answers.Clear();
        // These static flags also survive a test; resetting them gives each test a closed login
        // webview and a closed billing webview.
        TaiyouSdk.isNA = TaiyouSdk.apkBillingWebviewShowing = TaiyouSdk.loginWebviewShowing = false;
    }

    public override void Dispose()
    {
        AndroidJavaObject.Answers.Clear();
        base.Dispose();
    }

    /// <summary>
    /// Registers itself in its constructor for the given notice IDs and records each message as the
    /// enum name, "=" and the body, for example NOTICE_UPDATE_TIPS=Meepo_Download_Start.
    /// </summary>
    class Notices : IObserver
    {
        public readonly List<string> Seen = new List<string>();
        public List<int> MessageList { get; }
        public Notices(params NoticeConstApp[] ids)
        {
            MessageList = ids.Select(id => (int)id).ToList();
            ObserverEvent.RegisterCommand(this, MessageList);
        }
        public void OnMessage(IMessage message) => Seen.Add((NoticeConstApp)message.ID + "=" + message.Body);
    }

    /// <summary>
    /// Flags are added after Init_New sets the default set and before RegisterSDK runs, so they can
    /// decide which bridge gets registered, as USE_TAIYOU does in InitTaiyou.
    /// </summary>
    SDKManager Register(params string[] flags)
    {
        SymbolDefines.Init_New();
        foreach (var flag in flags)
            SymbolDefines.AddDefines(flag);
        SDKLaunch.RegisterSDK();
        SDKManager.Instance.OnSDKCallBack = answers.Add;
        return SDKManager.Instance;
    }

    /// <summary>The bridge that a HERMES build registers; this build adds it as OnInitialize does.</summary>
    ByteDanceAndroidSDK RegisterByteDance()
    {
        var sdk = Register();
        var bridge = sdk.gameObject.AddComponent<ByteDanceAndroidSDK>();
        // RegisterSDK alone leaves ZJMethod null; assigning the bridge's method table is what lets
        // ZJMethod commands reach this bridge.
        sdk.ZJMethod = bridge.methods;
        return bridge;
    }

    SDKManager InitTaiyou(params string[] flags)
    {
        // USE_TAIYOU is appended to any extra flags, and the test waits frames until the init
        // callback has run.
        var sdk = Register(flags.Concat(new[] { "USE_TAIYOU" }).ToArray());
        var inited = false;
        sdk.InitTWSDK(() => inited = true);
        RunUntil(() => inited);
        return sdk;
    }

    /// <summary>
    /// Builds a callback body from the command's numeric value and a result code; more is appended
    /// as is and must start with a comma, for example ,"errorCode":1.
    /// </summary>
    static string Json(SDK_OnMsgCmd cmd, int code, string more = "") => $"{{\"cmd\":{(int)cmd},\"code\":{code}{more}}}";

    /// <summary>
    /// Pay request whose extraInfo is itself serialized JSON holding the order ID; the billing
    /// answer's data echoes that ID back as gameOrderId.
    /// </summary>
    static string Order(string id) => Utils.JsonSerialize(new PayParam
    {
        pid = "jj.0.99", serverId = "1", extraInfo = Utils.JsonSerialize(new PayExtraInfo { OrderID = id }),
    });

    [Fact]
    public void ForcedUpdateStopsAtItsTipAndAnUnforcedOneChecksAndCallsBack()
    {
        var bridge = RegisterByteDance();
        var tips = new Notices(NoticeConstApp.NOTICE_UPDATE_TIPS);
        var calledBack = 0;

        // The first check asks Java to force-download, and code 0 answers forced: only the
        // force-download tip is sent and the callback does not run. The second check, answered
        // with code 1, sends the checking-assets tip and runs the callback once.
        SDKLaunch.CheckForceUpdate(() => calledBack++);
        Assert.Contains("forceDownloadUnity.ForceDownload()", Calls);
        bridge.OnSDKCallback(Json(SDK_OnMsgCmd.ForceDownload, 0));
        SDKLaunch.CheckForceUpdate(() => calledBack++);
        bridge.OnSDKCallback(Json(SDK_OnMsgCmd.ForceDownload, 1));

        Assert.Equal(new[] { "NOTICE_UPDATE_TIPS=GameUpdate_SDK_ForceDownload", "NOTICE_UPDATE_TIPS=UILoad_CheckAsset_Ing" }, tips.Seen);
        Assert.Equal(1, calledBack);
    }

    [Fact]
    public void SdkManagerGivesTheChannelAnswersAndGatesGdtAndExceptionReports()
    {
        RegisterByteDance();
        var sdk = SDKManager.Instance;
        // DeviceID reads the activity's answer, while ChannelOp still gives bsdk because no
        // GetChannelOp answer is set yet.
        AndroidJavaObject.Answers["currentActivity.GetDeviceID"] = "device-1";
        Assert.Equal("device-1", sdk.DeviceID);
        Assert.Equal("bsdk", sdk.ChannelOp);

        AndroidJavaObject.Answers["currentActivity.GetChannelOp"] = "jjworld";
        // With only GetChannelOp answered, the c1 init produces no GDT call; once GetChannel is
        // also answered, c2 goes out.
        sdk.GDTAction_InitSDK("c1");
        AndroidJavaObject.Answers["currentActivity.GetChannel"] = "jjworld_gdt";
        sdk.GDTAction_InitSDK("c2");
        Assert.Equal(new[] { "com.hermes.bgamesdk.unity.GDTActionUnity.initSDK(c2)" }, Calls.Where(c => c.Contains("GDTActionUnity.")));

        // The first report goes out; after USE_DEBUG is added, the second one is dropped.
        sdk.PostException("E", "E: one", "at A");
        SymbolDefines.AddDefines("USE_DEBUG");
        sdk.PostException("E", "E: two", "at B");
        Assert.Equal(new[] { "eventUnity.PostException(E, E: one, at A)" }, Calls.Where(c => c.StartsWith("eventUnity.PostException")));

        LanguageContent.Load();
        bool? granted = null;
        // The callback reports the outcome over frames, and with nothing preset for this
        // permission the test expects granted.
        SDKManager.AskPermission2("android.permission.RECORD_AUDIO", "LANG_Permission_Desc", "LANG_Permission_Cancel", "LANG_Permission_Setting", action: ok => granted = ok);
        RunUntil(() => granted != null);
        Assert.True(granted);
    }

    [Fact]
    public void TaiyouIsRegisteredByItsFlagAndAnswersThroughZJMethod()
    {
        // Added before init, so its recoverPID must reappear in the login answer's data.
        TaiyouSDK.RecoverDepositList.Add(new Dictionary<string, string> { { "recoverPID", "jj.4.99" } });
        var sdk = InitTaiyou();
        var zj = sdk.ZJMethod;
        Assert.NotNull(sdk.GetComponent<TaiyouSdkAndroid>());
        Assert.True(sdk.IsSDKInited);
        var again = false;
        // Initialize after init runs the given action at once, as the check on the next line
        // shows.
        zj.Invoke(SDK_OnMsgCmd.Initialize.ToString(), new Action(() => again = true));
        Assert.True(again);

        zj.Invoke(SDK_OnMsgCmd.OpenLoginWindow.ToString());
        // Login answers on a later frame with a single JSON carrying the token, user ID, name,
        // advertising ID and the recovered deposits.
        RunUntil(() => answers.Count == 1);
        var login = JObject.Parse(answers[0]);
        Assert.Equal("OpenLoginWindow", (string)login["cmdName"]);
        Assert.Equal(SDKData.LoginToken, (string)login["token"]);
        Assert.Equal(SDKData.GetUserId(), (string)login["userID"]);
        Assert.Equal("LocalPlayer", (string)login["userName"]);
        Assert.Equal(SDKSystemInfo.AdvertisingId, (string)login["advid"]);
        Assert.Contains("jj.4.99", (string)login["data"]);
        Assert.True(zj.InvokeR<bool>(SDK_OnMsgCmd.IsLogin.ToString()));

        zj.Invoke(SDK_OnMsgCmd.SwitchLanguage.ToString(), 2);
        zj.Invoke(SDK_OnMsgCmd.Logout.ToString());
        // The Logout answer arrives before the SwitchLanguage answer even though it was invoked
        // second; SwitchLanguage 2 answers with data en.
        RunUntil(() => answers.Count == 3);
        Assert.Equal(new[] { "Logout", "SwitchLanguage" }, answers.Skip(1).Select(a => (string)JObject.Parse(a)["cmdName"]));
        Assert.Equal("en", (string)JObject.Parse(answers[2])["data"]);

        zj.Invoke(SDK_OnMsgCmd.LogEvent.ToString(), "createRole", "{\"value\":\"3\"}");
        zj.Invoke(SDK_OnMsgCmd.UploadUserInfo.ToString(), Utils.JsonSerialize(new CpUploadInfo { type = "levelUp" }));
        zj.Invoke(SDK_OnMsgCmd.UploadUserInfo.ToString(), Utils.JsonSerialize(new CpUploadInfo { serverId = "7", roleid = "r1", rolename = "Ann" }));
        // LogEvent becomes a custom event with its value read from the JSON, an upload of type
        // levelUp is recorded as CreateRole, and one with server and role fields as a login with
        // the server ID.
        Assert.Equal(new[] { "CustomEvent name=createRole value=3", "CreateRole", "LoginWithServerId serverId=7 roleId=r1 roleName=Ann" }, TaiyouAnalytics.Events);
        Assert.Equal("PC", sdk.ChannelOp);
    }

    [Fact]
    public void ByteDanceCommandsAllReachTheirHandlersAndJavaObjectsByName()
    {
        RegisterByteDance();
        var zj = SDKManager.Instance.ZJMethod;
        // methodMap is private, so reflection proves that the registered handler names equal the
        // public virtual methods ByteDanceSDK declares; a bridge method added without a
        // registration makes this fail.
        var table = (System.Collections.IDictionary)typeof(MethodComposer).GetField("methodMap", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(zj);
        var handlers = table.Values.Cast<MethodData>().Select(m => ((Delegate)m.Method).Method.Name);
        var bridgeMethods = typeof(ByteDanceSDK).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where(m => m.IsVirtual).Select(m => m.Name);
        Assert.Equal(bridgeMethods.OrderBy(n => n), handlers.OrderBy(n => n));

        // Answers keys take the form object.method, and each recorded call takes the form
        // object.method(args), with arguments joined by ", ".
        AndroidJavaObject.Answers["accountUnity.IsLogin"] = true;
        Assert.True(zj.InvokeR<bool>(SDK_OnMsgCmd.IsLogin.ToString()));
        zj.Invoke(SDK_OnMsgCmd.Pay.ToString(), "{\"pid\":\"p1\"}");
        zj.Invoke(SDK_OnMsgCmd.SaveToServeHighlightVideos.ToString(), "t1");
        zj.Invoke(SDK_OnMsgCmd.Voice_JoinRoom.ToString(), "room", "u1", "token");
        zj.Invoke(SDK_OnMsgCmd.StartVibrator.ToString(), 2);
        foreach (var call in new[] { "accountUnity.IsLogin()", "payUnity.Pay({\"pid\":\"p1\"})", "highLightUnity.SaveToServe(t1)",
                     "voiceUnity.joinRoom(room, u1, token)", "com.hermes.bgamesdk.utils.GameUtils.StartVibrator(2)" })
            Assert.Contains(call, Calls);
    }

    [Fact]
    public void MeepoReadsItsSkipListTurnsUpdateEventsIntoTipsAndItsStartResultDecides()
    {
        var bridge = RegisterByteDance();
        // With enableMeepo answering true, the unzip step hands over to startMeepo.
        AndroidJavaObject.Answers["meepoUnity.enableMeepo"] = true;
        var reader = new ResourceReader();
        reader.InitializeEditor();
        // As the update flow leaves it: strings loaded, the loading screen's controller holds the catalogue.
        LanguageContent.Load();
        new GameObject("Download").AddComponent<DownloadUICtrl>().DepInfoReader = reader;
        // SartAssetBundleUnzip is private, so it is invoked by reflection with the reader and a
        // result callback.
        var unzip = typeof(DownLoadCtrl).GetMethod("SartAssetBundleUnzip", BindingFlags.NonPublic | BindingFlags.Instance);
        var results = new List<bool>();

        var ctrl = new DownLoadCtrl();
        unzip.Invoke(ctrl, new object[] { reader, new Action<bool>(results.Add) });
        RunUntil(() => Calls.Contains("meepoUnity.startMeepo()"));
        // meepoDict holds the files on the skip list, keyed by path; here it holds the two login
        // videos.
        var skip = (Dictionary<string, DownLoadCtrl.MeepoFile>)typeof(DownLoadCtrl).GetField("meepoDict", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ctrl);
        Assert.Equal(new[] { "video/login_1920x1080.mp4", "video/login_1920x1080_en.mp4" }, skip.Keys);
        Assert.Equal(StatusType.Meepo, GameStatus.Status);

        var notices = new Notices(NoticeConstApp.NOTICE_UPDATE_TIPS, NoticeConstApp.NOTICE_DOWNLOAD_TIPS, NoticeConstApp.NOTICE_NETWORK_SPEED, NoticeConstApp.NOTICE_UPDATE_PROGRESS);
        // Update events map to notices: download start becomes a tip, downloading gives total
        // size, speed and progress 0.25 as 25, and unzipping progress 0.5 becomes 50.
        bridge.OnSDKCallback(Json(SDK_OnMsgCmd.Meepo_UpdateEvent, 0, ",\"eventName\":\"ResLoad_Download_Start\""));
        bridge.OnSDKCallback(Json(SDK_OnMsgCmd.Meepo_UpdateEvent, 0, ",\"eventName\":\"ResLoad_Downloading\",\"totalSize\":2048,\"downloadSpeed\":512,\"downloadProgress\":0.25"));
        bridge.OnSDKCallback(Json(SDK_OnMsgCmd.Meepo_UpdateEvent, 0, ",\"eventName\":\"ResLoad_Unziping\",\"unZipingProgress\":0.5"));
        Assert.Equal(new[] { "NOTICE_UPDATE_TIPS=Meepo_Download_Start", "NOTICE_DOWNLOAD_TIPS=2048", "NOTICE_NETWORK_SPEED=512",
            "NOTICE_UPDATE_PROGRESS=25", "NOTICE_UPDATE_PROGRESS=50" }, notices.Seen);
        // Start result 0 reports true to the unzip callback.
        bridge.OnSDKCallback(Json(SDK_OnMsgCmd.Meepo_StartMeepo, 0));

        Calls.Clear();
        unzip.Invoke(new DownLoadCtrl(), new object[] { reader, new Action<bool>(results.Add) });
        RunUntil(() => Calls.Contains("meepoUnity.startMeepo()"));
        // A second run answered with -1 reports false, so results hold one entry per run, in
        // order.
        bridge.OnSDKCallback(Json(SDK_OnMsgCmd.Meepo_StartMeepo, -1));
        Assert.Equal(new[] { true, false }, results);
    }

    [Fact]
    public void PermissionIsAskedWhenNothingIsSavedOrADenialIsFortyEightHoursOld()
    {
        var bridge = RegisterByteDance();
        var sdk = SDKManager.Instance;
        var key = SDK_OnMsgCmd.Device_RequestPermission.ToString();
        int Asks() => Calls.Count(c => c == "currentActivity.RequestPermission()");
        void Saved(bool granted, double hoursAgo) =>
            Utils.SetString(key, Utils.JsonSerialize(new RequestPermission { isAllGranted = granted, requestTime = DateTime.Now.AddHours(-hoursAgo).Ticks }));

        // With nothing saved, the first call asks; the denial answer is saved with the current
        // time, so an immediate second call does not ask.
        sdk.Device_RequestPermission();
        bridge.OnSDKCallback(Json(SDK_OnMsgCmd.Device_RequestPermission, 0, ",\"isAllGranted\":false"));
        var saved = Utils.JsonDeserialize<RequestPermission>(Utils.GetString(key));
        Assert.False(saved.isAllGranted);
        Assert.InRange(DateTime.Now.Ticks - saved.requestTime, 0, TimeSpan.TicksPerMinute);
        sdk.Device_RequestPermission();
        Assert.Equal(1, Asks());

        // A denial 47.9 hours old and a grant 100 hours old both suppress the ask, while a denial
        // exactly 48 hours old asks again.
        Saved(false, 47.9);
        sdk.Device_RequestPermission();
        Saved(true, 100);
        sdk.Device_RequestPermission();
        Assert.Equal(1, Asks());
        Saved(false, 48);
        sdk.Device_RequestPermission();
        Assert.Equal(2, Asks());
    }

    [Fact]
    public void InitZJSDKTakesTheFirstSuccessOnlyAndAFailureRetriesFromTheDialog()
    {
        var bridge = RegisterByteDance();
        var sdk = SDKManager.Instance;
        AndroidJavaObject.Answers["currentActivity.GetChannelOp"] = "jjworld";
        AndroidJavaObject.Answers["currentActivity.GetChannel"] = "jjworld_gdt";
        var inited = 0;

        sdk.InitZJSDK(() => inited++);
        // Code 1 is a failure and shows the SDKInitNoticeTip native dialog exactly once.
        bridge.OnSDKCallback(Json(SDK_OnMsgCmd.Initialize, 1));
        Assert.Single(Calls, c => c.StartsWith($"dialogUnity.ShowDialog({(int)SDKDialogID.SDKInitNoticeTip}, "));
        // An exception logged before init succeeds is not reported, as the final check shows.
        Debug.LogException(new InvalidOperationException("before"));
        // A dialog answer with errorCode 1 retries InitSDK, making two init calls in total.
        bridge.OnSDKCallback(Json(SDK_OnMsgCmd.ShowNativeDialog, 0, ",\"errorCode\":1"));
        Assert.Equal(2, Calls.Count(c => c == "currentActivity.InitSDK()"));
        // Two successes still run the callback once and log START_APP once.
        bridge.OnSDKCallback(Json(SDK_OnMsgCmd.Initialize, 0));
        bridge.OnSDKCallback(Json(SDK_OnMsgCmd.Initialize, 0));
        Assert.Equal(1, inited);
        Assert.True(sdk.IsSDKInited);
        Assert.Single(Calls, c => c.StartsWith("com.hermes.bgamesdk.unity.GDTActionUnity.logAction(START_APP"));

        // Only the exception logged between a successful init and the destruction of the SDK
        // object is reported; after one frame the destroyed manager reports nothing.
        Debug.LogException(new InvalidOperationException("after init"));
        UnityEngine.Object.Destroy(sdk.gameObject);
        Player.Frame();
        Debug.LogException(new InvalidOperationException("after destroy"));
        Assert.Equal(new[] { "eventUnity.PostException(InvalidOperationException, InvalidOperationException: after init, )" },
            Calls.Where(c => c.StartsWith("eventUnity.PostException")));
    }

    [Fact]
    public void OnADeviceTheTtsdkInitStepGoesOnAfterTheChannelSdkInitSucceeds()
    {
        var bridge = RegisterByteDance();
        // SDK_USE_TTSDK is added after registration; InitSDK sends the channel init and goes on
        // only once the Initialize answer succeeds.
        SymbolDefines.AddDefines(SymbolDefines.SDK_USE_TTSDK);
        var goesOn = 0;

        SDKLaunch.InitSDK(() => goesOn++);
        Assert.Contains("currentActivity.InitSDK()", Calls);
        Assert.Equal(0, goesOn);
        bridge.OnSDKCallback(Json(SDK_OnMsgCmd.Initialize, 0));

        Assert.Equal(1, goesOn);
    }

    [Fact]
    public void PayDropsARepeatWhileOneIsOpenAndTheBillingAnswersUnpaid()
    {
        var zj = InitTaiyou().ZJMethod;
        // The o2 request arrives while o1's billing is open and is dropped; the default billing
        // then answers unpaid, with code -1 and o1 echoed as gameOrderId.
        zj.Invoke(SDK_OnMsgCmd.Pay.ToString(), Order("o1"));
        zj.Invoke(SDK_OnMsgCmd.Pay.ToString(), Order("o2"));
        Player.Run(null, 5);
        var unpaid = JObject.Parse(Assert.Single(answers));
        Assert.Equal(-1, (int)unpaid["code"]);
        Assert.Equal("o1", (string)JObject.Parse((string)unpaid["data"])["gameOrderId"]);

        // Once Billing is set to Paid, a new order answers code 0.
        TaiyouSDK.Billing = BillingAnswer.Paid;
        zj.Invoke(SDK_OnMsgCmd.Pay.ToString(), Order("o3"));
        RunUntil(() => answers.Count == 2);
        Assert.Equal(0, (int)JObject.Parse(answers[1])["code"]);
    }

    [Fact]
    public void AServiceCancelTurnsAnOpenWebBillingIntoError999AndEndsALogin()
    {
        // USE_TAIYOU_THIRD makes Pay open the web billing, which sets apkBillingWebviewShowing;
        // CancelService first closes the open login webview.
        var zj = InitTaiyou("USE_TAIYOU_THIRD").ZJMethod;
        zj.Invoke(SDK_OnMsgCmd.OpenLoginWindow.ToString());
        TaiyouSDK.Instance.CancelService();
        Assert.False(TaiyouSdk.loginWebviewShowing);

        zj.Invoke(SDK_OnMsgCmd.Pay.ToString(), Order("o1"));
        Assert.True(TaiyouSdk.apkBillingWebviewShowing);
        // The billing ends in a single answer with code -1 and an errorMsg ending in
        // errorCode=999, and the flag is cleared; five extra frames show that no second answer
        // follows.
        RunUntil(() => answers.Count > 0);
        Player.Run(null, 5);
        var cancelled = JObject.Parse(Assert.Single(answers));
        Assert.Equal(-1, (int)cancelled["code"]);
        Assert.EndsWith("errorCode=999", (string)cancelled["errorMsg"]);
        Assert.False(TaiyouSdk.apkBillingWebviewShowing);
    }

    [Fact]
    public void ByteDanceAnswersReachTheirListenersAreLoggedWhenHandledAndAllReachSdkManager()
    {
        var bridge = RegisterByteDance();
        var zj = SDKManager.Instance.ZJMethod;
        string permission = null;
        var button = -1;
        bool? forced = null;
        // Each command registers a listener for its answer; Calls is cleared afterwards so that
        // only logging done on the answers is counted.
        zj.Invoke(SDK_OnMsgCmd.Device_RequestPermission.ToString(), (string)null, new Action<string>(json => permission = json));
        zj.Invoke(SDK_OnMsgCmd.ShowNativeDialog.ToString(), new NativeDialogParam(), new Action<int>(id => button = id));
        zj.Invoke(SDK_OnMsgCmd.ForceDownload.ToString(), new Action<bool>(f => forced = f));
        Calls.Clear();

        var permissionJson = Json(SDK_OnMsgCmd.Device_RequestPermission, 0, ",\"isAllGranted\":true");
        // The permission listener gets the raw JSON, the dialog listener gets the errorCode, and
        // the force-download listener gets false for code 1 even though succ is true.
        bridge.OnSDKCallback(permissionJson);
        bridge.OnSDKCallback(Json(SDK_OnMsgCmd.ShowNativeDialog, 0, ",\"errorCode\":2"));
        bridge.OnSDKCallback(Json(SDK_OnMsgCmd.ForceDownload, 1, ",\"succ\":true"));
        bridge.OnSDKCallback(Json(SDK_OnMsgCmd.Pay, 0));

        Assert.Equal(permissionJson, permission);
        Assert.Equal(2, button);
        Assert.False(forced);
        // All four answers reach SDKManager, but only the three with a listener are logged as
        // LogEvent_ZJSDK, in arrival order.
        Assert.Equal(4, answers.Count);
        // The JSON argument is taken from the first brace up to the closing parenthesis, which is
        // left out.
        var logged = Calls.Where(c => c.StartsWith("eventUnity.LogEvent(LogEvent_ZJSDK, {\"ByteDanceSDK\""))
            .Select(c => (string)JObject.Parse(c.Substring(c.IndexOf('{'), c.Length - c.IndexOf('{') - 1))["ZJSDK_OnMsgCmd"]);
        Assert.Equal(new[] { "Device_RequestPermission", "ShowNativeDialog", "ForceDownload" }, logged);
    }
}
