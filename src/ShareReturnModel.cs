using App;


public class ShareParamModel
{
    public string title;
    public string content;
    public string linkUrl;
    public string thumbnailUrl;
    public string imageUrl;
    public string videoUrl;
    public string videoSandboxPath;
 
    public bool shareText;
    public bool shareLink;
    public bool shareImage;
    public bool shareVideo;
    public bool sharePanel;
    public int shareType;

    public string aid;

#if USE_IXMETRA
    // 开平分享信息
    /// <summary>
    /// TW平台给予SDK的APP的ID
    /// </summary>
    public string app_id;
    /// <summary>
    /// 用户服务器
    /// </summary>
    public string server_id;
    /// <summary>
    /// 用户游戏角色ID
    /// </summary> 
    public string role_id;
    /// <summary>
    /// 视频ID
    /// </summary>
    public string share_id;
    /// <summary>
    /// 玩家openid
    /// </summary>
    public string sdk_open_id;
    public string game_device_id;
    public bool hasExtra;
    public string extraParams;
    public string panelId ="2508_bgameand_1";
    public bool isBehind;
    public bool withAnchor;
#endif

    /// <summary>
    /// 对齐 tt ，默认禁用 静默获取分享信息的功能
    /// </summary>
    public bool IsDisableGetShareInfo = true;

    /// <summary>
    /// 从CP server 拉取分享TAG： ex. #标签1 #标签2 #标签3 #标签4 ...
    /// </summary>
    public string hasTags = "热血街篮";

}

public class ShareReturnModel : CmdRet
{
    public int shareType;
    public string transaction;
    public string detailErrorCode;
    public string channel="";

}

//下面为无内购非服务器版添加的类
public class RN_UnityMessage
{
    public string RnAction = string.Empty;
    public string RnMessage = string.Empty;
    public System.Collections.Generic.Dictionary<string, string> RnParams = new System.Collections.Generic.Dictionary<string, string>();

    public string RnActivityUrl = string.Empty;
    public string RnActivityId = string.Empty;
}
