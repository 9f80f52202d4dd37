// Stand-in for the Taiyou channel SDK (GameTaiyou): the SDK object that the game's TaiyouSdk bridge calls.
// Init completes one frame later; login signs in a local user; the store and the web billing answer
// from the Billing setting (default unpaid); the account page, the floating menu and the language switch
// keep plain local state. Nothing is sent anywhere.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameTaiyou
{
    /// <summary>
    /// What the billing answers to a purchase or a web billing. Only a test's own call changes it.
    /// </summary>
    public enum BillingAnswer
    {
        /// <summary>The player does not pay: the store answers an error, the web billing page closes with a service cancel.</summary>
        Unpaid,
        /// <summary>The player pays: the store and the web billing answer success.</summary>
        Paid,
    }

    public class TaiyouSDK : MonoBehaviour
    {
        public delegate void ReceivedChangeLanguageDelegate(string lanName);
        public delegate void ReceivedResourceLanguageDelegate();
        public delegate void ReceivedloginSuccessDelegate(Dictionary<string, string> data, List<Dictionary<string, string>> recoverDepositList);
        public delegate void ReceivedApkBillingSuccessDelegate();
        public delegate void ReceivedPurchaseSuccessDelegate(SDKIAPResponse response);
        public delegate void ReceivedPurchaseErrorDelegate(SDKIAPResponse response);

        /// <summary>Billing answer for every purchase and web billing; default Unpaid.</summary>
        public static BillingAnswer Billing { get; set; } = BillingAnswer.Unpaid;

        /// <summary>
        /// Lost purchases handed to the game with each login answer (keys originalOrderId,
        /// originalPlatformOrderId, recoverPID, originalSupplierOrderId).
        /// </summary>
        public static List<Dictionary<string, string>> RecoverDepositList { get; } = new List<Dictionary<string, string>>();

        /// <summary>Share requests in order, e.g. "FB image: path".</summary>
        public static List<string> Shares { get; } = new List<string>();

        private static TaiyouSDK instance;
        private static int orderCounter;

        public static TaiyouSDK Instance
        {
            get
            {
                if (!instance)
                {
                    GameObject go = new GameObject("TaiyouSDK");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<TaiyouSDK>();
                    go.AddComponent<SDKFloatingMenu>();
                }
                return instance;
            }
        }

        /// <summary>Puts every static setting and record back to its default (billing unpaid, permission from the environment).</summary>
        public static void ResetStandIn()
        {
            Billing = BillingAnswer.Unpaid;
            RecoverDepositList.Clear();
            Shares.Clear();
            orderCounter = 0;
            SDKData.Reset();
            SDKPermission.Reset();
            SDKPushNotification.Reset();
            TaiyouAnalytics.Events.Clear();
            TaiyouRecorder.Reset();
            if (instance)
            {
                Destroy(instance.gameObject);
            }
            instance = null;
        }

        public bool IsInit { get; private set; }
        public bool CrashReporterEnabled { get; private set; }

        /// <summary>True while the login page is open (from startLogin until the next frame).</summary>
        public bool LoginPageShowing { get; private set; }
        /// <summary>True while a web billing page is open.</summary>
        public bool WebBillingShowing { get; private set; }
        /// <summary>True while the account page is open.</summary>
        public bool UserPageShowing { get; private set; }

        private Action<string> failCallback;
        private ReceivedChangeLanguageDelegate languageCallback;
        private ReceivedResourceLanguageDelegate languageResourceCallback;
        private Action serviceCancelCallback;

        public void CrashReporterInit()
        {
            CrashReporterEnabled = true;
            Debug.Log("TaiyouSDK >> CrashReporterInit: crash reporting on");
        }

        public void Init(string gameCode, bool isTest, bool isThird, string language)
        {
            Debug.Log($"TaiyouSDK >> Init: gameCode={gameCode}, isTest={isTest}, isThird={isThird}, language={language}");
            SDKData.Language = language;
            SDKData.UserSelectLanguage = language;
            RunNextFrame(() =>
            {
                IsInit = true;
                Debug.Log("TaiyouSDK >> Init: done");
            });
        }

        public void SetFailCallback(Action<string> callback)
        {
            failCallback = callback;
        }

        public void SetLanguageCallBack(ReceivedChangeLanguageDelegate callback)
        {
            languageCallback = callback;
        }

        public void SetLanguageResourceCallBack(ReceivedResourceLanguageDelegate callback)
        {
            languageResourceCallback = callback;
        }

        public void SetServiceCancelCallBack(Action callback)
        {
            serviceCancelCallback = callback;
        }

        /// <summary>Nothing signs out on the SDK side here, so the listener is never called.</summary>
        public void SetLogoutCallBack(Action callback)
        {
            Debug.Log("TaiyouSDK >> SetLogoutCallBack: listener set");
        }

        public void SetFCMTokenCallBack(SDKPushNotification.ReceivedFCMTokenDelegate callback)
        {
            Debug.Log("TaiyouSDK >> SetFCMTokenCallBack: token=" + SDKPushNotification.Token);
            callback?.Invoke(SDKPushNotification.Token);
        }

        /// <summary>Opens the login page; on the next frame the local user is signed in and the answer is given.</summary>
        public void startLogin(ReceivedloginSuccessDelegate callback)
        {
            if (!CheckInit("startLogin"))
            {
                return;
            }
            Debug.Log("TaiyouSDK >> startLogin: login page open");
            LoginPageShowing = true;
            RunNextFrame(() =>
            {
                if (!LoginPageShowing)
                {
                    Debug.Log("TaiyouSDK >> startLogin: login page was closed, no login");
                    return;
                }
                LoginPageShowing = false;
                SDKData.SignIn();
                var data = new Dictionary<string, string>
                {
                    { "loginToken", SDKData.LoginToken },
                    { "userId", SDKData.GetUserId() },
                    { "userName", SDKData.GetUserName() },
                };
                var recover = new List<Dictionary<string, string>>();
                foreach (var entry in RecoverDepositList)
                {
                    recover.Add(new Dictionary<string, string>(entry));
                }
                Debug.Log($"TaiyouSDK >> startLogin: signed in userId={SDKData.GetUserId()}, recover={recover.Count}");
                callback?.Invoke(data, recover);
            });
        }

        /// <summary>Opens the account page; the player neither signs out nor links there, so its listeners are not called.</summary>
        public void OpenUserPage(Action onLogout, Action<string, bool> onLink, Action onLinkReward)
        {
            Debug.Log("TaiyouSDK >> OpenUserPage: userId=" + SDKData.GetUserId());
            UserPageShowing = true;
        }

        /// <summary>
        /// The player closes the open SDK page (login or web billing) without finishing it: the page
        /// closes and the service cancel listener is told.
        /// </summary>
        public void CancelService()
        {
            Debug.Log($"TaiyouSDK >> CancelService: login={LoginPageShowing}, webBilling={WebBillingShowing}");
            LoginPageShowing = false;
            WebBillingShowing = false;
            serviceCancelCallback?.Invoke();
        }

        /// <summary>True while an SDK page (login or web billing) is shown over the game.</summary>
        public bool isViewChanged()
        {
            return LoginPageShowing || WebBillingShowing;
        }

        public void ShowFloatingMenu(bool show)
        {
            GetComponent<SDKFloatingMenu>().IsShowing = show;
            Debug.Log($"TaiyouSDK >> ShowFloatingMenu: show={show}");
        }

        public void SetLanguage(string language, bool reloadResource)
        {
            Debug.Log($"TaiyouSDK >> SetLanguage: {SDKData.Language} -> {language}, reloadResource={reloadResource}");
            SDKData.Language = language;
            SDKData.UserSelectLanguage = language;
            languageCallback?.Invoke(language);
            if (reloadResource)
            {
                RunNextFrame(() => languageResourceCallback?.Invoke());
            }
        }

        public void AskRating(int type, Action<bool> callback)
        {
            Debug.Log("TaiyouSDK >> AskRating: type=" + type + ", rating page shown");
            callback?.Invoke(true);
        }

        public void AskPermission(string permission, string desc, string cancel, string setting, string yes, string no, bool showDialog, Action<SDKPermission.PermissionResult> callback)
        {
            Debug.Log($"TaiyouSDK >> AskPermission: permission={permission}, answer={SDKPermission.Answer}");
            RunNextFrame(() =>
            {
                SDKPermission.PermissionResult result = SDKPermission.Ask(permission);
                Debug.Log($"TaiyouSDK >> AskPermission: permission={permission}, result={result}");
                callback?.Invoke(result);
            });
        }

        public void FBGamingShareImage(string path)
        {
            AddShare("FB image", path);
        }

        public void OtherShareImage(string path)
        {
            AddShare("Other image", path);
        }

        public void FBGamingShareVideo(string path)
        {
            AddShare("FB video", path);
        }

        public void OtherShareVideo(string path)
        {
            AddShare("Other video", path);
        }

        /// <summary>Store purchase (NA): no server id.</summary>
        public void purchase(string productId, string gameOrderId, ReceivedPurchaseSuccessDelegate onSuccess, ReceivedPurchaseErrorDelegate onError)
        {
            Purchase(productId, null, gameOrderId, onSuccess, onError);
        }

        /// <summary>Store purchase with a server id.</summary>
        public void purchase(string productId, string serverId, string gameOrderId, ReceivedPurchaseSuccessDelegate onSuccess, ReceivedPurchaseErrorDelegate onError)
        {
            Purchase(productId, serverId, gameOrderId, onSuccess, onError);
        }

        /// <summary>Web billing (NA): opens the billing page.</summary>
        public void apkBilling(string productId, string gameOrderId, ReceivedApkBillingSuccessDelegate onSuccess)
        {
            WebBilling($"productId={productId}, gameOrderId={gameOrderId}", onSuccess);
        }

        /// <summary>Web billing with server and user: opens the billing page.</summary>
        public void apkBillingWithServerId(string serverId, string productId, string userId, string userName, ReceivedApkBillingSuccessDelegate onSuccess)
        {
            WebBilling($"serverId={serverId}, productId={productId}, userId={userId}, userName={userName}", onSuccess);
        }

        private void Purchase(string productId, string serverId, string gameOrderId, ReceivedPurchaseSuccessDelegate onSuccess, ReceivedPurchaseErrorDelegate onError)
        {
            BillingAnswer answer = Billing;
            Debug.Log($"TaiyouSDK >> purchase: productId={productId}, serverId={serverId}, gameOrderId={gameOrderId}, answer={answer}");
            var response = new SDKIAPResponse { productId = productId, gameOrderId = gameOrderId };
            if (!CheckInit("purchase"))
            {
                response.result = -1;
                response.errorCode = "-1";
                response.errorMsg = "sdk not initialized";
                onError?.Invoke(response);
                return;
            }
            RunNextFrame(() =>
            {
                if (answer == BillingAnswer.Paid)
                {
                    response.result = 0;
                    response.platformOrderId = "LOCAL" + (++orderCounter).ToString("D6");
                    Debug.Log("TaiyouSDK >> purchase: paid, " + response.ToJson());
                    onSuccess?.Invoke(response);
                }
                else
                {
                    response.result = -1;
                    response.errorCode = "1";
                    response.errorMsg = "not paid";
                    Debug.Log("TaiyouSDK >> purchase: unpaid, " + response.ToJson());
                    onError?.Invoke(response);
                }
            });
        }

        private void WebBilling(string what, ReceivedApkBillingSuccessDelegate onSuccess)
        {
            BillingAnswer answer = Billing;
            Debug.Log($"TaiyouSDK >> web billing page open: {what}, answer={answer}");
            if (!CheckInit("web billing"))
            {
                return;
            }
            WebBillingShowing = true;
            RunNextFrame(() =>
            {
                if (!WebBillingShowing)
                {
                    return;
                }
                if (answer == BillingAnswer.Paid)
                {
                    WebBillingShowing = false;
                    Debug.Log("TaiyouSDK >> web billing: paid");
                    onSuccess?.Invoke();
                }
                else
                {
                    Debug.Log("TaiyouSDK >> web billing: unpaid, the page is closed");
                    CancelService();
                }
            });
        }

        private bool CheckInit(string what)
        {
            if (IsInit)
            {
                return true;
            }
            string msg = what + ": sdk not initialized";
            Debug.LogWarning("TaiyouSDK >> " + msg);
            failCallback?.Invoke(msg);
            return false;
        }

        private static void AddShare(string kind, string path)
        {
            Debug.Log($"TaiyouSDK >> share {kind}: {path}");
            Shares.Add(kind + ": " + path);
        }

        private void RunNextFrame(Action action)
        {
            StartCoroutine(NextFrame(action));
        }

        private static IEnumerator NextFrame(Action action)
        {
            yield return null;
            action();
        }
    }
}
