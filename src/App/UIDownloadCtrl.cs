/*
 * Provides the startup presentation helpers: a persistent controller that loads the resource
 * dependency reader, and static methods that start splash, background and full-screen videos.
 * Awake makes the newest instance the global Instance and keeps it across scene loads, and
 * ShowLoadingProgressUI creates one when none exists. The video methods fill a UIScreenVideoData
 * and pass it to UIScreenVideoView.Init. The splash path keeps its player and renderer in static
 * fields, which the two Close methods stop and hide. The debug and download views borrow Instance
 * to run their coroutines.
 */
using FairyGUI;
using UnityEngine;
using UnityEngine.Events;
using SDK;
using RenderHeads.Media.AVProVideo;
using System.IO;
using Basketball.Res;
using System.Threading.Tasks;

namespace App
{
    /// <summary>
    /// Settings for one video view; callers overwrite the type, flags and path before passing it
    /// on.
    /// </summary>
    public class UIScreenVideoData
    {
        public UIDownloadViewType m_ViewType = UIDownloadViewType.Background_Video;
        public string videoPath = "create_pf.mp4";
        public string videoType = "";
        public bool m_EnableSkip = false;
        public bool m_EnableMute = false;
        public bool m_EnableLooper = false;
    }

	public class DownloadUICtrl : MonoBehaviour
    {
        /// <summary>
        /// Set by Awake, so it points to the most recently awoken controller.
        /// </summary>
        public static DownloadUICtrl Instance;

        public static System.Action OnSplashVideoFinished;
        public static PlaylistMediaPlayer listPlayer;
        public static ApplyToMesh vidoRender;

        void Awake()
        {
            Instance = this;
            GameObject.DontDestroyOnLoad(gameObject);
        }

        public ResourceReader DepInfoReader { get; set; }
        /// <summary>
        /// Both lookups return null until DepInfoReader has been assigned.
        /// </summary>
        public AssetBundleDesc GetAbInfoByFileHash(string abFileHash)
        {
            if (DepInfoReader == null)
            {
                return null;
            }

            return DepInfoReader.GetAbInfoByFileHash(abFileHash);
        }

        public AssetBundleDesc GetAbInfoByFileName(string abFileName)
        {
            if (DepInfoReader == null)
            {
                return null;
            }

            return DepInfoReader.GetAbInfoByFileName(abFileName);
        }

