using System.Collections.Generic;


/// <summary>
/// 运营系统  公告  单个公告数据结构体
/// </summary>
public class Notice
{
    public string announcement_id;  //   公告id
    public int scene;  //   场景
    public string language;  //   语言，外网必须传本地化国家码：zh_TW / ja_JP / ko_KR / th_TH / en_US，国服传zh_CN或en_US
    public string title;  //   公告标题，最大长度50，支持html格式
    public string target_url;  //   公告跳转链接，支持html格式，如果inscribe有值则跳转，则跳转target_url。链接长度不超过1024。
    public string image;  //   公告图片
    public string inscribe;  //   公告详情，支持html格式
    public string content;  //   公告内容，支持html格式
    public int stick;  //   0:不置顶 1:置顶
    /// <summary>
    /// Both timestamps are GMT. An expire_time of -1 means the notice never expires, so treat it
    /// apart from real times in any comparison.
    /// </summary>
    public long start_time;  //   起始时间，时间戳，格林威治时间
    public long expire_time;  //   过期时间，时间戳，格林威治时间，-1表示永久有效
    public int frequency;  //   弹窗频率 0:仅限一次 1:每次登录游戏
    /// <summary>
    /// encoding is a string even though its codes are numeric, so compare it with "0" or "1", not
    /// with ints.
    /// </summary>
    public string encoding;  //   编码格式 0:unicode 1:UTF-8(GBK)
    public string button_text;  //   按钮文案:默认为 返回，小长度20
    public int priority;  //   加载优先级 1高到低code_desc	规则描述
    public int times;  //   展示次数限制值
    public string tab;  //   公告顶部导航栏配置
    public string image_info_json;  //   图片扩展信息json
    public string extra;  //   扩展字段
}

/// <summary>
/// 运营系统  公告  请求公告列表返回的结构体
/// </summary>
public class NoticeResponseData
{
    public int total_page;  //   总页数

    public int current_page;  //   当前页

    public int page_size;  //   每页个数

    public List<Notice> data;  //   具体数据
}
