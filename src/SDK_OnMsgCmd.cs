/// <summary>
/// Gives every SDK_OnMsgCmd member its own explicit integer code. The comment headers group members
/// by feature area, but the codes do not follow source order. For example, the recording group
/// (49–59) comes after the device group (300–310). Voice_OnJoined and Voice_OnUserFirstVideo (146,
/// 147) sit just above the Meepo range (140–145). Some codes are skipped (28, 29, 33, 39), and
/// other ranges start at 200, 500, 1000, 2012 and 3001. Because C# permits two members to share a
/// value, check a new member's number against the whole list and not just its group. A shared value
/// would make name lookups by value ambiguous.
/// </summary>
public enum SDK_OnMsgCmd
{
    // =========================================
    // 基础 API
    // =========================================
    Initialize = 0, // 初始化

    // =========================================
    // Core相关
    // =========================================
    OpenLoginWindow = 1, // 登陆界面
    SwitchAccount = 2, // 切换账号
    BindAccount = 3, // 绑定账号
    Logout = 4, // 登出
    IsLogin = 5, // 是否登陆
    OpenAccountInfo = 6, // 打开个人信息界面
    OpenRealNameVerify = 7, // 开启实名认证
    IsRealNameVerify = 8, // 判断当前用户实名认证状态
    ForceDownload = 9, // 渠道强制第三方下载
    FetchNotices = 10, // 获取公告
    Pay = 11, // 支付
    OpenProtocolPanel = 12, // 打开并展示相关政策协议
    GetProtocolAddress = 13, // 获取相关政策协议地址
    Account_OpenAccountManagementPanel = 14, // 账号管理部分
    Account_IsCurrentAccountBindPhone = 15, // 当前账号是否绑定手机号
    Account_IsCurrentAccountBindTT = 16, // 当前账号是否绑定TT号
    Account_IsCurrentAccountBindDY = 17, // 当前账号是否绑定抖音号
    Account_IsCurrentAccountBindApple = 18, // 当前账号是否绑定苹果账号
    Account_IsBindAndReward = 19,
    
    GetChannelOp = 20,
    GetChannel = 21,
    GetDeviceID = 22,
    GetInstallID = 23,
    GetVersionCode = 24,
    GetOSVersion = 25,
    GetRealPackageName = 26,
    GetSecureHeaders = 27,
    OpenWebviewer = 30,
    PostException = 31,
    LogEvent = 32,
    QuitGame = 34,
    QuitShowDialog = 35,
    UploadUserInfo = 36,
    IsAPIAvailable = 37,
    
    SetUserInfo = 38,

    TpsInit= 40, // 安全认证初始化
    TpsGetStatus= 41, // 安全认证状态
    TpsGetToken= 42, // 安全认证鉴权
    
    QuitGameHasDialog = 202,
    QuitGameNoDialog = 203,
    ShowNativeDialog = 205,
    IsEmulatorFromSDK = 210,
    
    Star_ShowAppRate = 220, // appstore 五星好评弹窗

    StartVibrator = 230,

    // =========================================
    // 设备相关
    // =========================================
    Device_StatFs_TotalSize = 300,
    Device_StatFs_AvailableSize = 301,
    Device_RequestPermission = 305,
    Device_ConfigFoldScreen = 310,

    // =========================================
    // 录像相关
    // =========================================
    IsSupportRecord = 49, // 判断是否支持录制
    PrepareRecord = 50, // 准备录像接口
    StartRecord = 51, // 开始录像接口
    StopRecord = 52, // 停止录像接口
    GetCurrentRecordDuration = 53, // 获取当前录像时长
    ExistHighlightVideos = 54, // 当前录像是否存在高光视频
    GenerateHighlightTask = 55, // 生成高光视频
    ProcessHighlightVideos = 56, // 生成视频处理状态
    SaveToServeHighlightVideos = 57, // 保存视频到服务器接口
    LastPendingHighlightVideos = 58, // 查询最近一段时间内所有上传未成功的视频
    GetRecordSourceVideo = 59, // 获取录屏视频来源

    // =========================================
    // 积分系统
    // =========================================
    
    PointSystem_GetProductList = 60, // 获取商品ID列表
    
    PointSystem_GetVideoList = 61, // 获取视频列表
    
