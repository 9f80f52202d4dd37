using UnityEngine;

/// <summary>
/// Device and channel fields. Every field starts as an empty string rather than null.
/// </summary>
public class SDKDefine
{
    public string ChannelOp = "";
    public string Channel = "";
    public string DeviceID = "";
    public string InstallID = "";
    public string VersionCode = "";
    public string OSVersion = "";
    public string RealPackageName = "";
    public string SecureHeaders = "";//玩家的secureheader，用于传到安卓上报
}

public class JJSDKMsg//0是初始化 -1是登陆，1是关闭登录界面（取消），2是展示补单界面，3是请求支付 ，4是打开H5界面，5是退出游戏 6是获取设备信息 。7是请求aaid。8是请求打开客服
{
    public int type;
    public int code;//1成功 -1失败
    public string result;
}

#pragma warning disable 0649
/// <summary>
/// Base for replies from the native side. Subclasses add the fields for a single command. These
/// fields are never assigned in this code, which is why warning 0649 is turned off around these
/// types.
/// </summary>
public class CmdRet
{
    public int cmd;        //命令一定要填充并使用SDKFrame.JSBase.JSCmdBase(一定要继承)中的命令，以确保命令唯一无重复
    public int code;       //普通命令的ret返回通道
    public string data;    //普通命令的data返回通道
    public int intData;    //int的返回通道
    public float floatData;    //float的返回通道
    public string strData;     //string的返回通道

    public int errorCode;  //错误代码
    public string errorMsg;//错误信息
    public bool succ;      //成功返回
    public string cmdName; //异常处理的cmdName
}


/// <summary>
/// permissions and grantResults arrive as single strings. isAllGranted carries the combined answer.
/// </summary>
public class RequestPermission : CmdRet
{
    public string permissions;

    public string grantResults;

    public bool isAllGranted;

    /// <summary>
    /// 调用申请的时间，从JAVA那边传过来，暂时无用，留作备份
    /// </summary>
    public long requestTime;
}


public class DeviceFoldScreen : CmdRet
{
    public int newWidthPlusHeight;
    public int currentWidthPlusHeight;
    public int heightPixels;
    public int widthPixels;
}

/// <summary>
/// app is created up front, so its fields can be read before any config has been filled in.
/// </summary>
public class AndroidConfig
{
    public AndroidConfig_App app = new AndroidConfig_App();
}

/// <summary>
/// Field names are in lower snake case. Renaming any of them breaks name-based mapping to the
/// config keys.
/// </summary>
public class AndroidConfig_App
{
    public bool is_debug;
    public bool is_private;
    public string app_id;
    public string channel;
    public string screen_orientation;
    public string is_depackage_namebug;
    public string app_name;
    public string main_activity;
    public int splash_interval;
    public bool has_splash;
    public bool is_need_visitor;
    public int gsdk_init_timeout;
}

#pragma warning restore 0649

public enum SDKDialogID
{
    SDKInitNoticeTip = 1, // SDK初始化失败提示
}

/// <summary>
/// dialogId defaults to 1, and the three button labels default to empty strings rather than null.
/// </summary>
public class NativeDialogParam
{
    public int dialogId = (int)SDKDialogID.SDKInitNoticeTip;
    public bool showIcon = false;
    public string positiveBtn = "";
    public string negativeBtn = "";
    public string neutralBtn = "";
    public bool cancelable;
    public string title;
    public string content;
}





//===============使用SDK需要添加的类==============

#region ZJ

public class ZJLoginData
{
    /// <summary>
    /// 已登录的时间
    /// </summary>
    public int AccumulateTime;

    /// <summary>
    /// 结束禁止游戏的时间
    /// </summary>
    public long BanEndTime;

    /// <summary>
    /// 当前宵禁时间是 开始 时间
    /// </summary>
    public long CurFewBeginTime;

    /// <summary>
    /// 当前宵禁时间是 结束 时间
    /// </summary>
    public long CurFewEndTime;
}
#endregion


