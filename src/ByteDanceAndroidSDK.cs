using System;
using App;
using ObraRo;
using UnityEngine;

public class ByteDanceAndroidSDK : ByteDanceSDK
{
    private AndroidJavaObject mainObj;
    private AndroidJavaObject accountUnity;
    private AndroidJavaObject dialogUnity;
    private AndroidJavaObject eventUnity;
    private AndroidJavaObject forceDownloadUnity;
    private AndroidJavaObject highLightUnity;
    private AndroidJavaObject noticesUnity;
    private AndroidJavaObject payUnity;
    private AndroidJavaObject pointSystemUnity;
    private AndroidJavaObject pushUnity;
    private AndroidJavaObject realNameVerifyUnity;
    private AndroidJavaObject rnUnity;
    private AndroidJavaObject shareUnity;
    private AndroidJavaObject simulatorUnity;
    private AndroidJavaObject webviewUnity;
    private AndroidJavaObject voiceMessageUnity;
    private AndroidJavaObject voiceUnity;
    private AndroidJavaObject debugUnity;
    private AndroidJavaObject meepoUnity;
    private AndroidJavaClass gameUtils;
    private AndroidJavaClass GDTActionUnity;
        

    public static bool sdkEnable
    {
        get
        {
#if UNITY_ANDROID && HERMES
            return true;
#else
            return false;
#endif
        }
    }

    protected override void Awake()
    {
        base.Awake();
        var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        mainObj = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        accountUnity = mainObj.Get<AndroidJavaObject>("accountUnity");
        dialogUnity = mainObj.Get<AndroidJavaObject>("dialogUnity");
        eventUnity = mainObj.Get<AndroidJavaObject>("eventUnity");
        forceDownloadUnity = mainObj.Get<AndroidJavaObject>("forceDownloadUnity");
        highLightUnity = mainObj.Get<AndroidJavaObject>("highLightUnity");
        noticesUnity = mainObj.Get<AndroidJavaObject>("noticesUnity");
        payUnity = mainObj.Get<AndroidJavaObject>("payUnity");
        pointSystemUnity = mainObj.Get<AndroidJavaObject>("pointSystemUnity");
        pushUnity = mainObj.Get<AndroidJavaObject>("pushUnity");
        realNameVerifyUnity = mainObj.Get<AndroidJavaObject>("realNameVerifyUnity");
        rnUnity = mainObj.Get<AndroidJavaObject>("rnUnity");
        shareUnity = mainObj.Get<AndroidJavaObject>("shareUnity");
        simulatorUnity = mainObj.Get<AndroidJavaObject>("simulatorUnity");
        webviewUnity = mainObj.Get<AndroidJavaObject>("webviewUnity");
        voiceMessageUnity = mainObj.Get<AndroidJavaObject>("voiceMessageUnity");
        voiceUnity = mainObj.Get<AndroidJavaObject>("voiceUnity");

        gameUtils = new AndroidJavaClass("com.hermes.bgamesdk.utils.GameUtils");
        debugUnity = mainObj.Get<AndroidJavaObject>("debugUnity");
        meepoUnity = mainObj.Get<AndroidJavaObject>("meepoUnity");
        GDTActionUnity = new AndroidJavaClass("com.hermes.bgamesdk.unity.GDTActionUnity");
    }

    public override void InitSDK(Action<int> callback)
    {
        IDebug("Call InitSDK", true);
        initSDKRet = callback;
        mainObj.Call("InitSDK");
    }

    public override void StartVibrator(int level)
    {
        if (gameUtils != null)
        {
            gameUtils.CallStatic("StartVibrator", level);
        }
    }

    public override bool IsAPIAvailable(string gsdk_api)
    {
        var result = mainObj.Call<bool>("IsAPIAvailable", gsdk_api);

        IDebug("Call IsAPIAvailable: " + gsdk_api + "=" + result, true);
        return result;
    }

    public override void QuitGame()
    {
        mainObj.Call("QuitGame");
    }

