/*
 * Static launch steps that attach the SDK managers, run SDK initialisation and check for a forced
 * update, each reporting completion through a callback. RegisterSDK puts SDKManager, AdmixManager
 * and AnzuManager on one new GameObject. InitSDK branches on registered build symbols to continue
 * at once, hand off to channel SDK initialisation, or run the Android storage permission flow
 * first. Callers cannot assume the callback fires, because several paths end without invoking it.
 */
using System;
using App;
using SDK;
using UnityEngine;

public class SDKLaunch
{

    // |=====================
    // | 初始化
    // |=====================
    public static void RegisterSDK()
    {
        // 注册 JSDK 管理器
        GameObject go = new GameObject("SDKManager");
        // All three managers share this GameObject, so AdmixManager's DontDestroyOnLoad also keeps
        // SDKManager and AnzuManager alive; their Instance fields are set only when their Start
        // runs, not during this call.
        go.AddComponent<SDKManager>();
        

        // 注册 Admix 管理器
        go.AddComponent<AdmixManager>();
        
        // 注册 广易分管理器
        go.AddComponent<AnzuManager>();
    }
    
    
    /// <summary>
    /// LaunchSDK 中第 4 个初始化项，在热更之后执行，且必须保证执行完后，才能继续游戏流程
    /// </summary>
    public static void InitSDK(Action callback)
    {
        Debug.Log("LaunchSDK > InitTasks: Start");
        ObserverEvent.SendMessageCommand(NoticeConstApp.NOTICE_UPDATE_TIPS, "GameUpdate_SDK_Init");

        // When USE_JJSDK is registered the whole body is skipped and callback is never invoked
        // here.
        if (!SymbolDefines.Has("USE_JJSDK"))
        {
            if (SymbolDefines.Has("USE_TTSDK"))
            {
                Debug.Log("LaunchSDK >> InitSDK : TTSDK");
                // Only the editor continues at once here. On a device the channel SDK is
                // initialised first, and its first success invokes callback.
                if (Application.isEditor)//不在编辑器执行
                {
                    callback?.Invoke();
                    return;
                }
                SDKManager.Instance.InitZJSDK(callback);
            }
            else if (SymbolDefines.Has("USE_IXMETRA"))
            {
                // iOS 端直接进下一步，Android 弹权限
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    callback?.Invoke();
                    return;
                }

                // Only builds without the ChromeX86_ChromeX86_64 symbol ask for permission; with
                // that symbol, Android continues at once.
                if (!SymbolDefines.Has("ChromeX86_ChromeX86_64"))
                {
                    // The permission flow owns the callback from here, so return without invoking
                    // it.
                    TW_Request3Permission(callback);
                    return;
                }

                callback?.Invoke();
            }
            else
            {
                Debug.Log("LaunchSDK >> InitSDK : Editor  SKIP!!!");
                callback?.Invoke();
            }

        }
    }



    /// <summary>
    /// LaunchSDK 中第 5 个检查项，在热更之后执行，是任务列表中的一项,
    /// 每次都要调用一次论坛的接口去获取cdn版本号(用于检查强制更新)
    /// </summary>
    public static void CheckForceUpdate(Action callback)
    {

        Debug.Log("LaunchSDK > CheckForceUpdate: Start");

        // The callback runs only when isForce is false; on a forced update only the force-download
        // tip is sent and callback is never invoked, so launch stops there.
        SDKManager.Instance.ForceDownload((bool isForce) =>
        {
            Debug.Log("LaunchSDK > CheckForceUpdate: isForce= " + isForce);
            if (isForce)
            {
                ObserverEvent.SendMessageCommand(NoticeConstApp.NOTICE_UPDATE_TIPS, "GameUpdate_SDK_ForceDownload");
            }
            else
            {
                ObserverEvent.SendMessageCommand(NoticeConstApp.NOTICE_UPDATE_TIPS, "UILoad_CheckAsset_Ing");
                callback?.Invoke();
            }
        });
    }


    // |=====================
    // | 调用系统权限
    // |=====================

    // 申请 3 个（网络，存储，查看已安装app）
    public static void TW_Request3Permission(Action callback)
    {
        try
        {
            // Reads Build.VERSION.SDK_INT through JNI; if anything here throws, the catch only
            // logs and callback is never invoked.
            var jc = new AndroidJavaClass("android.os.Build$VERSION");
            int sdkInt = jc.GetStatic<int>("SDK_INT");
            Debug.Log("SDKLaunch >> TW_Request3Permission >> sdkInt=" + sdkInt);

            // From API level 33 the storage request is skipped: sdkInt 34 invokes callback at
            // once, while sdkInt 30 goes to TW_RequestPermission.
            if (sdkInt >= 33)
            {
                callback?.Invoke();
            }
            else
            {
                TW_RequestPermission(callback);
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    // 外部调用接口
    public static void TW_RequestPermission(Action callback)
    {
        SDKManager.AskPermission(
            "android.permission.READ_EXTERNAL_STORAGE",
            LanguageContent.config["LANG_Permission_Desc"],
            LanguageContent.config["LANG_Permission_Cancel"],
            LanguageContent.config["LANG_Permission_Setting"],
            LanguageContent.config["UI_TIP_CONFIRM"],
            LanguageContent.config["UI_TIP_CANCLE"],
            (int result) =>
            {
                Debug.Log("SDK.SDKManager.AskPermission >> result=" + result);
                    // 0为允许
                    if (result == 0)
                {
                    // 第一次允许 或者 第2次拒绝模式（不在询问）
                    callback?.Invoke();
                }
                    // 4为拒绝(第2次拒绝，重新进入游戏后，会进入 1，不管是不是第2次拒绝模式都会走)
                    else if (result == 4)
                {
                    App.Utils.QuitGame();
                }
                    // 1为拒绝(第一次拒绝)
                    else
                {
                    Debug.Log("玩家第一次拒绝权限，再次请求权限（无权限，卡住游戏流程）");
                    // Any result other than 0 or 4, not just 1, lands here and asks again with the
                    // same callback, so launch stays blocked until the player allows or the quit
                    // result arrives.
                    TW_RequestPermission(callback);
                }
            });
    }
}
