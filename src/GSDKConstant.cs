/// <summary>
/// Plain enums with no methods. Members without explicit values count up from 0 in declaration
/// order, so inserting a member changes every later number. NoticeScene, RealNameType and
/// AudioEngineType set their numbers explicitly.
/// </summary>
public enum EGsdkApiAvailable
{
    SUPPORT_LOGOUT,
    SUPPORT_SET_REALIDINFO_BY_API,   // 检测游戏包是否支持gsdk.setRealNameInfo( ... ) API
    SUPPORT_EXIT_UI,				// 支持GSDK退出界面
    CustomerServiceCenter,	        // 支持客服中心
    gsdk_api_switch_login,
    gsdk_api_open_user_center,
    gsdk_api_set_password,
    gsdk_api_real_name_verfiy,      // gsdk embrace SDK 实名认证接口
    gsdk_api_is_verify,             // gsdk 登陆之后调用实名认证接口， 强制实名认证接口
}

/// <summary>
/// 18 members numbered 0 to 17, so fb_mobile_complete_registration is 17.
/// </summary>
public enum EUploadType
{
    enterServer,
    createRole,
    levelUp,
    exitServer,
    finishTutorial,
    createfamily,

    d2retention,
    d7retention,
    d7retentionHigh,
    friend,
    pvp,
    
    min_30_purchase,
    min_30_level_reached,
    min_30_gift,
    
	reg_first,

	//7.4.1 新增item,分别为fb_mobile_achievement_unlocked，fb_mobile_content_view，fb_mobile_complete_registration
	fb_mobile_achievement_unlocked,
	fb_mobile_content_view,
	fb_mobile_complete_registration,
}

public enum NoticeScene
{
    /// <summary>
    /// These explicit numbers are not in declaration order, so a member's number is not its
    /// position.
    /// </summary>
    Notice_BeforeLogin = 6,
    Notice_AfterLogin = 13,
    Notice_Activity = 10,
    Notice_StopServer = 12
}

// GSDK 实名认证 类型
public enum RealNameType
{
    /// <summary>
    /// No member has the value 1.
    /// </summary>
    Network = 0,            // 弱实名
    Option = 2,             // 强制
    Force = 3
}

// API 16.5 概率热更流程统计功能
public enum MeepoUpdateEnum
{
    /// <summary>
    /// 13 stages numbered 0 to 12 in the order listed.
    /// </summary>
    ResLoad_Prepare,
    ResLoad_Download_Start,
    ResLoad_Downloading,
    ResLoad_Download_Finish,
    ResLoad_CheckHash_Start,
    ResLoad_CheckHash_Finish,
    ResLoad_Unzip_Start,
    ResLoad_Unziping,
    ResLoad_Unzip_Finish,
    ResLoad_Apply_Upgrade,
    ResLoad_Error,
    ResLoad_Finish,
    ResLoad_CleanUp
}

public enum AudioEngineType
{
	/// <summary>
	/// Each member's number is stated explicitly: 0, 1 and 2.
	/// </summary>
	AudioEngineTypeDefault	= 0, //使用原来的背景音乐

	AudioEngineTypeUnity	= 1, // 使用Unity内存加载背景音乐

	AudioEngineTypeUnityWwise		= 2, // 使用Unity Wwise加载背景音乐
}
