/*
 * Drives startup after LaunchBase has run. It registers fonts and the language branch and asks for
 * a language if none is chosen. It then shows the loading UI, optionally a debug server picker,
 * and finally initializes the SDK and runs the resource download before loading DLLs.
 */
using App;
using System;
using UnityEngine;
namespace Basketball
{
    public class Launch : LaunchBase
    {
        protected override void StartGame()
        {
            UIForceSelectLanguageView.RegisterFont();
            UIForceSelectLanguageView.SetLanguageBranch();
            
            if (!Defines.LanguageSelected)
            {
                // CheckUpdate is passed in as the handler, so the update flow resumes only when
                // the language view invokes it.
                UIForceSelectLanguageView.Init(new App.Parameter("handler", new Action(this.CheckUpdate)));
            }
            else
            {
                CheckUpdate();
            }
        }
        void CheckUpdate()
        {
            DownloadUICtrl.ShowLoadingProgressUI();
            if (SymbolDefines.Has("USE_DEBUG"))
            {
                SymbolDefines.AddDefines("USE_DEBUGUI");
                // In USE_DEBUG builds the server picker appears only with USE_DEBUG_SERVER or in
                // the editor; otherwise, as in release builds, the update starts at once.
                if (SymbolDefines.Has("USE_DEBUG_SERVER") || SymbolDefines.Has("UNITY_EDITOR"))
                {
                    UIDebugServerView.Init(new App.Parameter("handler", new Action(this.StartUpdate)));
                }
                else
                {
                    this.StartUpdate();
                }
            }
            else
            {
                this.StartUpdate();
            }
        }

   
        void StartUpdate()
        {
            // All later steps run inside the SDK init callback: create the download controller,
            // set DownloadCallback, then run StartUpdate as a coroutine on this object.
            SDKLaunch.InitSDK(()=> {
                //接着执行下载，已经读写，更新，检测内存卡，检测可用闪存等相关操作
                DownLoadCtrl downLoad = new DownLoadCtrl();
                // The callback is assigned before the coroutine starts, so it is in place when the
                // download completes and a new AppMain loads the DLLs.
                downLoad.DownloadCallback = () => {
                    Debug.Log("DownLoadCtrl >> 资源更新下载完成");
                    new AppMain().LoadDLLs();
                };
                StartCoroutine(downLoad.StartUpdate());
            });
        }
    }
}
