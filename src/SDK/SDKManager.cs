/*
 * A Unity singleton that picks one platform channel SDK at Awake and sends calls to it through the
 * ZJMethod MethodComposer, using the names of SDK_OnMsgCmd commands. Awake sets Instance and runs
 * OnInitialize, which adds the enabled SDK components and stores their method sets in SDKs, then
 * takes ZJMethod from the ChannelSDK entry. Most wrappers call through ?., so with no channel SDK
 * they do nothing or return a fallback. InitZJSDK initializes the channel SDK and, on success,
 * fills sdkDefine, turns on crash reporting and calls the caller back.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace SDK
{
    using System.Collections;
    using App;
    using GameTaiyou;
    using UnityEngine;
    using static GameTaiyou.SDKPermission;

    public class SDKManager : MonoBehaviour
    {
        public static SDKManager Instance;
        public static bool EnableDebug;//发包勾选的调试模式
        /// <summary>
        /// True in USE_DEBUG or editor builds, or whenever EnableDebug has been set.
        /// </summary>
        public static bool DebugMode {
            get {
                return SymbolDefines.Has("USE_DEBUG") || SymbolDefines.Has("UNITY_EDITOR") || EnableDebug;
            }
        }

        public const string ChannelSDK = "ChannelSDK";

        public const string ChannelBSDK = "bsdk";//测试服

        public const string ChannelYYB = "yyb";//应用宝

        public const string ChannelJJWorld = "jjworld";//音速街篮
        public const string ChannelJJWorldGDT = "jjworld_gdt";//音速街篮GDT
        public const string ChannelJJWorldKS = "jjworld_ks";//音速街篮KS

        public SDKDefine sdkDefine;

        /// <summary>
        /// Each channel property queries the SDK on every read and falls back to ChannelBSDK when
        /// there is no channel SDK or it returns null.
        /// </summary>
        public string ChannelOp => ZJMethod?.InvokeR<string>(SDK_OnMsgCmd.GetChannelOp.ToString()) ?? ChannelBSDK;

        public string ChannelID => ZJMethod?.InvokeR<string>(SDK_OnMsgCmd.GetChannel.ToString()) ?? ChannelBSDK;

        public const string ChannelTaiyouAPK = "APK";

        public const string ChannelTaiyouGP = "GP";

        public const string ChannelTaiyouiOS = "iOS";

        /// <summary>
        /// Maps SDK names to their method sets; OnInitialize fills it once, and GetMethods reads
        /// it.
        /// </summary>
        private Dictionary<string,MethodComposer> SDKs = new Dictionary<string, MethodComposer>();
        public MethodComposer ZJMethod;
        /// <summary>
        /// Reset to false at the start of each init call; InitZJSDK uses it to ignore repeated
        /// success callbacks.
        /// </summary>
        public bool IsSDKInited;
        public Action<string> OnSDKCallBack;

        /// <summary>
        /// The device properties fall back to "??" when there is no channel SDK or it returns null.
        /// </summary>
        public string DeviceID => ZJMethod?.InvokeR<string>(SDK_OnMsgCmd.GetDeviceID.ToString()) ?? "??";

        public string VersionCode => ZJMethod?.InvokeR<string>(SDK_OnMsgCmd.GetVersionCode.ToString()) ?? "??";

        public string InstallID => ZJMethod?.InvokeR<string>(SDK_OnMsgCmd.GetInstallID.ToString()) ?? "??";

        public string OSVersion => ZJMethod?.InvokeR<string>(SDK_OnMsgCmd.GetOSVersion.ToString()) ?? "??";

        public string RealPackageName => ZJMethod?.InvokeR<string>(SDK_OnMsgCmd.GetRealPackageName.ToString()) ?? "??";


        #region  Android TPS

        public int TpsInit()//android only
        {
            return ZJMethod.InvokeR<int, int>(SDK_OnMsgCmd.TpsInit.ToString(), 2508);
        }

        public int GetTpsStatus()//android only
        {
            return ZJMethod.InvokeR<int>(SDK_OnMsgCmd.TpsGetStatus.ToString());
        }

        public string TpsGetToken()
        {
            return ZJMethod.InvokeR<string>(SDK_OnMsgCmd.TpsGetToken.ToString());
        }

        /// <summary>
        /// Polls the TPS status every 0.1 seconds while it reads 2000 or 2001. It gives up after
        /// about 10 seconds of real time, so timeScale does not affect the limit. The first check
        /// comes only after one wait, and the callback runs whether the status settled or the limit
        /// was hit.
        /// </summary>
        IEnumerator WaitForTpsStatus(Action callback)
        {
            var status = 0;
            var startTime = Time.realtimeSinceStartup;
            do
            {
                yield return new WaitForSeconds(0.1f);
                Debug.LogError("gettpsstatus");
                status = SDKManager.Instance.GetTpsStatus();
                Debug.LogError("gettpsstatus success: status=" + status);
                if (Time.realtimeSinceStartup - startTime >= 10)
                {
                    Debug.LogError("gettpsstatus 强制跳出 break");
                    break;
                }
            } while (status == 2001 || status == 2000);
            
            callback.Invoke();
        }

        /// <summary>
        /// In the editor the callback receives an empty token at once. On devices it initializes
        /// TPS, waits for the status to settle and then reads a fresh token. The wait runs as a
        /// coroutine on this MonoBehaviour, so it stops if this object is destroyed.
        /// </summary>
        public void TpsGetToken(Action<string> callback)
        {
            if (Application.isEditor)
            {
                callback?.Invoke("");
            }
            else
            {
                Debug.LogError("token---" + TpsGetToken());
                TpsInit();
                Debug.Log("tps init success");
                StartCoroutine(this.WaitForTpsStatus(() =>
                {
                    Debug.LogError($"tsp token callback");
                    callback?.Invoke(TpsGetToken());
                }));
            }
        }
        #endregion

        public void PostException(string name,string reason,string stackTrace)
        {
            // USE_DEBUG builds return before anything is sent, so their exceptions are not
            // reported through the SDK.
            if (SymbolDefines.Has("USE_DEBUG"))
            {
                return;
            }
            ZJMethod?.Invoke(SDK_OnMsgCmd.PostException.ToString(), name, reason, stackTrace);
        }

        public void LogEvent(string eventName, Dictionary<string, string> logMsg)
        {
            // The dictionary is sent as JSON along with the event name; it is logged even when no
            // SDK is present.
            var data = Utils.JsonSerialize(logMsg);
            Debug.Log($"SDKManager.LogEvent: eventName={eventName},jsonData={data}");
            ZJMethod?.Invoke(SDK_OnMsgCmd.LogEvent.ToString(), eventName, data);
        }

        public void ForceDownload(Action<bool> callback)
        {
            ZJMethod?.Invoke(SDK_OnMsgCmd.ForceDownload.ToString(), callback);
        }

        /// <summary>
        /// The GDT calls run only when the operator is jjworld and the channel is jjworld_gdt. Each
        /// check queries the SDK for both values on every call.
        /// </summary>
        public void GDTAction_InitSDK(string channelId)
        {
            if (ChannelOp == ChannelJJWorld && ChannelID == ChannelJJWorldGDT)
                ZJMethod?.Invoke(SDK_OnMsgCmd.GDTAction_InitSDK.ToString(), channelId);
        }
        public void GDTAction_LogAction(string actionType, string jsonArr)
        {
            if (ChannelOp == ChannelJJWorld && ChannelID == ChannelJJWorldGDT)
                ZJMethod?.Invoke(SDK_OnMsgCmd.GDTAction_LogAction.ToString(), actionType,jsonArr);
        }
        public void GDTAction_SetUserUniqueId(string userUniqueId)
        {
            if (ChannelOp == ChannelJJWorld && ChannelID == ChannelJJWorldGDT)
                ZJMethod?.Invoke(SDK_OnMsgCmd.GDTAction_SetUserUniqueId.ToString(), userUniqueId);
        }

        /// <summary>
        /// Does nothing when there is no channel SDK, so callback never runs in that case. Code 0
        /// means success. Any other code shows a native notice dialog, and any button press calls
        /// InitZJSDK again, which repeats until a success arrives.
        /// </summary>
        public void InitZJSDK(Action callback)
        {
            if (this.ZJMethod != null)
            {
                
                Debug.Log("SDKManager.InitZJSDK");
                IsSDKInited = false;
                ZJMethod?.Invoke(SDK_OnMsgCmd.Initialize.ToString(), new Action<int>(code =>
                {
                    Debug.Log($"SDKManager.InitZJSDK >> code={code},SDKManager.IsSDKInited={IsSDKInited}");
                    if (code == 0)
                    {
                        // A success reported again after the first is ignored, so GetSDKDefine,
                        // crash handling, the START_APP event and callback each run once per
                        // successful init.
                        if (IsSDKInited) {
                            Debug.Log($"SDKManager.InitZJSDK >> ,SDKManager.IsSDKInited={IsSDKInited},重复收到初始化成功 （请忽略）。");
                            return;
                        }
                        IsSDKInited = true;
                        {
                            Debug.Log($"SDKManager.InitZJSDK >> IsSDKInited={IsSDKInited}");
                        }

                        GetSDKDefine();
                        ReportCrashManager.EnableExceptionHandler();
                        // 手趣SDK打点
                        GDTAction_LogAction("START_APP", null);
                        callback?.Invoke();
                      
                    }
                    else
                    {
                        Debug.Log("SDKManager.InitZJSDK:需要用户去同意隐私协议的授权请求");
                        NativeDialogParam param = new NativeDialogParam()
                        {
                            dialogId = (int)SDKDialogID.SDKInitNoticeTip,
                            showIcon = true,
                            cancelable = false,
                            title = "提示",
                            content = "游戏申请的IMEI权限将用于\n您使用手机的标识记录\n开启权限请打开手机“设置”，选择热血街篮，并开启对应权限",
                            positiveBtn = "确定",
                        };
                        ZJMethod?.Invoke(SDK_OnMsgCmd.ShowNativeDialog.ToString(), param, new Action<int>(btnID =>
                        {
                            InitZJSDK(callback);
                        }));
                       
                    }
                }));
            }
        }

        /// <summary>
        /// 设备权限请求
        /// 最多请求一次，拒绝的话2天后再请求
        /// </summary>
        public void Device_RequestPermission()
        {
            try
            {
                // The last request is stored under the command's own name; an empty value means it
                // has never been asked, so the request goes out.
                string saveData = App.Utils.GetString(SDK_OnMsgCmd.Device_RequestPermission.ToString());
                Debug.Log($"Device_RequestPermission: saveRequest={saveData}");
                bool needRequestPermission = string.IsNullOrEmpty(saveData);
                if (!needRequestPermission)
                {
                    RequestPermission request = App.Utils.JsonDeserialize<RequestPermission>(saveData);
                    DateTime requestTime = new DateTime(request.requestTime);
                    TimeSpan span = DateTime.Now - requestTime;
                    // Asks again only if the last answer was not fully granted and at least 48
                    // hours have passed. Example: denied 50 hours ago → ask again; denied 10 hours
                    // ago, or all granted → no request.
                    if (!request.isAllGranted && span.TotalHours >= 48)
                    {
                        needRequestPermission = true;
                    }
                    Debug.Log($"Device_RequestPermission: needRequestPermission={needRequestPermission},saveDateTime={requestTime.ToLongDateString()},span.TotalHours={span.TotalHours}");
                }

                if (needRequestPermission)
                    {
                        ZJMethod?.Invoke(SDK_OnMsgCmd.Device_RequestPermission.ToString(), (string)null ,
                            new Action<string>((data) =>
                        {
                            RequestPermission request = App.Utils.JsonDeserialize<RequestPermission>(data);
                            // The SDK's answer is saved with the current time in ticks, which the
                            // next call turns back into a date with new DateTime(ticks).
                            request.requestTime = DateTime.Now.Ticks;
                            App.Utils.SetString(SDK_OnMsgCmd.Device_RequestPermission.ToString(), App.Utils.JsonSerialize(request));
                        }));
                    }
                
            }
            catch (Exception e)
            {
                // Any exception thrown in the try block is logged and not rethrown, so the caller
                // continues without a request.
                Debug.LogException(e);
            }
        }

        /// <summary>
        /// Fills sdkDefine only once, and later calls keep the first values. DeviceID and
        /// VersionCode use the "??" fallback, while InstallID, OSVersion and RealPackageName are
        /// read directly and stay null when there is no SDK.
        /// </summary>
        public void GetSDKDefine()
        {
            if (sdkDefine != null)
                return;
            
            sdkDefine = new SDKDefine();
            sdkDefine.ChannelOp = ChannelOp;
            sdkDefine.Channel = ChannelID;
            sdkDefine.DeviceID = DeviceID;
            sdkDefine.InstallID = ZJMethod?.InvokeR<string>(SDK_OnMsgCmd.GetInstallID.ToString());
            sdkDefine.VersionCode = VersionCode;
            sdkDefine.OSVersion = ZJMethod?.InvokeR<string>(SDK_OnMsgCmd.GetOSVersion.ToString());
            sdkDefine.RealPackageName = ZJMethod?.InvokeR<string>(SDK_OnMsgCmd.GetRealPackageName.ToString());

            Debug.Log("SDKManager >> GetSDKDefine >> data=" + App.Utils.JsonSerialize(sdkDefine));
        }

        #region meepo

        /// <summary>
        /// The Meepo bool queries return false when there is no channel SDK, and the callback-based
        /// ones never invoke their callback in that case.
        /// </summary>
        public bool EnableMeepo()
        {
            return this.ZJMethod?.InvokeR<bool>(SDK_OnMsgCmd.Meepo_EnableMeepo.ToString()) ?? false;
        }
        
        public void StartMeepo(Action<CmdRet> callback)
        {
            this.ZJMethod?.Invoke(SDK_OnMsgCmd.Meepo_StartMeepo.ToString(), callback);
        }
        
        public bool ResetMeepo()
        {
            return this.ZJMethod?.InvokeR<bool>(SDK_OnMsgCmd.Meepo_ResetMeepo.ToString()) ?? false;
        }
        
        public void UpdateMeepo(Action<string> callback)
        {
            this.ZJMethod?.Invoke(SDK_OnMsgCmd.Meepo_UpdateEvent.ToString(), callback);
        }
        #endregion


        #region GameTaiyou

        /// <summary>
        /// The Taiyou init passes a callback with no parameters, so unlike InitZJSDK there is no
        /// result code and no retry dialog; the first callback marks the SDK as inited.
        /// </summary>
        public void InitTWSDK(Action callback)
        {
            Debug.Log("SDKManager.InitTWSDK");
            IsSDKInited = false;
            ZJMethod?.Invoke(SDK_OnMsgCmd.Initialize.ToString(), new Action(() => {
                      
                        IsSDKInited = true;
                        callback?.Invoke();
            }));
        }
        
        #endregion

        /// <summary>
        /// 港台版本权限申请
        /// </summary>
        public static void AskPermission2(string premission, string key_premissionDesc, string key_premissionCancel, string key_premissionSetting, string key_YES = "UI_TIP_CONFIRM", string key_CANCEL = "UI_TIP_CANCLE", Action<bool> action = null)
        {
            // All five texts come from LanguageContent.config by key, so LanguageContent.Load must
            // have run and every key must exist, or the dictionary indexer throws. SUCCESS and
            // SUCCESS_USER_CLICK become true, and every other result becomes false.
            Debug.Log($"SDKManager.AskPermission:  Start >>  premission={premission}");
        
            string premissionDesc = LanguageContent.config[key_premissionDesc];
            string premissionCancel = LanguageContent.config[key_premissionCancel];
            string premissionSetting = LanguageContent.config[key_premissionSetting];
            string yes = LanguageContent.config[key_YES];
            string no = LanguageContent.config[key_CANCEL];

            TaiyouSDK.Instance.AskPermission(premission, premissionDesc, premissionCancel, premissionSetting, yes, no, true, result =>
            {
                Debug.Log($"SDKManager.AskPermission:  callback >>  result={result}");
                if (result == PermissionResult.SUCCESS || result == PermissionResult.SUCCESS_USER_CLICK)
                {
                    action?.Invoke(true);
                }
                else
                {
                    action?.Invoke(false);
                }
            });
        }

        /// <summary>
        /// Callers receive 0 when permission is granted, or the raw PermissionResult value
        /// otherwise; the editor reports 0 without asking anything.
        /// </summary>
        public static void AskPermission(string premission, string premissionDesc, string premissionCancel, string premissionSetting, string yes, string no, Action<int> action)
        {

            Debug.Log($"SDKManager.AskPermission:  Start >>  premission={premission}");
            if ( UnityEngine.Application.isEditor)
            {
                action?.Invoke(0);
                return;
            }

            TaiyouSDK.Instance.AskPermission(premission, premissionDesc, premissionCancel, premissionSetting, yes, no, true, result =>
            {
                Debug.Log($"TaiyouRecorder.AskPermission:  callback >>  result={result}");
                if (result == PermissionResult.SUCCESS || result == PermissionResult.SUCCESS_USER_CLICK)
                {
                    action?.Invoke(0);
                }
                else
                {
                    action?.Invoke((int)result);
                }
            });
        }

         
        /// <summary>
        /// Returns null for a name that was never registered, instead of throwing.
        /// </summary>
        public MethodComposer GetMethods(string sdkName)
        {
            MethodComposer methodComposer = null;
            SDKs.TryGetValue(sdkName, out methodComposer);
            return methodComposer;
        }

        /// <summary>
        /// The video splash is shown only in non-editor builds without USE_TAIYOU.
        /// </summary>
        public static bool HasVideoSplash()
        {
            if (SymbolDefines.Has("USE_TAIYOU") || UnityEngine.Application.isEditor)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// DataMatrixTool is registered on its own terms. Of the channel SDKs, only the first
        /// enabled one in this order is added, and ZJMethod stays null when none is enabled.
        /// </summary>
        protected void OnInitialize()
        {
            if (DataMatrixTool.sdkEnable)
            {
                var component = gameObject.AddComponent<DataMatrixTool>();
                SDKs.Add(DataMatrixTool.SDKMetaMethodName, component.methods);
            }
            if (ByteDanceAndroidSDK.sdkEnable)
            {
                var component = gameObject.AddComponent<ByteDanceAndroidSDK>();
                SDKs.Add(ChannelSDK, component.methods);
            }
            else if(ByteDanceIOSSDK.sdkEnable)
            {
                var component = gameObject.AddComponent<ByteDanceIOSSDK>();
                SDKs.Add(ChannelSDK, component.methods);
            }
            else if(TaiyouSdkAndroid.sdkEnable)
            {
                TaiyouSdkAndroid component = gameObject.AddComponent<TaiyouSdkAndroid>();
                SDKs.Add(ChannelSDK, component.methods);
            }
            else if(TaiyouSdkIOS.sdkEnable)
            {
                TaiyouSdkIOS component = gameObject.AddComponent<TaiyouSdkIOS>();
                SDKs.Add(ChannelSDK, component.methods);
            }
            ZJMethod = GetMethods(ChannelSDK);

        }
        

        /// <summary>
        /// Instance is set before OnInitialize, so the singleton exists while the SDK components
        /// are added; DontDestroyOnLoad keeps this object across scene loads.
        /// </summary>
        void Awake()
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
            OnInitialize();
        }

        public void OnApplicationPause(bool pauseStatus)
        {
        }

        void OnApplicationFocus(bool hasFocus) {
        }

        /// <summary>
        /// The crash handler is turned off only when a channel SDK was present.
        /// </summary>
        protected void OnDestroy()
        {
            if (ZJMethod != null)
                ReportCrashManager.DisabledExceptionHandler();
        }
    }
}
