/*
 * An abstract MonoBehaviour that runs the shared startup. Awake sets symbol defines and timing.
 * Start loads language text, registers the SDK, and then calls the subclass's StartGame, after the
 * video splash list when one is shown.
 */
using App;
using SDK;
using UnityEngine;


namespace Basketball
{
    public abstract class LaunchBase : MonoBehaviour
    {
        private void Awake()
        {
            SymbolDefines.Init_New();
            // A fixed step of 0.01 seconds gives 100 physics updates per second.
            Time.fixedDeltaTime = 0.01f;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }

        void Start()
        {
            DontDestroyOnLoad(this.gameObject);
           
            Defines.CheckAppIdentifyKey();
            LanguageContent.Load();
            SDKLaunch.RegisterSDK();
            if (SDKManager.HasVideoSplash())
            {
                DownloadUICtrl.ShowSplashList(() =>
                {
                    Debug.Log("关闭闪屏");
                    DownloadUICtrl.CloseSplashView();
                    StartGame();
                });
            }
            else
            {
                StartGame();
            }
        }

        protected abstract void StartGame();
    }
}