/// <summary>
/// userId (long), userID (string) and UserID (int) are three separate fields that differ only by
/// case and type. Keep the exact casing when reading or setting them.
/// </summary>
public class LoginJsonData : CmdRet
{
    /// <summary>
    /// Only RequestToken starts as an empty string. The other strings stay null until they are
    /// filled.
    /// </summary>
    public string RequestToken = string.Empty;
    public string message;    //错误返回描述
    public string token;      //返回的token
    public int userType;      //玩家的账目类型
    public string channel;    //渠道
    public string channelId;  //渠道UID
    public bool isGuest;      //是否游客
    public long userId;        //用户ID
    public long loginTime;      //登录时间
    public bool isVerified;   //是否身份验证
    public int identityType;  //登录类型
    public bool isBound;      //是否第一次进行绑定
    public bool hasPwd;       //是否有登录密码
    public int ttUserId;      //头条UserId用于分享后服务器记录分享信息因为Openid
    public bool isGuestEntrance;  // 是否游客登录入口， 否则游客账号入口
    public string userName;        // 用户昵称
    public string userID;          // 用户唯一标识
    public string advid;
    public bool isFirstBind;       //是否第一次进行绑定

	//以下是新登录接口返回字段
	
	//登录返回属性
	public int UserID;			//用户游戏ID
	public string Nickname;		//用户游戏昵称
	public int FigureID;		//用户头像形象ID
	public int FormID;			//用户造型ID
	public int LoginType;		//用户登录渠道类型
	public int RegFlag;			//用户是新用户标记
	
	//弹窗返回
	public string tittle; //弹窗标题
	public string content;  // 弹窗说明
	public bool backLogin;  // 是否返回登录
	
	//URL跳转返回
	public string url;		//调用系统浏览器打开
}


/// <summary>
/// Sizes and speed are long values, so totals beyond the int range still fit. The two progress
/// values are separate floats, one for download and one for unzip.
/// </summary>
public class MeepoUpdateEvent : CmdRet
{
    public string eventName;
    public string eventMessage;
    public string eventDetail;

    public long totalSize;
    public long downloadedSize;
    public long downloadSpeed;

    public float downloadProgress;

    public float unZipingProgress;
}


/// <summary>
/// amount is counted in fen, so 6 yuan is sent as 600. currency may be left unset because CNY is
/// assumed. Values such as roleId and roleLevel are passed as strings, while roleVipLevel is an
/// int.
/// </summary>
public class PayParam
{
    /// <summary>
    /// 8关闭扫一扫功能，传"0" 不关闭传 "9998"//扫描设备成功后SDK会调用游戏方的该方法，把玩家的openId传进来
    /// </summary>
    public string sdkOpenId;
    /// <summary>
    /// 1.充值产品的ID
    /// </summary>
    public string productId;
    /// <summary>
    /// 2.充值账号的服务器ID
    /// </summary>
    public string serverId;
    /// <summary>
    /// 3.补充参数回调参数去除掉补单ID等剩余参数
    /// </summary>
    public string extraInfo;
    /// <summary>
    /// 4.充值金额，单位：分
    /// </summary>
    public long amount;
    /// <summary>
    /// 5.充值的货币代码
    /// 程序无需传币种，默认使用CNY
    /// </summary>
    public string currency;
    /// <summary>
    /// 6.当前游戏角色ID
    /// </summary>
    public string roleId;
    /// <summary>
    /// 7.当前游戏角色名称
    /// </summary>
    public string roleName;
    /// <summary>
    /// 8.当前游戏角色等级
    /// </summary>
    public string roleLevel;
    /// <summary>
    /// 9.角色的付费积分
    /// </summary>
    public int roleVipLevel;
    /// <summary>
    /// 10.当前游戏服的地区
    /// </summary>
    public string appRegion;
    /// <summary>
    /// 11.语言
    /// </summary>
    public string appLanguage;
    /// <summary>
    /// 12.活动酬谢码：游戏开发者填写，如果没有填0
    /// </summary>
    public string activity;
    /// <summary>
    /// 13.充值档位productId：游戏开发者选填
    /// </summary>
    public string pid;
}

/// <summary>
/// Holds only the order number.
/// </summary>
public class PayExtraInfo
{
    public string OrderID; //订单号
}

/// <summary>
/// Three separate order ids identify one payment: supplier, platform and game.
/// </summary>
public class SupplementInfo
{
    public int GoodsID;

    /// <summary>
    /// 没实名用一次天次数
    /// </summary>
    public string temp;

    public long payTime;
    /// <summary>
    /// money is a float, unlike PayParam.amount, which is a whole number of fen.
    /// </summary>
    public float money;
    public bool isPay;

    public string recoverPID;

    /// <summary>
    /// 供应商的订单id
    /// </summary>
    public string originalSupplierOrderId;

    /// <summary>
    /// 平台订单id
    /// </summary>
    public string originalPlatformOrderId;

    /// <summary>
    /// 游戏的订单id
    /// </summary>
    public string originalOrderId;
}
