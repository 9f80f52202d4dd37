using System.Collections.Generic;


/// <summary>
/// Runtime set of named flags. Has reports only what has been added through this class, not the
/// compiler's own defines.
/// </summary>
public  class SymbolDefines
{
    public const string UNITY_EDITOR = "UNITY_EDITOR";
    public const string UNITY_ANDROID = "UNITY_ANDROID";
    public const string UNITY_IOS = "UNITY_IOS";
    public const string UNITY_IPHONE = "UNITY_IPHONE";

    /// <summary>
    /// 使用 HybridCLR 的热更专用方案
    /// </summary>
    public const string HybridCLR = "HybridCLR";

    /// <summary>
    /// 使用 ILRuntimeEng 热更专用方案
    /// </summary>
    public const string ILRuntime = "ILRuntime";
    public const string DISABLE_ILRUNTIME_DEBUG = "DISABLE_ILRUNTIME_DEBUG";
    /// <summary>
    /// 增加动态引导
    /// </summary>
    public const string USE_GUIDE = "USE_GUIDE";
    /// <summary>
    /// 使用debug模式
    /// </summary>
    public const string USE_DEBUG = "USE_DEBUG";
    public const string USE_DEBUG_SERVER = "USE_DEBUG_SERVER";
    public const string ENABLE_LOG = "ENABLE_LOG";
    public const string AB_MODE = "AB_MODE";
    public const string BEHAVIAC_RELEASE = "BEHAVIAC_RELEASE";
    /// <summary>
    /// 使用多语言
    /// </summary>
    public const string USE_MULTIPLE_LANGUAGE = "USE_MULTIPLE_LANGUAGE";
    /// <summary>
    /// 是否能使用调试UI
    /// </summary>
    public const string USE_DEBUGUI = "USE_DEBUGUI";

    public const string USE_RECORD = "USE_RECORD";
    public const string SYNC_TEST = "SYNC_TEST";
    public const string REPLAY_SYNC_TEST = "REPLAY_SYNC_TEST";
    public const string MATCH_FUNCTION_FORBIDDEN = "MATCH_FUNCTION_FORBIDDEN";
    public const string ChromeX86_ChromeX86_64 = "ChromeX86_ChromeX86_64";
    /// <summary>
    /// Several constants differ from their string values, for example SDK_USE_FSDK holds "USE_FSDK"
    /// and USE_NOCDN holds "NOCDN". Has compares the value.
    /// </summary>
    public const string SDK_USE_FSDK = "USE_FSDK";
    public const string SDK_USE_JJSDK = "USE_JJSDK";
    public const string SDK_USE_TTSDK = "USE_TTSDK";
    public const string SDK_USE_IXMETRA = "USE_IXMETRA";
    public const string SDK_USE_IXMETRA_THIRD = "USE_IXMETRA_THIRD";//三方-包含CDN+谷歌支付
    public const string SDK_USE_IXMETRA_NA = "USE_IXMETRA_NA";//北美
    /// <summary>
    /// 使用联测和热更环境
    /// </summary>
    public const string USE_NOCDN = "NOCDN";
    /// <summary>
    /// 使用主环境
    /// </summary>
    public const string USE_MAINUPDATE = "USE_MAINUPDATE";
    /// <summary>
    /// 使用测试环境
    /// </summary>
    public const string USE_TESTUPDATE = "USE_TESTUPDATE";
    /// <summary>
    /// 使用开发环境
    /// </summary>
    public const string USE_DEVUPDATE = "USE_DEVUPDATE";
    
    public const string USE_EXTRA_ZJ204 = "EXTRA_ZJ204";
    public const string USE_EXTRA_ZJ219 = "EXTRA_ZJ219";
    
    /// <summary>
    /// Flags are either present or absent. No order or count is kept.
    /// </summary>
    private static HashSet<string> defines = new HashSet<string>();
    
    // --替换文件名--
    public static string USE_ASSETPACK = "USE_ASSETPACK";
    
    public static void Init()
    {
        AddDefines(AB_MODE);
        AddDefines(BEHAVIAC_RELEASE);
        // With this flag present, AppMain.LoadDLLs takes the HybridCLR branch.
        AddDefines(HybridCLR);
        AddDefines("USE_ASSETPACK");

        AddDefines(USE_MULTIPLE_LANGUAGE);//多语言
        AddDefines(USE_GUIDE);//动态引导
        
        AddDefines(SDK_USE_IXMETRA);
    }

    public static bool Has(string define)
    {
        return defines.Contains(define);
    }

    public static bool HasUseDebug => defines.Contains(USE_DEBUG);
    
    /// <summary>
    /// Adding a flag that is already present has no effect.
    /// </summary>
    public static void AddDefines(string define)
    {
        if (!defines.Contains(define))
        {
            defines.Add(define);
        }
    }

    public static void RemoveDefines(string define)
    {
        defines.Remove(define);
    }

    /// <summary>
    /// Calls Init through reflection, then adds more flags. Re-adding AB_MODE, USE_GUIDE,
    /// BEHAVIAC_RELEASE, SDK_USE_IXMETRA and USE_MULTIPLE_LANGUAGE has no effect. UNITY_ANDROID is
    /// added whatever the running platform.
    /// </summary>
    public static void Init_New()
    {
        // 系统初始化
        var initOldMethodInfo = typeof(SymbolDefines).GetMethod("Init", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
        if (initOldMethodInfo != null)
        {
            initOldMethodInfo.Invoke(null, null);
        }

        // 增加ab测试模式
        AddDefines(AB_MODE);
      
        AddDefines(USE_GUIDE);
        
        AddDefines(BEHAVIAC_RELEASE);
        init_cdn();
        init_platform();
        init_debug();
        init_uses();
        init_il();
        init_others();
    }
    private static void init_cdn()
    {
    }
    private static void init_il()
    {
    }
    private static void init_platform()
    {
        AddDefines(UNITY_ANDROID);
    }


    private static void init_debug()
    {
#if USE_DEBUG
        AddDefines(USE_DEBUG);
#endif
#if USE_DEBUG_SERVER
        AddDefines(USE_DEBUG_SERVER);
#endif
    }
    private static void init_uses()
    {
        AddDefines(SDK_USE_IXMETRA);
        AddDefines(USE_MULTIPLE_LANGUAGE);
#if USE_TAIYOU
        AddDefines("USE_TAIYOU");
#endif
#if USE_IXMETRA_NA
        AddDefines(SDK_USE_IXMETRA_NA);
#endif
    }
    private static void init_others()
    {
    }
}