    #region SDK

    public override long Device_StatFs_TotalSize()
    {
        if (gameUtils != null)
        {
            return gameUtils.CallStatic<long>("Device_StatFs_TotalSize");
        }

        return 0;
    }

    public override long Device_StatFs_AvailableSize()
    {
        if (gameUtils != null)
        {
            return gameUtils.CallStatic<long>("Device_StatFs_AvailableSize");
        }

        return 0;
    }

    public override void Device_RequestPermission(string json, Action<string> callback)
    {
        reqPermissionRet = callback;

        IDebug("Call Device_RequestPermission: list=" + json, true);
        mainObj.Call("RequestPermission", json);
    }

    public override bool IsEmulator()
    {
        var isEmulator = simulatorUnity.Call<bool>("IsEmulator");
        IDebug("Call IsEmulator:" + isEmulator, true);

        IDebug("Call IsEmulatorFromSDK", true);
        simulatorUnity.Call("IsEmulatorFromSDK");

        return isEmulator;
    }

    public override void QuitShowDialog()
    {
        dialogUnity.Call("QuitShowDialog");
    }

    public override void ShowNativeDialog(NativeDialogParam param, Action<int> callback)
    {
        nativeDialogRet = callback;

        IDebug("Call ShowNativeDialog: param=" + App.Utils.JsonSerialize(param), true);
        dialogUnity.Call("ShowDialog", param.dialogId, param.title, param.content, param.positiveBtn, param.negativeBtn,
            param.neutralBtn, param.showIcon, param.cancelable);
    }

    public override string GetChannelOp()
    {
        var result = mainObj.Call<string>("GetChannelOp");
        IDebug("Call GetChannelOp:" + result);
        return result;
    }

    public override string GetChannel()
    {
        var result = mainObj.Call<string>("GetChannel");
        if (SymbolDefines.Has("BRINETEC_GDT"))
        {
            result = "brinetec_gdt";
        }
        else if (SymbolDefines.Has("BRINETEC_KS"))
        {
            result = "brinetec_ks";
        }
        IDebug("Call GetChanne:" + result);
        return result;
    }

    public override string GetDeviceID()
    {
        var result = mainObj.Call<string>("GetDeviceID");
        IDebug("Call GetDeviceID:" + result);
        return result;
    }

    public override string GetInstallID()
    {
        IDebug("Call GetInstallID");
        return mainObj.Call<string>("GetInstallID");
    }

    public override string GetVersionCode()
    {
        IDebug("Call GetVersionCode");
        return mainObj.Call<string>("GetVersionCode");
    }

    public override string GetOSVersion()
    {
        IDebug("Call GetOSVersion");
        return mainObj.Call<string>("GetOSVersion");
    }

    public override string GetRealPackageName()
    {
        IDebug("Call GetRealPackageName");
        return mainObj.Call<string>("GetRealPackageName");
    }

    public override string GetSecureHeaders()
    {
        IDebug("Call GetSecureHeaders");
        return mainObj.Call<string>("GetSecureHeaders");
    }
    #endregion

    #region event
    public override void UploadUserInfo(string json)
    {
        eventUnity.Call("UploadUserInfoByCp", json);
    }

    public override void SetUserInfo(int userType, string roleId, string serverId)
    {
        eventUnity.Call("SetUserInfo", userType, roleId, serverId);
    }

    public override void PostException(string name, string reason, string stackTrace)
    {
        IDebug("Call PostException: name=" + name + ",reason=" + reason, true);
        eventUnity.CallStatic("PostException", name, reason, stackTrace);
    }

    public override void LogEvent(string eventName, string jsonData)
    {
        eventUnity.Call("LogEvent", eventName, jsonData);
    }
    #endregion

    #region webview

    public override void OpenWebviewer(string title, string url)
    {
        IDebug("Call OpenWebviewer: title" + title + ", url=" + url, true);
        webviewUnity.Call("OpenWebviewer", title, url);
    }

