/*
 * Shows a debug page that lets a tester pick a login server, a CDN mode and several symbol
 * switches before the game continues. Init builds the page and then calls OnShow. OnShow fills two
 * server lists from Defines.Servers, renders one of them in a virtual list and starts a coroutine
 * that may extend the CDN list from a remote JSON file. Which list is shown depends on the SDK
 * symbols, so each SDK toggle re-renders the list. OK and Cancel both go through ClosePage, which
 * writes the chosen server into Defines and preferences, disposes the page and then runs the
 * caller's handler.
 */
using UnityEngine;
using System.Collections;
using FairyGUI;
using System;
using System.Collections.Generic;
using SDK;

namespace App
{
    /// <summary>
    /// 服务器切换
    /// </summary>
    public class UIDebugServerView
    {
        /// <summary>
        /// Set by OnInitialized and cleared by Close; null means the page is gone, and
        /// PullRemoteData checks this before touching the list.
        /// </summary>
        private UIObject uiObj;
        private GComponent GCom;

        private GList mList;
        /// <summary>
        /// Both lists start with the same SDKServerInfor objects from Defines.Servers; only
        /// mServers_CDN can gain entries from the remote file.
        /// </summary>
        private List<SDKServerInfor> mServers_Def = new List<SDKServerInfor>();
        private List<SDKServerInfor> mServers_CDN = new List<SDKServerInfor>();

        /// <summary>
        /// Picks the list to show from the current symbols: any one of the three SDK defines
        /// selects mServers_CDN. Toggling an SDK define and then calling ShowListInfo therefore
        /// switches between the local list and the one that can hold remote entries.
        /// </summary>
        private List<SDKServerInfor> mServers
        {
            get
            {
                if (SymbolDefines.Has("USE_JJSDK") || SymbolDefines.Has("USE_TTSDK") || SymbolDefines.Has("USE_TAIYOU"))
                {
                    return mServers_CDN;
                }
                return mServers_Def;
            }
        }

        /// <summary>
        /// The server that OK and Cancel commit; set by ShowListInfo and by every row click.
        /// </summary>
        private SDKServerInfor mSelectedServer;

        private Controller CDNCtrl;
        /// <summary>
        /// Order matches the CDNCtrl pages: the controller's selected index is used directly as an
        /// index into this list, and the index of Defines.CDNType chooses the starting page.
        /// </summary>
        private List<string> cdnList = new List<string>()
        {
            "NOCDN",
            "USE_DEVUPDATE",
            "USE_TESTUPDATE",
            "USE_MAINUPDATE"};
        private GButton btnUseSDK;
        private GButton btnUseDebugUI;

        private GButton btn_bTest;
        private GButton btn_bThird;

        private Action handler;
        /// <summary>
        /// OnInitialized must run before OnShow, because OnShow renders into mList, which
        /// OnInitialized looks up. An optional Action under the key "handler" in param runs after
        /// the page closes.
        /// </summary>
        public static void Init(Parameter param)
        {
            Debug.Log("UIDebugServerView.Init");
            UIObject uiObj = Utils.GetUIObject("Download.DebugServerPage");
            UIDebugServerView win = new UIDebugServerView();
            win.OnInitialized(uiObj);
            win.OnShow(param);
        }
        /// <summary>
        /// A second call returns at once because uiObj is already null.
        /// </summary>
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

            // The list is virtual, so OnListItem draws rows on demand from mServers rather than
            // creating them up front; ShowListInfo sets numItems later.
            mList = GCom.GetChild("ListItem").asList;
            mList.itemRenderer = OnListItem;
            mList.RemoveChildrenToPool();
            mList.SetVirtual();

            Utils.AddListener(GCom, "OKBtn", OnClickOk);
            // Cancel uses the same ClosePage as OK, so it also commits the highlighted server;
            // only OK first checks that one is selected.
            Utils.AddListener(GCom, "CancelBtn", ClosePage);

