#if USE_IXMETRA||USE_JJSDK
using App;
using ObraRo;


/// <summary>
/// 分享视频接口
/// </summary>
public class ShareVideoData
{
    public string localPath;
    public string aid;
    public string shareId;
    public int serverId;
    public string roleId;
    public string hashTag;
    public string text;
    public bool withAnchor;

    /// <summary>
    /// 0: 使用视频生成接口，但是分享的是原下发视频
    /// 1：使用视频生成接口并分享高光视频
    /// </summary>
    public int shareType;
}


/// <summary>
/// 录制控制接口
/// </summary>
public class RecordConfigData
{
    /// <summary>
    /// 此参数暂时保留，service端接口会传recordSpan, 不传duration
    /// </summary>
    public int durationBefore;
    public int durationAfter;
    public int quality = 2; // 视频质量 只能取(1:标清Web(环保版)，2:高清Web.13,3:高清Web.15,4:高清Mobile)三个值 默认 2
    public int cutMode = 1;  // 裁剪方式 1：后端裁剪 2：客户端裁剪 生产环境一定给1， 2方法在线上略还原
    public int audioEngineType = 1;  //游戏内置语音引擎 (1:agora,2:unity)
	public int fps = 30; // 录制帧率 30 or 60
    public int serverId;
    public string roleId;
    public string roundId;

    /// <summary>
    /// 录制的语音路径，如果不为空TW-SDK将以此录制语音蛋与视频合成高光视频。
    /// 视频录制完成之后，使用方需要保证语音文件已经录制好TW-SDK才能开始高光视频合成。
    /// buildType = 2(editor) 时该传参为多余参数
    /// </summary>
    public string audioPath;

    public long videoOffset;
    public long audioOffset;
}


/// <summary>
/// 异步合成视频接口
/// </summary>
public class ProcessHighlightData
{
    public string taskId;

    /// <summary>
    /// 片段修改数，用于替换服务端固定值
    /// </summary>
    public int fragModifyCount;
    public int albumFragCount;
    public string cpJson;
    public float startTime;
    public bool finish;
    public string video_aid = string.Empty;
}


/// <summary>
/// 根据录制的视频，返回录制结果
/// 只作为录制结果的临时包装类
/// </summary>
public class RecordSourceVideoData : CmdRet
{
    public string roundId;
    public string videoPath;
}


/// <summary>
/// 高光时刻处理结果
/// </summary>
public class ProcessRecordResult : CmdRet
{
    public int succCode; // 0 :成功， 其他失败情况
    public float progress; // 合成进度 废弃，使用回调 onProgress 代替 
    public string taskId;
    public System.Collections.Generic.List<ConvertResult> videos = new System.Collections.Generic.List<ConvertResult>(); // 合成结果集合   
}

/// <summary>
/// 单个高光视频合成结果
/// </summary>
public class ConvertResult
{
    /// <summary>
    /// 视频AId
    /// </summary>
    public string aid;

    /// <summary>
    /// 分享或者分类Id
    /// </summary>
    public string shareId;

    /// <summary>
    /// 视频Id
    /// </summary>
    public string videoId;

    /// <summary>
    /// 视频下载地址
    /// </summary>
    public string videoUrl;

    /// <summary>
    /// 视频本地地址
    /// 异步合成高光视频时，参数中指定了路径，此路径返回指定的路径
    /// </summary>
    public string localVideoPath;

    /// <summary>
    /// 视频类型
    /// 1：录制的视频
    /// 2：分享的高光视频
    /// </summary>
    public int videoType;

    /// <summary>
    /// 视频封面下载地址
    /// </summary>
    public string coverUrl;

    /// <summary>
    ///  视频封面图片路径
    /// </summary>
    public string coverPath;

    public string taskId;

    public string md5;
}
#endif