    #endregion

    #region forcedownload
    public override void ForceDownload(Action<bool> callback)
    {
        IDebug("Call ForceDownload", true);
        forceDownloadRet = callback;
        forceDownloadUnity.Call("ForceDownload");
    }
    #endregion

    public override void FetchNotices(FetchPack pack)
    {
        var parms = App.Utils.JsonSerialize(pack);
        IDebug("Call FetchNotices: parms=" + parms, true);
        noticesUnity.Call("FetchNotices", parms);
    }

    public override void Pay(string json)
    {
        IDebug("Call Pay: pay= " + json, true);
        payUnity.Call("Pay", json);
    }

    #region account
    public override bool IsLogin()
    {
        IDebug("Call IsLogin", true);
        return accountUnity.Call<bool>("IsLogin");
    }

    public override void OpenLoginWindow()
    {
        IDebug("Call OpenLoginWindow", true);
        accountUnity.Call("Login");
    }

    public override void Logout()
    {
        IDebug("Call Logout", true);
        accountUnity.Call("Logout");
    }

    public override void OnSwitchAccount()
    {
        IDebug("Add callback OnSwitchAccount", true);
        accountUnity.Call("SwitchLogin");
    }

    public override void OnBindAccount()
    {
        IDebug("Call OnBindAccount", true);
        accountUnity.Call("BindAccount");
    }

    public override void OpenAccountInfo()
    {
        IDebug("Call OpenAccountInfo", true);
        accountUnity.Call("OpenAccountInfo");
    }

    public override void Account_OpenAccountManagementPanel()
    {
        IDebug("Call Account_OpenAccountManagementPanel", true);
        accountUnity.Call("Account_OpenAccountManagementPanel");
    }

    public override bool Account_IsCurrentAccountBindPhone()
    {
        IDebug("Call Account_IsCurrentAccountBindPhone", true);
        return accountUnity.Call<bool>("Account_IsCurrentAccountBindPhone");
    }

    public override bool Account_IsCurrentAccountBindTT()
    {
        IDebug("Call Account_IsCurrentAccountBindTT", true);
        return accountUnity.Call<bool>("Account_IsCurrentAccountBindTT");
    }

    public override bool Account_IsCurrentAccountBindDY()
    {
        IDebug("Call Account_IsCurrentAccountBindDY", true);
        return accountUnity.Call<bool>("Account_IsCurrentAccountBindDY");
    }

    public override bool Account_IsCurrentAccountBindApple()
    {
        IDebug("Call Account_IsCurrentAccountBindApple", true);
        return false;
    }

    public override void OpenRealNameVerify(RealNameType type)
    {
        IDebug("Call OpenRealNameVerify: type=" + type, true);
        realNameVerifyUnity.Call("OpenRealNameVerify", (int)type);
    }

    public override void IsRealNameVerify()
    {
        IDebug("Call IsRealNameVerifyV2", true);
        realNameVerifyUnity.Call("IsRealNameVerifyV2");
    }
    #endregion    

    #region share

    public override void Share_ShareContent(ShareParamModel shareParam)
    {
        var parms = App.Utils.JsonSerialize(shareParam);
        IDebug("Call Share_ShareContent:  shareParam=" + parms, true);
        shareUnity.Call("Share_ShareContent", parms);
    }

    public override void Share_ShareVideo(ShareVideoData shareData)
    {
        var parms = App.Utils.JsonSerialize(shareData);
        IDebug("Call Share_ShareVideo:  shareData= " + parms, true);
        shareUnity.Call("Share_ShareVideo", shareData.localPath, shareData.aid,
          shareData.shareId, shareData.serverId, shareData.roleId, shareData.hashTag);
    }

    public override void Share_ShareVideoBehind(ShareVideoData shareData)
    {
        var parms = App.Utils.JsonSerialize(shareData);
        IDebug("Call Share_ShareVideoBehind:  shareData= " + parms, true);
        shareUnity.Call("Share_ShareVideoBehind", parms);
    }