            CDNCtrl = GCom.GetController("CDNCtrl");
            // Each page change writes the CDN type to Defines and to the stored "CDNType"
            // preference, which the next opening reads back below.
            CDNCtrl.onChanged.Add(() =>
            {
                Defines.CDNType = cdnList[CDNCtrl.selectedIndex];
                Utils.SetString("CDNType", Defines.CDNType);
                Debug.Log("GlobalData.CDNType = " + Defines.CDNType);
            });
            // A stored value is taken only when it is one of the four known names; otherwise
            // Defines.CDNType keeps the value it already has.
            var localCDN = Utils.GetString("CDNType");
            if (!string.IsNullOrEmpty(localCDN) && cdnList.Contains(localCDN))
            {
                Defines.CDNType = localCDN;
            }
            CDNCtrl.SetSelectedIndex(cdnList.IndexOf(Defines.CDNType));

            // USE_TAIYOU takes precedence over USE_JJSDK; every other build gets the InitZJSDKUI
            // layout, which toggles USE_TTSDK.
            if (SymbolDefines.Has("USE_TAIYOU"))
            {
                InitTWSDKUI();
            }
            else if (SymbolDefines.Has("USE_JJSDK")) //jj
            {
                InitJJSDKUI();
            }
            else //zj
            {
                InitZJSDKUI();
            }

            // The initial state mirrors the symbol; toggling adds or removes USE_DEBUGUI through
            // SymbolDefines and logs the value read back.
            btnUseDebugUI = GCom.GetChild("btnUseDebugUI").asButton;
            btnUseDebugUI.selected = SymbolDefines.Has("USE_DEBUGUI");
            btnUseDebugUI.onChanged.Add(() =>
            {
                if (btnUseDebugUI.selected)
                {
                    SymbolDefines.AddDefines("USE_DEBUGUI");
                }
                else
                {
                    SymbolDefines.RemoveDefines("USE_DEBUGUI");
                }
                Debug.Log("手动修改 调试UI 状态： DebugUI=" + SymbolDefines.Has("USE_DEBUGUI"));
            });

            // Same pattern as the debug UI toggle, for the USE_GUIDE symbol.
            var btnUseGuide = GCom.GetChild("btnUseGuide").asButton;
            btnUseGuide.selected = SymbolDefines.Has("USE_GUIDE");
            btnUseGuide.onChanged.Add(() =>
            {
                if (btnUseGuide.selected)
                {
                    SymbolDefines.AddDefines("USE_GUIDE");
                }
                else
                {
                    SymbolDefines.RemoveDefines("USE_GUIDE");
                }
                Debug.Log("新手引导： USE_GUIDE=" + SymbolDefines.Has("USE_GUIDE"));
            });
        }

