using System;
using UnityEngine;

/// <summary>
/// The defaults are the built-in dialog texts, and appStoreAppID stays empty until it is set.
/// </summary>
public class AppStoreRateConfig
{
    // 是否使用单独给苹果3.0.2请求的接口
    public bool useSDKServerControlPolicy = false;

    // 苹果商店 AppId 默认桌游是自己的这是苹果商店的对应的弹窗，给苹果3.0.2单独做的
    public string appStoreAppID = String.Empty;

    // 弹窗标题
    public string title = "热血街篮";

    // 弹窗副标题
    public String subTitle = "五星好评，好游推荐！";

    // 左侧按钮文字 - 反馈
    public String feedbackText = "反馈";

    // 右侧按钮文字 - 评论文案
    public String goodReviewText = "满分";
}