    public override bool Share_ShareBehindEnable()
    {
        IDebug("Call Share_ShareBehindEnable: ", true);
        return shareUnity.Call<bool>("Share_ShareContentBehindEnable");
    }

    #endregion
    #region highlight

    public override void PrepareRecord()
    {
        IDebug("Call PrepareRecord", true);
        highLightUnity.Call("PrepareRecord");
    }

    public override string StartRecord(RecordConfigData configData)
    {
        var parms = App.Utils.JsonSerialize(configData);
        IDebug("Call StartRecord:   configJson= " + parms, true);

        return highLightUnity.Call<string>("StartRecord", parms, configData.quality);
    }

    public override void StopRecord(string cpJson)
    {
        IDebug("Call StopRecord:cpJson=" + cpJson, true);
        highLightUnity.Call("StopRecord");
    }

    public override bool IsSupportRecord()
    {
        bool supported = highLightUnity.Call<bool>("IsSupportRecord");
        IDebug("Call IsSupportRecord :support=" + supported, true);
        return supported;
    }

    public override string GenerateHighlightTask(string processConfigJson)
    {
        IDebug("Call GenerateHighlightTask:   config= " + processConfigJson, true);
        return highLightUnity.Call<string>("GenerateHighlightTask", processConfigJson);
    }

    public override void ExistHighlightVideos(string taskId)
    {
        IDebug("Call ExistHighlightVideos: taskId=" + taskId, true);
        highLightUnity.Call("ExistHighlightVideos", taskId);
    }

    public override void ProcessHighlightVideos(string taskId)
    {
        IDebug("Call ProcessHighlightVideos: taskId= " + taskId, true);
        highLightUnity.Call("ProcessHighlightVideos", taskId);
    }

    public override void Highlight_SaveToServe(string taskId)
    {
        IDebug("Call Highlight_SaveToServe: taskId= " + taskId, true);
        highLightUnity.Call("SaveToServe", taskId);
    }

    public override void LastPendingHighlightVideos()
    {
        IDebug("Call ProcessHighlightVideos", true);
        highLightUnity.Call("GetLastPendingHighlightVideos");
    }

    public override void GetRecordSourceVideo(string roundId)
    {
        IDebug("Call GetRecordSourceVideo :roundId=" + roundId, true);
        highLightUnity.Call("GetRecordSourceVideo", roundId);
    }

    public override long GetCurrentRecordDuration()
    {
        IDebug("Call GetCurrentRecordDuration", true);
        return highLightUnity.Call<long>("GetCurrentRecordDuration");
    }

    #endregion
    #region pointsystem

    public override void PointSystem_GetVideoList(ProductPointsData parms)
    {
#if UNITY_ANDROID
        var strParms = App.Utils.JsonSerialize(parms);
        IDebug("Call GetVideoList:   parms= " + strParms, true);
        highLightUnity.Call("GetVideoList", parms.aid, parms.sdk_open_id, parms.server_id, parms.role_id, parms.page,
            parms.page_size);
#elif UNITY_IOS
        App.Utils.BGClassToJsonString(parms, this.gameObject.name, "PointSystem_GetVideoList");
#endif
    }

    public override void PointSystem_DeleteVideoRecord(ProductPointsData parms)
    {
#if UNITY_ANDROID
        var strParms = App.Utils.JsonSerialize(parms);
        IDebug("Call DeleteVideoRecord:   parms= " + strParms, true);
        highLightUnity.Call("DeleteVideoRecord", parms.aid, parms.sdk_open_id, parms.server_id, parms.role_id,
            parms.video_aid);
#elif UNITY_IOS
        App.Utils.BGClassToJsonString(parms, this.gameObject.name, "PointSystem_DeleteVideoRecord");
#endif
    }

