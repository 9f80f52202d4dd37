using System;
using UnityEngine;
using System.Collections.Generic;

namespace App
{
    /// <summary>
    /// 全局定义
    /// </summary>
    public class Defines
    {
        // 是否使用LOG输出
        public const bool LogEnable = false;

        public const string IdentifyKey = "AppIdentifyKey";
        public static string DebugCmdText = string.Empty;

        public static bool UseDebugCmd(string str)
        {
            return !string.IsNullOrEmpty(DebugCmdText) && DebugCmdText.Contains(str);
        }

        #region Version

        // 提审阶段有问题
        public static bool ReviewStatus = false;
        public static bool SDKTestStatus = false;
        public static bool RepairStatus = true;

        // 更新开关
        public static bool UpdateEnable { get { return !SymbolDefines.HasUseDebug || CDNType != "NOCDN"; } }

        public static Version AppVersion = new Version("2.11.1");

        // 资源版本
        public static string ResUpdateVersion = "2.11.1";

        // SVN版本
        public static string BuildSVNVersion = "119751";

        // 识别符
        public static long Identification = 638548234924561230;


        public static string VersionString
        {
            get
            {
                if (!string.IsNullOrEmpty(ResUpdateVersion))
                {
                    return ResUpdateVersion;
                }

                return AppVersion.ToString();
            }
        }
        public static int LanguageID = 0;

        #endregion Version
        // 本地多语言
        public static int Language
        {
            get
            {
                var defaultValue = (int)LanguageType.CN;
                if (SymbolDefines.Has("USE_IXMETRA_NA"))
                {
                    defaultValue = (int)LanguageType.EN;
                }
                else if (SymbolDefines.Has("USE_IXMETRA"))
                {
                    defaultValue = (int)LanguageType.TC;
                }
                if (!Utils.HasKey("used_language"))
                {
                    return defaultValue;
                }
                return Utils.GetInt("used_language");
            }
            set
            {
                Utils.SetInt("used_language", value);
            }
        }

        public static bool LanguageSelected
        {
            get
            {
                if (SymbolDefines.Has("USE_IXMETRA"))
                {
                    if (Application.isEditor)
                        return false;

                    return Utils.HasKey("used_language");
                }
                return true;
            }
        }

        public static string DevVersion = "Prod-Google";
        public static string CDNType = "USE_MAINUPDATE"; // NOCDN USE_DEVUPDATE USE_HADTOUPDATE USE_TESTUPDATE // USE_MAINUPDATE
        public static string ServerType = "LOGIN_TWZ"; // LOGIN_USZ LOGIN_TWZ  LOGIN_CUSTOM
        public static string ASSERT_VERSION { get { return "UnzipAssetVersion_" + CDNType; } }

        // 启动超时时间（0 关闭检查）
        public static int TimeOutNumber = 0;
        public static bool TimeOutEnable { get { return TimeOutNumber > 0; } }
        public static int[] CDNTimeOut = new int[] { };

        // CDN地址
        public static string[] TWCDNArrays
        {
            get
            {
                if (!SymbolDefines.Has("USE_IXMETRA_NA"))
                {
                    if (CDNType == "USE_DEVUPDATE")
                    {
                        return new string[]{
                            "https://patch1.dev.example/tx_hw_patch/bgame/dev_tw/",
                            "https://patch2.dev.example/tx_hw_patch/bgame/dev_tw/",
                        };
                    }
                    else if (CDNType == "USE_TESTUPDATE")
                    {
                        return new string[]{
                            "http://cdn1.game.example/test/",
                            "http://cdn2.game.example/test/",
                            "http://cdn1.game.example/test/",
                            "http://cdn2.game.example/test/",
                        };
                    }
                    else
                    {
                        return new string[]{
                            "http://cdn1.game.example/online/",
                            "http://cdn2.game.example/online/",
                            "http://cdn1.game.example/online/",
                            "http://cdn2.game.example/online/",
                        };
                    }
                }
                else
                {
                    if (CDNType == "USE_DEVUPDATE")
                    {
                        return new string[]{
                            "https://patch1.dev.example/tx_hw_patch/bgame/dev_us/",
                            "https://patch2.dev.example/tx_hw_patch/bgame/dev_us/",
                        };
                    }
                    else if (CDNType == "USE_TESTUPDATE")
                    {
                        return new string[]{
                            "http://cdn1.game.example/us-test/",
                            "http://cdn2.game.example/us-test/",
                            "http://cdn1.game.example/us-test/",
                            "http://cdn2.game.example/us-test/",
                        };
                    }
                    else
                    {
                        return new string[]{
                            "http://cdn1.game.example/us-online/",
                            "http://cdn2.game.example/us-online/",
                            "http://cdn1.game.example/us-online/",
                            "http://cdn2.game.example/us-online/",
                        };
                    }
                }
            }
        }

