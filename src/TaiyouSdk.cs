/*
 * Connects the game's SDK command layer to the Taiyou mobile SDK. The constructor registers public
 * methods in `methods` under `SDK_OnMsgCmd` names. Those methods call into the `TaiyouSDK`
 * singleton that `Initialize` stores in `sdk`. Results from the SDK's delegates, and the immediate
 * replies of stub commands, pass through `OnSDKCallback`, which serializes a `CmdRet` to JSON and
 * hands it to `SDKManager.Instance.OnSDKCallBack`. Shared flags (`isPaying`, `IsLogined`, the
 * static webview flags) link request methods to their later success, error and cancel callbacks.
 * `Initialize` must run first, because most entry points return early while `sdk` is null.
 */
using UnityEngine;
using System;
using App;
using ObraRo;
using System.Collections;
using System.Collections.Generic;
using GameTaiyou;
using System.Threading.Tasks;
using UnityEngine.Events;

using Debug = UnityEngine.Debug;
using SDK;

public class TaiyouSdk : MonoBehaviour
{
    public Action<bool>     forceDownloadRet;
    public Action<int>      initSDKRet;
    /// <summary>
    /// Null until `Initialize` runs; `ShowFloatingMenu`, `OpenLoginWindow`, `Logout`, `Pay`,
    /// `Star_ShowAppRate` and `SwitchLanguage` return early while it is null.
    /// </summary>
    protected TaiyouSDK     sdk;
    public const string     NO_UNITY_IAP = "NO_UNITY_IAP";

    public bool IsLogined;

    //==================是否是第三方渠道（非iOS）
    public static bool bThird
    {
        // True only for Android-style third-party builds: `UNITY_IOS` forces false even when
        // `USE_TAIYOU_THIRD` is set. It picks the APK billing path in `Pay` and is passed to
        // `sdk.Init`.
        get { return SymbolDefines.Has("USE_TAIYOU_THIRD") && !SymbolDefines.Has("UNITY_IOS"); }
    }

    //==================是否是审核服的开关
    public static bool bTest
    {
        // Either the review flag or the SDK test flag puts the SDK into test mode; `StartInitSDK`
        // passes this value as the second argument of `sdk.Init`.
        get { return Defines.ReviewStatus || Defines.SDKTestStatus; }
    }

    /// <summary>
    /// Switches `Pay`, `Logout` and `OpenAccountInfo` between two SDK call shapes; with the default
    /// false, `Pay` uses the variants that take a server id.
    /// </summary>
    public static bool       isNA                   = false;


    /// <summary>
    /// Game identifier passed as the first argument of `sdk.Init`.
    /// </summary>
    public static string gameCode    = "jj";

    //============当前的渠道
    public enum TaiyouChannel : int
    {
        APK = 0,
        GP = 1,
        iOS = 2,
        PC = 3,
    }


    public static bool   sdkEnable
    {
        // Requires the Taiyou symbol plus either mobile platform symbol; the subclasses hide this
        // property with single-platform versions.
        get { return SymbolDefines.Has("USE_TAIYOU") && (SymbolDefines.Has("UNITY_IOS") || SymbolDefines.Has("UNITY_ANDROID")); }
    }

    public void OnSDKCallback(SDK_OnMsgCmd cmd, CmdRet cmdRet = null, int code = 0)
    {
        // Callers without payload data pass null, so a blank result object is created here.
        if (cmdRet == null)
        {
            cmdRet = new CmdRet();
        }
        // `code`, `cmd` and `cmdName` are overwritten on every call, even when the caller already
        // filled them in. That is why callers pass `cmdRet.code` again as the `code` argument.
        cmdRet.code = code;
        cmdRet.cmd = (int)cmd;
        cmdRet.cmdName = cmd.ToString();
        string json = Utils.JsonSerialize(cmdRet);
        if (SymbolDefines.Has("USE_DEBUG"))
        {
            UnityEngine.Debug.Log(name + " >> OnSDKCallback: json=" + json);
        }
        // With no listener registered on `SDKManager`, the serialized result is silently dropped.
        if (SDKManager.Instance.OnSDKCallBack != null)
        {
            SDKManager.Instance.OnSDKCallBack(json);
        }
    }


    /// <summary>
    /// Name-to-delegate table; the command layer looks up the methods registered in the constructor
    /// here by their `SDK_OnMsgCmd` names.
    /// </summary>
    public MethodComposer methods = new MethodComposer();