    public override void PointSystem_GetProductList(ProductPointsData parms)
    {
#if UNITY_ANDROID
        var strParms = App.Utils.JsonSerialize(parms);
        IDebug("Call PointSystem_GetProductList:   parms= " + strParms, true);
        pointSystemUnity.Call("PointSystem_GetProductList", parms.aid, parms.sdk_open_id, parms.server_id,
            parms.role_id);
#elif UNITY_IOS
        App.Utils.BGClassToJsonString(parms, this.gameObject.name, "PointSystem_GetProductList");
#endif
    }

    public override void PointSystem_GetUserPoints(ProductPointsData parms)
    {
#if UNITY_ANDROID
        var strParms = App.Utils.JsonSerialize(parms);
        IDebug("Call PointSystem_GetUserPoints:   parms= " + strParms, true);
        pointSystemUnity.Call("PointSystem_GetUserPoints", parms.aid, parms.sdk_open_id, parms.server_id, parms.role_id);
#elif UNITY_IOS
        App.Utils.BGClassToJsonString(parms, gameObject.name, "PointSystem_GetUserPoints");
#endif
    }

    public override void PointSystem_GetProductByPoints(ProductPointsData parms)
    {
#if UNITY_ANDROID
        var strParms = App.Utils.JsonSerialize(parms);
        IDebug("Call PointSystem_GetProductByPoints:   parms= " + strParms, true);
        pointSystemUnity.Call("PointSystem_GetProductByPoints", parms.aid, parms.sdk_open_id, parms.server_id,
            parms.role_id, parms.product_id);
#elif UNITY_IOS
        App.Utils.BGClassToJsonString(parms, this.gameObject.name, "PointSystem_GetProductByPoints");
#endif
    }

    public override void PointSystem_GetRankList(ProductPointsData parms)
    {
#if UNITY_ANDROID
        var strParms = App.Utils.JsonSerialize(parms);
        IDebug("Call PointSystem_GetRankList:   parms= " + strParms, true);
        pointSystemUnity.Call("PointSystem_GetRankList", parms.aid, parms.sdk_open_id, parms.server_id, parms.role_id,
            parms.rank_id, parms.page, parms.page_size);
#elif UNITY_IOS
        App.Utils.BGClassToJsonString(parms, this.gameObject.name, "PointSystem_GetRankList");
#endif
    }

    public override void PointSystem_GetRankConfig(ProductPointsData parms)
    {
#if UNITY_ANDROID
        var strParms = App.Utils.JsonSerialize(parms);
        IDebug("Call PointSystem_GetRankConfig:   parms= " + strParms, true);
        pointSystemUnity.Call("PointSystem_GetRankConfig", parms.aid, parms.sdk_open_id, parms.server_id,
            parms.role_id);
#elif UNITY_IOS
        App.Utils.BGClassToJsonString(parms, this.gameObject.name, "PointSystem_GetRankConfig");
#endif
    }

    public override void PointSystem_GetShareCount(ProductPointsData parms)
    {
#if UNITY_ANDROID
        var strParms = App.Utils.JsonSerialize(parms);
        IDebug("Call PointSystem_GetShareCount:   parms= " + strParms, true);
        pointSystemUnity.Call("PointSystem_GetShareCount", parms.aid, parms.sdk_open_id, parms.server_id, parms.role_id,
            parms.begin_time, parms.end_time);
#elif UNITY_IOS
        App.Utils.BGClassToJsonString(parms, this.gameObject.name, "PointSystem_GetShareCount");
#endif
    }

    #endregion
    #region rn

    public override bool RN_OnClickIcon(string ActivityUrl)
    {
        IDebug("Call RN_OnClickIcon :ActivityUrl=" + ActivityUrl, true);
        return rnUnity.Call<bool>("OnClickIcon", ActivityUrl);
    }

    public override void RN_GameHomeDidLoadWithRoleId(string role_id, string role_name, string server_id,
        string server_name)
    {
        IDebug(
            "Call RN_GameHomeDidLoadWithRoleId :role_id=" + role_id + ",role_name=" + role_name + ",server_id=" +
            server_id + ",server_Name=" + server_name, true);
        rnUnity.Call("GameHomeDidLoadWithRoleId", role_id, role_name, server_id, server_name);
    }

