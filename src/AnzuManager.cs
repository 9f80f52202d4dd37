/*
 * Picks the app key and app identifier for the current build variant and platform. Start publishes
 * the static Instance and, depending on whether the USE_IXMETRA_NA symbol is registered, copies
 * either the jjna or the jj values into AnzuAppKey and AnzuAppIdentifier. The two inspector
 * context-menu actions make the same choice by hand.
 */
using UnityEngine;

/// <summary>
/// Anzu.io管理器
/// </summary>
public class AnzuManager : MonoBehaviour
{
    public string AnzuAppKey = "";
    public string AnzuAppIdentifier = "";

    [ContextMenuItem("SelectedJJ", "SelectedJJ")]
    public string jj_app_id = "com.obraro.jj";


    [ContextMenuItem("SelectedJJNA", "SelectedJJNA")]
    public string jjna_app_id = "com.obraro.jjna";

    [ReadOnly]
    public string jj_android_appkey = "YOUR_ANZU_JJ_ANDROID_APP_KEY";
    [ReadOnly]
    public string jj_ios_appkey = "YOUR_ANZU_JJ_IOS_APP_KEY";
    [ReadOnly]
    public string jjna_android_appkey = "YOUR_ANZU_JJNA_ANDROID_APP_KEY";
    [ReadOnly]
    public string jjna_ios_appkey = "YOUR_ANZU_JJNA_IOS_APP_KEY";



    public bool debug4AnimatedTextureStats;


    //启用广易分截取动图统计功能
    public static bool EnableAnzuATStats = false;




    // 获取实例
    public static AnzuManager Instance;
    void Start()
    {
        Instance = this;

        // Only an iOS player takes the ios key; every other runtime platform, the editor included,
        // takes the android key.
        if (SymbolDefines.Has("USE_IXMETRA_NA"))
        {
            AnzuAppKey = Application.platform == RuntimePlatform.IPhonePlayer ? jjna_ios_appkey : jjna_android_appkey;
            AnzuAppIdentifier = jjna_app_id;
        }
        else
        {
            AnzuAppKey = Application.platform == RuntimePlatform.IPhonePlayer ? jj_ios_appkey : jj_android_appkey;
            AnzuAppIdentifier = jj_app_id;
        }
    }

    void Update()
    {
    }




    /// <summary>
    /// Context-menu actions run in the editor, where Application.platform is never IPhonePlayer, so
    /// both pick the android key, and Start overwrites their choice once play begins.
    /// </summary>
    [ContextMenu("Selected JJ")]
    void SelectedJJ()
    {

        AnzuAppKey = Application.platform == RuntimePlatform.IPhonePlayer ? jj_ios_appkey : jj_android_appkey;
        AnzuAppIdentifier = jj_app_id;

    }

    [ContextMenu("Selected JJNA")]
    void SelectedJJNA()
    {

        AnzuAppKey = Application.platform == RuntimePlatform.IPhonePlayer ? jjna_ios_appkey : jjna_android_appkey;
        AnzuAppIdentifier = jjna_app_id;

    }
}