        public static string[] ZJ_ResourceCDNArrays
        {
            get
            {
                if (CDNType == "USE_DEVUPDATE")
                {
                    return new string[]{
                        "https://patch1.dev.example/tx_hw_patch/bgame/dev/",
                        "https://patch2.dev.example/tx_hw_patch/bgame/dev/",
                    };
                }
                else if (CDNType == "USE_MAINUPDATE")
                {
                    return new string[]{
                        "http://lf3-bcdn-cn.dailygn.com/obj/rt-game-lf/bgame/online/",
                        "http://lf1-bcdn-cn.dailygn.com/obj/rt-game-lf/bgame/online/",
                        "http://lf6-bcdn-cn.dailygn.com/obj/rt-game-lf/bgame/online/",
                        "http://lf9-bcdn-cn.dailygn.com/obj/rt-game-lf/bgame/online/",
                    };
                }
                else
                {
                    return new string[]{
                        "http://lf3-bcdn-cn.dailygn.com/obj/rt-game-lf/bgame/test/",
                        "http://lf1-bcdn-cn.dailygn.com/obj/rt-game-lf/bgame/test/",
                        "http://lf6-bcdn-cn.dailygn.com/obj/rt-game-lf/bgame/test/",
                        "http://lf9-bcdn-cn.dailygn.com/obj/rt-game-lf/bgame/test/",
                    };
                }
            }
        }

        public static string[] ZJ_CacheCDNArrays
        {
            get
            {
                if (CDNType == "USE_DEVUPDATE")
                {
                    return new string[]{
                        "https://patch1.dev.example/tx_hw_patch/bgame/dev/",
                        "https://patch2.dev.example/tx_hw_patch/bgame/dev/",
                    };
                }
                else if (CDNType == "USE_MAINUPDATE")
                {
                    return new string[]{
                        "http://lf3-bcdn-cn.dailygn.com/obj/sf-game-lf/bgame/online/",
                        "http://lf1-bcdn-cn.dailygn.com/obj/sf-game-lf/bgame/online/",
                        "http://lf6-bcdn-cn.dailygn.com/obj/sf-game-lf/bgame/online/",
                        "http://lf9-bcdn-cn.dailygn.com/obj/sf-game-lf/bgame/online/",
                    };
                }
                else
                {
                    return new string[]{
                        "http://lf3-bcdn-cn.dailygn.com/obj/sf-game-lf/bgame/test/",
                        "http://lf1-bcdn-cn.dailygn.com/obj/sf-game-lf/bgame/test/",
                        "http://lf6-bcdn-cn.dailygn.com/obj/sf-game-lf/bgame/test/",
                        "http://lf9-bcdn-cn.dailygn.com/obj/sf-game-lf/bgame/test/",
                    };
                }
            }
        }