    PointSystem_GetUserPoints = 62, // 获取用户个人积分

    PointSystem_GetProductByPoints = 63, // 通过积分获取商品
    
    PointSystem_GetRankList = 64, // 获取所有排名
    
    PointSystem_GetRankConfig = 65, // 获取个人排名配置
    
    PointSystem_DeleteVideoRecord = 66, // 删除某个视频配置

    PointSystem_GetShareCount = 67, // 获取用户可分享次数

    // =========================================
    // 分享相关
    // =========================================
    Share_ShareContent = 80, // 分享
    Share_ShareVideo = 81, // 分享视频接口
    Share_ShareBehindEnable = 82, // 抖音一键分享是否可用
    Share_ShareVideoBehind = 83, // 分享视频到抖音前面

    // =========================================
    // RN 相关
    // =========================================
    RN_UnityMessage = 100, // RN向Unity发消息
    RN_OnClickIcon = 101, // RN收到在Unity启动时设置好回调监听的Icon点击事件
    RN_GameHomeDidLoadWithRoleId = 102, // RN收到Unity加载好游戏Home选角界面的通知
    RN_GameWarDidFinish = 103, // RN收到Unity加载完游戏Home选角并完成读取游戏战斗前加载资源和数据的请求，并跳转到战斗界面
    RN_GetActivityUrlById = 104, // RN审核专用JsBridge

    // =========================================
    // 远程推送相关
    // =========================================
    Push_ReceiveNotification = 110, // 收到苹果发送的远程推送通知时调用（DID_RECEIVE_REMOTEPUSH）
    Push_SendLocalNotification = 111, // 本地推送相关

    // =========================================
    // 语音相关
    // =========================================
    Voice_Init = 120,
    Voice_JoinRoom = 121,
    Voice_LeaveRoom = 122,
    Voice_RenewToken = 123,
    Voice_SetClientRole = 124,
    Voice_DisableMicrophone = 125,
    Voice_MuteAllUsers = 126,
    Voice_MuteUserByUid = 127,
    Voice_SetAudioSendMode = 128,
    Voice_SetAudioReceiveMode = 129,
    Voice_UpdateAudioReceiveRange = 130,
    Voice_UpdateSelfPosition = 131,
    Voice_AdjustRemoteAudioVolume = 132,
    Voice_AdjustRecordingSignalVolume = 133,
    Voice_OnAudioVolumeIndication = 134,
    Voice_OnNetworkQuality = 135,
    Voice_AdjustPlaybackSignalVolume = 136,
    Voice_OnDidOccurError = 137,
    Voice_SetDefaultLocalAudioEnable = 138,
    Voice_EnableLocalAudio = 139,
    Voice_OnJoined = 146,
    Voice_OnUserFirstVideo = 147,

    // =========================================
    // Meepo 相关
    // =========================================
    Meepo_EnableMeepo = 140,
    Meepo_InitMeepo = 141,
    Meepo_StartMeepo = 142,
    Meepo_DownloadAllResources = 143,
    Meepo_UpdateEvent = 144,
    Meepo_ResetMeepo = 145,

    // =========================================
    // GDTAction 相关
    // =========================================
    GDTAction_InitSDK = 500,
    GDTAction_LogAction = 501,
    GDTAction_SetUserUniqueId = 502,

    Pay_GetProductInfos = 2012, //获取支付信息
    Pay_GetPriceAndSymbol = 2013, //获取价格和符号

    SwitchLanguage = 2015, //切换语言

    ShowFloatingMenu = 2016,

    TW_StartTWRecord = 2020,
    TW_StopTWRecord = 2021,
    TW_AskPermissionTWRecord = 2022,

    Account_OpenCustomerService = 2050,

    GetRealNameInfos = 3001,

    Debug_setDebugUnity = 1000, //Debug开关给 UnityEditor编辑器使用用于切换环境
    Debug_setDebug = 1001, //Debug开关
    Debug_setBOEEnable = 1002, //Debug开关科技
    Debug_setSandboxEnable = 1003, //Debug开关小网
    Debug_isDebugEnable = 1004, //Debug状态检查科技用
    Debug_isBOEEnable = 1005, //Debug状态检查科技小网用
    Debug_isSandboxEnable = 1006, //Debug状态检查
}
