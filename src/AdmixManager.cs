/*
 * Scene-persistent component that wraps the Admix SDK's CMP and startup calls, plus a helper that
 * swaps SDK settings files. Start publishes the static Instance, keeps the object across scene
 * loads and calls InitCMP. InitAdmix is gated by the static EnableAdmix flag and starts the SDK
 * through CMP_Start. CMP_SetGdprString forwards a string to the SDK's own manager singleton, and
 * AutoSettingAdmixApp copies the region and platform variant of two settings files into the SDK
 * asset folder.
 */
using System;

using UnityEngine;
using Admix.AdmixCore;


/// <summary>
/// Admix管理类，旧广告方案暂不迁移过来
/// 挂到一个根节点的对象上
/// </summary>
public class AdmixManager : MonoBehaviour
{
    //广告组件是否开启
    public static bool EnableAdmix = true;

    /// <summary>
    /// Read only in the log lines of CMP_SetupUI and CMP_ShowNotice; this class never sets it.
    /// </summary>
    public bool isInitCMP = false;

    
    // 获取实例
    public static AdmixManager Instance;
    /// <summary>
    /// Instance stays null until this Start runs, so code running before it sees no instance;
    /// DontDestroyOnLoad keeps the whole GameObject, with every component on it, alive across scene
    /// changes.
    /// </summary>
    void Start()
    {
        Instance = this;

        Debug.Log("AdmixManager >> Start,  EnableAdmix=" + EnableAdmix);
        DontDestroyOnLoad(this.gameObject); // 保证在游戏加载前不会被删除
        InitCMP();
    }



    public void InitCMP()
    {
    }
    

    /// <summary>
    /// 启动cmp广告sdk参数需要的ui。
    /// </summary>
    public void CMP_SetupUI()
    {

        Debug.Log($"AdmixManager >> CMP: isInitCMP={isInitCMP}, IxmetraAdMob.LoadConsentForm");
    }

    
    /// <summary>
    /// 弹出cmp Notice界面,cmp弹窗界面这时显示。
    /// 启动时只要弹出隐私协议就需要这个方法调用。
    /// </summary>
    public void CMP_ShowNotice()
    {
        Debug.Log($"AdmixManager >> CMP: isInitCMP={isInitCMP}, IxmetraAdMob.ShowConsentForm");
    }


    /// <summary>
    /// 获取cmp的gdprString
    /// </summary>
    /// <returns></returns>
    public string CMP_GetGdprString()
    {
        return "";
    }


    /// <summary>
    /// 设置cmp的gdprString
    /// </summary>
    /// <param name="_gdprString"></param>
    public void CMP_SetGdprString(string _gdprString)
    {

        // Any exception from the log call or the SDK is logged and swallowed, so the caller never
        // sees a failure; a null SDK instance drops the string with only the log line.
        try
        {
            LogPlugin.log("AdmixManager >> CMP_SetGdprString : _gdprString =" + _gdprString);
            // Fully qualified because this class has the same simple name, so an unqualified
            // Instance here would mean this class's own static field.
            if (Admix.AdmixCore.AdmixManager.Instance != null)
            {
                Admix.AdmixCore.AdmixManager.Instance.SetGDPRString(_gdprString);
            }

        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }

    }


    /// <summary>
    /// 开始cmp进程
    /// </summary>
    public void CMP_Start()
    {
        AdmixInitializer.Start();
    }




    public void InitAdmix()
    {
        LogPlugin.log("AdmixManager >> InitAdmix : EnableAdmix =" + EnableAdmix);
        // With the flag off nothing starts, and the caller gets no signal beyond the log.
        if (!EnableAdmix)
        {
            LogPlugin.log("AdmixManager:  Admix 已被禁用");
            return;
        }
        LogPlugin.log("AdmixManager:  Admix 开始启动");
        CMP_Start();
    }

    


    /// <summary>
    /// App_open 里存在 admix 时，则按 isNA  replace 对应 AdmixAssets
    /// </summary>
    public static void AutoSettingAdmixApp(bool isNA, RuntimePlatform platform = RuntimePlatform.Android)
    {
        Debug.Log("开始自动切换Admix 的App:  isNA=" + isNA + ", platform=" + platform);

        // Replace swaps every occurrence of Assets, e.g. /proj/Assets becomes /proj/SDKFile, the
        // folder beside Assets.
        string rootPath = Application.dataPath.Replace("Assets", "SDKFile");
        string destPath = Application.dataPath + "/Admix/AdmixAssets";
        // Worked case: isNA true on Android gives /proj/SDKFile/tw_na/Admix_android as the source
        // folder.
        if (isNA)
        {
            rootPath += "/tw_na/";
        }
        else
        {
            rootPath += "/tw/";
        }
        // Running on iOS forces the iOS folder, so platform decides the folder only elsewhere.
        if (platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            rootPath += "Admix_ios";
        }
        else
        {
            rootPath += "Admix_android";
        }
        Debug.Log("开始自动切换Admix 的App： src=" + rootPath + ",   dest=" + destPath);

        string fileSrc = rootPath + @"/Resources/SharedSettings.json";
        string fileDest = destPath + @"/Resources/SharedSettings.json";

        string fileSrc2 = rootPath + @"/AdmixEditorPreferences.asset";
        string fileDest2 = destPath + @"/AdmixEditorPreferences.asset";



        // Overwrite is true, so existing destination files are replaced; a missing source file or
        // destination folder makes File.Copy throw uncaught, and if the first copy throws the
        // second never runs.
        System.IO.File.Copy(fileSrc, fileDest, true);
        System.IO.File.Copy(fileSrc2, fileDest2, true);
    }
    
    

}
