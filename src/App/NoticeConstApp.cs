/*
 * Numeric notice codes 101 through 109, one per app event such as update progress, download tips,
 * network speed or low memory. Each value is set explicitly, so reordering members leaves the
 * codes unchanged.
 */
namespace App
{
    public enum NoticeConstApp
    {
        NOTICE_UPDATE_PROGRESS = 101, // 更新场景已经开始了
        NOTICE_UPDATE_TIPS = 102, // 提示资源
        NOTICE_DOWNLOAD_TIPS = 103, // 提示下载进度
        NOTICE_NETWORK_SPEED = 104, // 显示下载速度和下载进度
        NOTICE_SCREEN_VIDEO_FINISHED = 105, // 播放全屏视频结束
        NOTICE_REPARI_VERSION = 106, // 下载器通知主项目热更成功
        NOTICE_GAME_QUIT_NOTIFY = 107, // 游戏退出提示
        NOTICE_LOW_MEMORY = 108, // 低内存通知
        NOTICE_MODULE_INITIALIZE = 109, // SDK方式初始化完成通知
    }
}