        // CDN地址
        public static string[] JJCDNArrays
        {
            get
            {
                if (CDNType == "USE_DEVUPDATE")
                {
                    return new string[]{
                        "https://patch1.dev.example/tx_hw_patch/bgame/dev/",
                        "https://patch2.dev.example/tx_hw_patch/bgame/dev/",
                    };
                }
                else if (CDNType == "USE_MAINUPDATE")
                {
                    return new string[]{
                        "https://cache1.game.example/prd/",
                        "https://cache2.game.example/prd/",
                    };
                }
                else
                {
                    return new string[]{
                        "https://cache1.game.example/test/",
                        "https://cache2.game.example/test/",
                    };
                }
            }
        }

        // CDN资源版本优先
        public static string[] ResourceCDNArrays
        {
            get
            {
                return TWCDNArrays;
            }
        }

        // CDN缓存版本优先
        public static string[] CacheCDNArrays
        {
            get
            {
                return TWCDNArrays;
            }
        }

        // 资源平台
        public static string Platform
        {
            get
            {
#if UNITY_EDITOR
                return "Android/";
#elif UNITY_ANDROID
                return "Android/";
#elif UNITY_IPHONE
                return "IPhone/";
#else
            return "Android/";
#endif
            }
        }

        // 可执行资源模式：
        //      IOS: WWW/Documents/data/v1/xxx
        //      安卓: WWW/files/data/v1/xxx
        // 计算资源路径模式：
        //      IOS:Documents/data/v1/xxx

        /// <summary>
        /// 应用包数据目录: 可执行数据
        /// </summary>
        public static string StreamingPathForWWW
        {
            get
            {
#if UNITY_EDITOR || UNITY_STANDALONE_WIN
                return "file://" + Application.dataPath + "/StreamingAssets";
#else
                if (Application.platform == RuntimePlatform.Android)
                {
                    return "jar:file://" + Application.dataPath + "!/assets";
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    return "file://" + Application.dataPath + "/Raw";
                }

                return "file://" + Application.dataPath + "/StreamingAssets";
#endif
            }
        }

        /// <summary>
        /// 应用包数据目录: 基于WWW类只读方式的包目录
        /// </summary>
        public static string StreamingDataPathForWWW
        {
            get { return string.Format("{0}/{1}/v1/", Defines.StreamingPathForWWW, BundleDirName); }
        }

        /// <summary>
        /// SD卡缓存路径(android)：
        ///      /storage/emulated/0/android/data/com.xxx.xxx/cache目录来缓存sdcard大T-Fone上的文件。
        /// 应用可写数据目录:  可写数据/补丁
        /// 
        /// 应用内存读写目录：
        ///     IOS: /var/mobile/Containers/Data/Application/48460B2D-065E-4935-AD16-48C9F6FEAB73/Documents/data/v1
        ///     安卓: /data/data/<package name>/files/data/v1
        /// 其他等效写法： storageDirectory = ctx.getFilesDir().getAbsolutePath();  //即为  /data/data/<package name>/files
        ///              internalCacheDirectory = ctx.getCacheDir().getAbsolutePath();   //即为   /data/data/<package name>/cache
        /// 
        /// 计算资源路径模式：
        ///     IOS: file:///var/mobile/Containers/Data/Application/48460B2D-065E-4935-AD16-48C9F6FEAB73/Documents/
        ///     安卓: file:///data/data/<package name>/files/
        /// </summary>
        /// <value>The persistent data path.</value>
        public static string PersistentDataPath
        {
            get
            {
                if (SymbolDefines.HasUseDebug)
                {
                    if (CDNType == "USE_DEVUPDATE")
                    {
                        return string.Format("{0}/{1}/{2}/", Application.persistentDataPath, "dev", BundleDirName);
                    }
                    else if (CDNType == "USE_TESTUPDATE")
                    {
                        return string.Format("{0}/{1}/{2}/", Application.persistentDataPath, "test", BundleDirName);
                    }
                    else if (CDNType == "EXTRA_ZJ204")
                    {
                        return string.Format("{0}/{1}/{2}/", Application.persistentDataPath, "zj204", BundleDirName);
                    }
                    else if (CDNType == "EXTRA_ZJ219")
                    {
                        return string.Format("{0}/{1}/{2}/", Application.persistentDataPath, "zj219", BundleDirName);
                    }
                }
                return string.Format("{0}/{1}/", Application.persistentDataPath, BundleDirName);
            }
        }