        /// <summary>
        /// Without AB_MODE, an editor-backed reader is stored in DepInfoReader and handed to the
        /// callback before any await. In AB_MODE the reader file name is hashed into
        /// "&lt;hash&gt;.ab", the persistent-data copy is preferred over the streaming one, and the
        /// bundle loads asynchronously; that branch only hands the reader to the callback and never
        /// assigns DepInfoReader. Because the method is async void it cannot be awaited, so results
        /// arrive only through the callback, which receives null on failure.
        /// </summary>
        public async void LoadLocalReader(string readerFileName, System.Action<ResourceReader> callback)
        {
            if (!SymbolDefines.Has("AB_MODE"))
            {
                DepInfoReader = new ResourceReader();
                DepInfoReader.InitializeEditor();
                callback?.Invoke(DepInfoReader);
                return;
            }

            string fileName = string.Format("{0}.ab", HashUtil.Get(readerFileName));
            string FullPath = string.Format("{0}{1}", Defines.PersistentDataPath, fileName);
            if (!File.Exists(FullPath))
                FullPath = string.Format("{0}{1}", Defines.StreamingDataPath, fileName);

            var request = AssetBundle.LoadFromFileAsync(FullPath, 0, HashUtil.GetHashCode(fileName));
            // Polls every 200 ms until the load completes, resuming through the await instead of
            // blocking the frame.
            while (!request.isDone)
            {
                await Task.Delay(200);
            }
            AssetBundle ab = request.assetBundle;
            if (ab == null)
            {
                Debug.LogError("load file faild! -> " + readerFileName + ",fullPath=" + FullPath);
                callback?.Invoke(null);
                return;
            }
            // Only the first text asset in the bundle is used. The bundle is unloaded together
            // with its assets after the reader has parsed the text and the callback has run.
            TextAsset textFile = ab.LoadAllAssets<TextAsset>()[0];
            if (textFile == null)
            {
                Debug.LogError("load file faild! -> " + readerFileName + ",fullPath=" + FullPath);
                callback?.Invoke(null);
                ab.Unload(true);
                return;
            }
            ResourceReader reader = new ResourceReader();
            reader.Initialize(textFile.text);
            callback?.Invoke(reader);
            ab.Unload(true);
        }
        /// <summary>
        /// 视频开场视频（黑屏转圈圈）
        /// </summary>
        public static void ShowSplashList(System.Action onFinished)
        {
            // After the prefab is instantiated, the player and renderer are found by type in the
            // scene and kept in static fields for CloseSplashView and CloseVideoView. Each call
            // replaces OnSplashVideoFinished, and the listener calls whichever callback is current
            // when the playlist finishes.
            GameObject.Instantiate(Resources.Load("VideoCom/VideoCom_Background_Playlist"));
            OnSplashVideoFinished = onFinished;
            listPlayer = GameObject.FindObjectOfType<PlaylistMediaPlayer>();
            vidoRender = GameObject.FindObjectOfType<ApplyToMesh>();
            listPlayer.Events.AddListener((MediaPlayer mp, MediaPlayerEvent.EventType eType, ErrorCode code) =>
            {
                if (eType == MediaPlayerEvent.EventType.PlaylistFinished)
                {
                    OnSplashVideoFinished?.Invoke();
                }
            });
        }
        /// <summary>
        /// 播放视频
        /// type==UIDownloadViewType.Background_Video 代表背景视频，背景视频下方绑定完整条加载
        /// type==UIDownloadViewType.FullScreen_Video 代表全屏视频，全屏视频下方绑定开始游戏按钮
        /// </summary>
        /// <param name="type">UIDownloadViewType</param>
        /// <param name="enableMute">是否静音</param>
        /// <param name="enableSkip">是否允许跳过</param>
        /// <param name="looperPlay">是否循环播放</param>
        public static void ShowView(UIDownloadViewType type, bool enableMute, bool enableSkip, bool looperPlay)
        {
            UIScreenVideoData videoData = new UIScreenVideoData();
            videoData.m_ViewType = type;
            videoData.m_EnableMute = enableMute;
            videoData.m_EnableSkip = enableSkip;
            videoData.m_EnableLooper = looperPlay;
            videoData.videoPath = "login.mp4";
            // Indexed by Defines.Language: 2 selects the _en file, and values of 4 or more log an
            // error and show nothing.
            var videoNames = new string[]
            {
                "login_1920x1080.mp4",
                "login_1920x1080.mp4",
                "login_1920x1080_en.mp4",
                "login_1920x1080.mp4"
            };
            if (Defines.Language >= videoNames.Length)
            {
                Debug.LogError("DownloadUICtrl.ShowView: Defines.Language is out of range.");
                return;
            }
            videoData.videoPath = videoNames[Defines.Language];

            // The view type is passed both as "viewType" and inside videoData.
            Parameter param = new Parameter("viewType", type);
            param.Add("videoData", videoData);
            UIScreenVideoView.Init(param);
        }
        /// <summary>
        /// 展示加载条UI
        /// </summary>
        public static void ShowLoadingProgressUI()
        {
            // Adding the component runs Awake, which sets Instance before the view opens.
            if (Instance == null)
            {
                var go = new GameObject("Download");
                go.AddComponent<DownloadUICtrl>();
            }
            UIDownloadView.Init();
        }
        /// <summary>
        /// 更新视频，背景视频加载
        /// </summary>
        public static void ShowVideoByDownloadResource()
        {
            // Skipped in review status; otherwise the muted, skippable, looping background video
            // opens before the progress view.
            if (Defines.ReviewStatus == true)
                return;
            DownloadUICtrl.ShowView(UIDownloadViewType.Background_Video, true, true, true);
            DownloadUICtrl.ShowLoadingProgressUI();
        }
        /// <summary>
        /// 提审视频
        /// </summary>
        public static void ShowVideoByReviewStatus()
        {
            if (Defines.ReviewStatus == false)
                return;
            // Only iOS TAIYOU builds show the review video. The Close call needs
            // UIDownloadView.Instance, which UIDownloadView.Init sets.
            if (SymbolDefines.Has("USE_TAIYOU") && Application.platform == RuntimePlatform.IPhonePlayer)
            {
                DownloadUICtrl.ShowView(UIDownloadViewType.FullScreen_Video, true, false, true);
                UIDownloadView.Instance.Close(); // 关闭更新进度条
            }
        }
        /// <summary>
        /// 播放宣传视频
        /// </summary>
        /// <param name="callback">播放完自动回调</param>
        public static void ShowVideoByCG(System.Action callback = null)
        {
            Debug.Log("ShowVideoByCG");
            UIScreenVideoData videoData = new UIScreenVideoData();
            videoData.m_ViewType = UIDownloadViewType.FullScreen_Video;
            videoData.m_EnableMute = false;
            videoData.m_EnableSkip = true;
            videoData.m_EnableLooper = false;
            videoData.videoType = "CG";
            var videoNames = new string[]
            {
                "login_cg_1920x1080.mp4",
                "login_cg_1920x1080.mp4",
                "login_cg_1920x1080.mp4",
                "login_cg_1920x1080.mp4"
            };
            // As in ShowView, a value of 4 or more shows no video; the callback still runs.
            if (Defines.Language >= videoNames.Length)
            {
                Debug.LogError("DownloadUICtrl.ShowVideoByCG: Defines.Language is out of range.");
                callback?.Invoke();
                return;
            }
            videoData.videoPath = videoNames[Defines.Language];
            // SDK builds override the language choice with login.mp4.
            if (SymbolDefines.Has("USE_TTSDK") || SymbolDefines.Has("USE_JJSDK"))
            {
                videoData.videoPath = "login.mp4";
            }
            Parameter param = new Parameter("viewType", videoData.m_ViewType);
            param.Add("videoData", videoData);
            param.Add("handler", callback);
            UIScreenVideoView.Init(param);
        }

        /// <summary>
        /// 关闭播放器UI
        /// </summary>
        public static void CloseSplashView()
        {
            // Both static fields stay null until ShowSplashList has run, which is why they are
            // checked.
            if (listPlayer != null)
            {
                listPlayer.Stop();
            }
            if (vidoRender != null && vidoRender.MeshRenderer != null)
            {
                vidoRender.MeshRenderer.enabled = false;
            }
        }
        /// <summary>
        /// 关闭播放器UI
        /// </summary>
        public static void CloseVideoView()
        {
            if (listPlayer != null) 
            {
                listPlayer.Stop();
            }
            if (vidoRender != null && vidoRender.MeshRenderer != null)
            {
                vidoRender.MeshRenderer.enabled = false;
            }
            // This broadcast is the only difference from CloseSplashView. UIDownloadView
            // subscribes to it but has no case that handles it.
            ObserverEvent.SendMessageCommand(NoticeConstApp.NOTICE_SCREEN_VIDEO_FINISHED, null);
        }
    }
}
