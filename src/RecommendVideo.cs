using System.Collections.Generic;


// 推介视频返回信息
public class RecommendVideoResponse
{
    /// <summary>
    /// 200：请求成功
    /// 10004：Auth内部错误
    /// </summary>
    public int code;
    /// <summary>
    /// These start non-null, so a new response has an empty video list and empty strings. Read data
    /// only when code is 200.
    /// </summary>
    public RecommendVideoList data = new RecommendVideoList();
    public string log_id = string.Empty;
    public string message = string.Empty;
}

// 推介视频总数据
public class RecommendVideoList
{
    /// <summary>
    /// 视频列表
    /// </summary>
    public List<RecommendVideoInfo> video_list = new List<RecommendVideoInfo>();
}

// 推介视频数据子结构
public class RecommendVideoInfo
{
    // 开平TW视频ID
    public string Aid;
    // 开平TW分享ID
    public string ShareId;
    // 视频ID（对应到各渠道的视频ID）
    public string Vid;
    /// <summary>
    /// 播放地址，核验凭证访问（考虑到AES加密的不稳定，暂时弃用，使用原始视频）
    /// </summary>
    public string PlayUrl;
    // 视频封面地址
    public string CoverUrl;
    // 视频来源
    public string Source;
}
