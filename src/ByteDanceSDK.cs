/*
 * Bridges game code to a native SDK through one MonoBehaviour. Awake fills the methods table with
 * the entry points, each keyed by the name of an SDK_OnMsgCmd member, so callers can reach them by
 * command name. Replies arrive as JSON strings in OnSDKCallback. It parses them into a CmdRet,
 * routes a few command kinds to the matching callback fields, logs those through SDKManager, and
 * then hands the raw JSON to SDKManager's own callback. Each entry point is virtual and does
 * little or nothing here, so a subclass supplies the real calls and must set the callback fields
 * whose replies it expects.
 */
using System;
using System.Collections.Generic;
using ObraRo;
using SDK;
using UnityEngine;
using UnityEventMsg = System.Collections.Generic.Dictionary<string, string>;

public class ByteDanceSDK : MonoBehaviour
{
    /// <summary>
    /// Name-to-delegate table filled in Awake. Every key is an SDK_OnMsgCmd member name from
    /// ToString, so an enum member and its registered method stay paired only through that name.
    /// </summary>
    public MethodComposer methods = new MethodComposer();
    /// <summary>
    /// Receives cmd.succ for a ForceDownload reply. ForceDownload in this class does not store its
    /// callback here, so this stays null unless something else assigns it.
    /// </summary>
    public Action<bool> forceDownloadRet;
    /// <summary>
    /// Receives the raw code of an Initialize reply. InitSDK here ignores its callback, so this is
    /// null unless a subclass assigns it.
    /// </summary>
    public Action<int> initSDKRet;
    /// <summary>
    /// Receives errorCode, not code, of a ShowNativeDialog reply.
    /// </summary>
    public Action<int> nativeDialogRet;
    /// <summary>
    /// Receives the whole reply JSON for Device_RequestPermission. Each request replaces the
    /// previous handler, so overlapping requests all reach the latest one.
    /// </summary>
    public Action<string> reqPermissionRet;
    /// <summary>
    /// Shared by Meepo_StartMeepo and Meepo_DownloadAllResources replies, which both get the parsed
    /// CmdRet with succ already set.
    /// </summary>
    public Action<CmdRet> meepoStartRet;
    /// <summary>
    /// Receives the raw JSON of Meepo_UpdateEvent replies rather than the parsed CmdRet.
    /// </summary>
    public Action<string> meepoUpdateRet;
    /// <summary>
    /// Parses json, derives succ, and calls at most one callback chosen by cmd. Afterwards it
    /// forwards the raw json to SDKManager's handler whether or not it was handled here. A reply
    /// that matches no branch is only forwarded and is not logged as an event.
    /// </summary>
    public void OnSDKCallback(string json)
    {
        var cmd = App.Utils.JsonDeserialize<CmdRet>(json);
        // succ is computed here and overwrites any value from the payload: code 0 gives true,
        // while any other code, such as -1, gives false.
        cmd.succ = cmd.code == 0;
        // Console logging needs the USE_DEBUG symbol and always leaves out the two voice
        // notifications Voice_OnJoined and Voice_OnUserFirstVideo.
        if (cmd.cmd != (int)SDK_OnMsgCmd.Voice_OnJoined &&
            cmd.cmd != (int)SDK_OnMsgCmd.Voice_OnUserFirstVideo &&
            SymbolDefines.Has("USE_DEBUG"))
        {
            // name is the GameObject's name, so the log shows which object received the reply.
            Debug.Log(name + " >> OnSDKCallback: json=" + json);
        }
        // Set by any branch whose cmd matched. A null callback still counts as handled, because
        // the ?. call is skipped but the flag is set anyway.
        bool isHandled = false;
        // This test stands outside the else-if chain below. Since cmd holds one value, it cannot
        // also match a later branch, so only one callback runs either way.
        if (cmd.cmd == (int)SDK_OnMsgCmd.Initialize)
        {
            initSDKRet?.Invoke(cmd.code);
            isHandled = true;
        }
        if (cmd.cmd == (int)SDK_OnMsgCmd.Device_RequestPermission)
        {
            reqPermissionRet?.Invoke(json);
            isHandled = true;
        }
        else if (cmd.cmd == (int)SDK_OnMsgCmd.ForceDownload)
        {
            forceDownloadRet?.Invoke(cmd.succ);
            isHandled = true;
        }
        else if (cmd.cmd == (int)SDK_OnMsgCmd.ShowNativeDialog)
        {
            // This branch passes errorCode, a field separate from code, and succ plays no part in
            // it.
            nativeDialogRet?.Invoke(cmd.errorCode);
            isHandled = true;
        }
        else if (cmd.cmd == (int)SDK_OnMsgCmd.Meepo_StartMeepo ||
                 cmd.cmd == (int)SDK_OnMsgCmd.Meepo_DownloadAllResources)
        {
            meepoStartRet?.Invoke(cmd);
            isHandled = true;
        }
        else if (cmd.cmd == (int)SDK_OnMsgCmd.Meepo_UpdateEvent)
        {
            meepoUpdateRet?.Invoke(json);
            isHandled = true;
        }
        // Only handled replies are recorded. The event carries three entries: class and method
        // name, the enum name of cmd, and the raw json.
        if (isHandled)
        {
            var msg = new UnityEventMsg
            {
                { nameof(ByteDanceSDK), nameof(OnSDKCallback) },
                { "ZJSDK_OnMsgCmd", ((SDK_OnMsgCmd)cmd.cmd).ToString() },
                { nameof(json), json }
            };
            // Goes through SDKManager.Instance rather than this class's own LogEvent, which is a
            // no-op unless overridden.
            SDKManager.Instance.LogEvent("LogEvent_ZJSDK", msg);
        }
        // Forwarding runs for every reply, after any callback above has already run.
        if (SDKManager.Instance.OnSDKCallBack != null)
        {
            SDKManager.Instance.OnSDKCallBack(json);
        }
    }
    /// <summary>
    /// Builds the command table. Because this is virtual, an override that skips base.Awake leaves
    /// methods empty. The generic arguments of each registration follow the method's parameters in
    /// order, and RegisterMethodR adds the return type last, e.g. RegisterMethodR&lt;string,
    /// bool&gt; for IsAPIAvailable(string) returning bool.
    /// </summary>
    protected virtual void Awake()
    {
        // 初始化
        methods.RegisterMethod<Action<int>>(SDK_OnMsgCmd.Initialize.ToString(), InitSDK);
        // Methods with a result go through RegisterMethodR. A parameterless query such as
        // IsEmulator needs only the result type.
        methods.RegisterMethodR<bool>(SDK_OnMsgCmd.IsEmulatorFromSDK.ToString(), IsEmulator);
        // 账号
        methods.RegisterMethod(SDK_OnMsgCmd.SwitchAccount.ToString(), OnSwitchAccount);
        methods.RegisterMethod(SDK_OnMsgCmd.BindAccount.ToString(), OnBindAccount);
        methods.RegisterMethod(SDK_OnMsgCmd.OpenLoginWindow.ToString(), OpenLoginWindow);
        methods.RegisterMethod(SDK_OnMsgCmd.Logout.ToString(), Logout);
        methods.RegisterMethodR<bool>(SDK_OnMsgCmd.IsLogin.ToString(), IsLogin);
        methods.RegisterMethod(SDK_OnMsgCmd.OpenAccountInfo.ToString(), OpenAccountInfo);
        methods.RegisterMethod(SDK_OnMsgCmd.Account_OpenAccountManagementPanel.ToString(), Account_OpenAccountManagementPanel);
        methods.RegisterMethodR<bool>(SDK_OnMsgCmd.Account_IsCurrentAccountBindPhone.ToString(), Account_IsCurrentAccountBindPhone);
        methods.RegisterMethodR<bool>(SDK_OnMsgCmd.Account_IsCurrentAccountBindTT.ToString(), Account_IsCurrentAccountBindTT);
        methods.RegisterMethodR<bool>(SDK_OnMsgCmd.Account_IsCurrentAccountBindDY.ToString(), Account_IsCurrentAccountBindDY);
        methods.RegisterMethodR<bool>(SDK_OnMsgCmd.Account_IsCurrentAccountBindApple.ToString(), Account_IsCurrentAccountBindApple);
        // 实名
        methods.RegisterMethod<RealNameType>(SDK_OnMsgCmd.OpenRealNameVerify.ToString(), OpenRealNameVerify);
        methods.RegisterMethod(SDK_OnMsgCmd.IsRealNameVerify.ToString(), IsRealNameVerify);
        // 支付
        methods.RegisterMethod<string>(SDK_OnMsgCmd.Pay.ToString(), Pay);
        // 其他功能
        methods.RegisterMethod<string, string>(SDK_OnMsgCmd.OpenWebviewer.ToString(), OpenWebviewer);
        // Callback-taking entries receive the Action as an ordinary argument. The reply reaches it
        // only if the called method copies it into the matching field, as Device_RequestPermission
        // does.
        methods.RegisterMethod<Action<bool>>(SDK_OnMsgCmd.ForceDownload.ToString(), ForceDownload);
        methods.RegisterMethod<FetchPack>(SDK_OnMsgCmd.FetchNotices.ToString(), FetchNotices);
        methods.RegisterMethod<string, string, string>(SDK_OnMsgCmd.PostException.ToString(), PostException);
        methods.RegisterMethod<string, string>(SDK_OnMsgCmd.LogEvent.ToString(), LogEvent);
        methods.RegisterMethodR<string>(SDK_OnMsgCmd.GetChannelOp.ToString(), GetChannelOp);
        methods.RegisterMethodR<string>(SDK_OnMsgCmd.GetChannel.ToString(), GetChannel);
        methods.RegisterMethodR<string>(SDK_OnMsgCmd.GetDeviceID.ToString(), GetDeviceID);
        methods.RegisterMethodR<string>(SDK_OnMsgCmd.GetInstallID.ToString(), GetInstallID);
        methods.RegisterMethodR<string>(SDK_OnMsgCmd.GetVersionCode.ToString(), GetVersionCode);
        methods.RegisterMethodR<string>(SDK_OnMsgCmd.GetOSVersion.ToString(), GetOSVersion);
        methods.RegisterMethodR<string>(SDK_OnMsgCmd.GetRealPackageName.ToString(), GetRealPackageName);
        methods.RegisterMethodR<string>(SDK_OnMsgCmd.GetSecureHeaders.ToString(), GetSecureHeaders);
        methods.RegisterMethod(SDK_OnMsgCmd.QuitGame.ToString(), QuitGame);
        methods.RegisterMethod(SDK_OnMsgCmd.QuitShowDialog.ToString(), QuitShowDialog);
        methods.RegisterMethod<string>(SDK_OnMsgCmd.UploadUserInfo.ToString(), UploadUserInfo);
        // IsAPIAvailable defaults to true in this class, while the bool queries registered here
        // otherwise default to false.
        methods.RegisterMethodR<string, bool>(SDK_OnMsgCmd.IsAPIAvailable.ToString(), IsAPIAvailable);
        // 角色属性
        methods.RegisterMethod<int, string, string>(SDK_OnMsgCmd.SetUserInfo.ToString(), SetUserInfo);
        // 分享
        methods.RegisterMethod<ShareParamModel>(SDK_OnMsgCmd.Share_ShareContent.ToString(), Share_ShareContent);
        methods.RegisterMethod<ShareVideoData>(SDK_OnMsgCmd.Share_ShareVideo.ToString(), Share_ShareVideo);
        methods.RegisterMethod<ShareVideoData>(SDK_OnMsgCmd.Share_ShareVideoBehind.ToString(), Share_ShareVideoBehind);
        methods.RegisterMethodR<bool>(SDK_OnMsgCmd.Share_ShareBehindEnable.ToString(), Share_ShareBehindEnable);
        // 录屏
        methods.RegisterMethodR<bool>(SDK_OnMsgCmd.IsSupportRecord.ToString(), IsSupportRecord);
        methods.RegisterMethod(SDK_OnMsgCmd.PrepareRecord.ToString(), PrepareRecord);
        methods.RegisterMethodR<RecordConfigData, string>(SDK_OnMsgCmd.StartRecord.ToString(), StartRecord);
        methods.RegisterMethod<string>(SDK_OnMsgCmd.StopRecord.ToString(), StopRecord);
        methods.RegisterMethodR<string, string>(SDK_OnMsgCmd.GenerateHighlightTask.ToString(), GenerateHighlightTask);
        methods.RegisterMethod<string>(SDK_OnMsgCmd.ExistHighlightVideos.ToString(), ExistHighlightVideos);
        methods.RegisterMethod<string>(SDK_OnMsgCmd.ProcessHighlightVideos.ToString(), ProcessHighlightVideos);
        methods.RegisterMethod(SDK_OnMsgCmd.LastPendingHighlightVideos.ToString(), LastPendingHighlightVideos);
        methods.RegisterMethod<string>(SDK_OnMsgCmd.GetRecordSourceVideo.ToString(), GetRecordSourceVideo);
        methods.RegisterMethodR<long>(SDK_OnMsgCmd.GetCurrentRecordDuration.ToString(), GetCurrentRecordDuration);
        // The key SaveToServeHighlightVideos differs from the method name Highlight_SaveToServe.
        // Lookups use the key.
        methods.RegisterMethod<string>(SDK_OnMsgCmd.SaveToServeHighlightVideos.ToString(), Highlight_SaveToServe);
        // 积分系统
        methods.RegisterMethod<ProductPointsData>(SDK_OnMsgCmd.PointSystem_GetProductList.ToString(), PointSystem_GetProductList);
        methods.RegisterMethod<ProductPointsData>(SDK_OnMsgCmd.PointSystem_GetVideoList.ToString(), PointSystem_GetVideoList);
        methods.RegisterMethod<ProductPointsData>(SDK_OnMsgCmd.PointSystem_GetUserPoints.ToString(), PointSystem_GetUserPoints);
        methods.RegisterMethod<ProductPointsData>(SDK_OnMsgCmd.PointSystem_GetProductByPoints.ToString(), PointSystem_GetProductByPoints);
        methods.RegisterMethod<ProductPointsData>(SDK_OnMsgCmd.PointSystem_GetRankList.ToString(), PointSystem_GetRankList);
        methods.RegisterMethod<ProductPointsData>(SDK_OnMsgCmd.PointSystem_GetRankConfig.ToString(), PointSystem_GetRankConfig);
        methods.RegisterMethod<ProductPointsData>(SDK_OnMsgCmd.PointSystem_DeleteVideoRecord.ToString(), PointSystem_DeleteVideoRecord);
        methods.RegisterMethod<ProductPointsData>(SDK_OnMsgCmd.PointSystem_GetShareCount.ToString(), PointSystem_GetShareCount);
        // 活动相关
        methods.RegisterMethodR<string, bool>(SDK_OnMsgCmd.RN_OnClickIcon.ToString(), RN_OnClickIcon);
        methods.RegisterMethod<string, string, string, string>(SDK_OnMsgCmd.RN_GameHomeDidLoadWithRoleId.ToString(), RN_GameHomeDidLoadWithRoleId);
        methods.RegisterMethod(SDK_OnMsgCmd.RN_GameWarDidFinish.ToString(), RN_GameWarDidFinish);
        methods.RegisterMethod<string>(SDK_OnMsgCmd.RN_GetActivityUrlById.ToString(), RN_GetActivityUrlById);
        //评价
        methods.RegisterMethod<AppStoreRateConfig>(SDK_OnMsgCmd.Star_ShowAppRate.ToString(), Star_ShowAppRate);
        //Native弹窗
        methods.RegisterMethod<NativeDialogParam, Action<int>>(SDK_OnMsgCmd.ShowNativeDialog.ToString(), ShowNativeDialog);
        //震动权限
        methods.RegisterMethod<int>(SDK_OnMsgCmd.StartVibrator.ToString(), StartVibrator);
        // 存储空间
        methods.RegisterMethodR<long>(SDK_OnMsgCmd.Device_StatFs_TotalSize.ToString(), Device_StatFs_TotalSize);
        methods.RegisterMethodR<long>(SDK_OnMsgCmd.Device_StatFs_AvailableSize.ToString(), Device_StatFs_AvailableSize);
        // 权限设置
        methods.RegisterMethod<string, Action<string>>(SDK_OnMsgCmd.Device_RequestPermission.ToString(), Device_RequestPermission);

        // 语音功能
        methods.RegisterMethod<string>(SDK_OnMsgCmd.Voice_Init.ToString(), Voice_Init);
        methods.RegisterMethod<string, string, string>(SDK_OnMsgCmd.Voice_JoinRoom.ToString(), Voice_JoinRoom);
        // Voice entries that return int are registered with RegisterMethodR, so their int result
        // goes back to the caller.
        methods.RegisterMethodR<int>(SDK_OnMsgCmd.Voice_LeaveRoom.ToString(), Voice_LeaveRoom);
        methods.RegisterMethodR<string, int>(SDK_OnMsgCmd.Voice_RenewToken.ToString(), Voice_RenewToken);
        methods.RegisterMethodR<int, int>(SDK_OnMsgCmd.Voice_SetClientRole.ToString(), Voice_SetClientRole);
        methods.RegisterMethodR<bool, int>(SDK_OnMsgCmd.Voice_DisableMicrophone.ToString(), Voice_DisableMicrophone);
        methods.RegisterMethodR<bool, int>(SDK_OnMsgCmd.Voice_MuteAllUsers.ToString(), Voice_MuteAllUsers);
        methods.RegisterMethodR<string, bool, int>(SDK_OnMsgCmd.Voice_MuteUserByUid.ToString(), Voice_MuteUserByUid);
        methods.RegisterMethodR<int, int>(SDK_OnMsgCmd.Voice_SetAudioSendMode.ToString(), Voice_SetAudioSendMode);
        methods.RegisterMethodR<int, int>(SDK_OnMsgCmd.Voice_SetAudioReceiveMode.ToString(), Voice_SetAudioReceiveMode);
        methods.RegisterMethodR<string, int, int>(SDK_OnMsgCmd.Voice_AdjustRemoteAudioVolume.ToString(), Voice_AdjustRemoteAudioVolume);
        methods.RegisterMethodR<int, int>(SDK_OnMsgCmd.Voice_AdjustRecordingSignalVolume.ToString(), Voice_AdjustRecordingSignalVolume);
        methods.RegisterMethodR<int, int>(SDK_OnMsgCmd.Voice_AdjustPlaybackSignalVolume.ToString(), Voice_AdjustPlaybackSignalVolume);
        methods.RegisterMethodR<bool, int>(SDK_OnMsgCmd.Voice_EnableLocalAudio.ToString(), Voice_EnableLocalAudio);
        methods.RegisterMethodR<bool, int>(SDK_OnMsgCmd.Voice_SetDefaultLocalAudioEnable.ToString(), Voice_SetDefaultLocalAudioEnable);
        // 用户隐私
        methods.RegisterMethod(SDK_OnMsgCmd.OpenProtocolPanel.ToString(), OpenProtocolPanel);
        methods.RegisterMethod(SDK_OnMsgCmd.GetProtocolAddress.ToString(), GetProtocolAddress);
        // BOE 调试
        methods.RegisterMethod<bool>(SDK_OnMsgCmd.Debug_setDebugUnity.ToString(), Debug_setDebugUnity);
        methods.RegisterMethod<bool>(SDK_OnMsgCmd.Debug_setDebug.ToString(), Debug_setDebug);
        methods.RegisterMethod<bool, string>(SDK_OnMsgCmd.Debug_setBOEEnable.ToString(), Debug_setBOEEnable);
        methods.RegisterMethod<bool>(SDK_OnMsgCmd.Debug_setSandboxEnable.ToString(), Debug_setSandboxEnable);
        methods.RegisterMethodR<bool>(SDK_OnMsgCmd.Debug_isDebugEnable.ToString(), Debug_isDebugEnable);
        methods.RegisterMethodR<bool>(SDK_OnMsgCmd.Debug_isBOEEnable.ToString(), Debug_isBOEEnable);
        methods.RegisterMethodR<bool>(SDK_OnMsgCmd.Debug_isSandboxEnable.ToString(), Debug_isSandboxEnable);
        // 游戏大厅更新
        methods.RegisterMethodR<bool>(SDK_OnMsgCmd.Meepo_EnableMeepo.ToString(), Meepo_EnableMeepo);
        methods.RegisterMethod(SDK_OnMsgCmd.Meepo_InitMeepo.ToString(), Meepo_InitMeepo);
        // Start and download register the same Action<CmdRet> shape, matching the single
        // meepoStartRet field both replies use.
        methods.RegisterMethod<Action<CmdRet>>(SDK_OnMsgCmd.Meepo_StartMeepo.ToString(), Meepo_StartMeepo);
        methods.RegisterMethod<Action<CmdRet>>(SDK_OnMsgCmd.Meepo_DownloadAllResources.ToString(), Meepo_DownloadAllResources);
        methods.RegisterMethod<Action<string>>(SDK_OnMsgCmd.Meepo_UpdateEvent.ToString(), Meepo_UpdateEvent);
        methods.RegisterMethodR<bool>(SDK_OnMsgCmd.Meepo_ResetMeepo.ToString(), Meepo_ResetMeepo);
        // Gdt Action
        methods.RegisterMethod<string>(SDK_OnMsgCmd.GDTAction_InitSDK.ToString(), GDTAction_InitSDK);
        methods.RegisterMethod<string, string>(SDK_OnMsgCmd.GDTAction_LogAction.ToString(), GDTAction_LogAction);
        methods.RegisterMethod<string>(SDK_OnMsgCmd.GDTAction_SetUserUniqueId.ToString(), GDTAction_SetUserUniqueId);
    }
    /// <summary>
    /// 输出Unity Log
    /// </summary>
    /// <param name="logMsg">消息</param>
    /// <param name="logEvent">是否记录日志</param>
    public void IDebug(string logMsg, bool logEvent = true)
    {
        logMsg = "BGame >> C# " + logMsg;
        Debug.Log(logMsg);
        if (logEvent)
        {
            var msg = new UnityEventMsg
            {
                { nameof(Debug), logMsg },
            };
            // Uses the same event name as OnSDKCallback, but this path serializes the map first
            // because LogEvent takes JSON text.
            LogEvent("LogEvent_ZJSDK", App.Utils.JsonSerialize(msg));
        }
    }
    /// <summary>
    /// Ignores callback. For Initialize replies to reach a caller, initSDKRet must be set
    /// elsewhere.
    /// </summary>
    public virtual void InitSDK(Action<int> callback) { }
    public virtual bool IsEmulator()
    {
        return false;
    }
    public virtual void StartVibrator(int level) { }
    /// <summary>
    /// Without an override this returns 0, which a caller cannot tell apart from a real zero size.
    /// </summary>
    public virtual long Device_StatFs_TotalSize()
    {
        return 0;
    }
    public virtual long Device_StatFs_AvailableSize()
    {
        return 0;
    }
    /// <summary>
    /// Stores the callback so the reply routed through OnSDKCallback can find it. An override that
    /// skips base leaves reqPermissionRet unset for that request.
    /// </summary>
    public virtual void Device_RequestPermission(string json, Action<string> callback)
    {
        reqPermissionRet = callback;
    }
    public virtual void QuitGame() { }
    public virtual void QuitShowDialog() { }
    /// <summary>
    /// Logs an error that the method is not implemented and leaves callback unused, so
    /// nativeDialogRet is not set by this path.
    /// </summary>
    public virtual void ShowNativeDialog(NativeDialogParam param, Action<int> callback)
    {
        Debug.LogError("ShowNativeDialog: 没有实现");
    }
    public virtual void UploadUserInfo(string json) { }
    public virtual void SetUserInfo(int userType, string roleId, string serverId) { }
    public virtual void OpenProtocolPanel() { }
    public virtual void GetProtocolAddress() { }
    /// <summary>
    /// Returns true, so without an override every API name counts as available.
    /// </summary>
    public virtual bool IsAPIAvailable(string gsdk_api) { return true; }
    public virtual void Star_ShowAppRate(AppStoreRateConfig config) { }
    public virtual void OnSwitchAccount() { }
    public virtual void OnBindAccount() { }
    public virtual void OpenLoginWindow() { }
    public virtual void Logout() { }
    public virtual bool IsLogin()
    {
        return false;
    }
    public virtual void OpenAccountInfo() { }
    public virtual void Account_OpenAccountManagementPanel() { }
    public virtual bool Account_IsCurrentAccountBindPhone()
    {
        return false;
    }
    public virtual bool Account_IsCurrentAccountBindTT()
    {
        return false;
    }
    public virtual bool Account_IsCurrentAccountBindDY()
    {
        return false;
    }
    public virtual bool Account_IsCurrentAccountBindApple()
    {
        return false;
    }
    public virtual void OpenRealNameVerify(RealNameType type) { }
    public virtual void IsRealNameVerify() { }
    public virtual void OpenWebviewer(string title, string url) { }
    /// <summary>
    /// Leaves callback unused, so forceDownloadRet must be set elsewhere for the reply to reach a
    /// caller.
    /// </summary>
    public virtual void ForceDownload(Action<bool> callback) { }
    public virtual void FetchNotices(FetchPack pack) { }
    public virtual void Pay(string json) { }
    public virtual void PostException(string name, string reason, string stackTrace) { }
    /// <summary>
    /// No-op here. IDebug's event logging goes through this method, so those events are dropped
    /// unless a subclass overrides it.
    /// </summary>
    public virtual void LogEvent(string eventName, string jsonData) { }
    /// <summary>
    /// The string queries return string.Empty, not null, when not overridden.
    /// </summary>
    public virtual string GetChannelOp()
    {
        return string.Empty;
    }
    public virtual string GetChannel()
    {
        return string.Empty;
    }
    public virtual string GetDeviceID()
    {
        return string.Empty;
    }
    public virtual string GetInstallID()
    {
        return string.Empty;
    }
    public virtual string GetVersionCode()
    {
        return string.Empty;
    }
    public virtual string GetOSVersion()
    {
        return string.Empty;
    }
    public virtual string GetRealPackageName()
    {
        return string.Empty;
    }
    public virtual string GetSecureHeaders()
    {
        return string.Empty;
    }
    /// <summary>
    /// The three share methods do nothing here; only Share_ShareBehindEnable returns a value,
    /// false.
    /// </summary>
    public virtual void Share_ShareContent(ShareParamModel shareParam)
    {
    }
    public virtual void Share_ShareVideo(ShareVideoData shareData)
    {
    }
    public virtual void Share_ShareVideoBehind(ShareVideoData shareData)
    {
    }
    public virtual bool Share_ShareBehindEnable()
    {
        return false;
    }
    /// <summary>
    /// Without an override, recording is reported as unsupported and StartRecord returns
    /// string.Empty.
    /// </summary>
    public virtual bool IsSupportRecord()
    {
        return false;
    }
    public virtual void PrepareRecord() { }
    public virtual string StartRecord(RecordConfigData configData) { return string.Empty; }
    public virtual void StopRecord(string cpJson) { }
    public virtual string GenerateHighlightTask(string processConfigJson) { return string.Empty; }
    public virtual void ExistHighlightVideos(string taskId) { }
    public virtual void ProcessHighlightVideos(string taskId) { }
    public virtual void LastPendingHighlightVideos() { }
    public virtual void GetRecordSourceVideo(string roundId) { }
    /// <summary>
    /// Returns 0 without an override.
    /// </summary>
    public virtual long GetCurrentRecordDuration()
    {
        return 0;
    }
    public virtual void Highlight_SaveToServe(string taskId) { }
    /// <summary>
    /// All eight PointSystem methods take one ProductPointsData and do nothing here.
    /// </summary>
    public virtual void PointSystem_GetProductList(ProductPointsData parms) { }
    public virtual void PointSystem_GetVideoList(ProductPointsData parms) { }
    public virtual void PointSystem_GetUserPoints(ProductPointsData parms) { }
    public virtual void PointSystem_GetProductByPoints(ProductPointsData parms) { }
    public virtual void PointSystem_GetRankList(ProductPointsData parms) { }
    public virtual void PointSystem_GetRankConfig(ProductPointsData parms) { }
    public virtual void PointSystem_DeleteVideoRecord(ProductPointsData parms) { }
    public virtual void PointSystem_GetShareCount(ProductPointsData parms) { }
    //活动相关
    public virtual bool RN_OnClickIcon(string ActivityUrl)
    {
        return false;
    }
    public virtual void RN_GameHomeDidLoadWithRoleId(string role_id, string role_name, string server_id, string server_name) { }
    public virtual void RN_GameWarDidFinish() { }
    public virtual void RN_GetActivityUrlById(string ActivityId) { }
    // Voice
    public virtual void Voice_Init(string appId) { }
    public virtual void Voice_JoinRoom(string roomId, string uid, string token) { }
    /// <summary>
    /// Each int-returning Voice method returns 0 here, whatever arguments it gets.
    /// </summary>
    public virtual int Voice_LeaveRoom()
    {
        return 0;
    }
    public virtual int Voice_RenewToken(string token)
    {
        return 0;
    }
    public virtual int Voice_SetClientRole(int roleType)
    {
        return 0;
    }
    public virtual int Voice_DisableMicrophone(bool disable)
    {
        return 0;
    }
    public virtual int Voice_MuteAllUsers(bool mute)
    {
        return 0;
    }
    public virtual int Voice_MuteUserByUid(string uid, bool mute)
    {
        return 0;
    }
    public virtual int Voice_SetAudioSendMode(int mode)
    {
        return 0;
    }
    public virtual int Voice_SetAudioReceiveMode(int mode)
    {
        return 0;
    }
    public virtual int Voice_AdjustRemoteAudioVolume(string uid, int volum)
    {
        return 0;
    }
    public virtual int Voice_AdjustRecordingSignalVolume(int volum)
    {
        return 0;
    }
    public virtual int Voice_AdjustPlaybackSignalVolume(int volum)
    {
        return 0;
    }
    public virtual int Voice_SetDefaultLocalAudioEnable(bool enable)
    {
        return 0;
    }
    public virtual int Voice_EnableLocalAudio(bool enable)
    {
        return 0;
    }
    // DEBUG
    public virtual void Debug_setDebugUnity(bool enable) { }
    public virtual void Debug_setDebug(bool enable) { }
    public virtual void Debug_setBOEEnable(bool enable, string boeHeader) { }
    public virtual void Debug_setSandboxEnable(bool enable) { }
    public virtual bool Debug_isDebugEnable()
    {
        return false;
    }
    public virtual bool Debug_isBOEEnable()
    {
        return false;
    }
    public virtual bool Debug_isSandboxEnable()
    {
        return false;
    }
    // Meepo
    public virtual bool Meepo_EnableMeepo()
    {
        return false;
    }
    public virtual void Meepo_InitMeepo() { }
    /// <summary>
    /// Start and download ignore their callbacks here. Replies reach callers only if meepoStartRet
    /// is set, and both commands share it.
    /// </summary>
    public virtual void Meepo_StartMeepo(Action<CmdRet> callback) { }
    public virtual void Meepo_DownloadAllResources(Action<CmdRet> callback) { }
    /// <summary>
    /// Ignores callback, so Meepo_UpdateEvent replies reach a caller only through meepoUpdateRet.
    /// </summary>
    public virtual void Meepo_UpdateEvent(Action<string> callback) { }
    public virtual bool Meepo_ResetMeepo()
    {
        return false;
    }
    // Gdt Action
    public virtual void GDTAction_InitSDK(string channelId) { }
    public virtual void GDTAction_LogAction(string actionType, string jsonArr) { }
    public virtual void GDTAction_SetUserUniqueId(string userUniqueId) { }


}
