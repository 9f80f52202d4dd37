/*
 * Shows the download progress page and updates it from broadcast notices. Init builds the page,
 * registers it with ObserverEvent for the IDs in MessageList and stores it in Instance. OnMessage
 * then drives the progress bar, the tip text and the repair button. Total size and speed arrive as
 * separate notices, and the size-and-speed text is redrawn only when a speed notice arrives. The
 * repair button asks for confirmation, clears the old cache and quits the game after a short
 * delay.
 */
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;
using System.Collections;
using UnityEngine.Networking;
using SDK;

namespace App
{
    /// <summary>
    /// 下载界面
    /// </summary>
    public class UIDownloadView : IObserver
    {
        public static UIDownloadView Instance;

        private UIObject uiObj;
        private GComponent GCom;

        //加载界面的控件
        private const string BGFile = "separate/loading|true"; //加载界面背景
        private GObject LoadingUI;
        private GProgressBar grogressBar;
        private GTextField gText;


        /// <summary>
        /// Builds a new list on every read. NOTICE_SCREEN_VIDEO_FINISHED is subscribed here, but
        /// OnMessage has no case for it.
        /// </summary>
        public List<int> MessageList
        {
            get
            {
                var msgList = new List<int>();
                msgList.Add((int)NoticeConstApp.NOTICE_UPDATE_PROGRESS);
                msgList.Add((int)NoticeConstApp.NOTICE_UPDATE_TIPS);
                msgList.Add((int)NoticeConstApp.NOTICE_DOWNLOAD_TIPS);
                msgList.Add((int)NoticeConstApp.NOTICE_NETWORK_SPEED);
                msgList.Add((int)NoticeConstApp.NOTICE_SCREEN_VIDEO_FINISHED);
                msgList.Add((int)NoticeConstApp.NOTICE_REPARI_VERSION);
                return msgList;
            }
        }
        public void OnMessage(IMessage message)
        {
            switch ((NoticeConstApp)message.ID)
            {
                case NoticeConstApp.NOTICE_UPDATE_PROGRESS:
                    grogressBar.visible = true;
                    // Body is unboxed as int, so senders must post an int.
                    grogressBar.value = (int)message.Body;
                    break;
                case NoticeConstApp.NOTICE_UPDATE_TIPS:
                    grogressBar.visible = false;
                    gText.visible = true;
                    // Body is a language key looked up in LanguageContent.config; Meepo status
                    // with review mode on iPhone replaces the text with a fixed tip.
                    gText.text = LanguageContent.config[(string)message.Body];
                    if (GameStatus.Status == StatusType.Meepo && Defines.ReviewStatus && Application.platform == RuntimePlatform.IPhonePlayer)
                    {
                        gText.text = "提示：长时间持球突破，会增加被抢断的概率，小心抢断，在恰当的时机传给队友";
                    }
                    break;
                case NoticeConstApp.NOTICE_DOWNLOAD_TIPS:
                    // Only stores the size; the text is rebuilt on the next speed notice.
                    mTotalSizeBytes = (int)message.Body;
                    break;
                case NoticeConstApp.NOTICE_NETWORK_SPEED:
                    mDownloadSpeedBytes = (int)message.Body;
                    SetLoadingData();
                    break;
                case NoticeConstApp.NOTICE_REPARI_VERSION:
                    DoRepairVersion();
                    break;
            }
        }