    //=================注册方法
    public TaiyouSdk()
    {
        // Each command is keyed by its enum name string. `RegisterMethod` generic arguments list
        // the parameter types. `RegisterMethodR` appends the return type as the last argument, as
        // with `<int, bool, string>` for `Pay_GetPriceAndSymbol`. `BindAccount` and
        // `Account_IsBindAndReward` are not registered: they only go out through `OnSDKCallback`.
        methods.RegisterMethod<Action>(SDK_OnMsgCmd.Initialize.ToString(), Initialize);
        methods.RegisterMethod<bool, bool>(SDK_OnMsgCmd.ShowFloatingMenu.ToString(), ShowFloatingMenu);
        methods.RegisterMethod<int>(SDK_OnMsgCmd.SwitchLanguage.ToString(), SwitchLanguage);


        methods.RegisterMethod(SDK_OnMsgCmd.OpenLoginWindow.ToString(), OpenLoginWindow);
        methods.RegisterMethod(SDK_OnMsgCmd.Logout.ToString(), Logout);
        methods.RegisterMethod(SDK_OnMsgCmd.OpenAccountInfo.ToString(), OpenAccountInfo);

        methods.RegisterMethod<string>(SDK_OnMsgCmd.Pay.ToString(), Pay);
        methods.RegisterMethod<string>(SDK_OnMsgCmd.Pay_GetProductInfos.ToString(), Pay_GetProductInfos);
        methods.RegisterMethodR<int, bool, string>(SDK_OnMsgCmd.Pay_GetPriceAndSymbol.ToString(), Pay_GetPriceAndSymbol);

        methods.RegisterMethodR<bool>(SDK_OnMsgCmd.IsLogin.ToString(), IsLogin);
        methods.RegisterMethod<RealNameType>(SDK_OnMsgCmd.OpenRealNameVerify.ToString(), OpenRealNameVerify);
        methods.RegisterMethod(SDK_OnMsgCmd.IsRealNameVerify.ToString(), IsRealNameVerify);

        methods.RegisterMethod<string>(SDK_OnMsgCmd.UploadUserInfo.ToString(), UploadUserInfo);

        methods.RegisterMethodR<string>(SDK_OnMsgCmd.GetChannelOp.ToString(), GetChannelOp);
        methods.RegisterMethod<FetchPack>(SDK_OnMsgCmd.FetchNotices.ToString(), FetchNotices);
        methods.RegisterMethod<string, string>(SDK_OnMsgCmd.OpenWebviewer.ToString(), OpenWebviewer);

        methods.RegisterMethod<string, string>(SDK_OnMsgCmd.LogEvent.ToString(), LogEvent);

        methods.RegisterMethod<AppStoreRateConfig>(SDK_OnMsgCmd.Star_ShowAppRate.ToString(), Star_ShowAppRate);
        methods.RegisterMethod<ShareParamModel>(SDK_OnMsgCmd.Share_ShareContent.ToString(), Share_ShareContent);
        methods.RegisterMethod<ShareVideoData>(SDK_OnMsgCmd.Share_ShareVideo.ToString(), Share_ShareVideo);

        methods.RegisterMethod(SDK_OnMsgCmd.TW_AskPermissionTWRecord.ToString(), TW_AskPermissionTWRecord);
        methods.RegisterMethod<string>(SDK_OnMsgCmd.TW_StartTWRecord.ToString(), TW_StartTWRecord);
        methods.RegisterMethod<string>(SDK_OnMsgCmd.TW_StopTWRecord.ToString(), TW_StopTWRecord);

        methods.RegisterMethod(SDK_OnMsgCmd.Account_OpenCustomerService.ToString(), OpenCustomerService);
    }