        /// <summary>
        /// 本地手机存储目录: 应用包数据目录: 以文件读取方式
        /// </summary>
        public static string StreamingDataPath
        {
            get { return string.Format("{0}/{1}/v1/", Application.streamingAssetsPath, BundleDirName); }
        }

        public static string PersistentDataPathForWWW(string persistentDataPath)
        {
            return string.Format("file://{0}", persistentDataPath);
        }

        public const string BundleDirName = "data";
        public const string FileListName = BundleDirName + "/config/filelist.json";
        public const string UpdateFileName = BundleDirName + "/config/updatefilelist.json";

        public static readonly string VideoPath = Application.streamingAssetsPath + "/video/";
        public static readonly string VideoPathForWWW = StreamingPathForWWW + "/video/";



        public static string GetRootResourcePath(int index)
        {
            return string.Format("{0}{1}resource/{2}/", GetResourceCdnName(index), Platform, VersionExtraString);
        }
        public static string GetRemoteVersion(int index)
        {
            return GetRootResourcePath(index) + ChangeFileName("version.json");
        }
        public static string GetRootCachePath(int index)
        {
            return string.Format("{0}{1}cache/{2}/", GetCacheCdnName(index), Platform, VersionExtraString);
        }


        // 更新IP
        public static void CheckCDNPriority(string priorityStr)
        {
        }

        // 检查IP优先级
        public static void CheckCDNTimeout(string timeoutStr)
        {
        }

        // 获取随机资源服务器
        private static string GetResourceCdnName(int index)
        {
            return ResourceCDNArrays[index];
        }

        // 获取随机缓存服务器
        private static string GetCacheCdnName(int index)
        {
            return CacheCDNArrays[index];
        }

        static string _VersionExtraString;

        // 资源地址版本追加
        public static string VersionExtraString
        {
            get
            {
                if (string.IsNullOrEmpty(_VersionExtraString))
                {
                    _VersionExtraString = VersionString + ExtraSuffix;//资源更新版本
                }
                return _VersionExtraString;
            }
        }

        public static string ExtraSuffix
        {
            get
            {
                if (CDNType == "EXTRA_ZJ204")
                {
                    return "zj204";
                }
                else if (CDNType == "EXTRA_ZJ219")
                {
                    return "zj219";
                }
                return string.Empty;
            }
        }

        public static void CheckAppIdentifyKey()
        {
            if (Utils.HasKey(IdentifyKey))
            {
                var res = System.Convert.ToInt64(Utils.GetString(IdentifyKey));
                if (res < Identification)
                {
                    Debug.LogWarning("CheckAppIdentifyKey >> RemoveData Old Cache: " + $"oldIdentifiy = {res} , App.Defines.Identification = {Identification}");
                    ClearOldCache();
                    SetNewIdentifyKey();
                }
                else
                {
                    Debug.LogWarning("CheckAppIdentifyKey >> " + $"oldIdentifiy = {res} , App.Defines.Identification = {Identification}");
                }
            }
            else
            {
                Debug.LogWarning("CheckAppIdentifyKey >> RemoveData Init");
                ClearOldCache();
                SetNewIdentifyKey();
            }
        }

        public static void SetNewIdentifyKey()
        {
            Utils.SetString(IdentifyKey, Identification.ToString());
            Debug.Log("SetNewIdentifyKey >> " + Identification + ",Local=" + Utils.GetString(IdentifyKey));
        }

        public static void SetUnzipStatus(int unzipId)
        {
            Utils.SetInt(ASSERT_VERSION, unzipId);
            Debug.Log("SetUnzipStatus >> " + $"{unzipId}, local mUnzipId={Utils.GetInt(ASSERT_VERSION)}");
        }

