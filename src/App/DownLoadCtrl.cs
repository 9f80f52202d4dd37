/*
 * Runs the startup resource update for AssetBundle builds. It checks the network, fetches
 * version.json from the resource CDN roots and parses one semicolon-separated gameInfo entry into
 * mServerParameter. It then copies bundles from streaming assets into persistent storage,
 * optionally through the subpack or Meepo branches. When the CDN switch is on, it compares the
 * local and remote file lists and downloads the differing bundles from the cache CDN roots.
 * Network downloads and unzips are split round-robin into batches that run concurrently under
 * Task.WhenAll, while each batch handles its files one at a time and checks MD5 after writing.
 * Progress goes out as ObserverEvent messages, and shared fields such as mServerParameter,
 * progressDic, startDownload and the unzip counters link the steps, so RequestVersionConfig has to
 * fill mServerParameter before the unzip and diff steps read it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SDK;
using UnityEngine;
using UnityEngine.Networking;
using Basketball.Res;
using System.Threading.Tasks;

namespace App
{
    public class DownLoadCtrl
    {
        /// <summary>
        /// Read once when the instance is built; it gates the verbose per-file logs in
        /// GetDiffFiles, StartDownloadCacheSubPacks and CheckAssetVersion.
        /// </summary>
        private bool LogEnable = SDKManager.DebugMode;
        /// <summary>
        /// Invoked by UpdateFinish at the end of a successful update, and directly after loading
        /// the local reader when AB_MODE is off.
        /// </summary>
        public Action DownloadCallback;
        /// <summary>
        /// Key under which RequestVersionConfig persists a positive server timeout through
        /// Utils.SetInt.
        /// </summary>
        public const string TIMEOUT_VALUE = "TimeOutValue";

        /// <summary>
        /// DownloadAsset treats CacheServe, CacheSubPacks and ResourceServe as network downloads
        /// from the cache CDN roots; any other value, Streaming in the shown calls, takes the
        /// unzip-from-streaming branch.
        /// </summary>
        public enum LoadState          // 资源加载的状态
        {
            Streaming,
            Persistent,
            CacheServe,
            CacheSubPacks,
            ResourceServe

        }

        /// <summary>
        /// Filled by position from the gameInfo entry in RequestVersionConfig; a freshly
        /// constructed instance keeps these defaults, which is what the unzip step sees when
        /// Defines.UpdateEnable is off.
        /// </summary>
        public class DownLodParameter
        {
            #region // 下载参数
            /// <summary>
            /// Compared with the stored ASSERT_VERSION in CheckAssetBundleUnzip to decide whether
            /// the unzip must run, and stored through Defines.SetUnzipStatus after a successful
            /// unzip.
            /// </summary>
            public int mUnzipId = 0;                    // 解压Id
            public bool mLoginEnable = false;           // 登录服务器开关
            /// <summary>
            /// When false, UpdateTask finishes right after the unzip and never runs the CDN diff
            /// download.
            /// </summary>
            public bool mCdnEnable = false;             // 外网服务器开关
            public int mTimeout;                        // 超时事件
            public bool mReviewStatus;               // 审核状态
            public bool mRepairStatus;               // 修复状态


            public string mAppVersion = string.Empty;       // App版本号
            public string mDownloadUrl = string.Empty;      // App更新地址
            public string mLoginURL = string.Empty;         // 登录服务器地址
            public string mCdnPriority = string.Empty;      // CDN优先级
            public string mCdnTime = string.Empty;          // CDN立即更新
            /// <summary>
            /// Defaults to true, so the MD5 checks in UnzipStreamingFiles and DownloadDiffFiles run
            /// unless the server entry sets it to false.
            /// </summary>
            public bool mCheckResource = true;                 // 资源校验

            #endregion
        }

        /// <summary>
        /// Row type for tl.odr.json in GetMeepoFiles; only path is read, and it becomes the
        /// dictionary key once its prefixes are stripped.
        /// </summary>
        public class MeepoFile
        {
            public string path;
            public int size;
            public string hash;
        }

        // 下载资源到本地
        private bool startDownload = false;
        /// <summary>
        /// Shared by all concurrent unzip batches: DownloadAsset sets the total and resets the
        /// counter, and SetUnzipProgress adds one per finished file.
        /// </summary>
        private int unzipTotal = 0;
        private int unzipProgress = 0;
        /// <summary>
        /// While this stays true, StartUnzipFiles builds an empty list and reports success without
        /// copying any file.
        /// </summary>
        public bool skipUnzip = true;
        /// <summary>
        /// Set by CheckAssetBundleUpdate to the downloaded updatefilelist reader, then read by
        /// CheckAssetVersion as the server side of the diff.
        /// </summary>
        private Basketball.Res.ResourceReader updateFileReader = null;         // 更新资源的
        /// <summary>
        /// Replaced by a new instance in RequestVersionConfig once the response passes its content
        /// check, and set to null in UpdateTask when the request fails.
        /// </summary>
        private DownLodParameter mServerParameter = new DownLodParameter();


        // 资源下载进度
        private enum GameUpdateState
        {
            /// <summary>
            /// Chosen in CheckApkUpdate: ForceUpdate when the app is behind on major or minor,
            /// SuggestionUpdate when only the build number is behind, None otherwise.
            /// </summary>
            ForceUpdate = 0,    // 强制更新
            SuggestionUpdate,   // 建议更新
            None                // 取消更新
        }



        /// <summary>
        /// 开始更新
        /// </summary>
        public IEnumerator StartUpdate()
        {
            // Waits one frame, then starts UpdateTask. Because UpdateTask is async void, the
            // coroutine ends right after starting it and does not wait for the flow to finish.
            yield return null;
            UpdateTask();
        }

        // 检测出是否需要更新过程
        public async void UpdateTask()
        {
            Defines.CheckAppIdentifyKey();

            // 开关没开 AssetBundle
            if (!SymbolDefines.Has("AB_MODE"))
            {
                // Both branches do the same thing: load the packaged filelist.json reader, store
                // it as DepInfoReader and invoke DownloadCallback. Without AB_MODE there is no
                // version check, unzip or download.
                if (Application.isEditor)
                {
                    DownloadUICtrl.Instance.LoadLocalReader("data/config/filelist.json",(reader)=>
                    {
                        DownloadUICtrl.Instance.DepInfoReader = reader;

                        DownloadCallback?.Invoke();
                    });
                }
                else
                {
                    DownloadUICtrl.Instance.LoadLocalReader("data/config/filelist.json",(reader)=>
                    {
                        DownloadUICtrl.Instance.DepInfoReader = reader;

                        DownloadCallback?.Invoke();
                    });
                }

                return;
            }

            // The status is set before the network check, so it reads Update even while the
            // no-network box is shown.
            GameStatus.SetStatus(StatusType.Update);

            // 网络不能用
            if (!Utils.NetAvailable)
            {
                // The box callback is UpdateTask itself, so confirming restarts the whole flow
                // from the top, including the AB_MODE check.
                Utils.UpdateBoxUI("Network_NotAvailable",ENoticeBoxType.NormalRichType,UpdateTask);
                ObserverEvent.SendMessageCommand(NoticeConstApp.NOTICE_UPDATE_TIPS, "UILoad_Network_Available");
                return;
            }

            Debug.Log($"StartUpdate >> PersistentDataPath={Defines.PersistentDataPath}");
            Debug.Log($"StartUpdate >> GetRemoteCachePath={Defines.GetRootCachePath(0)}");
            Debug.Log($"StartUpdate >> GetRemoteResourcePath={Defines.GetRootResourcePath(0)}");
            ObserverEvent.SendMessageCommand(NoticeConstApp.NOTICE_UPDATE_TIPS,"UILoad_CheckAsset_Ing");
            // With updates disabled, version.json is never fetched. The unzip then reads the
            // default parameters (mUnzipId 0, mCheckResource true) and the flow finishes without a
            // CDN diff.
            if (Defines.UpdateEnable)
            {
                Debug.Log($"StartUpdate >> RequestVersionConfig：ChannelOp={SDKManager.Instance.ChannelOp}");
                // This has to succeed first, because CheckAssetBundleUnzip and the MD5 checks read
                // the parsed mServerParameter.
                bool ret = await RequestVersionConfig();
                if (!ret)
                {
                    Utils.UpdateBoxUI("Network_NotAvailable", ENoticeBoxType.NormalRichType, Utils.QuitGame);
                    // On failure the flow stops here and the only way on is the quit box.
                    mServerParameter = null;
                    return;
                }

                // The unzip runs before the CDN diff, so the diff compares against the
                // DepInfoReader that the unzip step has just loaded.
                CheckAssetBundleUnzip(() =>
                {
                    if (!mServerParameter.mCdnEnable)
                    {
                        Debug.Log($"StartUpdate >> CDN 上控制是否进行资源更新，mCdnEnable={mServerParameter.mCdnEnable}");
                        UpdateFinish();
                        return;
                    }
                    // The callback gets false when the remote updatefilelist cannot be fetched or
                    // any diff download fails, and that ends in the quit box.
                    CheckAssetBundleUpdate((success =>
                    {
                        if (success)
                        {
                            UpdateFinish();
                        }
                        else
                        {
                            ObserverEvent.SendMessageCommand(NoticeConstApp.NOTICE_UPDATE_TIPS, "UILoad_Network_Available");
                            ShowNetworkAnomaly();

                        }
                    }));
                });
            } else
            {
                CheckAssetBundleUnzip(() =>
                {
                    UpdateFinish();
                });
            }
        }

        /// <summary>
        /// Fetches version.json by trying each resource CDN root in order, with a 20-second timeout
        /// per attempt. It validates the text, then parses the entry for this app version and
        /// channel into a new DownLodParameter and copies selected values into Defines. It returns
        /// false on no bytes, bad content or a missing channel key.
        /// </summary>
        private async Task<bool> RequestVersionConfig()
        {
            var remoteUrl = "version.json";

            byte[] bytes = await DownloadBytesFileFromCDNResource(remoteUrl, null, 20);
            if (bytes == null)
            {
                Debug.LogError(string.Format("GetRemoteVersionFile >> Download Error: invalid bytes. fileName={0}", remoteUrl ));
                return false;
            }

            string jsonString = Encoding.UTF8.GetString(bytes);
            // A body without "gameInfo" is rejected. If it contains "<html>" the anomaly tip is
            // shown, otherwise the network-available tip. Either way the caller gets false.
            if(string.IsNullOrEmpty(jsonString) || !jsonString.Contains("gameInfo"))
            {   
                if(!string.IsNullOrEmpty(jsonString) && jsonString.Contains("<html>"))
                {
                    ObserverEvent.SendMessageCommand(NoticeConstApp.NOTICE_UPDATE_TIPS, "UILoad_Network_Anomaly");
                }
                else
                {
                    ObserverEvent.SendMessageCommand(NoticeConstApp.NOTICE_UPDATE_TIPS, "UILoad_Network_Available");
                }

                return false;
            }
            // The new parameter object is created only after the content check, so a rejected
            // response leaves the previous instance in place.
            mServerParameter = new DownLodParameter();

            var serverDict = Utils.JsonDeserialize<Dictionary<string, object>>(jsonString);
            // The key is built from the app version string and the channel op; for example,
            // VersionString "1.2.3" with channel op "ch" looks up "gameInfo_1.2.3_ch".
            string appKey = $"gameInfo_{Defines.VersionString}_{SDKManager.Instance.ChannelOp}";
            if (!serverDict.ContainsKey(appKey))
            {
                Debug.LogError(string.Format("GetRemoteVersionFile >> Download Error: NO Channel !!!. channel={0}", appKey));
                return false;
            }

            string gameInfo = Convert.ToString(serverDict[appKey]);

            // The entry is read by position, not by key: part 0 is the app version, then unzip id,
            // download URL, login switch, login URL, CDN switch, CDN priority, timeout, CDN time,
            // resource check, review and repair. For example "a=1.2.0;b=3;..." gives mAppVersion
            // "1.2.0" and mUnzipId 3. Fewer than twelve parts, or a part with no '=', makes the
            // indexing throw, and the Convert calls throw on values they cannot parse.
            string[] gameArgs = gameInfo.Split(';');
            mServerParameter.mAppVersion = gameArgs[0].Split('=')[1];
            mServerParameter.mUnzipId = Convert.ToInt32(gameArgs[1].Split('=')[1]);
            mServerParameter.mDownloadUrl = gameArgs[2].Split('=')[1];
            mServerParameter.mLoginEnable = Convert.ToBoolean(gameArgs[3].Split('=')[1]);
            mServerParameter.mLoginURL = gameArgs[4].Split('=')[1];
            mServerParameter.mCdnEnable = Convert.ToBoolean(gameArgs[5].Split('=')[1]);
            mServerParameter.mCdnPriority = gameArgs[6].Split('=')[1];
            mServerParameter.mTimeout = Convert.ToInt32(gameArgs[7].Split('=')[1]);
            mServerParameter.mCdnTime = gameArgs[8].Split('=')[1];
            mServerParameter.mCheckResource = Convert.ToBoolean(gameArgs[9].Split('=')[1]); //是否解压校验资源
            mServerParameter.mReviewStatus = Convert.ToBoolean(gameArgs[10].Split('=')[1]);
            mServerParameter.mRepairStatus = Convert.ToBoolean(gameArgs[11].Split('=')[1]);

            // The login server URL is overridden only when the login switch is on; otherwise
            // Defines.LoginServerUrl keeps its current value.
            if (mServerParameter.mLoginEnable)
            {
                Defines.LoginServerUrl = mServerParameter.mLoginURL;
            }

            if (mServerParameter.mCdnEnable)
            {
                if (!string.IsNullOrEmpty(mServerParameter.mCdnPriority))
                {
                }
            }

            // A zero or negative timeout leaves both the stored value and Defines.TimeOutNumber
            // unchanged.
            if (mServerParameter.mTimeout > 0)
            {
                Utils.SetInt(DownLoadCtrl.TIMEOUT_VALUE, mServerParameter.mTimeout);
                Defines.TimeOutNumber = mServerParameter.mTimeout;
            }

            // The review and repair flags are always copied, whatever the switches say, and
            // NOTICE_REPARI_VERSION is sent after they are set.
            Defines.ReviewStatus = mServerParameter.mReviewStatus;
            Defines.RepairStatus = mServerParameter.mRepairStatus;
            ObserverEvent.SendMessageCommand(NoticeConstApp.NOTICE_REPARI_VERSION);

            return true;
        }

        private void UpdateFinish()
        {
            DownloadCallback?.Invoke();
        }

        /// <summary>
        /// Takes a size in KB and divides by the float 1024, giving one decimal: 1536 becomes
        /// "1.5M", while 800 stays "800KB". It is used as the size text in the non-WiFi
        /// confirmation box.
        /// </summary>
        private string GetResourceSize(int resourceSize)
        {
            float m = 1024;
            if (resourceSize >= m)
                return (resourceSize / m).ToString("F1") + "M";

            return resourceSize + "KB";
        }

        /// <summary>
        /// Polls once a second while startDownload is true. Each tick sums progressDic, reports
        /// overall progress, and reports the KB gained since the previous tick as the speed in
        /// bytes. For example, going from 300 KB to 1100 KB between ticks sends 800 * 1024. The
        /// speed never drops below 1 KB, so a stalled second still reports 1024.
        /// </summary>
        public async void GetDownloadSpeed(List<Basketball.Res.AssetBundleDesc> arrayDiff)
        {
            int filesTotalKB = GetFileTotalSize(arrayDiff);
            // The total is sent in bytes, converted from the KB sum of the descriptor sizes.
            ObserverEvent.SendMessageCommand(NoticeConstApp.NOTICE_DOWNLOAD_TIPS,filesTotalKB*1024);
            int lastDownloadedKB = 0;

            while (startDownload)
            {
                int downloadedKB = GetDownloadSize();
                SetDownloadProgress(filesTotalKB, downloadedKB);
                int currentSpeed = Mathf.Max(1, downloadedKB - lastDownloadedKB);
                ObserverEvent.SendMessageCommand(NoticeConstApp.NOTICE_NETWORK_SPEED, currentSpeed*1024);
                Debug.Log($"GetDownloadSpeed: {currentSpeed},lastDownloadedKB={lastDownloadedKB}, downloadedKB={downloadedKB}, filesTotalKB={filesTotalKB},fileCount={progressDic.Count}/{arrayDiff.Count}");
                // lastDownloadedKB never moves backwards, so a smaller sum on a later tick cannot
                // raise the next delta.
                lastDownloadedKB = Mathf.Max(downloadedKB, lastDownloadedKB);
                await Task.Delay(1000);
            }
        }
        /// <summary>
        /// Keyed by the remote path "v{fileVersion}/{hashName}", with the KB received so far as the
        /// value. It is cleared at the start of every network download and written by the
        /// DownloadDiffFiles progress callback.
        /// </summary>
        public Dictionary<string, int> progressDic = new Dictionary<string, int>();
        /// <summary>
        /// Copies the values into a list and adds them up; the result is the KB total across every
        /// file started in the current download.
        /// </summary>
        private int GetDownloadSize()
        {
            int downloadSize = 0;
            //批量 http 下载
            var progressList = new List<int>(progressDic.Values);
            for (int i = 0; i < progressList.Count; i++)
            {
               downloadSize += progressList[i];
            }
            
            return downloadSize;
        }

        /// <summary>
        /// The counter goes up before the zero check. With unzipTotal 12, the third finished file
        /// sends 3 / 12 = 25 percent.
        /// </summary>
        private void SetUnzipProgress()
        {
            unzipProgress = unzipProgress + 1;
            if (unzipTotal == 0)
            {
                Debug.Log($"SetUnzipProgress: unzipTotal={unzipTotal}");
                return;
            }
            // Multiplying by 1.0f forces float division; plain int division would give 0 until
            // every file is done.
            float percentage =  unzipProgress / (unzipTotal * 1.0f);
            ObserverEvent.SendMessageCommand(NoticeConstApp.NOTICE_UPDATE_PROGRESS, (int)(percentage * 100));
        }


        /// <summary>
        /// Maps download progress into the 5 to 90 percent band: 400 of 1000 KB gives 0.05 + 0.4 *
        /// 0.85 = 0.39, which is sent as 39. A zero total only logs, so there is no division by
        /// zero.
        /// </summary>
        private void SetDownloadProgress(int filesTotalKB, int downloadedKB)
        {
            if (filesTotalKB == 0)
            {
                Debug.Log($"SetDownloadProgress: filesTotalKB={filesTotalKB}");
                return;
            }

            float percentage = 0.05f + ((float)downloadedKB / filesTotalKB) * 0.85f;
            ObserverEvent.SendMessageCommand(NoticeConstApp.NOTICE_UPDATE_PROGRESS, (int)(percentage * 100));
        }
        /// <summary>
        /// Null entries are skipped. Callers treat the sum of the size fields as KB.
        /// </summary>
        private int GetFileTotalSize(List<Basketball.Res.AssetBundleDesc> itemsList)
        {
            int total = 0;
            for (int i = 0; i < itemsList.Count; i++)
            {
                var desc = itemsList[i];
               if(desc != null)
                   total +=desc.size;
            }

            return total;
        }
        /// <summary>
        /// Builds one root path per entry in Defines.ResourceCDNArrays; the array order is the
        /// fallback order that DownloadBytesFile tries.
        /// </summary>
        public static string[] GetResourceCDNArrays()
        {
            string[] ArrayPath = new string[Defines.ResourceCDNArrays.Length];
            for (int i = 0; i < ArrayPath.Length; i++)
            {
                ArrayPath[i] = Defines.GetRootResourcePath(i);
            }
            
            return ArrayPath;
        }
        /// <summary>
        /// Same as above for the cache CDN list; these roots serve the diff and subpack downloads.
        /// </summary>
        public static string[] GetCacheCDNArrays()
        {
            string[] ArrayPath = new string[Defines.CacheCDNArrays.Length];
            for (int i = 0; i < ArrayPath.Length; i++)
            {
                ArrayPath[i] =  Defines.GetRootCachePath(i);
            }
            return ArrayPath;
        }
        
        /// <summary>
        /// Network states start the speed poller and run up to ten DownloadDiffFiles batches at
        /// once; any other state runs up to two UnzipStreamingFiles batches. finish is called once
        /// with true only if every batch succeeded. An empty list creates no batches, and the empty
        /// WhenAll completes as success.
        /// </summary>
        private async void DownloadAsset(List<Basketball.Res.AssetBundleDesc> itemsList, LoadState state, Action<bool> finish)
        {
            ObserverEvent.SendMessageCommand(NoticeConstApp.NOTICE_UPDATE_PROGRESS,0);
            if (state == LoadState.CacheServe || state == LoadState.CacheSubPacks || state == LoadState.ResourceServe)
            {
                startDownload = true;
                progressDic.Clear();
                // Not awaited: the poller runs alongside the batches and stops when startDownload
                // is cleared below.
                GetDownloadSpeed(itemsList);

                //批量下载
                int downloadMaxCount = 10;
                List<List<Basketball.Res.AssetBundleDesc>> batches = new List<List<Basketball.Res.AssetBundleDesc>>();
                // Items are dealt round-robin: 23 items make ten batches, where item i goes to
                // batch i % 10, so batches 0 to 2 get three items and the rest get two.
                int downloadCount = Mathf.Min(itemsList.Count, downloadMaxCount);
                for (int i = 0; i < downloadCount; i++)
                {
                    batches.Add(new List<Basketball.Res.AssetBundleDesc>());
                }

                for(int i=0; i < itemsList.Count;++i )
                {
                    batches[i%batches.Count].Add(itemsList[i]);
                    
                }

                List<Task<bool>> tasks = new List<Task<bool>>();
                for(int i=0;i< batches.Count;++i)
                {
                    tasks.Add(DownloadDiffFiles(batches[i]));
                }

                //下载完成
                var results = await Task.WhenAll(tasks);

                // A single false result marks the whole download as failed, even though other
                // batches may already have written their files.
                bool isAllSucc = true;
                for(int i=0;i < results.Length;i ++)
                {
                    if(!results[i])
                    {
                        isAllSucc = results[i];
                        break;
                    }
                }

                // The one-second pause lets the poller, which ticks every second, report the
                // finished totals before it sees startDownload turn false.
                await Task.Delay(1000);              
                startDownload = false;
                await Task.Delay(200);

                finish?.Invoke(isAllSucc);
            } else // AB 包解压
            {
                // Only two concurrent unzip batches are used; the counters are reset here so that
                // SetUnzipProgress measures this run alone.
                unzipTotal = itemsList.Count;
                unzipProgress = 0;
                //批量下载
                int downloadMaxCount = 2;
                List<List<Basketball.Res.AssetBundleDesc>> batches = new List<List<Basketball.Res.AssetBundleDesc>>();
                int downloadCount = Mathf.Min(itemsList.Count, downloadMaxCount);
                for (int i = 0; i < downloadCount; i++)
                {
                    batches.Add(new List<Basketball.Res.AssetBundleDesc>());
                }

                for(int i=0; i < itemsList.Count;++i )
                {
                    batches[i%batches.Count].Add(itemsList[i]);
                    
                }
                
                List<Task<bool>> tasks = new List<Task<bool>>();
                for(int i=0;i< batches.Count;++i)
                {
                    tasks.Add(UnzipStreamingFiles(batches[i]));
                }

                var results = await Task.WhenAll(tasks);
                // The batch results are checked only after this short pause; the first false
                // result ends the step with finish(false).
                await Task.Delay(200);  
                
                for(int i=0;i < results.Length;i ++)
                {
                    if(!results[i])
                    {
                        finish?.Invoke(false);
                        return;
                    }
                }
                
                finish?.Invoke(true);
           }
        }

        // 解压streaming 中文件
        public async Task<bool> UnzipStreamingFiles(List<Basketball.Res.AssetBundleDesc> arrayDiff)
        {
            // Handles one file at a time. For each file it reads the bytes from streaming assets
            // with a 120-second timeout, writes them to the persistent path, waits 200 ms, checks
            // MD5, then advances the shared unzip progress. A null entry, a failed read or a
            // mismatched MD5 returns false at once; files written before that point stay on disk.
            Debug.Log($"UnzipStreamingFiles: fileCount={arrayDiff.Count}");
            int downloadedBytes = 0;
            for (int i = 0; i < arrayDiff.Count; i++)
            {
                var info = arrayDiff[i];
                if(info == null)
                    return false;

                string localFilePath = ResourceReader.GetPersistentDataPath(info);
                
                byte[] bytes = await DownloadBytesFileFromStreaming(info, null, 120);
                if (bytes == null)
                {
                    Debug.LogError(string.Format("UnzipStreamingFiles >> unizp Error: invalid bytes. fileHash={0} , fileName={1}", info.hashName, info.orginName));
                    return false;
                }
                Utils.WriteAllBytes(localFilePath, bytes);
                bytes = null;
                await Task.Delay(200);
                
                //检查 MD5
                if (mServerParameter.mCheckResource && info.orginName != "data/config/filelist.json" && info.orginName != "data/config/updatefilelist.json")
                {
                    // The MD5 check runs only when the server enables it and the descriptor
                    // carries an MD5. The two file-list configs are excluded by name.
                    string localMd5 = Utils.Md5file(localFilePath);
                    if (!string.IsNullOrEmpty(info.bundleMd5) && localMd5 != info.bundleMd5)
                    {
                        Debug.LogError(string.Format("UnzipStreamingFiles >> unzip Error: invalid MD5. lMD5={0}, sMD5={1}, fileName={2}, fileHash={3}", localMd5, info.bundleMd5, info.orginName, info.hashName));
                        return false;
                    }
                }
               
                downloadedBytes += info.size;
                SetUnzipProgress();
            }

            return true;
        }

        // 下载增量文件
        public async Task<bool> DownloadDiffFiles(List<Basketball.Res.AssetBundleDesc> arrayDiff)
        {
            // Handles one file at a time from the cache CDN roots: download, write to the
            // persistent path, optional MD5 check, then the progressDic entry is set to the full
            // size. The first null entry, failed download or MD5 mismatch stops the batch with
            // false.
            for (int i = 0; i < arrayDiff.Count; i++)
            {
                var info = arrayDiff[i];
                if(info == null)
                    return false;

                // The path combines the file version and hash name; for example, fileVersion 7
                // with hash "ab12" gives "v7/ab12", which is appended to each cache root in turn.
                string remoteFilePath = "v" +info.fileVersion + "/" + info.hashName;

                // The progress callback records the bytes received so far, in KB, for the poller.
                // The timeout is the larger of 60 seconds and size / 100, so a 12000 KB file gets
                // 120 seconds per attempt.
                byte[] bytes = await DownloadBytesFileFromCDNCache(remoteFilePath,(request)=>
                {
                    if (request != null)
                    {
                        progressDic[remoteFilePath] = (int)(request.downloadedBytes / 1024);
                    }
                },Math.Max(60,info.size/100));
                
                if (bytes == null)
                {
                    Debug.LogError(string.Format("downloadDiffFiles >> Download Error: invalid bytes. fileHash={0} , fileName={1}", remoteFilePath, info.orginName));
                    return false;
                }

                string persistentFilePath = ResourceReader.GetPersistentDataPath(info);
                Utils.WriteAllBytes(persistentFilePath, bytes);

                //检查 MD5
                if (mServerParameter.mCheckResource && info.orginName != "data/config/filelist.json" && info.orginName != "data/config/updatefilelist.json") 
                {
                    string localMd5 = Utils.Md5file(persistentFilePath);
                    if (!string.IsNullOrEmpty(info.bundleMd5) && localMd5 != info.bundleMd5)
                    {
                        Debug.LogError(string.Format("downloadDiffFiles >> Download Error: invalid MD5. lMD5={0}, sMD5={1}, fileName={2}, fileHash={3}", localMd5, info.bundleMd5, info.orginName, info.hashName));
                        return false;
                    }
                }
                // After a file completes, its entry is set to the descriptor size, so the
                // progressDic sum ends equal to GetFileTotalSize.
                progressDic[remoteFilePath] = (info.size) ;
            }

            return true;
        }

        /// <summary>
        /// 下载 CND 上文件
        /// </summary>
        /// <param name="url"></param>
        /// <param name="progress"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public static async Task<byte[]> DownloadBytesFileFromCDNCache(string url, Action<UnityWebRequest> progress = null, int timeout = 60)
        {
            // Tries the cache CDN roots in order and returns the first successful body, or null
            // when every root fails.
            string[] cachePathArr = GetCacheCDNArrays();
            byte[] bytes = null;
            await DownloadBytesFile(url, cachePathArr, progress, (data) => { bytes = data; }, timeout);
            return bytes;
        }

        /// <summary>
        /// 下载 CND 上文件
        /// </summary>
        /// <param name="url"></param>
        /// <param name="progress"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public static async Task<byte[]> DownloadBytesFileFromCDNResource(string url, Action<UnityWebRequest> progress = null, int timeout = 60)
        {
            // Same as above over the resource CDN roots; version.json and the reader bundles come
            // from here.
            string[] resourcePathArr = GetResourceCDNArrays();
            byte[] bytes = null;
            await DownloadBytesFile(url, resourcePathArr, progress, (data) => { bytes = data; }, timeout);
            return bytes;
        }

        /// <summary>
        /// 下载 Streaming 上文件
        /// </summary>
        /// <param name="info"></param>
        /// <param name="progress"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public static async Task<byte[]> DownloadBytesFileFromStreaming(AssetBundleDesc info, Action<UnityWebRequest> progress = null, int timeout = 60)
        {
            // The streaming location is listed twice, so a failed read is tried a second time from
            // the same place. Files whose origin name contains "data/video" are read from the
            // video path instead. The file is requested by its hash name.
            var streamPath = new string[] { Defines.StreamingDataPathForWWW , Defines.StreamingDataPathForWWW };
            
            if (info.orginName.Contains("data/video"))
            {
                streamPath = new string[] { Defines.VideoPathForWWW , Defines.VideoPathForWWW};
            }
            byte[] bytes = null;
            await DownloadBytesFile(info.hashName, streamPath, progress, (data) => { bytes = data; }, timeout);
            return bytes;
        }

        /// <summary>
        /// 进行文件下载
        /// </summary>
        /// <param name="url"></param>
        /// <param name="baseUrlArr"></param>
        /// <param name="progress"></param>
        /// <param name="complate"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public static async Task DownloadBytesFile(string url, string[] baseUrlArr, Action<UnityWebRequest> progress = null, Action<byte[]> complate = null, int timeout = 60)
        {
            // Tries each base URL in order, appending url to it, with a per-attempt timeout in
            // seconds. It polls every 200 ms and passes the request to progress. The first success
            // hands the body to complate and stops; a failure moves on to the next base. Only a
            // failure on the last base calls complate(null). With an empty array, complate is
            // never called, and the wrappers return null.
            for (int i = 0; i < baseUrlArr.Length; i++)
            {
                string downloadUrl = baseUrlArr[i] + url;
                using (UnityWebRequest request = UnityWebRequest.Get(downloadUrl))
                {
                    request.timeout = timeout;
                    var opt = request.SendWebRequest();
                    while (!opt.isDone)
                    {
                        await Task.Delay(200);
                        progress?.Invoke(request);
                    }

                    // An attempt counts as failed on an HTTP error, a network error, or a handler
                    // with no data.
                    if (request.isHttpError || request.isNetworkError || request.downloadHandler.data == null)
                    {
                        if (i + 1 == baseUrlArr.Length)
                        {
                            Debug.LogError($"DownloadBytesFile: i={i + 1} ,Error={request.error},ErrorCode={request.responseCode},request.result={request.error},request.timeout={timeout},request.url={downloadUrl}");
                            complate?.Invoke(null);
                        }
                        else
                        {
                            Debug.Log($"DownloadBytesFile: i={i + 1} ,Error={request.error},ErrorCode={request.responseCode},request.result={request.error},request.timeout={timeout},request.url={downloadUrl}");
                        }
                    }
                    else
                    {
                        complate?.Invoke(request.downloadHandler.data);
                        break;
                    }
                }
            }
        }

        // 下载资源信息
        private async void DownloadRemoteResourceReader(string readerFileName, Action<ResourceReader> finish)
        {
            // 下载 Reader
            string abFileName = HashUtil.Get(readerFileName) + ".ab";
            // The reader bundle name is HashUtil.Get of the config path plus ".ab". The bundle is
            // fetched from the resource CDNs and written to the persistent data path, then loaded
            // through LoadLocalReader under its original config name. A failed download calls
            // finish(null).
            byte[] bytes = await DownloadBytesFileFromCDNResource(abFileName);
            if (bytes == null)
            {
                Debug.LogError(string.Format("DownloadBytesFileFromCDN >> Download Error: invalid bytes. fileHash={0} , fileName={1}", abFileName, readerFileName));
                finish?.Invoke(null);
                return;
            }

            Utils.WriteAllBytes(Defines.PersistentDataPath + abFileName, bytes);
            DownloadUICtrl.Instance.LoadLocalReader(readerFileName, finish);
        }

        /// <summary>
        /// Keyed by the stripped path. StartUnzipFiles skips any item whose hashName is a key here,
        /// so files handled by the Meepo flow are not copied again.
        /// </summary>
        private Dictionary<string, MeepoFile> meepoDict = new Dictionary<string, MeepoFile>();
        /// <summary>
        /// Reads tl.odr.json from streaming assets through a coroutine started on DownloadUICtrl. A
        /// failed request or an empty row list gives an empty dictionary, which is still passed to
        /// callback.
        /// </summary>
        private void GetMeepoFiles(Action<Dictionary<string, MeepoFile>> callback)
        {
            string meepoConfigPath = Defines.StreamingPathForWWW + "/meepo/tl.odr.json";
            Debug.Log("Meepo >> GetMeepoFileList , start: meepoConfigPath=" + meepoConfigPath);
            DownloadUICtrl.Instance.StartCoroutine(Utils.ProcessHttpTask(meepoConfigPath, (www) =>
            {
                Dictionary<string, MeepoFile> dict = new Dictionary<string, MeepoFile>();
                if (www != null && !www.isHttpError && !www.isNetworkError)
                {
                    List<MeepoFile> rows = Utils.JsonDeserialize<List<MeepoFile>>(www.downloadHandler.text);
                    for (int i = 0; rows != null && i < rows.Count; i++)
                    {
                        MeepoFile info = rows[i];
                        string hashName = info.path;
                        // assets/data/video/1001_szh_hujiaodashuohua/1001_szh_hujiaodashuohua.mp41.dat
                        hashName = hashName.Replace("assets/data/", "");
                        hashName = hashName.Replace("Data/Raw/data/", "");
                        dict[hashName] = info;
                    }
                }
                
                Debug.Log($"GetMeepoFileList >> count={dict.Count}, GetMeepoFileList={www.error}");
                callback?.Invoke(dict);
            }));
        }

        // 开始Meepo过程
        private void StartMeepo(Action<bool> finish)
        {
            // Registers an event handler that turns SDK events into progress and tip messages,
            // resets the SDK state, then starts it. finish gets true only when the start callback
            // returns a non-null command with code 0.
            GameStatus.SetStatus(StatusType.Meepo);

            Debug.Log($"Meepo >> StartMeepo, statt: 使用Meepo功能，取消自动解压流程。 GameStatus.Status = {GameStatus.Status}");
            SDKManager.Instance.UpdateMeepo((json) =>
            {
                // The event name is compared against the MeepoUpdateEnum names as strings.
                // Downloading sends size, speed and progress × 100; the finish events send
                // nothing.
                MeepoUpdateEvent meepoEvent = Utils.JsonDeserialize<MeepoUpdateEvent>(json);
                if (meepoEvent.eventName == MeepoUpdateEnum.ResLoad_Download_Start.ToString())
                {
                    ObserverEvent.SendMessageCommand(NoticeConstApp.NOTICE_UPDATE_TIPS, "Meepo_Download_Start");
                }
                else if (meepoEvent.eventName == MeepoUpdateEnum.ResLoad_Downloading.ToString())
                {
                    ObserverEvent.SendMessageCommand(NoticeConstApp.NOTICE_DOWNLOAD_TIPS, (int)meepoEvent.totalSize);
                    ObserverEvent.SendMessageCommand(NoticeConstApp.NOTICE_NETWORK_SPEED, (int)meepoEvent.downloadSpeed);
                    ObserverEvent.SendMessageCommand(NoticeConstApp.NOTICE_UPDATE_PROGRESS, (int)(meepoEvent.downloadProgress * 100));
                }
                else if (meepoEvent.eventName == MeepoUpdateEnum.ResLoad_Download_Finish.ToString())
                {
                }
                else if (meepoEvent.eventName == MeepoUpdateEnum.ResLoad_CheckHash_Start.ToString())
                {
                    ObserverEvent.SendMessageCommand(NoticeConstApp.NOTICE_UPDATE_TIPS, "Meepo_CheckAsset_Ing");
                }
                else if (meepoEvent.eventName == MeepoUpdateEnum.ResLoad_CheckHash_Finish.ToString())
                {
                }
                else if (meepoEvent.eventName == MeepoUpdateEnum.ResLoad_Unzip_Start.ToString())
                {
                    ObserverEvent.SendMessageCommand(NoticeConstApp.NOTICE_UPDATE_TIPS, "Meepo_Unzip_Ing");
                }
                else if (meepoEvent.eventName == MeepoUpdateEnum.ResLoad_Unziping.ToString())
                {
                    ObserverEvent.SendMessageCommand(NoticeConstApp.NOTICE_UPDATE_PROGRESS, (int)(meepoEvent.unZipingProgress * 100));
                }
                else if (meepoEvent.eventName == MeepoUpdateEnum.ResLoad_Unzip_Finish.ToString())
                {
                }
            });

            // Runs after the event handler is registered and before StartMeepo, so events raised
            // by the start are already routed.
            SDKManager.Instance.ResetMeepo();

            SDKManager.Instance.StartMeepo((cmd) =>
            {
                if (cmd != null && cmd.code == 0)
                {
                    finish?.Invoke(true);
                }
                else
                {
                    Debug.LogError("Meepo >>  StartMeepo：下载失败！");
                    finish?.Invoke(false);
                }
            });
        }

        // 资源解压到本地
        private void CheckAssetBundleUnzip(Action finish)
        {
            // 开关没开 AssetBundle
            if (!SymbolDefines.Has("AB_MODE"))
            {
                // Both branches just continue; without AB_MODE there is nothing to unzip.
                if (Application.isEditor)
                {
                    finish();
                }
                else
                {
                    finish();
                }

                return;
            }

            DownloadUICtrl.Instance.LoadLocalReader("data/config/filelist.json",(reader)=>
            {
                DownloadUICtrl.Instance.DepInfoReader = reader;
                // The unzip is skipped when the stored unzip id is at least the server value: a
                // stored 3 against server 3 skips it, while server 4 forces a new unzip. The
                // loaded reader is stored as DepInfoReader either way.
                if (Utils.HasKey(Defines.ASSERT_VERSION) && Utils.GetInt(Defines.ASSERT_VERSION) >= mServerParameter.mUnzipId)
                {
                    finish();
                    return;
                }

                Action<bool> task = (success) =>
                {
                    if (!success)
                    {
                        // On failure the quit box is shown and finish is never called, so the
                        // update flow stops here.
                        ShowNetworkAnomaly();
                        return;
                    }

                    // 更新成功
                    Defines.SetUnzipStatus(mServerParameter.mUnzipId);
                    finish();
                };
                SartAssetBundleUnzip(reader,task);
                
            });
        }


        // 开始解压文件
        public void StartUnzipFiles(Basketball.Res.ResourceReader reader, Action<bool> finish)
        {
            // 开始通过 streaming 解压文件
            List<Basketball.Res.AssetBundleDesc> arrayDiff = new List<Basketball.Res.AssetBundleDesc>();
            // Selects every file that is neither in meepoDict by hash name nor in the reader's
            // assetPackList; the subpack files are left to StartDownloadCacheSubPacks.
            if (!skipUnzip)             
            {
                var items = reader.GetItems();
                for (int i = 0; i < items.Count; i++)
                {
                    if (meepoDict == null || !meepoDict.ContainsKey(items[i].hashName))
                    {
                        if(reader.json.assetPackList.Contains(items[i].orginName) == false)
                            arrayDiff.Add(items[i]);
                    }
                }
            }

            ObserverEvent.SendMessageCommand(NoticeConstApp.NOTICE_UPDATE_TIPS, "UILoad_Unzip_Desc");

            if (arrayDiff.Count > 0)
            {
                // Streaming sends DownloadAsset down its unzip branch, with two concurrent
                // batches.
                DownloadAsset(arrayDiff, LoadState.Streaming, finish);
            }
            else
            {
                finish?.Invoke(true);
            }
        }

        /// <summary>
        /// For each subpack name, it looks up the descriptor and skips it if a persistent copy
        /// exists with a matching MD5; everything else is queued for download from the cache CDN
        /// roots. A name with no descriptor queues a null entry, and the batch that receives it
        /// reports false.
        /// </summary>
        private void StartDownloadCacheSubPacks(Basketball.Res.ResourceReader reader, Action<bool> finish)
        {
            // 判断 subpack 是否存在
            List<Basketball.Res.AssetBundleDesc> arrayDiff = new List<Basketball.Res.AssetBundleDesc>();

            List<string> subPacks = reader.json.assetPackList;
            for (int i = 0; i < subPacks.Count; i++)
            {
                AssetBundleDesc item = reader.GetAbInfoByFileName(subPacks[i]);
                if (item != null)
                {
                    string localFilePath = ResourceReader.GetPersistentDataPath(item);
                    if (File.Exists(localFilePath))
                    {
                        string localMd5 = Utils.Md5file(localFilePath);
                        if (LogEnable)
                        {
                            UnityEngine.Debug.Log("Exists : " + item.orginName + ", hashName = " + item.hashName+ " , localMd5 = " +  localMd5 + " , serverItem.bundleMd5 = " + item.bundleMd5);
                        }
                        if (localMd5 == item.bundleMd5)
                        { // 说明已经下载了，不用下载了
                            continue;
                        }
                    }
                   
                }
                arrayDiff.Add(item);
            }

            ObserverEvent.SendMessageCommand(NoticeConstApp.NOTICE_UPDATE_TIPS, "Meepo_Download_Start");
            // CacheSubPacks is one of the network states, so the speed poller and the ten-batch
            // download apply here too.
            DownloadAsset(arrayDiff, LoadState.CacheSubPacks, finish);
        }

        /// <summary>
        /// Picks one of three paths once the local reader is known. With asset packs enabled and a
        /// non-empty pack list, it unzips the non-pack files and then downloads the packs. With
        /// Meepo enabled, it loads the Meepo list, runs Meepo, then unzips the rest. Otherwise it
        /// unzips directly.
        /// </summary>
        private void SartAssetBundleUnzip(Basketball.Res.ResourceReader reader,Action<bool> finish)
        {
            // 查看资源是否是最新的，不是最新的，下载最新的资源
            if (reader != null)
            {
                List<string> subPacks = reader.json.assetPackList;
                if (SymbolDefines.Has(SymbolDefines.USE_ASSETPACK) && subPacks.Count > 0)
                {
                        StartUnzipFiles(reader,(succ)=>
                        {
                                if (!succ)
                                {
                                    finish?.Invoke(false);
                                    return;
                                }
                                // The download video is shown only after the unzip succeeds and
                                // before the subpack download starts.
                                DownloadUICtrl.ShowVideoByDownloadResource();
                                StartDownloadCacheSubPacks(reader, finish);
                        });
                }
                else
                {
                    if (SDKManager.Instance.EnableMeepo())
                    {
                        DownloadUICtrl.ShowVideoByDownloadResource();
                        // The Meepo list is loaded first so that StartUnzipFiles can leave out the
                        // files Meepo delivers.
                        GetMeepoFiles((dict) => {
                            meepoDict = dict;
                            StartMeepo((succ) => {
                                if (!succ)
                                {
                                    finish?.Invoke(false);
                                    return;
                                }
                                StartUnzipFiles(reader, finish);
                            });
                        });
                    }
                    else
                    {

                        StartUnzipFiles(reader,finish);
                    }
                }
            }
            else
            {
                // With a null reader, only an error is logged and finish is never invoked, so the
                // flow goes no further.
                UnityEngine.Debug.LogError($"SartAssetBundleUnzip >> reader -> is null, file=data/config/filelist.json");
            }
        }

        /// <summary>
        /// Walks every server descriptor, looks up the local one by hash name, and sends progress
        /// per item (item 50 of 200 sends 25). It returns the descriptors that need downloading,
        /// and totalSize returns the sum of their size fields.
        /// </summary>
        public List<Basketball.Res.AssetBundleDesc> GetDiffFiles(ResourceReader localReader, ResourceReader serverReader, out int totalSize)
        {
            int tSize = 0;
            int curPos = 0;
            List<Basketball.Res.AssetBundleDesc> arrayDiff = new List<Basketball.Res.AssetBundleDesc>();
            int size = serverReader.InfoMap.Count;
            foreach (var serverItem in serverReader.InfoMap.Values)
            {
                Basketball.Res.AssetBundleDesc localItem = localReader.GetAbInfoByFileHash(serverItem.hashName);

                ObserverEvent.SendMessageCommand(NoticeConstApp.NOTICE_UPDATE_PROGRESS, (int)(((float)(++curPos) / size) * (100.0f)));

                // An item missing from the local list is still skipped when its persistent file
                // exists with the server MD5. That covers files already written to disk but not
                // yet recorded in the local list.
                if (localItem == null)
                {
                    // 判断一下资源是否存在，有可能解压了，计算MD5 还没有进行解压，要判断一下资源是否存在
                    string localFilePath = Basketball.Res.ResourceReader.GetPersistentDataPath(serverItem);
                    if (File.Exists(localFilePath))
                    {
                        string localMd5 = Utils.Md5file(localFilePath);
                        if (LogEnable)
                        {
                            UnityEngine.Debug.Log("Exists : " + serverItem.orginName + ", hashName = " + serverItem.hashName + " , localMd5 = " + localMd5 + " , serverItem.bundleMd5 = " + serverItem.bundleMd5);
                        }
                        if (localMd5 == serverItem.bundleMd5)
                        { // 说明已经下载了
                            continue;
                        }
                    }
                }
                // Otherwise the item is queued when there is no local entry, the local MD5 is
                // empty, the MD5s differ, or the file versions differ.
                bool notEqual = (localItem == null
                    || string.IsNullOrEmpty(localItem.bundleMd5)
                    || !localItem.bundleMd5.Equals(serverItem.bundleMd5)
                    || localItem.fileVersion != serverItem.fileVersion);
                if (notEqual)
                {
                    tSize += serverItem.size;
                    arrayDiff.Add(serverItem);
                    if (LogEnable)
                        UnityEngine.Debug.Log("Load : " + serverItem.orginName + ", hashName = " + serverItem.hashName + " , orginalName = " + serverItem.orginName);
                }
            }

            totalSize = tSize;
            return arrayDiff;
        }

        // 检查资源是否可用
        private void CheckApkUpdate(Action<bool> finish)
        {
            // Expects mAppVersion as exactly three dot-separated integers. With the app at 1.3.9,
            // a server value of 1.4.0 gives ForceUpdate and 1.3.10 gives SuggestionUpdate. A
            // non-numeric part throws in Convert.ToInt32.
            string[] verArgs = mServerParameter.mAppVersion.Split(new char[] { '.' });
            if (verArgs.Length != 3)
            {
                Debug.LogError("mAppVersion Length != 3");
                finish(false);
                return;
            }
            int valueMajor = Convert.ToInt32(verArgs[0]);
            int valueMinor = Convert.ToInt32(verArgs[1]);
            int valueBuilder = Convert.ToInt32(verArgs[2]);
            var updateState = GameUpdateState.None; // 默认状态
            Version version = Defines.AppVersion;
            if (version.Major < valueMajor || version.Major == valueMajor && version.Minor < valueMinor)
            {
                updateState = GameUpdateState.ForceUpdate;
            }
            else
            {
                // 比较小号，是否提示更新
                updateState = version < new Version(valueMajor, valueMinor, valueBuilder) ? GameUpdateState.SuggestionUpdate : GameUpdateState.None;
            }

            if (updateState == GameUpdateState.None)
            {
                finish(true);
                return;
            }

            ObserverEvent.SendMessageCommand(NoticeConstApp.NOTICE_UPDATE_TIPS, "GameUpdate_Desc");

            // A forced update uses the box type with no close button. The first action opens the
            // download URL and the second continues with finish(true).
            ENoticeBoxType enoticeType = updateState == GameUpdateState.ForceUpdate ? ENoticeBoxType.NormalAndNoCloseButtonType : ENoticeBoxType.NormalType;
            Utils.UpdateBoxUI("GameUpdate_Desc", enoticeType, ()=>
            {
                Application.OpenURL(mServerParameter.mDownloadUrl);
            }, ()=>
            {
                finish(true);
            });
        }

        // 检查资源是否可用
        private void CheckAssetBundleUpdate(Action<bool> finish)
        {            
            // Downloads the remote updatefilelist reader and, if that works, runs the version
            // comparison; a null reader reports false.
            ObserverEvent.SendMessageCommand(NoticeConstApp.NOTICE_UPDATE_TIPS, "UILoad_CheckAsset_Ing");
            DownloadRemoteResourceReader("data/config/updatefilelist.json", (remoteReader) =>
            {
                if (remoteReader == null)
                {
                    finish?.Invoke(false);
                }
                else
                {
                    updateFileReader = remoteReader;
                    CheckAssetVersion(finish);
                }
            });
        }


        /// <summary>
        /// Compares the version strings of the local DepInfoReader and the remote updatefilelist
        /// reader. Equal versions, or an empty diff, finish with true at once. Otherwise the diff
        /// is downloaded and the local reader is replaced afterwards. If updateFileReader is null,
        /// finish is never called.
        /// </summary>
        public void CheckAssetVersion(Action<bool> finish)
        {
            Basketball.Res.ResourceReader localReader = DownloadUICtrl.Instance.DepInfoReader;
            if (updateFileReader != null)
            {
                if (LogEnable)
                    UnityEngine.Debug.LogFormat("localReader.json.version =  {0} , serverReader.json.version = {1}", localReader.json.version, updateFileReader.json.version);

                if (!localReader.json.version.Equals(updateFileReader.json.version))
                {
                    int totalSize = 0;
                    List<Basketball.Res.AssetBundleDesc> diffList = GetDiffFiles(localReader,updateFileReader, out totalSize);
                    if (diffList.Count > 0)
                    {
                        // Outside review, the status becomes Download and the total is announced
                        // in bytes; in review, a video is shown instead.
                        if(Defines.ReviewStatus == false)
                        {
                            GameStatus.SetStatus(StatusType.Download);
                            ObserverEvent.SendMessageCommand(NoticeConstApp.NOTICE_DOWNLOAD_TIPS,totalSize * 1024);
                        }
                        else
                        {
                            DownloadUICtrl.ShowVideoByReviewStatus();
                        }

                        ObserverEvent.SendMessageCommand(NoticeConstApp.NOTICE_UPDATE_PROGRESS,0);
                        if (LogEnable)
                            UnityEngine.Debug.Log("wifi = " + Utils.IsWifi + " , 4G = " +  Utils.IsGPRS);

                        // After the diff download succeeds, the remote filelist.json is fetched
                        // and becomes DepInfoReader, so the reader in use matches the files that
                        // were just downloaded.
                        Action<bool> DownloadRemoteReaderTask = (succ) =>
                        {
                            if (succ) // 增量下载成功
                            {
                                DownloadRemoteResourceReader("data/config/filelist.json", (reader) =>
                                {
                                    if (reader != null)
                                    {
                                        DownloadUICtrl.Instance.DepInfoReader = reader;
                                        finish?.Invoke(true);
                                    }
                                    else
                                    {
                                        ObserverEvent.SendMessageCommand(NoticeConstApp.NOTICE_UPDATE_TIPS, "UILoad_Network_Available");
                                        ShowNetworkAnomaly();
                                        finish?.Invoke(false);
                                    }
                                });

                            }
                            else
                            {
                                finish?.Invoke(false);
                            }
                        };

                        // On a non-WiFi connection outside review, the download starts only after
                        // the user confirms a box that shows the size from GetResourceSize.
                        if (!Utils.IsWifi && !mServerParameter.mReviewStatus)
                        {
                            Utils.UpdateBoxUI("UpdateResourceDescrible", ENoticeBoxType.NormalRichType, delegate
                            {
                                DownloadAsset(diffList, LoadState.CacheServe, DownloadRemoteReaderTask);
                            }, GetResourceSize(totalSize));
                            return;
                        }
                        DownloadAsset(diffList, LoadState.CacheServe, DownloadRemoteReaderTask);
                    }
                    else
                    {
                        finish(true);
                    }
                }
                else
                {
                    finish(true);
                }
            }
        }

        /// <summary>
        /// The only action of this box quits the game; the callers that show it do not continue the
        /// update flow themselves.
        /// </summary>
        private void ShowNetworkAnomaly()
        {
            Utils.UpdateBoxUI("UILoad_Network_Anomaly", ENoticeBoxType.NormalRichType, Utils.QuitGame);
        }
    }
}
