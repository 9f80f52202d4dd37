/// <summary>
/// Values run from 0 to 21 without gaps and mirror a native enum, so add new targets only at the
/// end.
/// </summary>
public enum TTShareItemType // 对应ios sdk TTUIActivityItemTitle枚举类
{
    WX_TIMELINE = 0, // 微信朋友圈
    WX = 1, // 微信
    QQ = 2, // qq
    QZONE = 3, // 空间
    SYSTEM = 4, // 系统分享样式，长按 item 的 item 样式，具体分享渠道和当前应用端配置有关
    COPY_LINK = 5, // 复制链接
    DINGDING = 6, // 钉钉
    DOUYIN = 7, // 抖音
    DOUYIN_IM = 8, // 抖音 IM
    WEIBO = 9, // 微博
    FACEBOOK = 10, // FBShare_facebook
    LINE = 11, // Line
    WHATSAPP = 12, // WhatsApp
    INSTAGRAM = 13, // Instagram
    TIKTOK = 14, // tiktok
    TWITTER = 15, // twitter
    KAKAO = 16, // Kakao
    FLIPCHAT = 17, // FlipChat
    SNAPCHAT = 18, // Snapchat
    MESSENGER = 19, // Messenger
    TOUTIAO = 20, // 头条
    IMAGE_SHARE = 21, // 图片分享
}
