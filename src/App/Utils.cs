/*
 * Static helpers for a Unity game built on FairyGUI. The main pieces are a name-keyed cache of
 * UIObject instances with matching dispose calls, notice-box shortcuts that all end in
 * UIUpdateBoxView.Init, screen-ratio classification with a fringe offset for 21:10 layouts, and
 * null-tolerant child lookups for listeners, text, gray, visibility and touch. It also wraps
 * PlayerPrefs, JsonFx, network reachability, an HTTP GET coroutine, file writing and hashing.
 * Shared state is the uiObjects dictionary plus the lazily cached _ratiotype and _fringeShift.
 * Objects should be fetched through the Get methods and released through the matching Dispose
 * methods, and InitFringeLayout must be paired with ResetFringeLayout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using FairyGUI;
using Pathfinding.Serialization.JsonFx;
using UnityEngine;
using UnityEngine.Networking;
using File = System.IO.File;

namespace App
{
    public class Utils
    {
        // 添加一个UIObject集合，用于记录创建的UIObject。
        private static readonly Dictionary<string, UIObject> uiObjects = new Dictionary<string, UIObject>();

        /// <summary>
        /// Tolerance for matching CUR_RATIO to a target ratio; for example 1920x1080 gives 1.7778,
        /// which is within 0.12 of 16/9. Targets 2.0, 2.1667 and 2.2222 lie closer together than
        /// this, so one screen can match several flags.
        /// </summary>
        public const float RATIO_INTERVER = 0.12f;

        /// <summary>
        /// Values are exposed as plain ints through RatioType and compared against these casts.
        /// </summary>
        public enum Table_RatioType
        {
            R16_9 = 0,
            R2_1 = 1,
            R21_10 = 2,
            R4_3 = 3,
            Max = 4
        }

        ///  屏幕宽高比
        public static readonly float CUR_RATIO = 1f * Screen.width / Screen.height;

        ///  16:9
        private static readonly bool IS_16_9 = Mathf.Abs(CUR_RATIO - 16f / 9f) < RATIO_INTERVER;

        ///  2:1
        private static readonly bool IS_2_1 = Mathf.Abs(CUR_RATIO - 2f) < RATIO_INTERVER;

        ///  21:10
        private static readonly bool IS_216_100 = Mathf.Abs(CUR_RATIO - 2.1666667f) < RATIO_INTERVER;

        ///  4:3
        private static readonly bool IS_4_3 = Mathf.Abs(CUR_RATIO - 4f / 3f) < RATIO_INTERVER;

        ///  20:9
        public static readonly bool IS_20_9 = Mathf.Abs(CUR_RATIO - 2.2222223f) < RATIO_INTERVER;

        /// <summary>
        /// Looks up by viewName but stores under the created object's ViewName, so later calls hit
        /// the cache only when the two agree.
        /// </summary>
        public static UIObject GetUIObject(string viewName)
        {
            if (!uiObjects.TryGetValue(viewName, out var obj))
            {
                obj = UIObject.Create(viewName);
                uiObjects.Add(obj.ViewName, obj);
            }

            return obj;
        }

        /// <summary>
        /// A null argument does nothing; otherwise the object is disposed and its ViewName entry
        /// removed, so the next GetUIObject builds a fresh instance.
        /// </summary>
        public static void DisposeUIObject(UIObject obj)
        {
            if (obj != null)
                obj.Dispose();

            if (obj != null && uiObjects.ContainsKey(obj.ViewName))
                uiObjects.Remove(obj.ViewName);
        }

        #region box

        /// <summary>
        /// Keying by BoxID lets several instances of the same view exist at once, one per box id.
        /// </summary>
        public static UIObject GetBoxUIObject(string viewName, string BoxID)
        {
            if (!uiObjects.TryGetValue(BoxID, out var obj))
            {
                obj = UIObject.Create(viewName);
                uiObjects.Add(BoxID, obj);
            }

            return obj;
        }

        /// <summary>
        /// The entry for BoxID is removed even when obj is null, and obj is not checked against the
        /// object stored under that id.
        /// </summary>
        public static void DisposeBoxUIObject(UIObject obj, string BoxID)
        {
            if (obj != null)
                obj.Dispose();

            if (uiObjects.ContainsKey(BoxID))
                uiObjects.Remove(BoxID);
        }

        /// <summary>
        /// All arguments are packed into one Parameter as alternating name/value pairs, which
        /// UIUpdateBoxView.Init reads by those names.
        /// </summary>
        public static void UpdateBoxUI(string key, ENoticeBoxType boxType, Action ok, Action cancel,
            Parameter parameter,
            params object[] values)
        {
            UIUpdateBoxView.Init(new Parameter("key", key, "type", boxType, "ok", ok, "cancel", cancel, "parameter",
                parameter,
                "values", values));
        }

        /// <summary>
        /// Shortcut with no cancel callback and no extra Parameter.
        /// </summary>
        public static void UpdateBoxUI(string key, ENoticeBoxType boxType, Action ok, params object[] values)
        {
            UpdateBoxUI(key, boxType, ok, null, null, values);
        }

        /// <summary>
        /// Here values reaches the full overload as a null array rather than an empty one.
        /// </summary>
        public static void UpdateBoxUI(string key, ENoticeBoxType boxType, Action ok, Action cancle)
        {
            UpdateBoxUI(key, boxType, ok, cancle, null, null);
        }

        #endregion

        /// <summary>
        /// 退出游戏（原有的）
        /// </summary>
        public static void QuitGame()
        {
            Debug.Log("QuitApplication >> QuitGame");
            // The quit notice goes out before Application.Quit so that listeners can react first.
            ObserverEvent.SendMessageCommand(NoticeConstApp.NOTICE_GAME_QUIT_NOTIFY, null);
            Application.Quit();
            try
            {
                Debug.Log("QuitApplication >> exit(0)");
                // On Android the process is also ended through java.lang.System.exit(0), called
                // via AndroidJavaClass. Any exception from that call is logged rather than
                // rethrown.
                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidJavaClass jc = new AndroidJavaClass("java.lang.System");
                    jc.CallStatic("exit", 0);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>
        /// 退出游戏【原有的】
        /// </summary>
        public static void QuitGameShowOriginDialog()
        {
            // Confirming the box runs QuitGame. No cancel callback is given, so dismissing the box
            // runs nothing.
            UpdateBoxUI("QuitGame_Desc", ENoticeBoxType.NormalRichType, () => { QuitGame(); });
        }

        /// <summary>
        /// 退出游戏【需要展示渠道的退出弹窗】
        /// </summary>
        public static void QuitGameShowSDKDialog()
        {
            // If the channel SDK exposes a QuitShowDialog method, the channel's own dialog is used
            // and nothing else happens here; otherwise the built-in box is shown.
            var SDKMethod = SDK.SDKManager.Instance.GetMethods(SDK.SDKManager.ChannelSDK);
            var methodName = SDK_OnMsgCmd.QuitShowDialog.ToString();
            if (SDKMethod != null && SDKMethod.HasMethod(methodName))
            {
                SDKMethod.Invoke(methodName);
            }
            else
            {
                QuitGameShowOriginDialog();
            }
        }

        #region ui

        /// <summary>
        /// 屏幕实际使用类型
        /// </summary>
        public static int RatioType
        {
            get
            {
                // Computed once and cached, with -1 meaning not yet computed. Checks run in the
                // order 21:10, 2:1, 16:9, 4:3, and the first match wins, falling back to R2_1. For
                // example, 2.1 matches both 2:1 and 21:10 but yields R21_10, and 20:9 (2.222,
                // 0.056 from 2.1667) also yields R21_10. A 3:2 screen (1.5) is 0.278 from 16:9 and
                // 0.167 from 4:3, so it matches nothing and gets R2_1. IS_20_9 is not consulted.
                if (_ratiotype == -1)
                    _ratiotype = IS_216_100 ? (int) Table_RatioType.R21_10 :
                        IS_2_1 ? (int) Table_RatioType.R2_1 :
                        IS_16_9 ? (int) Table_RatioType.R16_9 :
                        IS_4_3 ? (int) Table_RatioType.R4_3 : (int) Table_RatioType.R2_1;
                return _ratiotype;
            }
        }

        /// <summary>
        /// -1 marks the value as uncomputed; the valid results are 0 to 3.
        /// </summary>
        private static int _ratiotype = -1;

        private static int _fringeShift = -1; // 记录一次

        /// <summary>
        /// ipx需左右偏移的间距
        /// </summary>
        public static int FringeShift
        {
            get
            {
                // Cached so that InitFringeLayout and ResetFringeLayout shift by the same amount
                // even if Screen.height changes between them.
                if (_fringeShift == -1)
                {
                    float ScreenHeight = Screen.height;
                    float orgHeight = 1280f;

                    var _sceneRate = orgHeight / ScreenHeight;
                    // Scales 57 by 1280/height, capped at 57. A height of 1080 gives 67.4, capped
                    // to 57. A height of 1440 gives 50.67, truncated to 50, and 2560 gives 28.
                    _fringeShift = Math.Min(57, (int) (57f * _sceneRate));
                }

                return _fringeShift;
            }
        }

        /// <summary>
        /// 设置刘海截断区域层级的位置，避免被内容挡住
        /// </summary>
        /// <param name="gcom"></param>
        public static void InitFringeLayout(GComponent gcom)
        {
            // Only layouts classified as R21_10 are adjusted.
            if (RatioType != (int) Table_RatioType.R21_10)
                return;
            // Children FringeL1 to FringeL10 move right and FringeR1 to FringeR10 move left, and
            // missing children are skipped. Each call shifts again, so it must run once per
            // matching ResetFringeLayout.
            for (var i = 1; i < 11; i++)
            {
                var FringeL = gcom.GetChild("FringeL" + i);
                var FringeR = gcom.GetChild("FringeR" + i);
                if (FringeL != null) FringeL.x += FringeShift;
                if (FringeR != null) FringeR.x -= FringeShift;
            }
        }

        /// <summary>
        /// 界面关闭时重置回去，防止污染数据
        /// </summary>
        /// <param name="gcom"></param>
        public static void ResetFringeLayout(GComponent gcom)
        {
            // Reverses InitFringeLayout exactly, relying on RatioType and FringeShift returning
            // their cached values.
            if (RatioType != (int) Table_RatioType.R21_10)
                return;
            for (var i = 1; i < 11; i++)
            {
                var FringeL = gcom.GetChild("FringeL" + i);
                var FringeR = gcom.GetChild("FringeR" + i);
                if (FringeL != null) FringeL.x -= FringeShift;
                if (FringeR != null) FringeR.x += FringeShift;
            }
        }
        #endregion

        #region Listener

        /// <summary>
        /// With clear left true, every existing item-click handler on the list is dropped first;
        /// pass false to add alongside them.
        /// </summary>
        public static void AddListListener(GList list, EventCallback1 click, bool clear = true)
        {
            if (list != null)
            {
                if (clear)
                    list.onClickItem.Clear();
                list.onClickItem.Add(click);
            }
        }

        /// <summary>
        /// The named child must exist, because its asList is read directly after GetChild.
        /// </summary>
        public static void AddListListener(GComponent gCom, string gObjectName, EventCallback1 click,
            bool clear = true)
        {
            if (gCom != null)

                AddListListener(gCom.GetChild(gObjectName).asList, click, clear);
        }

        /// <summary>
        /// With clear set, this removes all click handlers on the object, including ones added
        /// elsewhere.
        /// </summary>
        public static void AddListener(GObject obj, EventCallback0 click, bool clear = true)
        {
            if (obj != null)
            {
                if (clear) obj.onClick.Clear();
                obj.onClick.Add(click);
            }
        }

        public static void AddListener(GComponent gCom, string gObjectName, EventCallback0 click, bool clear = true)
        {
            if (gCom != null)
            {
                AddListener(gCom.GetChild(gObjectName), click, clear);
            }
        }

        /// <summary>
        /// A missing child reaches the GObject overload as null, which ignores it.
        /// </summary>
        public static void AddListener(GComponent gCom, string gObjectName, EventCallback1 click, bool clear = true)
        {
            if (gCom != null)
                AddListener(gCom.GetChild(gObjectName), click, clear);
        }

        public static void AddListener(GObject obj, EventCallback1 click, bool clear = true)
        {
            if (obj != null)
            {
                if (clear) obj.onClick.Clear();
                obj.onClick.Add(click);
            }
        }

        #endregion

        #region Button

        public static void SetBtnActive(GComponent gButton, bool bActive)
        {
            if (gButton == null) return;
            gButton.enabled = bActive;
        }

        /// <summary>
        /// Unlike the single-object overload, this one needs both GCom and the named child to be
        /// non-null.
        /// </summary>
        public static void SetBtnActive(GComponent GCom, string btnName, bool bActive)
        {
            SetBtnActive(GCom.GetChild(btnName).asCom, bActive);
        }

        #endregion

        #region Object

        /// <summary>
        /// A null gCom is logged and ignored, but the named child must exist.
        /// </summary>
        public static void SetGray(GComponent gCom, string gObjectName, bool useGray)
        {
            if (gCom == null)
            {
                Debug.LogError("SetGray  gCom is Null");
                return;
            }

            gCom.GetChild(gObjectName).grayed = useGray;
        }

        public static void SetGray(GObject obj, bool useGray)
        {
            if (obj == null)
            {
                Debug.LogError("SetGray  gCom is Null");
                return;
            }

            obj.grayed = useGray;
        }

        public static void SetTextField(GTextField obj, string text)
        {
            if (obj != null)
                obj.text = text;
        }

        //设置子节点 textfiled
        public static void SetTextField(GComponent gCom, string gObjectName, string text)
        {
            // A null gCom is silently ignored; a missing child is logged.
            if (gCom != null)
            {
                GObject obj = gCom.GetChild(gObjectName);
                if (obj == null)
                {
                    Debug.LogError("Not find gObjectName = " + gObjectName);
                    return;
                }

                obj.asTextField.text = text;
            }
        }

        public static void SetRichTextField(GComponent gCom, string gObjectName, string text)
        {
            if (gCom != null)
            {
                GObject obj = gCom.GetChild(gObjectName);
                if (obj == null)
                {
                    Debug.LogError("Not find gObjectName = " + gObjectName);
                    return;
                }

                obj.asRichTextField.text = text;
            }
        }

        public static void SetLable(GComponent gCom, string gObjectName, string text)
        {
            if (gCom != null)
            {
                gCom.GetChild(gObjectName).asLabel.text = text;
            }
        }

        /// <summary>
        /// Tries text field, then label, then rich text, and writes to the first cast that
        /// succeeds. Objects of any other type are left unchanged without a log.
        /// </summary>
        public static void SetText(GComponent gCom, string gObjectName, string text)
        {
            if (gCom != null)
            {
                GObject obj = gCom.GetChild(gObjectName);
                if (obj == null)
                {
                    Debug.LogError("Not find gObjectName = " + gObjectName);
                    return;
                }

                if (obj.asTextField != null)
                    obj.asTextField.text = text;
                else if (obj.asLabel != null)
                    obj.asLabel.text = text;
                else if (obj.asRichTextField != null)
                    obj.asRichTextField.text = text;
            }
        }

        public static void SetVisible(GComponent gCom, string gObjectName, bool visible)
        {
            if (gCom != null)
            {
                GObject obj = gCom.GetChild(gObjectName);
                if (obj == null)
                {
                    // There is no return here; the null then reaches SetVisible(GObject), which
                    // ignores it.
                    Debug.LogError("not found " + gObjectName);
                }

                SetVisible(obj, visible);
            }
        }

        public static void SetVisible(GObject gObj, bool visible)
        {
            if (gObj != null)
                gObj.visible = visible;
        }

        public static void SetTouchable(GComponent gCom, string gObjectName, bool touchable)
        {
            if (gCom != null)
            {
                GObject obj = gCom.GetChild(gObjectName);
                if (obj == null)
                {
                    Debug.LogError("SetTouchable not found " + gObjectName);
                    return;
                }

                obj.touchable = touchable;
            }
        }
        #endregion

        #region Local Storage

        public static int GetInt(string key)
        {
            // PlayerPrefs returns 0 for a missing key, so use HasKey to tell "absent" from a
            // stored zero.
            return PlayerPrefs.GetInt(key);
        }

        public static bool HasKey(string key)
        {
            return PlayerPrefs.HasKey(key);
        }

        public static void SetInt(string key, int value)
        {
            // Each setter deletes the key, writes the new value, then calls Save, which flushes to
            // disk on every call.
            PlayerPrefs.DeleteKey(key);
            PlayerPrefs.SetInt(key, value);
            PlayerPrefs.Save();
        }

        public static void SetFloat(string key, float value)
        {
            PlayerPrefs.DeleteKey(key);
            PlayerPrefs.SetFloat(key, value);
            PlayerPrefs.Save();
        }

        public static float GetFloat(string key)
        {
            return PlayerPrefs.GetFloat(key);
        }

        public static string GetString(string key)
        {
            return PlayerPrefs.GetString(key);
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.DeleteKey(key);
            PlayerPrefs.SetString(key, value);
            PlayerPrefs.Save();
        }

        public static void RemoveData(string key)
        {
            PlayerPrefs.DeleteKey(key);
            PlayerPrefs.Save();
        }

        public static void RemoveAllData()
        {
            // Unlike RemoveData, this does not call Save afterwards.
            PlayerPrefs.DeleteAll();
        }

        #endregion

        #region JSON

        //--------------------------------------------------------------------
        //  JSON序列化
        //--------------------------------------------------------------------

        public static T JsonDeserialize<T>(string value)
        {
            // Thin wrappers over JsonFx so that callers do not reference its reader and writer
            // types directly.
            return JsonReader.Deserialize<T>(value);
        }


        public static string JsonSerialize(object obj)
        {
            return JsonWriter.Serialize(obj);
        }


        public static string JsonSerialize(object obj, bool PrettyPrint)
        {
            JsonWriterSettings settings = new JsonWriterSettings();
            StringBuilder output = new StringBuilder();
            settings.PrettyPrint = PrettyPrint;
            // The using block disposes the writer before the builder is read, so the output is
            // complete when returned.
            using (JsonWriter writer = new JsonWriter(output, settings))
                writer.Write(obj);
            return output.ToString();
        }

        #endregion

        #region http请求

        public static bool NetAvailable
        {
            // These reflect only the kind of connection Unity reports, not whether a given server
            // can be reached.
            get { return Application.internetReachability != NetworkReachability.NotReachable; }
        }

        public static bool IsWifi
        {
            get { return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static bool IsGPRS
        {
            get { return Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork; }
        }

        /// <summary>
        /// Must be run as a coroutine. The callback receives the request after a 10-second timeout
        /// or a response, whatever the outcome, so callers must check its result themselves. A null
        /// callback is skipped.
        /// </summary>
        public static IEnumerator ProcessHttpTask(string url, Action<UnityWebRequest> endCallback)
        {
            UnityWebRequest www = UnityWebRequest.Get(url);
            www.timeout = 10; // 设置超时
            yield return www.SendWebRequest();
            endCallback?.Invoke(www);
        }

        #endregion

        #region File
        /// <summary>
        /// 返回文件内容的MD5散列值
        /// <param name="file">File to process</param>
        /// <returns>String representation of processed file byte contents (not file contents) converted to hexadecimal</returns>
        public static string Md5file(string file)
        {
            try
            {
                FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read);
                byte[] retVal = new MD5CryptoServiceProvider().ComputeHash(fs);
                fs.Close();

                StringBuilder sb = new StringBuilder();
                for(int i = 0; i<retVal.Length; i++)
                {
                    // Each digest byte becomes two lowercase hex digits, so a 16-byte MD5 yields
                    // 32 characters.
                    sb.Append(retVal[i].ToString("x2"));
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing file or IO error, is rethrown as a plain
                // Exception carrying only the original message.
                throw new Exception("md5file() fail, error:" + ex.Message);
            }
        }
        
        /// <summary>
        /// 创建目录
        /// </summary>
        public static void CreateDirectory(string path)
        {
            // Expects a file path and creates its parent folder; for example, "a/b/c.txt" creates
            // "a/b".
            string fileDire = Path.GetDirectoryName(path);
            if (!Directory.Exists(fileDire))
            {
                Directory.CreateDirectory(fileDire);
            }
        }

        /// <summary>
        /// 删除整个目录
        /// </summary>
        public static void DeleteDirectory(string path)
        {
            if (Directory.Exists(path))
            {
                // Recursive delete: all files and subfolders go with the directory.
                Directory.Delete(path, true);
            }
        }

        /// <summary>
        /// 主要供FileLoader写入使用
        /// </summary>
        public static bool WriteAllBytes(string fileName, byte[] bytes)
        {
            // The parent folder is created and any old file deleted before writing. Only the write
            // itself is inside the try, so failures in those earlier steps throw instead of
            // returning false.
            CreateDirectory(fileName);

            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }

            try
            {
                File.WriteAllBytes(fileName, bytes);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }

            return true;
        }

        public static bool WriteAllText(string fileName, string content)
        {
            CreateDirectory(fileName);

            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }

            try
            {
                File.WriteAllText(fileName, content);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }

            return true;
        }

        public static bool WriteFiles(WWW www, string fileName)
        {
            // Forwards the downloaded bytes, so the WWW request should be finished before this is
            // called.
            return WriteAllBytes(fileName, www.bytes);
        }

        #endregion


        //--------------------------------------------------------------------
        // 游戏管理
        //--------------------------------------------------------------------
        public static void ClearMemory()
        {
            // Resources.UnloadUnusedAssets returns an operation that is not awaited here, so asset
            // unloading finishes after this method returns.
            GC.Collect();
            Resources.UnloadUnusedAssets();
        }
    }
}
