#if USE_IXMETRA

    /// <summary>
    /// 产品点信息
    /// </summary>
    public class ProductPointsData
    {
        /// <summary>
        /// 当前时间，必须大于 service端距该接口上一次的被调用的时间,类似防止重放攻击的nonce
        /// </summary>
        public long begin_time;
        public long end_time;

        /// <summary>
        /// 分享ID
        /// </summary>
        public string aid = string.Empty;

        /// <summary>
        /// sdk_open_id_tw
        /// </summary>
        public string sdk_open_id = string.Empty;

        /// <summary>
        /// servidor_id_tw
        /// </summary>
        public string server_id = string.Empty;

        /// <summary>
        /// 角色主键ID
        /// </summary>
        public string role_id = string.Empty;

        /// <summary>
        /// 商品编号
        /// </summary>
        public string product_id = string.Empty;

        /// <summary>
        /// 当产品是视频类型时， 此项是请求时上报的ID，服务端通过此ID与第三方的ID映射获取
        /// ios: 应为第三方平台视频ID，df平台对应视频ID为当前aid
        /// </summary>
        public string video_aid = string.Empty;

        /// <summary>
        /// 用于区分排行榜
        /// 1-社团
        /// 2-联赛
        /// 3-全服
        /// </summary>
        public int rank_type = 3;

        /// <summary>
        /// 当rank_type=0, rank_id才有值 
        /// 排行榜id与排序规则
        /// </summary>
        public string rank_id = "0";
        public int page = 1;
        public int page_size = 20;

    }

    /// <summary>
    /// 接口回调返回参数
    /// </summary>
    public class PointSystemData
    {
        /// <summary>
        /// 1、请求处理是否成功（如果该接口本身业务处理失败，返回-1，如果该接口业务处理成功返回1）
        /// 2、网络失败由其他接口返回，不使用此字段判断（ 比如如果下单接口网络失败返回-1）
        /// </summary>
        public bool success;

        /// <summary>
        /// 点余额
        /// </summary>
        public int balance;

        /// <summary>
        /// 当前页数
        /// </summary>
        public int current_page;

        /// <summary>
        /// 总页数
        /// </summary>
        public int total_page_count;

        /// <summary>
        /// 视频总数量
        /// </summary>
        public int total_video_count;

        /// <summary>
        /// 排行总数数量
        /// </summary>
        public int total_rank_count;

        /// <summary>
        /// 视频列表
        /// </summary>
        public System.Collections.Generic.List<PointSystemVideoInfo> video_list = new System.Collections.Generic.List<PointSystemVideoInfo>();

        /// <summary>
        /// 商品列表
        /// </summary>
        public System.Collections.Generic.List<PointSystemProductInfo> goods_list = new System.Collections.Generic.List<PointSystemProductInfo>();

        /// <summary>
        /// 排行榜设置
        /// </summary>
        public System.Collections.Generic.List<PointSystemRankConfig> rank_config = new System.Collections.Generic.List<PointSystemRankConfig>();

        /// <summary>
        /// 排行榜列表
        /// </summary>
        public System.Collections.Generic.List<PointSystemRankInfo> rank_list = new System.Collections.Generic.List<PointSystemRankInfo>();

        /// <summary>
        /// 个人排名信息
        /// </summary>
        public PointSystemRoleRankInfo role_rank = new PointSystemRoleRankInfo();
    }

    /// <summary>
    /// 视频清单类
    /// </summary>
    public class PointSystemVideoInfo
    {
        /// <summary>
        /// 开平TW视频ID
        /// </summary>
        public string aid;

        /// <summary>
        /// 开平TW分享ID
        /// </summary>
        public string share_id;

        /// <summary>
        /// 字符格式 已经经过AES加密，使用时需要先解密
        /// 视频ID（对应到各渠道的视频ID）
        /// 播放地址，校验查勘访问
        /// </summary>
        public string vid;
        public string play_url;

        /// <summary>
        /// 视频类型
        ///      1：录制的全局视频
        ///      2：分享的高光视频
        /// </summary>
        public int video_type;

        /// <summary>
        /// 视频封面地址
        /// </summary>
        public string cover_url;

        /// <summary>
        /// 领取的奖励 与开平无关
        /// </summary>
        public long reward;

        /// <summary>
        /// 是否被分享主体
        /// </summary>
        public bool is_shared;

        /// <summary>
        /// 创建时间
        /// </summary>
        public long create_time;

        /// <summary>
        /// 视频回合ID
        /// </summary>
        public string round_id;

        /// <summary>
        /// 3剪辑状态，1表示成功，0表示失败(文档：1-已下载 2-已修改片段（必须有修改片段才算修改视频） 3-已添加至短剧集合 4-已添加内贴(图片贴) 5-已添加文字贴 6-已添加音频（）)
        /// </summary>
        public int edit_status;

        /// <summary>
        /// 视频上传id
        /// </summary>
        public string upload_id;

        /// <summary>
        /// 生成任务ID
        /// </summary>
        public string task_id;

        /// <summary>
        /// 视频名称
        /// </summary>
        public string video_name;

        /// <summary>
        /// 视频本地路径
        /// </summary>
        public string local_path;

        /// <summary>
        /// 视频文件md5标识
        /// </summary>
        public string md5;

        /// <summary>
        /// 视频时长，单位秒
        /// </summary>
        public long duration;

        /// <summary>
        /// 视频文件大小，单位kb
        /// </summary>
        public long size;
    }

    /// <summary>
    /// 商品信息类
    /// </summary>
    public class PointSystemProductInfo
    {
        /// <summary>
        /// 平台编号，TW统一分配
        /// </summary>
        public string product_id;

        /// <summary>
        /// productId 别名，
        /// android填packagename加product_id
        /// ios填com.product_id	
        /// </summary>
        public string item_id;

        /// <summary>
        /// 商品名称，不带货币符号
        /// </summary>
        public string name;

        /// <summary>
        /// 商品价格
        /// </summary>
        public long price;

        /// <summary>
        /// 优先级
        ///      商品排序用，一般数据越大排序越靠前
        ///      用于列表排序 ex.200>600>900
        ///      预留服务端做策略配置用
        /// </summary>
        public int priority;

        /// <summary>
        /// 商品封面地址
        /// </summary>
        public string cover_url;

        /// <summary>
        /// 商品库存 库存变少时废除,库存为0时为售罄，不可购买,-1代表库存为无限，可购买
        /// </summary>
        public int count;

        /// <summary>
        /// 限购信息
        /// 限购值，没有设置为-1，限购次数为0的时候为无限购，>0 限购此数量
        /// 限购数 没有设置为-1
        /// </summary>
        public int limit;
        public int limit_type; /// 限购类型 0：无限购 1：常显 2：日限购 3：周限购 4：月限购 5：年限购
        public int used; /// 已购买数量
        public int reset_time;/// 重置时间 格式 1735560600:2025-01-01 10:10:00
        public int product_type;/// 商品类型 0：普通商品 1：视频分享

        /// <summary>
        /// 正在进行订单数量, -1代表没有订单，大于0代表有订单正在进行
        /// </summary>
        public int has_unfinished_order;



    }

    /// <summary>
    /// 排行榜信息类
    /// </summary>
    public class PointSystemRankConfig
    {
        /// <summary>
        /// 排行榜id
        /// </summary>
        public string rank_id;

        /// <summary>
        /// 排行榜名称
        /// </summary>
        public string title;

        /// <summary>
        /// 排行榜描述
        /// </summary>
        public string desc;

        /// <summary>
        /// 排行榜类型
        ///      1-社团榜
        ///      2-联赛榜
        ///      3-全服榜
        /// </summary>
        public int rank_type;

        /// <summary>
        /// 排行榜刷新时间
        /// </summary>
        public string cron;

        /// <summary>
        /// rank_type = 2 时间间隔后更新榜单，单位小时
        /// </summary>
        public int interval;

        /// <summary>
        /// 排序规则
        ///      0-默认
        /// </summary>
        public int position;

        /// <summary>
        /// 起始时间 时间戳
        /// </summary>
        public long begin_time;

        /// <summary>
        /// 结束时间 时间戳
        /// </summary>
        public long end_time;

        /// <summary>
        /// 0-"创建中"
        ///      1-"准备中"
        ///      2-"进行中"
        ///      3-"结束中"
        ///      4-"已结束"
        ///      5-"待刷新"
        ///      6-"已过期"
        /// </summary>
        public int status;
    }

    /// <summary>
    /// 排行榜信息类
    /// </summary>
    public class PointSystemRankInfo
    {
        /// <summary>
        /// 角色openID
        /// </summary>
        public string sdk_open_id;

        /// <summary>
        /// 角色游戏id
        /// </summary>
        public string role_id;

        /// <summary>
        /// 角色游戏名字
        /// </summary>
        public string role_name;

        /// <summary>
        /// 角色游戏服务器id
        /// </summary>
        public string server_id;

        /// <summary>
        /// 视频播放地址
        /// </summary>
        public string play_url;

        /// <summary>
        /// 角色排名
        /// </summary>
        public int rank;

        /// <summary>
        /// 排行榜价值/点赞数
        /// </summary>
        public int value;

        /// <summary>
        /// 角色名次变化说明
        /// </summary>
        public string position;

        /// <summary>
        /// 不要
        /// </summary>
        public long hot;

        /// <summary>
        /// 视频封面地址
        /// </summary>
        public string cover_url;
    }

    /// <summary>
    /// 自身排名类
    /// </summary>
    public class PointSystemRoleRankInfo
    {
        /// <summary>
        /// 角色排名
        /// </summary>
        public int rank;

        /// <summary>
        /// 排行榜价值，如点赞数
        /// </summary>
        public long value;
    }


#endif