        //下载相关数据
        private int mDownloadSpeedBytes = -1;
        private int mTotalSizeBytes = 0;
        /// <summary>
        /// Instance is assigned only after OnInitialized has registered the observer and looked up
        /// the controls.
        /// </summary>
        public static void Init()
        {
            UIObject uiObj = Utils.GetUIObject("Download.Main");
            UIDownloadView win = new UIDownloadView();
            win.OnInitialized(uiObj);
            UIDownloadView.Instance = win;
        }
        public void Close()
        {
            if (uiObj == null)
                return;
            uiObj.RemoveFromStage();
            Utils.DisposeUIObject(uiObj);
            uiObj = null;
        }
        protected void OnInitialized(UIObject uiObj)
        {
            this.GCom = uiObj.Component;
            this.uiObj = uiObj;
            this.uiObj.AddToStage(true);

            Utils.InitFringeLayout(GCom);
            //创建观察者
            ObserverEvent.RegisterCommand(this, this.MessageList);

            LoadingUI = GCom.GetChild("LoadingUI");
            Utils.SetVisible(LoadingUI, true);

            grogressBar = GCom.GetChild("grogressBar").asProgress;
            grogressBar.value = 0;
            grogressBar.visible = true;

            gText = GCom.GetChild("txtTips").asTextField;
            gText.text = LanguageContent.config[ConstLang.GameUpdate_SDK_Init];
            gText.visible = true;

            var buttonRepair = GCom.GetChild("buttonRepair");
            buttonRepair.onClick.Add(OnClickRepairVersion);
            buttonRepair.visible = Defines.RepairStatus;
            buttonRepair.text = LanguageContent.config[ConstLang.Repair_Game_Button];
        }
        /// <summary>
        /// Sizes are divided down to whole KB, then shown as MB with one decimal from 1024 KB up.
        /// Example: 5,000,000 bytes gives 4882 KB and "4.8M"; 512,000 bytes per second gives
        /// "500k/s"; the initial speed of -1 truncates to 0 and shows "0k/s".
        /// </summary>
        private void SetLoadingData()
        {
            string sizeText = string.Empty;
            var totalSizeKB = mTotalSizeBytes / 1024;
            if (totalSizeKB < 1024)
            {
                sizeText = totalSizeKB + "KB";
            }
            else
            {
                sizeText = (totalSizeKB / 1024f).ToString("F1") + "M";
            }
            string speedText = string.Empty;
            var speedKB = mDownloadSpeedBytes / 1024;
            if (speedKB < 1024)
            {
                speedText = speedKB + "k/s";
            }
            else
            {
                speedText = (speedKB / 1024f).ToString("F1") + "M/s";
            }
            //更新进度条界面显示文案

            if (GameStatus.Status == StatusType.Meepo)
            {
                if (Defines.ReviewStatus && Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    gText.text = "提示：长时间持球突破，会增加被抢断的概率，小心抢断，在恰当的时机传给队友";
                }
                else
                {
                    gText.text = string.Format(LanguageContent.config[ConstLang.Meepo_Download_Ing], sizeText, speedText);
                }
            }
            else
            {
                gText.text = string.Format(LanguageContent.config[ConstLang.UILoad_Download_Ing], sizeText, speedText);
            }
        }



        private void DoRepairVersion()
        {
            // Visibility follows Defines.RepairStatus as it stands when the notice arrives.
            Utils.SetVisible(GCom, "buttonRepair", Defines.RepairStatus);
        }

        private void OnClickRepairVersion()
        {
            // Only the first action passed here does anything: it clears the old cache and
            // schedules the quit. The second action is empty.
            Utils.UpdateBoxUI(ConstLang.Repair_Game_Desc, ENoticeBoxType.ThreeButtonType, () =>
            {
                Defines.ClearOldCache();
                Debug.Log("SetNewIdentifyKey >> "+Defines.ASSERT_VERSION+"="+Utils.GetInt(Defines.ASSERT_VERSION)+", Identification="+ Utils.GetString("AppIdentifyKey"));
                // The delay runs on DownloadUICtrl.Instance because this class is not a
                // MonoBehaviour.
                DownloadUICtrl.Instance.StartCoroutine(this.DelayQuitGame());
            }, () => { }); 
        }
        IEnumerator DelayQuitGame(float seconds = 0.5f)
        {
            yield return new WaitForSeconds(seconds);
            Debug.Log("SetNewIdentifyKey >> " + Defines.ASSERT_VERSION + "=" + Utils.GetInt(Defines.ASSERT_VERSION) + ", Identification=" + Utils.GetString("AppIdentifyKey"));
            Utils.QuitGame();
        }
    }
}
