/*
 * Starts the hot-update code after launch. When the HybridCLR flag is present, LoadDLLs gives
 * HybridCLR the AOT metadata for a fixed list of runtime libraries. It then loads three code
 * bundles in a fixed order and calls the static Entry method of HotfixManager in the last one by
 * reflection. Otherwise it looks for an already loaded Scripts.Hotfix assembly and calls the same
 * entry. File and bundle loads poll their Unity operations every 200 ms, and failures are logged
 * and returned as null rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Serialization;
using App;
using Basketball.Res;
using HybridCLR;
using UnityEngine;
using UnityEngine.Networking;
using Random = UnityEngine.Random;

public class AppMain
{
    public const string BCommonPath = "data/code/bcommon.bytes";
    public const string BGamePath = "data/code/bgame.bytes";
    public const string HotFixPath = "data/code/hotfix.bytes";


    /// <summary>
    /// Because this is async void, callers cannot await it, and an exception thrown after the first
    /// await does not reach them. Each step is awaited, so the metadata loads first and the three
    /// assemblies follow one after another. A null result for bcommon or bgame does not stop the
    /// sequence, and a null hotfix result skips the Entry call through ?.
    /// </summary>
    public async void LoadDLLs()
    {
        if (SymbolDefines.Has(SymbolDefines.HybridCLR))
        {
            // 1.因为当前assembly=Scripts.App，是HybridCLR模式下启动链的第一个assembly，当前函数运行时，
            // 其他的assembly（Scripts.3rdParty、mscorlib、System等等）还没有被LoadImage，直接加载当前assembly中的
            // hotfix LoadFile，并由HybridCLR加载mscorlib、System、Scripts.3rdParty总共5Mb左右的metadata信息，符合预期。
            // ！！！！注意：LoadDLLs中不要加载其他的assembly，比如Scripts_Core、Scripts_UI、behaviac，否则这部分assembly的
            // metadata会挤占Scripts.3rdParty等assembly的0.5Mb的metadata空间，导致resize metedata内存（扩大4k）以及资源浪费。
            await Task.Delay(200);
            await LoadMetadataForAOTAssemblies();

            // 2.load assembly -> bcommon.bytes
            await LoadAssembly(BCommonPath);

            // 3.load assembly -> bgame.bytes
            await LoadAssembly(BGamePath);

            // 4.load assembly -> hotfix.bytes
            Assembly assembly = await LoadAssembly(HotFixPath);

            // 统一，全部使用反射方式调用
            assembly?.GetType("HotfixManager").GetMethod("Entry").Invoke(null, null);
        }
        else
        {
            // 提示：非HybridCLR模式下
            Debug.Log($"LoadDLLs >> 非 HybridCLR 模式，带程序集运行");
            // Without HybridCLR the hot-fix code must already be loaded. The loop logs each
            // assembly name and stops at the first one named Scripts.Hotfix; if no name matches,
            // nothing is started.
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            for (int i = 0; i < assemblies.Length; i++)
            {
                Assembly item = assemblies[i];
                Debug.Log($"assembly:  {i}, name={item.GetName().Name}");
                if (item.GetName().Name == "Scripts.Hotfix")
                {
                    item.GetType("HotfixManager").GetMethod("Entry").Invoke(null, null);
                    break;
                }
            }
        }
    }


    // 为aot assembly加载原始metadata， 这个代码放aot或者热更新都行。
    // 一旦加载后，如果AOT泛型函数对应native实现不存在，则自动替换为解释模式执行
    private static async Task LoadMetadataForAOTAssemblies()
    {
        /// 注意，补充元数据是给AOT dll补充元数据，而不是给热更新dll补充元数据。
        /// 热更新dll不缺元数据，不需要补充，如果调用LoadMetadataForAOTAssembly会返回错误
        List<string> aotMetaAssemblyFiles = new List<string>()
        {
            "mscorlib.dll",
            "System.dll",
            "System.Core.dll",
            "Scripts.3rdParty.dll",
            "Scripts.App.dll",
            "Unity.InputSystem.dll",
        };

        HomologousImageMode mode = HomologousImageMode.SuperSet;
        foreach (var aotDllName in aotMetaAssemblyFiles)
        {
            // 读取metadata文件
            string path = Defines.PersistentDataPath + aotDllName;
            // A copy in the persistent data folder takes precedence over the streaming-assets
            // copy, which is read through the URL-style path that LoadFile passes to
            // UnityWebRequest.
            if (!File.Exists(path))
            {
                // 如果persistent目录下没有dll文件，则读取streamingAssets目录下的
                path = Defines.StreamingPathForWWW + "/" + aotDllName;
            }

            // Each file gets up to three attempts, but only a BAD_IMAGE result leads to a retry.
            // Success or any other error code moves on to the next file, and the using block
            // disposes each attempt's request.
            for (int i = 0; i < 3; i++)
            {
                using (var www = await LoadFile(path))
                {

                    // 加载assembly对应的dll，会自动为它hook。
                    // 一旦aot泛型函数的native函数不存在，用解释器版本代码
                    LoadImageErrorCode err = RuntimeApi.LoadMetadataForAOTAssembly(www.downloadHandler.data, mode);
                    Debug.Log($"LoadMetadataForAOTAssembly:{aotDllName}. mode:{mode} ret:{err}, len:{www.downloadedBytes},i:{i}");
                    if (err != LoadImageErrorCode.BAD_IMAGE)
                    {
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Finds the bundle description by the lower-cased file name. It opens the bundle from the
    /// persistent folder if present, or else from streaming data by hash name, skipping as many
    /// leading bytes as HashUtil.GetHashCode gives for that hash. The first TextAsset in the bundle
    /// is loaded as an assembly. A missing description, bundle or asset gives null, and the bundle
    /// is unloaded in those cases.
    /// </summary>
    public async Task<Assembly> LoadAssembly(string fileName)
    {
        AssetBundleDesc desc = DownloadUICtrl.Instance.GetAbInfoByFileName(fileName.ToLower());
        if (desc == null)
        {
            Debug.LogError($"LoadAssembly >> can not get ab info ,fileName={fileName.ToLower()}");
            return null;
        }

        string hash = desc.hashName;
        string FullPath = ResourceReader.GetPersistentDataPath(desc); ;
        if (!File.Exists(FullPath))
        {
            FullPath = $"{Defines.StreamingDataPath}{hash}";
        }
        var request = AssetBundle.LoadFromFileAsync(FullPath, 0, HashUtil.GetHashCode(hash));
        while (!request.isDone)
        {
            await Task.Delay(200);
        }
        AssetBundle ab = request.assetBundle;
        if (ab != null)
        {
            TextAsset dll = ab.LoadAllAssets<TextAsset>()[0];
            if (dll != null)
            {
                return Assembly.Load(dll.bytes);
            }
            else
            {
                Debug.LogError("LoadAssembly >> load file faild! -> " + fileName + ",fullPath=" + FullPath);
            }
        }
        else
        {
            Debug.LogError("LoadAssembly >> load file faild! -> " + fileName + ",fullPath=" + FullPath);
        }

        if (ab != null)
        {
            ab.Unload(true);
        }
        return null;
    }

    /// <summary>
    /// Polls every 200 ms until the request is done and logs HTTP, network or missing-data
    /// failures. It returns the request in every case, and the caller reads downloadHandler.data
    /// and must dispose it.
    /// </summary>
    public static async Task<UnityWebRequest> LoadFile(string url)
    {
        var request = UnityWebRequest.Get(url);

        UnityWebRequestAsyncOperation opt = request.SendWebRequest();
        while (!opt.isDone)
        {
            await Task.Delay(200);
        }

        if (request.isHttpError || request.isNetworkError || request.downloadHandler.data == null)
        {
            Debug.LogError($"DownloadBytesFile: Error={request.error},ErrorCode={request.responseCode},request.result={request.error}" +
                $"request.url={url}");
        }
        return request;
    }
    

    public static void InitAOTMethodsOrGenericType()
    {
    }


}