        public static void ClearUnzipStatus()
        {
            Utils.RemoveData(ASSERT_VERSION);
        }

        public static void ClearAppIdentifyKey()
        {
            Utils.RemoveData(IdentifyKey);
        }


        #region 登陆服地址

        /// <summary>
        /// 删除资源文件夹等
        /// </summary>
        public static void ClearOldCache()
        {
            Utils.DeleteDirectory(Defines.PersistentDataPath);
            ClearUnzipStatus();
            ClearAppIdentifyKey();
        }

        // 文件名追加时间戳，避免缓存
        public static string ChangeFileName(string file)
        {
            return string.Format("{0}?_={1}", file, DateTime.Now.Ticks);
        }

        public static Dictionary<string, string> Servers = new Dictionary<string, string>()
        {
            { "LOGIN_TWZ"   , "login.game.example:9300"},
            { "LOGIN_USZ"   , "us-login.game.example:9300"},//美西服务器地址
            { "LOGIN_TW341" , "203.0.113.10:10101"},
            { "LOGIN_TW342" , "203.0.113.10:10102"},
            { "LOGIN_TW343" , "203.0.113.10:10103"},
            { "LOGIN_TW344" , "203.0.113.10:10104"},
            { "LOGIN_TW345" , "203.0.113.10:10105"},
            { "LOGIN_TW346" , "203.0.113.10:10106"},
            { "LOGIN_TW347" , "203.0.113.10:10107"},
            { "LOGIN_TW348" , "203.0.113.10:10108"},
            { "LOGIN_TW021" , "203.0.113.21:10100"},
            { "LOGIN_TW022" , "203.0.113.21:10101"},
            { "LOGIN_TW023" , "203.0.113.21:10102"},
            { "LOGIN_TW031" , "203.0.113.22:10100"},
            { "LOGIN_TW032" , "203.0.113.22:10101"},
            { "LOGIN_TW041" , "203.0.113.23:10100"},
            { "LOGIN_TW042" , "203.0.113.23:10101"},
            { "LOGIN_TW051" , "203.0.113.24:10100"},
            { "LOGIN_TW052" , "203.0.113.24:10101"},
            { "LOGIN_TW061" , "203.0.113.25:10100"},
            { "LOGIN_TW062" , "203.0.113.25:10101"},
            { "LOGIN_TW071" , "203.0.113.26:10100"},
            { "LOGIN_TW072" , "203.0.113.26:10101"},
            { "LOGIN_TW081" , "203.0.113.27:10100"},
            { "LOGIN_TW082" , "203.0.113.27:10101"},

            { "LOGIN_GC1" , "100.64.25.21:10100"},
            { "LOGIN_GC2" , "100.64.25.21:10102"},
            { "LOGIN_GC3" , "100.64.25.21:10103"},
            { "LOGIN_GC4" , "100.64.25.21:10104"},

            { "LOGIN_DEV_A" , "100.64.25.88:10100"},
            { "LOGIN_DEV_B"         , "100.64.25.38:10101"},
            { "LOGIN_DEV"         , "100.64.10.210:10100"},
            { "LOGIN_CUSTOM"     , "100.64.10.210:10100"},
            { "LOGIN_ROBOT"    , "203.0.113.30:16100"},
            { "LOGIN_DEV_C"         , "100.64.25.88:10102"},
            { "LOGIN_YACE"    , "203.0.113.31:18888"},
            { "LOGIN_DEV_D"         , "100.64.25.70:10100"},

            { "LOGIN_DEV_E"         , "100.64.25.20:10100"},
        };

        private static string mLoginServerUrl;
        private static string mLoginServerName;
        public const string LAST_LOGIN_SERVER_NAME = "LAST_LOGIN_SERVER_NAME";

