/*
 * Shows a video page with an optional close button and mute button. Init builds the page, and
 * OnShow reads the video settings and completion callback, then finds or creates a prefab holding
 * an AVPro MediaPlayer, opens the file and places the prefab inside a graph through a GoWrapper.
 * The player's events drive the page: the first frame shows the video object, and finishing,
 * closing, a playlist end, an error or any error code calls CloseVideo. A
 * NOTICE_SCREEN_VIDEO_FINISHED message also calls CloseVideo. CloseVideo is the single teardown
 * path: it detaches the player, stops it, drops the wrapper, calls the callback and closes the
 * page.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using RenderHeads.Media.AVProVideo;
using System.IO;

namespace App
{
    public class UIScreenVideoView : IObserver
    {
        private UIObject uiObj;
        private GComponent GCom;
        /// <summary>
        /// OnShow reads fields of this value right away, so the "videoData" entry must be present.
        /// </summary>
        public UIScreenVideoData videoData;
        private System.Action handler;
        private UIScreenVideoControl videoControl;

        private MediaPlayer m_mediaPlayer;
        private GameObject m_videoObj;
        private GoWrapper m_VideoWrapper;
        private GGraph m_VideoGraph;
        private GButton m_closeBtn;
        private GButton m_muteBtn;
        /// <summary>
        /// Set only by SetViewActive; it turns true on the first frame and gates the tap that
        /// toggles the buttons.
        /// </summary>
        private bool m_isPlaying = false;

        /// <summary>
        /// Holds the view created by the latest Init, assigned after OnShow has already started
        /// playback.
        /// </summary>
        public static UIScreenVideoView Instance;

        /// <summary>
        /// Builds a new one-entry list on each read.
        /// </summary>
        public List<int> MessageList
        {
            get
            {
                List<int> list = new List<int>();
                list.Add((int)NoticeConstApp.NOTICE_SCREEN_VIDEO_FINISHED);
                return list;
            }
        }

        public void OnMessage(IMessage message)
        {
            if ((NoticeConstApp)message.ID == NoticeConstApp.NOTICE_SCREEN_VIDEO_FINISHED)
            {
                CloseVideo();
            }
        }

        public static void Init(Parameter parms)
        {
            var uiObj = Utils.GetUIObject("Download.ScreenVideoPage");
            UIScreenVideoView view = new UIScreenVideoView();
            view.OnInitialized(uiObj);
            view.OnShow(parms);
            Instance = view;
        }

        public void Close()
        {
            if (uiObj == null)
                return;

            ObserverEvent.UnRegisterCommand(this);
            uiObj.RemoveFromStage();
            Utils.DisposeUIObject(uiObj);
            uiObj = null;
        }

        protected void OnInitialized(UIObject uiObj)
        {
            GCom = uiObj.Component;
            this.uiObj = uiObj;
            this.uiObj.AddToStage();

            // The registration here is undone in Close.
            ObserverEvent.RegisterCommand(this, MessageList);

            Debug.Log("UIScreenVideoView >> init View ");
            m_VideoGraph = GCom.GetChild("roleGraph").asGraph;
            m_VideoGraph.focusable = true;
            m_VideoGraph.touchable = true;

            GComponent toolBar = GCom.GetChild("toolBar").asCom;
            videoControl = new UIScreenVideoControl(toolBar);
            // The control is still created and gets the player, but its toolbar starts hidden.
            Utils.SetVisible(toolBar, false);

            m_closeBtn = GCom.GetChild("CloseBtn").asButton;
            Utils.AddListener(m_closeBtn, CloseVideo);
            Utils.SetVisible(m_closeBtn, false);
            m_muteBtn = GCom.GetChild("MuteBtn").asButton;
            // The mute state follows the button's selected flag each time it is clicked.
            Utils.AddListener(m_muteBtn, () => { videoControl?.OnMute(m_muteBtn != null && m_muteBtn.selected); });
        }

        public void OnShow(object data)
        {
            var pm = (Parameter)data;
            this.videoData = pm.IsExist("videoData") ? (App.UIScreenVideoData)pm["videoData"] : null;
            this.handler = pm.IsExist("handler") ? (System.Action)pm["handler"] : null;
            // A "CG" video gets sorting order 2000, so it draws above components with a lower
            // order.
            if (this.videoData.videoType == "CG")
            {
                this.GCom.sortingOrder = 2000;
            }
            Debug.Log("UIScreenVideoView OnShow >> m_ViewType =" + videoData.m_ViewType + ", vedioPath=" + videoData.videoPath);

            Utils.SetVisible(m_closeBtn, false);
            Utils.SetVisible(m_muteBtn, false);
            // Only when skipping is allowed does a screen tap toggle the close button, and taps
            // before the first frame are ignored. The mute button is shown only if muting is
            // enabled and the close button is currently visible.
            if (this.videoData.m_EnableSkip)
            {
                Utils.AddListener(GCom, "FullScreenBtn", () =>
                {
                    if (m_isPlaying)
                    {
                        Utils.SetVisible(m_closeBtn, !m_closeBtn.visible);
                        Utils.SetVisible(m_muteBtn, this.videoData.m_EnableMute && m_closeBtn.visible);
                        Debug.Log("UIScreenVideoView >> 视频被点击了， skipVisible= " + m_closeBtn.visible);
                    }
                });
            }

            // ShowVideo must run first because it sets the player and video object that PlayVideo
            // uses.
            ShowVideo();
            PlayVideo();
        }

        public void CloseVideo()
        {
            // Stopping closes the media, which raises Closing; the page stops listening first.
            m_mediaPlayer?.Events.RemoveListener(PlayEvent);
            videoControl?.OnStop();
            m_VideoWrapper?.Dispose();
            m_VideoWrapper = null;
            handler?.Invoke();
            // Close returns early when the page is already gone, so the page teardown happens only
            // once.
            Close();
        }

        public void ShowVideo()
        {
            // The same path is used to find an existing object in the scene hierarchy and, when
            // none is found, to load the prefab from Resources.
            string prefabPath = "VideoCom/VideoCom_Background_StretchToFill";
            UIDownloadViewType videoType = videoData.m_ViewType;

            GameObject componentStageScreen = GameObject.Find(prefabPath);
            if (componentStageScreen == null)
            {
                componentStageScreen = GameObject.Instantiate(Resources.Load<GameObject>(prefabPath));
            }
            // The prefab must have a child named "mediaPlayer" that carries a MediaPlayer.
            m_mediaPlayer = componentStageScreen.transform.Find("mediaPlayer").GetComponent<MediaPlayer>();
            m_videoObj = componentStageScreen;

            m_mediaPlayer.Events.AddListener(PlayEvent);
            // Looping comes from videoData and is set before any media is opened.
            m_mediaPlayer.Loop = videoData.m_EnableLooper;

            Debug.Log("CUR_RATIO=" + Utils.CUR_RATIO + "," + (Utils.Table_RatioType)Utils.RatioType);

            if (videoType == UIDownloadViewType.Window)
            {
                // Only the Window type rescales the video surface; other types keep the prefab's
                // own scale.
                m_videoObj.transform.Find("VideoObj").localScale = new Vector3(95.3f, 1f, 53.6f);
            }
            m_videoObj.transform.localPosition = Vector3.zero;
            // The video stays hidden and taps are ignored until FirstFrameReady arrives.
            SetViewActive(false);
        }

        private void SetViewActive(bool viewActive)
        {
            m_isPlaying = viewActive;
            m_videoObj.transform.Find("VideoObj")?.gameObject?.SetActive(viewActive);
        }

        // 监听视频状态
        private void PlayEvent(MediaPlayer mp, MediaPlayerEvent.EventType eType, ErrorCode code)
        {
            switch (eType)
            {
                case MediaPlayerEvent.EventType.FinishedPlaying://播放完成。
                case MediaPlayerEvent.EventType.Closing:
                case MediaPlayerEvent.EventType.Error://发生错误。如视频格式不支持或文件找不到或路径问题等。
                case MediaPlayerEvent.EventType.PlaylistFinished:
                    Debug.Log("UIScreenVideoView >> 播放完成: m_ViewType = " + videoData.m_ViewType + ", code= " + code + ", eType=" + eType);
                    CloseVideo();
                    break;
                default:
                    // Any other event that carries an error code also ends the video.
                    if (code != ErrorCode.None)
                    {
                        Debug.Log("UIScreenVideoView >> 播放完成: m_ViewType = " + videoData.m_ViewType + ", code= " + code + ", eType=" + eType);
                        CloseVideo();
                    }
                    else if (eType == MediaPlayerEvent.EventType.FirstFrameReady)
                    {
                        SetViewActive(true);
                    }
                    break;
            }
        }

        private void PlayVideo()
        {
            // In this mode the file is found through its bundle entry. If the file exists in
            // persistent data, it is opened from there. Otherwise Defines.VideoPath plus the hash
            // name is used: as an absolute path when it contains "/obb/", and relative to
            // streaming assets when it does not.
            if (SymbolDefines.Has("AB_MODE"))
            {
                string abFileName = string.Format("data/video/{0}", videoData.videoPath);
                Basketball.Res.AssetBundleDesc abDesc = DownloadUICtrl.Instance.DepInfoReader.GetAbInfoByFileName(abFileName);
                if (abDesc == null)
                {
                    Debug.LogError("UIScreenVideoView >> video abInfo not find:  path = " + abFileName);
                    // With no bundle entry the page is torn down at once, and the return skips the
                    // wrapper and the toolbar setup.
                    CloseVideo();
                    return;
                }
                string videoFullPath = Basketball.Res.ResourceReader.GetPersistentDataPath(abDesc);
                Debug.Log("UIScreenVideoView >> PlayVideo:  videoName = " + videoFullPath + ", Exists=" + File.Exists(videoFullPath));

                // 当前AB包高版本已经下载完成
                if (File.Exists(videoFullPath))
                {
                    m_mediaPlayer.OpenMedia(MediaPathType.RelativeToPersistentDataFolder, videoFullPath);
                }
                else
                {
                    videoFullPath = Defines.VideoPath + abDesc.hashName;
                    Debug.Log("UIScreenVideoView >> PlayVideo:  videoName = " + videoFullPath);
                    // 当前AB包在OBB里标准路径读取
                    if (videoFullPath.Contains("/obb/"))
                    {
                        m_mediaPlayer.OpenMedia(MediaPathType.AbsolutePathOrURL, videoFullPath);
                    }
                    else
                    {
                        // 当前包在其他地方？
                        m_mediaPlayer.OpenMedia(MediaPathType.RelativeToStreamingAssetsFolder, videoFullPath);
                    }
                }
            }
            else
            {
                string videoFilePath = string.Format("{0}/data/video/{1}", Application.dataPath, videoData.videoPath);
                // When the file is absent nothing is opened, so no player event arrives and the
                // video stays hidden.
                if (File.Exists(videoFilePath))
                {
                    m_mediaPlayer.OpenMedia(MediaPathType.RelativeToDataFolder, videoFilePath);
                }
            }

            // The wrapper is created and attached to the graph once; later calls only point the
            // existing wrapper at the video object.
            if (m_VideoWrapper == null)
            {
                m_VideoWrapper = new GoWrapper(m_videoObj);
                m_VideoGraph.SetNativeObject(m_VideoWrapper);
            }
            else
            {
                m_VideoWrapper.SetWrapTarget(m_videoObj, false);
            }

            // 初始化进度条
            videoControl.OnStart(m_mediaPlayer);
        }
    }
}
