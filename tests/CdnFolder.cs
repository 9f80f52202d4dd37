/*
 * Serves a throwaway folder over a loopback static-file server and points the two CDN mirror names
 * in Player.Hosts at that server, so download code reaches local files. The helpers build the
 * layout the launcher expects: version.json under ResourceDir, catalogue bundles named by hash,
 * and cache files under CacheDir/v<version>. Every bundle goes through Bundle, which adds zero
 * padding ahead of the asset. Dispose stops the server and deletes Root.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Basketball.Res;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// A CDN folder of a test's own, served on loopback, with the code's mirror host names pointed at it.
/// Bundles are written as the AssetBundle stand-in reads them: HashUtil.GetHashCode(name) bytes of
/// padding, then the asset.
/// </summary>
public sealed class CdnFolder : IDisposable
{
    /// <summary>
    /// A new GUID per instance gives each test its own folder tree, which Dispose removes
    /// recursively.
    /// </summary>
    public readonly string Root = Path.Combine(Path.GetTempPath(), "launcher-cdn-" + Guid.NewGuid().ToString("N"));
    readonly StaticFileServer server;

    public CdnFolder()
    {
        Directory.CreateDirectory(Root);
        server = new StaticFileServer(Root);
        // Both mirror names map to the same address, so whichever mirror the code picks, it reads
        // this folder.
        Player.Hosts["cdn1.game.example"] = server.Address;
        Player.Hosts["cdn2.game.example"] = server.Address;
    }

    public string ResourceDir => Path.Combine(Root, "online/Android/resource/2.11.1");
    public string CacheDir => Path.Combine(Root, "online/Android/cache/2.11.1");

    /// <summary>
    /// The values are interpolated into the string, so the flags appear as "True"/"False"; the
    /// default call gives "...unzipId=1;...cdnEnable=True;...repair=False".
    /// </summary>
    public static string GameInfo(int unzipId = 1, bool cdnEnable = true, bool repair = false) =>
        $"appVersion=2.11.1;unzipId={unzipId};downloadUrl=http://store.test/app;loginEnable=true;loginUrl=login.test:9300;" +
        $"cdnEnable={cdnEnable};cdnPriority=;timeout=7;cdnTime=;checkResource=true;review=false;repair={repair}";

    /// <summary>
    /// version.json is one JSON object whose only key is gameInfo_2.11.1_bsdk, holding the gameInfo
    /// string.
    /// </summary>
    public void Version(string gameInfo) =>
        Write(Path.Combine(ResourceDir, "version.json"), Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new Dictionary<string, string> { { "gameInfo_2.11.1_bsdk", gameInfo } })));

    public static byte[] Bundle(string fileName, byte[] asset)
    {
        // The padding length is the file name's HashUtil.GetHashCode, and new byte arrays are
        // zeroed, so the file is that many zero bytes followed by the asset. The filelist
        // catalogue, whose offset is 550, is 550 zero bytes and then its JSON.
        var data = new byte[(int)HashUtil.GetHashCode(fileName) + asset.Length];
        Array.Copy(asset, 0, data, data.Length - asset.Length, asset.Length);
        return data;
    }

    /// <summary>A catalogue bundle as the code names it: HashUtil.Get(logical name) + ".ab".</summary>
    public static void Catalogue(string dir, string logicalName, string version, params AssetBundleDesc[] items)
    {
        // The padding is computed from the full file name, including ".ab", not from the logical
        // name.
        var fileName = HashUtil.Get(logicalName) + ".ab";
        var json = new JsonBundleData { version = version, list = new List<AssetBundleDesc>(items) };
        Write(Path.Combine(dir, fileName), Bundle(fileName, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(json))));
    }

    /// <summary>A file on the cache mirrors, and its catalogue entry.</summary>
    public AssetBundleDesc CacheFile(string orginName, byte[] asset, int version = 1)
    {
        // The version number is appended before hashing: "data/ui/login" at version 1 hashes
        // "data/ui/login1", and the file lands at CacheDir/v1/<hash>.
        var hash = HashUtil.Get(orginName + version);
        var data = Bundle(hash, asset);
        Write(Path.Combine(CacheDir, "v" + version, hash), data);
        // Size is whole kilobytes plus one, by integer division: 100 bytes gives 1 and 2048 bytes
        // gives 3. The MD5 covers the padded bytes as written, not just the asset.
        return new AssetBundleDesc { orginName = orginName, hashName = hash, fileVersion = version, size = data.Length / 1024 + 1, bundleMd5 = Md5(data) };
    }

    /// <summary>
    /// Gives 32 lowercase hex digits without dashes.
    /// </summary>
    public static string Md5(byte[] data) => BitConverter.ToString(System.Security.Cryptography.MD5.Create().ComputeHash(data)).Replace("-", "").ToLower();

    public static void Write(string path, byte[] data)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, data);
    }

    public void Dispose()
    {
        server.Dispose();
        Directory.Delete(Root, true);
    }
}