        /// <summary>
        /// Wires the SDK toggles for the USE_JJSDK build. The debug and sandbox switches read their
        /// start state from the SDK through ZJMethod; when ZJMethod is null, the ?? false leaves
        /// them unchecked and their handlers do nothing.
        /// </summary>
        void InitJJSDKUI()
        {
            
            var btnUseSDKDebug = GCom.GetChild("btnUseSDKDebug").asButton;
            var btnUseSDKSandbox = GCom.GetChild("btnUseSDKSandbox").asButton;
            btnUseSDKDebug.selected = SDKManager.Instance.ZJMethod?.InvokeR<bool>(SDK_OnMsgCmd.Debug_isDebugEnable.ToString())?? false;
            btnUseSDKSandbox.selected = SDKManager.Instance.ZJMethod?.InvokeR<bool>(SDK_OnMsgCmd.Debug_isSandboxEnable.ToString()) ?? false;
            btnUseSDKDebug.onChanged.Add(() =>
            {
                // After each set, the state is read back from the SDK and logged, so the log shows
                // what the SDK reports rather than what the button asked for.
                SDKManager.Instance.ZJMethod?.Invoke<bool>(SDK_OnMsgCmd.Debug_setDebug.ToString(), btnUseSDKDebug.selected);
                var isSDKDebug = SDKManager.Instance.ZJMethod?.InvokeR<bool>(SDK_OnMsgCmd.Debug_isDebugEnable.ToString()) ?? false;
                Debug.Log("btnUseSDKDebug >> isSDKDebug=" + isSDKDebug);
            });
            btnUseSDKSandbox.onChanged.Add(() =>
            {
                SDKManager.Instance.ZJMethod?.Invoke<bool>(SDK_OnMsgCmd.Debug_setSandboxEnable.ToString(), btnUseSDKSandbox.selected);
                var isSandboxEnable = SDKManager.Instance.ZJMethod?.InvokeR<bool>(SDK_OnMsgCmd.Debug_isSandboxEnable.ToString()) ?? false;
                Debug.Log("btnUseSDKSandbox >> isSandboxEnable=" + isSandboxEnable);
            });

            // The two SDK sub-switches are visible only while USE_JJSDK is set. Toggling it
            // re-renders the list because mServers depends on that symbol.
            btnUseSDK = GCom.GetChild("btnUseSDK").asButton;
            btnUseSDK.selected = SymbolDefines.Has("USE_JJSDK");
            btnUseSDKDebug.visible = SymbolDefines.Has("USE_JJSDK");
            btnUseSDKSandbox.visible = SymbolDefines.Has("USE_JJSDK");
            btnUseSDK.onChanged.Add(() =>
            {
                if (btnUseSDK.selected)
                {
                    SymbolDefines.AddDefines("USE_JJSDK");
                    btnUseSDKDebug.visible = true;
                    btnUseSDKSandbox.visible = true;
                }
                else
                {
                    SymbolDefines.RemoveDefines("USE_JJSDK");
                    btnUseSDKDebug.visible = false;
                    btnUseSDKSandbox.visible = false;
                }
                ShowListInfo();
                Debug.Log("手动修改 SDK 状态： useSDK=" + SymbolDefines.Has("USE_JJSDK"));
            });
        }
        /// <summary>
        /// Same wiring as InitJJSDKUI, except that the main SDK switch reads and toggles USE_TTSDK
        /// instead of USE_JJSDK.
        /// </summary>
        void InitZJSDKUI()
        {
            var btnUseSDKDebug = GCom.GetChild("btnUseSDKDebug").asButton;
            var btnUseSDKSandbox = GCom.GetChild("btnUseSDKSandbox").asButton;
            btnUseSDKDebug.selected = SDKManager.Instance.ZJMethod?.InvokeR<bool>(SDK_OnMsgCmd.Debug_isDebugEnable.ToString()) ?? false;
            btnUseSDKSandbox.selected = SDKManager.Instance.ZJMethod?.InvokeR<bool>(SDK_OnMsgCmd.Debug_isSandboxEnable.ToString()) ?? false;
            btnUseSDKDebug.onChanged.Add(() =>
            {
                SDKManager.Instance.ZJMethod?.Invoke<bool>(SDK_OnMsgCmd.Debug_setDebug.ToString(), btnUseSDKDebug.selected);
                var isSDKDebug = SDKManager.Instance.ZJMethod?.InvokeR<bool>(SDK_OnMsgCmd.Debug_isDebugEnable.ToString()) ?? false;
                Debug.Log("btnUseSDKDebug >> isSDKDebug=" + isSDKDebug);
            });
            btnUseSDKSandbox.onChanged.Add(() =>
            {
                SDKManager.Instance.ZJMethod?.Invoke<bool>(SDK_OnMsgCmd.Debug_setSandboxEnable.ToString(), btnUseSDKSandbox.selected);
                var isSandboxEnable = SDKManager.Instance.ZJMethod?.InvokeR<bool>(SDK_OnMsgCmd.Debug_isSandboxEnable.ToString()) ?? false;
                Debug.Log("btnUseSDKSandbox >> isSandboxEnable=" + isSandboxEnable);
            });

            btnUseSDK = GCom.GetChild("btnUseSDK").asButton;
            btnUseSDK.selected = SymbolDefines.Has("USE_TTSDK");
            btnUseSDKDebug.visible = SymbolDefines.Has("USE_TTSDK");
            btnUseSDKSandbox.visible = SymbolDefines.Has("USE_TTSDK");
            btnUseSDK.onChanged.Add(() =>
            {
                if (btnUseSDK.selected)
                {
                    SymbolDefines.AddDefines("USE_TTSDK");
                    btnUseSDKDebug.visible = true;
                    btnUseSDKSandbox.visible = true;
                }
                else
                {
                    SymbolDefines.RemoveDefines("USE_TTSDK");
                    btnUseSDKDebug.visible = false;
                    btnUseSDKSandbox.visible = false;
                }
                ShowListInfo();
                Debug.Log("手动修改 SDK 状态： useSDK=" + SymbolDefines.Has("USE_TTSDK"));
            });
        }
        void InitTWSDKUI()
        {
            // In the editor both symbols are removed first, so the SDK switch there always starts
            // unchecked.
            if (Application.isEditor)
            {
                SymbolDefines.RemoveDefines("USE_TTSDK");  //编辑器固定保证 没有这个标志
                SymbolDefines.RemoveDefines("USE_TAIYOU"); //编辑器固定保证 没有这个标志
            }

            btnUseSDK = GCom.GetChild("btnUseSDK").asButton;// 演示服
            btn_bTest = GCom.GetChild("btn_bTest").asButton;//台湾测试按钮
            btn_bThird = GCom.GetChild("btn_bThird").asButton;//台湾第三方登录测试按钮

            // The switch starts checked when either USE_TTSDK or USE_TAIYOU is set, but its
            // handler adds or removes only USE_TAIYOU.
            btnUseSDK.selected = SymbolDefines.Has("USE_TTSDK") || SymbolDefines.Has("USE_TAIYOU");
            btn_bTest.selected = Defines.SDKTestStatus;
            btn_bThird.selected = SymbolDefines.Has("USE_TAIYOU_THIRD");

            // The test and third-party switches follow the main switch's state, both here and in
            // its handler.
            Utils.SetBtnActive(btn_bTest, btnUseSDK.selected);
            Utils.SetBtnActive(btn_bThird, btnUseSDK.selected);

            btnUseSDK.onChanged.Add(() =>
            {
                var define = "USE_TAIYOU";
                if (btnUseSDK.selected)
                {
                    SymbolDefines.AddDefines(define);
                }
                else
                {
                    SymbolDefines.RemoveDefines(define);
                }
                Utils.SetBtnActive(btn_bTest, btnUseSDK.selected);
                Utils.SetBtnActive(btn_bThird, btnUseSDK.selected);
                // The list is rebuilt from whichever list mServers now returns, then SelectNone
                // clears the highlight; mSelectedServer still holds the server ShowListInfo
                // picked.
                ShowListInfo();
                mList.SelectNone();
                Debug.Log("手动修改 SDK 状态： useSDK=" + SymbolDefines.Has(define));
            });
            btn_bTest.onChanged.Add(() =>
            {
                // Only Defines.SDKTestStatus changes; no symbol is touched.
                Defines.SDKTestStatus = btn_bTest.selected;
                Debug.Log("手动修改 bTest 状态： ReviewStatus=" + Defines.ReviewStatus);
            });
            btn_bThird.onChanged.Add(() =>
            {
                if (btn_bThird.selected)
                {
                    SymbolDefines.AddDefines("USE_TAIYOU_THIRD");
                }
                else
                {
                    SymbolDefines.RemoveDefines("USE_TAIYOU_THIRD");
                }
                Debug.Log("手动修改 bThird状态： bThird=" + SymbolDefines.Has("USE_TAIYOU_THIRD"));
            });
        }