    /// <summary>
    /// Returns the channel name as the `TaiyouChannel` enum text. For example, an Android device
    /// build with `USE_TAIYOU_THIRD` gives "APK", one without it gives "GP", an iPhone player gives
    /// "iOS", and anything else gives "PC".
    /// </summary>
    public string GetChannelOp()
    {
        // In the editor with updates enabled, the result follows the Android rule, so editor runs
        // report a GP or APK channel rather than PC.
        if (UnityEngine.Application.isEditor && Defines.UpdateEnable)
        {
            if (!bThird)
            {
                return TaiyouChannel.GP.ToString();
            }
            else
            {
                return TaiyouChannel.APK.ToString();
            }
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!bThird)
            {
                return TaiyouChannel.GP.ToString();
            }
            else
            {
                return TaiyouChannel.APK.ToString();
            }
        }
        else if (UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return TaiyouChannel.iOS.ToString();
        }
        else
        {
            return TaiyouChannel.PC.ToString();
        }
    }


    /// <summary>
    /// The array size must equal `LanguageType.MAX`, which fixes it at the four entries listed.
    /// Indexes passed in are clamped to 0..3 before lookup, and `onResourceLanguageSuccess` maps a
    /// language code back to its position here.
    /// </summary>
    private string[] langArray = new string[(int)LanguageType.MAX]
       {
            "zh-CN",
            "zh-TW",
            "en",
            "ja",
       };


    public static void GetAdvid(Action<string> callback)
    {
        Log("TaiYou SDK  >> GetAdvid Start");
        // The returned task is not awaited, so this returns at once and `callback` runs later,
        // once the advertising id is available.
        _GetAdvid(callback);
    }

    public static async Task _GetAdvid(Action<string> callback)
    {
        string id = await SDKSystemInfo.GetAdvertisingIdentifier();
        Log("TaiYou SDK  >> GetAdvid End , advid=" + id);
        callback?.Invoke(id);
    }


    /// <summary>
    /// Calling again after a finished init only invokes `callback`. The first call also starts the
    /// crash reporter and then polls for init completion on `SDKManager`'s coroutine runner.
    /// </summary>
    public void Initialize(Action callback)
    {
        if (sdk != null && sdk.IsInit)
        {
            Log("Initialize:SDK 已经初始化：sdk.IsInit=" + sdk.IsInit);
            callback?.Invoke();
            return;
        }
        TaiyouSDK.Instance.CrashReporterInit();
        sdk = TaiyouSDK.Instance;
        SDKManager.Instance.StartCoroutine(StartInitSDK(()=> {
            // The FCM token callback is attached only after `sdk.IsInit` becomes true, just before
            // the caller's callback runs.
            sdk.SetFCMTokenCallBack(new SDKPushNotification.ReceivedFCMTokenDelegate(this.onFCMToken));
            Log("TaiYou SDK  >> Start InitSDK.callback ）");
            callback?.Invoke();
        }));
    }

    IEnumerator StartInitSDK(Action action)
    {
        Log("========================================== TaiYou SDK （start init）===========================================");
        Log("Initialize: init taiyou sdk");
        // All SDK callbacks are registered before `sdk.Init`, so events raised during
        // initialization reach this class.
        sdk.SetFailCallback(this.OnFailMsgCallback);
        sdk.SetLanguageCallBack(new TaiyouSDK.ReceivedChangeLanguageDelegate(onLanguageCallback));            //MSG07-01 游戏需要根据此回调判断是否需重新下载多语言资源
        sdk.SetLanguageResourceCallBack(new TaiyouSDK.ReceivedResourceLanguageDelegate(onResourceLanguageSuccess));    //资源下载成功的多语言回调
        sdk.SetServiceCancelCallBack(onServiceCancel);

        // An out-of-range saved language falls back to an end of the table; for example, 7 clamps
        // to 3, giving "ja".
        int currLangIndex = Mathf.Clamp(Defines.Language, 0, langArray.Length - 1);
        string langName = langArray[currLangIndex];
        Log("SDK.Init:gameCode=" + gameCode + ",bTest=" + bTest + ",bThird=" + bThird + ",lanName=" + langName);
        sdk.Init(gameCode, bTest, bThird, langName);   //MSG06-01
        float startTime = Time.realtimeSinceStartup;
        // Polls until `sdk.IsInit` becomes true: every 0.25 s during the first 1.5 s after `Init`,
        // then every 1 s. An init that finishes at 2.0 s is seen at about 2.5 s.
        while (!sdk.IsInit)      //MSG06-02 判断初始化是否完成   
        {
            float t = Time.realtimeSinceStartup;
            Log("Initialize: SDK 初始化还未完成，  Time=" + t);
            if (t - startTime < 1.5f)
            {
                yield return new WaitForSeconds(0.25f);
            }
            else
            {
                yield return new WaitForSeconds(1);
            }
        }
        Log("Initialize: SDK 初始化    成功！  Time=" + Time.realtimeSinceStartup);

        Log("========================================== TaiYou SDK （end init） ===========================================");
        action?.Invoke();
    }

    /// <summary>
    /// 分享一张图片到其它APP，自动打开分享界面
    /// </summary>
    /// <param name="shareParam"></param>
    public virtual void Share_ShareContent(ShareParamModel shareParam)
    {
        string shareParamStr = Utils.JsonSerialize(shareParam);
        Log("Call Share_ShareContent:  shareParam=" + shareParamStr);
        // Only the Facebook share type uses the Facebook gaming share; every other type goes
        // through the generic share.
        if (shareParam.shareType == (int)ShareType.FB)
        {
            sdk.FBGamingShareImage(shareParam.imageUrl);
        }
        else
        {
            sdk.OtherShareImage(shareParam.imageUrl);
        }
        // Code 0 is reported as soon as the share UI is requested, not when the share completes.
        OnSDKCallback(SDK_OnMsgCmd.Share_ShareContent);
    }

    /// <summary>
    /// 分享视频到其它APP，自动打开分享界面
    /// </summary>
    /// <param name="shareParam">分享参数</param>
    public virtual void Share_ShareVideo(ShareVideoData shareParam)
    {
        string shareParamStr = Utils.JsonSerialize(shareParam);
        Log("Call Share_ShareVideo:  shareParam= " + shareParamStr);
        if (shareParam.shareType == (int)ShareType.FB)
        {
            sdk.FBGamingShareVideo(shareParam.localPath);
        }
        else
        {
            sdk.OtherShareVideo(shareParam.localPath);
        }
        OnSDKCallback(SDK_OnMsgCmd.Share_ShareVideo);
    }

    public virtual void TW_AskPermissionTWRecord()
    {
        Log("Call TW_AskPermissionTWRecord: start");

        // Asks for microphone access through `SDKManager`'s permission dialog, with the localized
        // rationale, denial text and button labels below.
        string permissionType = "android.permission.RECORD_AUDIO";
        string tip_ask = GameTaiyouString.GetLang("MobileSDK.Client.Android.permission_record_state_deny");
        string tip_statement = GameTaiyouString.GetLang("MobileSDK.Client.Android.permission_record_state_cancel");
        string tip_content = GameTaiyouString.GetLang("MobileSDK.Client.Android.permission_record_state");
        string txt_OK = GameTaiyouString.GetLang("MobileSDK.Client.Ok");
        string txt_Cancel = GameTaiyouString.GetLang("MobileSDK.Client.Cancel");

        SDKManager.AskPermission(permissionType, tip_content, tip_statement, tip_ask, txt_OK, txt_Cancel,
        (int result) =>
        {
            Log("TW_AskPermissionTWRecord: TaiyouRecorder.AskPermissionRecord,  result=" + result);
            // A permission result of 0 becomes code 0; any other result becomes -1.
            OnSDKCallback(SDK_OnMsgCmd.TW_AskPermissionTWRecord, null, result == 0 ? 0 : -1);
        });
    }

    public virtual void TW_StartTWRecord(string parmStr)
    {
        Log("Call TW_StartTWRecord: parmStr=" + parmStr);
        TaiyouRecorder.StartRecording(
        (bool ok) =>
        {
            Log("TW_StartTWRecord: TaiyouRecorder.StartRecording,  ok=" + ok);
            OnSDKCallback(SDK_OnMsgCmd.TW_StartTWRecord, null, ok ? 0 : -1);
        });
    }

    public virtual void TW_StopTWRecord(string parmStr)
    {
        Log("Call TW_StopTWRecord: parmStr=" + parmStr);
        TaiyouRecorder.StopRecording(
        (string path) =>
        {
            Log("TW_StopTWRecord: TaiyouRecorder.StopRecording,  path=" + path);
            //视频存储的路径
            CmdRet cmdRet = new CmdRet();
            cmdRet.cmd = (int)SDK_OnMsgCmd.TW_StopTWRecord;
            cmdRet.code = 0;
            cmdRet.data = path;
            OnSDKCallback(SDK_OnMsgCmd.TW_StopTWRecord, cmdRet, cmdRet.code);
        });
    }

    public void ShowFloatingMenu(bool flag, bool force)
    {
        Log("ShowFloatingMenu: flag=" + flag + ",force=" + force);
        if (sdk == null)
        {
            return;
        }
        // With `force`, the menu component's user-hide state is cleared before showing, so a menu
        // the player hid can be shown again.
        if (force)
        {
            sdk.GetComponent<SDKFloatingMenu>()?.SetUserNotHide();
        }
        sdk.ShowFloatingMenu(flag);
    }

    public static bool apkBillingWebviewShowing = false;
    public static bool loginWebviewShowing = false;

    public void OpenLoginWindow()
    {
        Log("OpenLoginWindow: IsLogined=" + IsLogined + ",loginWebviewShowing=" + loginWebviewShowing);

        if (sdk == null)
        {
            return;
        }
        // Login starts over: cached product info is cleared, `IsLogined` stays false until
        // `onLoginSuccess` sets it, and `loginWebviewShowing` lets `onServiceCancel` recognize a
        // closed login view.
        productResult?.Clear();  //重新登录重置产品数据
        IsLogined = false;
        loginWebviewShowing = true;
        sdk.startLogin(new TaiyouSDK.ReceivedloginSuccessDelegate(this.onLoginSuccess));
    }

    public void Logout()
    {
        Log("Logout >> SDK Start Logout");
        if (sdk == null)
        {
            return;
        }
        IsLogined = false;
        // Both branches report logout to the game at once. The `isNA` branch also registers
        // `onLogoutSuccess` so that a logout started by the SDK itself is reported too.
        if (isNA)
        {
            sdk.SetLogoutCallBack(this.onLogoutSuccess); //设置监听登出成功
            onLogoutSuccess();       //SDK没有提供本地登出的方法
        }
        else
        {
            onLogoutSuccess();
        }
    }

    public void OpenAccountInfo()
    {
        Log("OpenAccountInfo >> SDK Start OpenUserPage");
        if (isNA)
        {
            // Three callbacks are passed to the user page. Logging out there reports `Logout`.
            // Linking an account reports `BindAccount` with the user name and first-link flag
            // serialized as a tuple. The link reward reports `Account_IsBindAndReward`.
            sdk.OpenUserPage(() =>
            {
                Log("OpenAccountInfo >> OpenUserPage. logoutCallback");
                onLogoutSuccess();
            }, (string userName, bool isFirst) =>
            {
                Log("OpenAccountInfo >> OpenUserPage. linkCallback: userName=" + userName + ",isFirst=" + isFirst);
                (string , bool) jsonObj = (userName, isFirst);
                var cmdRet = new CmdRet() { code = 0, data = Utils.JsonSerialize(jsonObj) };
                OnSDKCallback(SDK_OnMsgCmd.BindAccount, cmdRet, cmdRet.code);
            }, () =>
            {
                Log("OpenAccountInfo >> OpenUserPage. linkReward");
                OnSDKCallback(SDK_OnMsgCmd.Account_IsBindAndReward);
            });
        }
        else
        {
            // Without `isNA`, account info is shown through the floating menu, forced visible.
            ShowFloatingMenu(true, true);
        }
    }

    public void OpenCustomerService()
    {
        Log("OpenCustomerService >> 客服中心");
    }

    /// <summary>
    /// `isPaying` is set by `Pay` and cleared by `onPurchaseSuccess`, `onPurchaseError`,
    /// `onApkBillingSuccess` and a billing cancel in `onServiceCancel`.
    /// </summary>
    bool isPaying = false;
    float lastPayTime = 0; //上一次支付释放的时间戳

    public void Pay(string orderJson)
    {
        if (sdk == null)
        {
            return;
        }
        float payDur = Time.realtimeSinceStartup - lastPayTime;
        bool isWebView = sdk.isViewChanged();
        // The precedence is `(isPaying && payDur <= 5) || isWebView`. A request 3 s after the
        // previous one, with it still pending, is rejected; at 6 s it is allowed even if
        // `isPaying` is still true. An active SDK view always rejects.
        if (isPaying && payDur <= 5 || isWebView)
        {
            Log("Pay Start: Error, 重复支付,上一个支付请求未完成？，isPaying=" + isPaying + " ,payDur=" + payDur + " ,isWebView=" + isWebView + " ,orderParam=" + orderJson);
            return;
        }
        isPaying = true;
        lastPayTime = Time.realtimeSinceStartup;
        Log("Pay: TaiyouSdkAndroid pay >>  isPaying" + isPaying + ",payDur" + payDur + "orderParam=" + orderJson);

        PayParam payParam = Utils.JsonDeserialize<PayParam>(orderJson);
        // `extraInfo` is itself a JSON string, deserialized in a second pass to get the game order
        // id.
        PayExtraInfo payExtraInfo = Utils.JsonDeserialize<PayExtraInfo>(payParam.extraInfo);

        string productId = payParam.productId; //商品名称
        string pid = payParam.pid;  //mo.qrp.diamond750 
        string gameOrderId = payExtraInfo.OrderID;
        string sid = payParam.serverId;
        string rid = SDKData.GetUserId();
        string rname = SDKData.GetUserName();
        Log("Pay: TaiyouSdkAndroid pay >>  bThird=" + bThird + " ,productId=" + productId + " ,pid=" + pid + "  ,orderId=" + gameOrderId + "  ,sid= " + sid + "  ,rid=" + rid + "  ,rname=" + rname);

        // The path depends on `isNA` and `bThird`. The APK billing paths set
        // `apkBillingWebviewShowing`, so closing the billing view is turned into a purchase error.
        // The third-party non-`isNA` path sends server id, user id and user name instead of the
        // game order id.
        if (isNA)
        {
            if (bThird)
            {
                apkBillingWebviewShowing = true;  //apk支付
                sdk.apkBilling(pid, //mo.qrp.diamond750
                                gameOrderId,
                                new TaiyouSDK.ReceivedApkBillingSuccessDelegate(this.onApkBillingSuccess));
            }
            else
            {
                sdk.purchase(pid,     //mo.qrp.diamond750
                                gameOrderId,
                                new TaiyouSDK.ReceivedPurchaseSuccessDelegate(this.onPurchaseSuccess),
                                new TaiyouSDK.ReceivedPurchaseErrorDelegate(this.onPurchaseError)
                        );
            }
        }
        else
        {
            if (bThird)
            {
                apkBillingWebviewShowing = true;
                sdk.apkBillingWithServerId(sid, //serverId
                    pid,   //productId
                    rid,  //userId
                    rname, //userName
                    new TaiyouSDK.ReceivedApkBillingSuccessDelegate(this.onApkBillingSuccess));
            }
            else
            {
                sdk.purchase(pid,   //mo.qrp.diamond750
                                sid,  //serverID = 1
                                gameOrderId,
                                new TaiyouSDK.ReceivedPurchaseSuccessDelegate(this.onPurchaseSuccess),
                                new TaiyouSDK.ReceivedPurchaseErrorDelegate(this.onPurchaseError));
            }
        }
    }

    public void Pay_GetProductInfos(string productIdList)
    {
    }

    public string Pay_GetPriceAndSymbol(int GoodsId, bool hasSymbol)
    {
        return "???";
    }

    public void Star_ShowAppRate(AppStoreRateConfig config)
    {
        Log("AskRate");
        if (sdk == null)
        {
            return;
        }
        // A true rating result becomes code 0 and false becomes -1.
        sdk.AskRating(1,(ret)=> {
            Log("AskRate: ret=" + ret);
            OnSDKCallback(SDK_OnMsgCmd.Star_ShowAppRate, null, ret ? 0 : -1);
        });
    }

    /// <summary>
    /// 切换语言，请在登陆界面切换
    /// </summary>
    /// <param name="lang_index">语言对应index</param>
    public void SwitchLanguage(int lang_index)
    {
        if (sdk == null)
        {
            return;
        }
        //切换游戏内语言
        //Language  按 zh-CN、zh-TW、en 这样的格式传入
        lang_index = Mathf.Clamp(lang_index, 0, langArray.Length - 1);
        string lang = langArray[lang_index];
        Log("SetLanguage: Lang=" + lang + ",lang_index=" + lang_index + ",old Sdk_lan=" + SDKData.Language);
        sdk.SetLanguage(lang, true);
    }

    public virtual bool IsLogin()
    {
        return IsLogined;
    }

    public virtual void OpenRealNameVerify(RealNameType type)
    {
        // This and the next two handlers reply right away with code 0 and no data.
        OnSDKCallback(SDK_OnMsgCmd.OpenRealNameVerify);
    }

    public virtual void IsRealNameVerify()
    {
        OnSDKCallback(SDK_OnMsgCmd.IsRealNameVerify);
    }

    public virtual void FetchNotices(FetchPack pack)
    {
        OnSDKCallback(SDK_OnMsgCmd.FetchNotices);
    }

    public virtual void OpenWebviewer(string title, string url)
    {
        Log("OpenWebviewer: title=" + title + ",url=" + url);
        // `title` is only logged; the URL is opened through `Application.OpenURL`.
        Application.OpenURL(url);
    }

    public static void Log(string logMsg)
    {
        if (SymbolDefines.Has("USE_DEBUG"))
        {
            UnityEngine.Debug.Log("BGame >> C# " + logMsg);
        }
    }

    public void LogEvent(string eventName, string eventValue)
    {
        Log("LogEvnt:" + eventName + "=" + eventValue);
        // `eventValue` is a JSON object of strings. Its "value" entry becomes the numeric value:
        // {"value":"3"} gives 3, while a missing key or text such as "abc" leaves 0, because
        // `TryParse` writes 0 on failure.
        Dictionary<string, string> eventData = Utils.JsonDeserialize<Dictionary<string, string>>(eventValue);
        int value = 0;
        if (eventData != null && eventData.ContainsKey("value"))
        {
            int.TryParse(eventData["value"], out value);
        }
        // Every event is sent as a custom event first; the four names in the switch also trigger
        // an extra analytics call.
        TaiyouAnalytics.CustomEvent(eventName, value);
        switch (eventName)
        {
            case "createRole":
                TaiyouAnalytics.CreateRole();
                break;
            case "finishTutorial":
                TaiyouAnalytics.FinishTutorial(value.ToString());
                break;
            case "d7retention":
                // The two retention events are sent a second time under the `EUploadType` event
                // names.
                TaiyouAnalytics.CustomEvent(EUploadType.fb_mobile_achievement_unlocked.ToString(), value);
                break;
            case "d7retentionHigh":
                TaiyouAnalytics.CustomEvent(EUploadType.fb_mobile_content_view.ToString(), value);
                break;
        }
    }

    public virtual void UploadUserInfo(string json)
    {
        Log("UploadUserInfo: json=" + json);
        CpUploadInfo info = Utils.JsonDeserialize<CpUploadInfo>(json);
        // Only the enter-server type is forwarded. `serverId` must be a decimal integer string,
        // because `int.Parse` throws on anything else.
        if (info.type == EUploadType.enterServer.ToString())
        {
            TaiyouAnalytics.LoginWithServerId(int.Parse(info.serverId), info.roleid, info.rolename);
        }
    }

    #region 内置函数

    /// <summary>
    /// Cleared by `OpenLoginWindow` and replaced wholesale by `OnGetProductMetadata`.
    /// </summary>
    public Dictionary<string, Dictionary<string, string>> productResult = new Dictionary<string, Dictionary<string, string>>();
    /// <summary>
    /// 获取支付列表的多语言库后回调
    /// </summary>
    /// <param name="ok"></param>
    /// <param name="dictData"></param>
    /// <param name="msg"></param>
    protected void OnGetProductMetadata(bool ok, Dictionary<string, Dictionary<string, string>> dictData, string msg)
    {
        productResult = dictData;
        string data = Utils.JsonSerialize(productResult);
        Log("GetProductMetaData :  productResult=" + data + "  ,ok=" + ok + "  ,msg=" + msg);
        // `ok` maps to code 0 or -1, and the product dictionary travels as JSON in `data`.
        var cmdRet = new CmdRet() { cmd = (int)SDK_OnMsgCmd.Pay_GetProductInfos, code = ok ? 0 : -1, data = data };
        string cmdJson = Utils.JsonSerialize(cmdRet);
        OnSDKCallback(SDK_OnMsgCmd.Pay_GetProductInfos, cmdRet, cmdRet.code);
    }

    /// <summary>
    /// 资源下载成功的多语言回调
    /// </summary>
    protected void onResourceLanguageSuccess()
    {
        string lang = SDKData.UserSelectLanguage;
        Log("onResourceLanguageSuccess: SDKData.Language=" + SDKData.Language + ", UserSelectLanguage=" + lang);
        // `intData` defaults to the `LanguageType.CN` index when the selected code is not in
        // `langArray`; for example, "en" sets it to 2.
        var cmdRet = new CmdRet() { cmd = (int)SDK_OnMsgCmd.SwitchLanguage, code = 0, data = lang,intData = (int)LanguageType.CN };
        for (int i = 0; i < langArray.Length; i++)
        {
            if (lang == langArray[i])
            {
                cmdRet.intData = i;
                break;
            }
        }
        OnSDKCallback(SDK_OnMsgCmd.SwitchLanguage, cmdRet, cmdRet.code);
    }

    /// <summary>
    /// SDK本地语言修改成功回调
    /// </summary>
    public void onLanguageCallback(string lanName)
    {
        Log("onLanguageCallback:   lanName = " + lanName);
    }
    #endregion


    #region 函数回调
    public void onLoginSuccess(Dictionary<string, string> data, List<Dictionary<string, string>> recoverDepositList)
    {
        Log("onLoginSuccess: data="+ Utils.JsonSerialize(data)+"recoverDepositList="+ Utils.JsonSerialize(recoverDepositList));
        // The login result is only built after the advertising id arrives, so `IsLogined` stays
        // false until then. `data` must contain "loginToken", because the dictionary indexer
        // throws on a missing key.
        GetAdvid((string advid)=> {
            IsLogined = true;
            LoginJsonData cmdRet = new LoginJsonData();
            cmdRet.cmd = (int)SDK_OnMsgCmd.OpenLoginWindow;
            cmdRet.code = 0;
            cmdRet.token = data["loginToken"];
            cmdRet.userID = SDKData.GetUserId();
            cmdRet.userName = SDKData.GetUserName();
            cmdRet.isGuest = false;
            cmdRet.advid = advid;
            // In the editor, an empty recovery list is replaced by a fixed JSON list, so the
            // game's handling of recovered orders can run without a device.
            if (Application.isEditor && recoverDepositList.Count == 0)
            {//测试降备丢失情况
                string oden = "[{\"originalOrderId\":\"GMOID1626284866\",\"originalPlatformOrderId\":\"GTA2021071410000143\",\"recoverPID\":\"jj.0.99\",\"originalSupplierOrderId\":\"GPA.3324-5185-9161-21337\"},{\"originalOrderId\":\"GMOID1626284858\",\"originalPlatformOrderId\":\"GTA2021071410000142\",\"recoverPID\":\"jj.4.99\",\"originalSupplierOrderId\":\"GPA.3332-3058-4697-93447\"},{\"originalOrderId\":\"GMOID1626284843\",\"originalPlatformOrderId\":\"GTA2021071410000141\",\"recoverPID\":\"jj.15.99\",\"originalSupplierOrderId\":\"GPA.3314-8724-6688-36257\"}]";
                recoverDepositList = Utils.JsonDeserialize<List<Dictionary<string, string>>>(oden);
            }
            // Recovered order entries are passed to the game as a JSON array in `data`.
            cmdRet.data = Utils.JsonSerialize(recoverDepositList);  //TaiYou 返回降备数据
            OnSDKCallback(SDK_OnMsgCmd.OpenLoginWindow, cmdRet, cmdRet.code);
        });
    }

    public void onLogoutSuccess()
    {
        Log("onLogoutSuccess: callback, userId=" + SDKData.GetUserId() + ",userName=" + SDKData.GetUserName());
        OnSDKCallback(SDK_OnMsgCmd.Logout, null, 0);
    }


    public void onPurchaseSuccess(SDKIAPResponse res)
    {
        isPaying = false;
        Log("Pay: onPurchaseSuccess : gameOrderId="+ res.gameOrderId);
        var cmdRet = new CmdRet() { cmd = (int)SDK_OnMsgCmd.Pay, code = 0, data = res.ToJson() };
        // A non-empty `originalPlatformOrderId` marks the purchase as tied to a refunded
        // transaction, which the game receives as `intData` 1000.
        if (!string.IsNullOrEmpty(res.originalPlatformOrderId))
        {//退款相关字段
            Log("Pay: onPurchaseSuccess : 被退款的那次交易的台遊訂單號: " + res.originalPlatformOrderId);
            cmdRet.intData = 1000; //交易被退款,返回退款标记
        }
        if (!string.IsNullOrEmpty(res.originalOrderId))
        {
            Log("Pay: onPurchaseSuccess : 被退款的那次交易的原廠訂單號: " + res.originalOrderId);
        }
        OnSDKCallback(SDK_OnMsgCmd.Pay, cmdRet, cmdRet.code);
    }

    public void onPurchaseError(SDKIAPResponse res)
    {
        isPaying = false;
        // Error message and error code are combined into `errorMsg`, and the full SDK response is
        // kept in `data`.
        var cmdRet = new CmdRet() { cmd = (int)SDK_OnMsgCmd.Pay, code = -1, errorCode = -1, errorMsg = res.errorMsg + ",errorCode=" + res.errorCode, data = res.ToJson() };
        string data = Utils.JsonSerialize(cmdRet);
        Log("Pay: onPurchaseError : data=" + data);
        OnSDKCallback(SDK_OnMsgCmd.Pay, cmdRet, cmdRet.code);
    }

    protected void onApkBillingSuccess()
    {
        isPaying = false;
        Log("Pay: onApkBillingSuccess");
        // The APK billing success callback carries no response, so the game receives a bare Pay
        // result with code 0.
        OnSDKCallback(SDK_OnMsgCmd.Pay, null, 0);
    }
    #endregion
    #region 事件监听
    public void onFCMToken(string token)
    {
        Log("onFCMToken Token: " + token);
    }

    public void onServiceCancel()
    {
        Log("TaiyouSDK：onServiceCancel");
        // Billing takes priority: if both flags are set, only `apkBillingWebviewShowing` is
        // cleared. A cancel during a pending payment is turned into an `onPurchaseError` with
        // fixed error fields, so the game always receives a Pay result with code -1.
        if (apkBillingWebviewShowing)
        {
            Log("TaiyouSDK：onServiceCancel:  apkBillingWithServerId =" + apkBillingWebviewShowing + ", isPaying=" + isPaying);
            apkBillingWebviewShowing = false;
            if (isPaying)
            {
                isPaying = false;
                SDKIAPResponse sdkIAPResponse = new SDKIAPResponse();
                sdkIAPResponse.result = -1;
                sdkIAPResponse.errorCode = "999";
                sdkIAPResponse.errorMsg = "apk billing cancel";//取消支付
                sdkIAPResponse.extra = "用户取消了支付";
                onPurchaseError(sdkIAPResponse);
            }
        }
        else if (loginWebviewShowing){
            Log("TaiyouSDK：onServiceCancel:  apkBillingWithServerId =" + loginWebviewShowing + ", IsLogined=" + IsLogined);
            loginWebviewShowing = false;
        }
    }

    /// <summary>
    /// 错误信息或用户触发行为回调
    /// </summary>
    /// <param name="msg"></param>
    private void OnFailMsgCallback(string msg)
    {
        Log("OnFailMsgCallback :接收到失败事件：msg=" + msg);
    }
    #endregion
}