    public override void RN_GameWarDidFinish()
    {
        IDebug("Call RN_GameWarDidFinish", true);
        rnUnity.Call("GameWarDidFinish");
    }

    public override void RN_GetActivityUrlById(string ActivityId)
    {
        IDebug("Call RN_GetActivityUrlById :ActivityId=" + ActivityId, true);
        rnUnity.Call("GetActivityUrlById", ActivityId);
    }

    #endregion
    #region voice

    public override void Voice_Init(string appId)
    {
        IDebug("Call Voice_Init:  appId=" + appId, true);
        voiceUnity.Call("init", appId);
    }

    public override void Voice_JoinRoom(string roomId, string uid, string token)
    {
        IDebug("Call Voice_JoinRoom:  roomId=" + roomId + ",uid=" + uid, true);
        voiceUnity.Call("joinRoom", roomId, uid, token);
    }

    public override int Voice_LeaveRoom()
    {
        IDebug("Call Voice_LeaveRoom: ", true);
        return voiceUnity.Call<int>("leaveRoom");
    }

    public override int Voice_RenewToken(string token)
    {
        IDebug("Call Voice_RenewToken", true);
        return voiceUnity.Call<int>("renewToken", token);
    }

    public override int Voice_SetClientRole(int roleType)
    {
        IDebug("Call Voice_SetClientRole:  roleType=" + roleType, true);
        return voiceUnity.Call<int>("setClientRole", roleType);
    }

    public override int Voice_DisableMicrophone(bool disable)
    {
        IDebug("Call Voice_DisableMicrophone:  disable=" + disable, true);
        return voiceUnity.Call<int>("disableMicrophone", disable);
    }

    public override int Voice_MuteAllUsers(bool mute)
    {
        IDebug("Call Voice_MuteAllUsers:  mute=" + mute, true);
        return voiceUnity.Call<int>("muteAllUsers", mute);
    }

    public override int Voice_MuteUserByUid(string uid, bool mute)
    {
        IDebug("Call Voice_MuteUserByUid:  uid=" + uid + ",mute=" + mute, true);
        return voiceUnity.Call<int>("muteUserByUid", uid, mute);
    }

    public override int Voice_SetAudioSendMode(int mode)
    {
        IDebug("Call Voice_SetAudioSendMode:  mode=" + mode, true);
        return voiceUnity.Call<int>("setAudioSendMode", mode);
    }

    public override int Voice_SetAudioReceiveMode(int mode)
    {
        IDebug("Call Voice_SetAudioReceiveMode:  mode=" + mode, true);
        return voiceUnity.Call<int>("setAudioReceiveMode", mode);
    }

    public override int Voice_AdjustRemoteAudioVolume(string uid, int volum)
    {
        IDebug("Call Voice_AdjustRemoteAudioVolume:  uid=" + uid + ", volum=" + volum, true);
        return voiceUnity.Call<int>("adjustRemoteAudioVolume", uid, volum);
    }

    public override int Voice_AdjustRecordingSignalVolume(int volum)
    {
        IDebug("Call Voice_AdjustRecordingSignalVolume:  volum=" + volum, true);
        return voiceUnity.Call<int>("adjustRecordingSignalVolume", volum);
    }

    public override int Voice_AdjustPlaybackSignalVolume(int volum)
    {
        IDebug("Call Voice_AdjustPlaybackSignalVolume:  volum=" + volum, true);
        return voiceUnity.Call<int>("adjustPlaybackSignalVolume", volum);
    }

    public override int Voice_SetDefaultLocalAudioEnable(bool enable)
    {
        IDebug("Call Voice_SetDefaultLocalAudioEnable:  enable=" + enable, true);
        return voiceUnity.Call<int>("setDefaultLocalAudioEnable", enable);
    }