        /// <summary>
        /// Adds one SDKServerInfor per Defines.Servers entry, and each object is shared by both
        /// lists. The coroutine runs on DownloadUICtrl.Instance because this class is not a
        /// MonoBehaviour, so that instance must exist before OnShow.
        /// </summary>
        public void OnShow(object data)
        {
            var param = (Parameter)data;
            handler = param.IsExist("handler") ? (Action)param["handler"] : null;
            
            foreach (var kv in Defines.Servers)
            {
                var info = new SDKServerInfor(kv.Key, kv.Value);
                mServers_Def.Add(info);
                mServers_CDN.Add(info);
            }
            ShowListInfo();

            DownloadUICtrl.Instance.StartCoroutine(PullRemoteData());
        }

        IEnumerator PullRemoteData()
        {
            // The URL is built from the first CDN root, then the platform folder, then
            // resource/debugserver.json.
            string filepath = $"{Defines.ResourceCDNArrays[0]}{Defines.Platform}resource/debugserver.json";
            var request =UnityEngine.Networking.UnityWebRequest.Get(filepath);
            yield return request.SendWebRequest();
            Debug.Log($"PullRemoteData >> filepath = {filepath} , request.error = {request.error}");
            // On success the CDN list is rebuilt as the local entries followed by the remote
            // entries whose names are not in Defines.Servers, so a local name keeps its local
            // address. Example: local {A} and remote {A, B} give [A (local), B (remote)]. On
            // failure the list stays as OnShow built it.
            if (string.IsNullOrEmpty(request.error))
            {
                Dictionary<string, string> servers = Utils.JsonDeserialize<Dictionary<string, string>>(request.downloadHandler.text);
                mServers_CDN.Clear();
                mServers_CDN.AddRange(mServers_Def);
                foreach (var kv in servers)
                {
                    if (!Defines.Servers.ContainsKey(kv.Key))
                    {
                        mServers_CDN.Add(new SDKServerInfor(kv.Key, kv.Value));
                    }
                }
            }
            request.Dispose();
            // The list is refreshed whether or not the request succeeded, unless OK or Cancel has
            // closed the page meanwhile.
            if (uiObj == null)
                yield break;
            ShowListInfo();
        }