        public static string LoginServerUrl
        {
            get
            {
                if (string.IsNullOrEmpty(mLoginServerUrl))
                    mLoginServerUrl = GetLoginIpByName(LoginServerName);

                return mLoginServerUrl;
            }
            set { mLoginServerUrl = value; }
        }
        public static string LoginServerName
        {
            get
            {
                if (string.IsNullOrEmpty(mLoginServerName))
                {
                    if (SymbolDefines.HasUseDebug)
                    {
                        mLoginServerName = ServerType;
                    }
                    else if (CDNType == "EXTRA_ZJ204")
                    {
                        mLoginServerName = "LOGIN_ZJ204";
                    }
                    else if (CDNType == "EXTRA_ZJ219")
                    {
                        mLoginServerName = "LOGIN_ZJ219";
                    }
                    else
                    {
                        mLoginServerName = ServerType;
                    }
                }
                return mLoginServerName;
            }
            set { mLoginServerName = value; }
        }

        public static string GetLoginIpByName(string name)
        {
            if (Servers.ContainsKey(name))
                return Servers[name];
            return Servers[Defines.ServerType];
        }

        #endregion
    }

    #region AppEvent
    /// <summary>
    /// 设备默认消息
    /// </summary>
    public class Message : IMessage
    {
        private int m_id;
        private object m_body;
        public Message()
        {

        }

        public void SetMsg(int id, object body)
        {
            m_id = id;
            m_body = body;
        }
        public int ID { get { return m_id; } }
        public object Body { get { return m_body; } set { m_body = value; } }
    }

    /// <summary>
    /// 应用内广播事件控制
    /// </summary>
    public class ObserverEvent
    {
        /// <summary>
        /// id-函数
        /// </summary>
        private static IDictionary<IObserver, List<int>> m_MessageDict = new Dictionary<IObserver, List<int>>();
        /// <summary>
        /// 多线程锁
        /// </summary>
        protected static object lockObj = new object();

        /// <summary>
        /// 注册事件
        /// </summary>
        /// <param name="observer"> </param>
        /// <param name="commandNames"> 事件列表 </param>
        public static void RegisterCommand(IObserver observer, List<int> commandNames)
        {
            if (observer == null || commandNames == null)
                return;

            lock (lockObj)
            {
                if (m_MessageDict.ContainsKey(observer))
                {
                    List<int> messageNames = null;
                    if (m_MessageDict.TryGetValue(observer, out messageNames))
                    {
                        for (int i = 0; i < commandNames.Count; ++i)
                        {
                            if (!messageNames.Contains(commandNames[i]))
                            {
                                messageNames.Add(commandNames[i]);
                            }
                        }
                        return;
                    }
                }
                else
                {
                    m_MessageDict.Add(observer, new List<int>(commandNames));
                }
            }

        }

        /// <summary>
        /// 取消事件注册
        /// </summary>
        public static void UnRegisterCommand(IObserver observer)
        {
            if (observer == null)
                return;

            lock (lockObj)
            {
                if (m_MessageDict.ContainsKey(observer))
                {
                    List<int> messageNames = null;
                    if (m_MessageDict.TryGetValue(observer, out messageNames))
                    {
                        messageNames.Clear();
                        m_MessageDict.Remove(observer);
                    }
                }
            }
        }

        public static void SendMessageCommand(NoticeConstApp message, object body = null)
        {
            Message msg = new Message();
            msg.SetMsg((int)message, body);
            SendMessageCommand(msg);
        }

        public static void SendMessageCommand(int message, object body = null)
        {
            Message msg = new Message();
            msg.SetMsg(message, body);
            SendMessageCommand(msg);
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        private static void SendMessageCommand(IMessage note)
        {
            List<IObserver> resultList = new List<IObserver>();
            lock (lockObj)
            {
                foreach (var kvp in m_MessageDict)
                {
                    if (kvp.Value.Contains(note.ID))
                        resultList.Add(kvp.Key);
                }
            }

            if (resultList != null && resultList.Count > 0)
            {
                for (int i = 0; i < resultList.Count; ++i)
                {
                    resultList[i].OnMessage(note);
                }
            }
            resultList = null;
        }
    }
    #endregion
}