    public override int Voice_EnableLocalAudio(bool enable)
    {
        IDebug("Call Voice_EnableLocalAudio:  enable=" + enable, true);
        return voiceUnity.Call<int>("enableLocalAudio", enable);
    }

    #endregion

    public override void OpenProtocolPanel()
    {
        IDebug("Call OpenProtocolPanel", true);
        accountUnity.Call("OpenProtocolPanel");
    }

    public override void GetProtocolAddress()
    {
        IDebug("Call GetProtocolAddress", true);
        accountUnity.Call("GetProtocolAddress");
    }

    #region debug

    public override void Debug_setDebugUnity(bool enable)
    {
        IDebug("Call Debug_setDebugUnity:  enable=" + enable, true);
        debugUnity.Call("setDebugUnity", enable);
    }

    public override void Debug_setDebug(bool enable)
    {
        IDebug("Call Debug_setDebug:  enable=" + enable, true);
        debugUnity.Call("setDebug", enable);
    }

    public override void Debug_setBOEEnable(bool enable, string boeHeader)
    {
        IDebug("Call Debug_setBOEEnable:  enable=" + enable + ",boeHeader=" + boeHeader, true);
        debugUnity.Call("setBOEEnable", enable, boeHeader);
    }

    public override void Debug_setSandboxEnable(bool enable)
    {
        IDebug("Call Debug_setSandboxEnable:  enable=" + enable, true);
        debugUnity.Call("setSandboxEnable", enable);
    }

    public override bool Debug_isDebugEnable()
    {
        return debugUnity.Call<bool>("isDebugEnable");
    }

    public override bool Debug_isBOEEnable()
    {
        return debugUnity.Call<bool>("isBOEEnable");
    }

    public override bool Debug_isSandboxEnable()
    {
        return debugUnity.Call<bool>("isSandboxEnable");
    }

    #endregion
    #region meepo

    public override bool Meepo_EnableMeepo()
    {
        var flag = meepoUnity.Call<bool>("enableMeepo");
        IDebug("Call Meepo_EnableMeepo:  enable=" + flag, true);
        return flag;
    }

    public override void Meepo_InitMeepo()
    {
        IDebug("Call Meepo_InitMeepo", true);
        meepoUnity.Call("initMeepo");
    }

    public override void Meepo_StartMeepo(Action<CmdRet> callback)
    {
        meepoStartRet = callback;
        IDebug("Call Meepo_StartMeepo", true);
        meepoUnity.Call("startMeepo");
    }

    public override void Meepo_DownloadAllResources(Action<CmdRet> callback)
    {
        meepoStartRet = callback;
        IDebug("Call Meepo_DownloadAllResources", true);
        meepoUnity.Call("downloadAllResources");
    }

    public override void Meepo_UpdateEvent(Action<string> callback)
    {
        meepoUpdateRet = callback;
        IDebug("Call Meepo_UpdateEvent", true);
    }

    public override bool Meepo_ResetMeepo()
    {
        var flag = meepoUnity.Call<bool>("resetMeepo");
        IDebug("Call Meepo_ResetMeepo:  succ=" + flag, true);
        return flag;
    }

    #endregion
    #region gdt
    public override void GDTAction_InitSDK(string channelId)
    {
        IDebug("Call GDTAction_InitSDK: channelId="+channelId,true);
        GDTActionUnity.CallStatic("initSDK",channelId);
    }
    
    public override void GDTAction_LogAction(string actionType, string jsonArr)
    {
        IDebug("Call GDTAction_LogAction: actionType="+actionType+",jsonArr="+jsonArr,true);
        GDTActionUnity.CallStatic("logAction",actionType,jsonArr);
    }
    
    public override void GDTAction_SetUserUniqueId(string userUniqueId)
    {
        IDebug("Call GDTAction_SetUserUniqueId: userUniqueId="+userUniqueId,true);
        GDTActionUnity.CallStatic("setUserUniqueId",userUniqueId);
    }
    #endregion
}