        public class SDKServerInfor
        {
            public string serverName;
            public string serverIP;
            public SDKServerInfor(string serverName, string serverIP)
            {
                this.serverName = serverName;
                this.serverIP = serverIP;
            }
        }
        /// <summary>
        /// Renders mServers and picks the selection. The saved "LAST_LOGIN_SERVER_NAME" is tried
        /// first, then Defines.ServerType, and the first server with that name is selected.
        /// Example: names [A, B, C] with saved "B" select index 1.
        /// </summary>
        private void ShowListInfo()
        {
            mList.numItems = mServers.Count;
            // ShowListInfo runs several times per page, so the click handler is cleared before it
            // is added, keeping exactly one.
            mList.onClickItem.Clear();
            mList.onClickItem.Add(OnSelectedItem);

            var lastServerName = Utils.GetString("LAST_LOGIN_SERVER_NAME");
            if (string.IsNullOrEmpty(lastServerName))
            {
                lastServerName = Defines.ServerType; //上次的服务器标志
            }
            for (int i = 0; i < mServers.Count; i++)
            {
                var server = mServers[i];
                if (!string.IsNullOrEmpty(lastServerName) && server.serverName == lastServerName)
                {
                    mSelectedServer = server;
                    mList.selectedIndex = i;
                    break;
                }
            }
            // With no match the list keeps any selection it already had, or falls back to the
            // first row; OnSelectedItem then sets mSelectedServer from that row.
            if (mList.selectedIndex < 0)
            {
                mList.selectedIndex = 0;
            }
            OnSelectedItem();
        }
        /// <summary>
        /// Called both on row clicks and from ShowListInfo; it shows "[name] address" in
        /// TextCurrentIP.
        /// </summary>
        private void OnSelectedItem()
        {
            mSelectedServer = mServers[mList.selectedIndex];
            Utils.SetTextField(GCom, "TextCurrentIP", "["+ mSelectedServer.serverName + "] "+mSelectedServer.serverIP);
        }
        /// <summary>
        /// Item renderer for the virtual list; index refers to whichever list mServers currently
        /// returns.
        /// </summary>
        private void OnListItem(int index, GObject obj)
        {
            SDKServerInfor serverData = mServers[index];
            GComponent com = obj.asCom;
            Utils.SetTextField(com, "TextName", serverData.serverName);
            Utils.SetTextField(com, "TextIP", serverData.serverIP);
        }
        private void OnClickOk()
        {
            if (mSelectedServer == null)
            {
                Debug.LogError("请选择服务器?");
                return;
            }
            ClosePage();
        }
        /// <summary>
        /// ShowListInfo reads the saved name back the next time the page opens. cmdInput is
        /// optional: without that child, DebugCmdText becomes null. Close runs before the handler,
        /// so the handler runs after the page is disposed.
        /// </summary>
        private void ClosePage()
        {
            Utils.SetString("LAST_LOGIN_SERVER_NAME", mSelectedServer.serverName);
            Defines.LoginServerUrl = mSelectedServer.serverIP;
            Defines.LoginServerName = mSelectedServer.serverName;
            Defines.ServerType = mSelectedServer.serverName;
            Defines.DebugCmdText = GCom.GetChild("cmdInput")?.asTextInput.text;

            Debug.Log("选择服务器: " + mSelectedServer.serverName + " >> " + mSelectedServer.serverIP + ",  CmdInput: " + Defines.DebugCmdText);
            this.Close();
            this.handler?.Invoke();
        }
    }
}
