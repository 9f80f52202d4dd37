/*
 * Indexes the bundle list so resources can be found by hashed file name or by original path.
 * Initialize parses JSON text into json, records its version strings in static fields, and fills
 * both dictionaries. InitializeEditor instead resets them to empty and uses the built-in
 * PreLoadAssetList. GetFatherAssetName maps a requested path to a bundle and short name, using the
 * audio table that GenerateTable builds once. GetPersistentDataPath builds the on-disk location of
 * a bundle and caches the base directory on its first call.
 */
using System;
using Basketball.Res;
using App;

namespace Basketball.Res
{
    using System.Collections.Generic;
    using UnityEngine;

    public class ResourceReader
    {
        /// <summary>
        /// Keyed by hashName. InfoMap returns this same dictionary, so holders of it see later
        /// Clear and Add calls.
        /// </summary>
        private readonly Dictionary<string, AssetBundleDesc> fileHash2AbDict = new Dictionary<string, AssetBundleDesc>();
        /// <summary>
        /// Keyed by orginName, the path callers ask for; GetFatherAssetName, GetAbInfoByFileName
        /// and the atlas scan all read it.
        /// </summary>
        Dictionary<string, AssetBundleDesc> fileName2AbDict = new Dictionary<string, AssetBundleDesc>();

        public JsonBundleData json;
        /// <summary>
        /// Static, so it reports the version of whichever reader was initialized last; read it only
        /// after Initialize or InitializeEditor has set s_version, because before that it is null.
        /// </summary>
        public static string ResVersion
        {
            get { return s_version.ToString(); }
        }

        /// <summary>
        /// Shared by all instances: Initialize copies them from the JSON, while InitializeEditor
        /// sets them to "0" and "???".
        /// </summary>
        private static string s_version, svn_version;

        public static string SvnVersion
        {
            get { return svn_version; }
        }

        public Dictionary<string, AssetBundleDesc> InfoMap
        {
            get {return fileHash2AbDict;}
        }

        /// <summary>
        /// PreAssetCount, PreAssetList and AnimDict read through json, so Initialize or
        /// InitializeEditor must have run first.
        /// </summary>
        public int PreAssetCount
        {
            get { return json.preLoadList.Count; }
        }

        public List<string> PreAssetList
        {
            get { return json.preLoadList; }
        }

        public Dictionary<string, string> AnimDict
        {
            get { return json.animDict; }
        }

        public void Initialize(string text)
        {
            // Both maps are cleared first, so a second Initialize replaces the index instead of
            // colliding with old keys.
            fileHash2AbDict.Clear();
            fileName2AbDict.Clear();

            json = App.Utils.JsonDeserialize<JsonBundleData>(text);

            s_version = json.version;
            svn_version = json.svnVersion;

            // Every entry goes into both maps. Two entries that share a hashName or an orginName
            // make Add throw, which leaves the maps partly filled.
            for (int i = 0; i < json.list.Count; i++)
            {
                AssetBundleDesc item = json.list[i];
                fileHash2AbDict.Add(item.hashName, item);
                fileName2AbDict.Add(item.orginName, item);
            }

        }

        /// <summary>
        /// The built-in preload list of animation, prefab and asset paths. InitializeEditor assigns
        /// this same list object to json.preLoadList, so edits made through PreAssetList change it
        /// here too.
        /// </summary>
        public static List<string> PreLoadAssetList = new List<string>{
                                                        "data/shader",
                                                        //===================male resource
                                                        "data/anim/m/base",
                                                        "data/anim/m/block",
                                                        "data/anim/m/break",
                                                        "data/anim/m/c",
                                                        "data/anim/m/dunk",
                                                        "data/anim/m/g",
                                                        "data/anim/m/layup",
                                                        "data/anim/m/pass",
                                                        "data/anim/m/post",
                                                        "data/anim/m/rebound",
                                                        "data/anim/m/shoot",
                                                        "data/anim/m/show",
                                                        "data/anim/m/steal",
                                                        "data/anim/m/ui","data/anim/m/newgame","data/anim/m/show2","data/anim/m/show3",
                                                        "data/anim/m/exclusive1",
                                                        //===================female resource
                                                        "data/anim/f/base",
                                                        "data/anim/f/block",
                                                        "data/anim/f/break",
                                                        "data/anim/f/c",
                                                        "data/anim/f/dunk",
                                                        "data/anim/f/g",
                                                        "data/anim/f/layup",
                                                        "data/anim/f/pass",
                                                        "data/anim/f/post",
                                                        "data/anim/f/rebound",
                                                        "data/anim/f/shoot",
                                                        "data/anim/f/show",
                                                        "data/anim/f/steal",
                                                        "data/anim/f/ui",
                                                        "data/anim/f/newgame",
                                                        "data/anim/f/show2",
                                                        "data/anim/f/show3",
                                                       "data/anim/f/exclusive1",
#region emoji
                                                         "data/anim/emoji",
                                                         "data/anim/f/fancy0",
                                                         "data/anim/f/fancy1",
                                                         "data/anim/f/fancy2",
                                                         "data/anim/f/fancy3",
                                                         "data/anim/f/fancy4",
                                                         "data/anim/f/fancy5",
                                                         "data/anim/m/fancy1",
                                                         "data/anim/m/fancy2",
                                                         "data/anim/m/fancy3",
                                                         "data/anim/m/fancy4",
                                                         "data/anim/m/fancy5",
#endregion
                                                         //==================
                                                         "data/prefab/match.prefab",
                                                         "data/prefab/modelf.prefab",
                                                        "data/prefab/modelm.prefab",
                                                        //==============
#region SkinChange
                                                         "data/asset/player",
                                                         //=============================================
                                                         "data/asset/shoot/shoot_0",
                                                         "data/asset/shoot/shoot_1",
                                                         "data/asset/shoot/shoot_2",
                                                         "data/asset/shoot/shoot_3",
                                                         "data/asset/shoot/shoot_4",
                                                         "data/asset/shoot/shoot_5",
                                                         "data/asset/shoot/shoot_6",
                                                         "data/asset/shoot/other",
                                                         //==============record==========================
                                                         "data/record",
                                                          //=============================================
                                                         "data/asset/camera",
                                                         //======================观战模式==================
                                                         "data/asset/spectator",
                                                         //===============npc==============
                                                         "data/asset/npc",
                                                         //======================练习模式==================
                                                         "data/asset/practice"
                                                         #endregion
        };

        /// <summary>
        /// 根据资源客户端请求的名称返回实际的FatherName 以及 ShortName
        /// </summary>
        /// <param name="sourceName"></param>
        /// <param name="bundleName"></param>
        /// <param name="shortName"></param>
        /// <returns>是否要使用anima</returns>
        public bool GetFatherAssetName(string sourceName, ref string bundleName, ref string shortName)
        {
            // The path is lower-cased first, so keys in fileName2AbDict and the audio table match
            // only if they are stored in lower case.
            sourceName = sourceName.ToLower();
            // A path that is itself a bundle returns false, with bundleName set to that path and
            // shortName empty. Anything else is treated as an asset inside a bundle and returns
            // true.
            if (!fileName2AbDict.ContainsKey(sourceName))//动画片段当中
            {
                // Audio names registered by GenerateTable map straight to the sound bundle and
                // their bare short name.
                if (orignNameSetDict != null && orignNameSetDict.ContainsKey(sourceName))
                {
                    var bundleAndShortName = orignNameSetDict[sourceName];
                    bundleName = bundleAndShortName[0];
                    shortName = bundleAndShortName[1];
                }
                else
                {
                    // Example: "data/anim/m/base/run.anim" gives shortName "run" and bundleName
                    // "data/anim/m/base". A path with no '.' makes LastIndexOf return -1, and
                    // Substring then throws.
                    var pathWithoutExtension = sourceName.Substring(0, sourceName.LastIndexOf('.'));
                    shortName = pathWithoutExtension.Substring(pathWithoutExtension.LastIndexOf('/') + 1);
                    bundleName = sourceName.Substring(0, sourceName.LastIndexOf('/'));
                }
                return true;
            }
            else
            {
                bundleName = sourceName;
                shortName = string.Empty;
                return false;
            }
        }

        /// <summary>
        /// The bundle that every GenerateTable entry maps to.
        /// </summary>
        private const string AudioBoudleName = "data/audio/sound";
        private static bool isInitPersistentDataPath = false;
        private static string persistentDataPath = "";
        /// <summary>
        /// Stays null until GenerateTable runs; GetFatherAssetName checks for null before reading
        /// it.
        /// </summary>
        private static Dictionary<string, List<string>> orignNameSetDict = null;
        public static Dictionary<string, string> shortName2FullName = new Dictionary<string, string>();
        /// <summary>
        /// Builds the audio tables only on the first call; later calls return at once, even with a
        /// different list. Example: name "hit" registers "data/audio/sound/hit.ogg" →
        /// ["data/audio/sound", "hit"], and shortName2FullName maps "hit" back to that path. A
        /// repeated name makes Add throw, and because orignNameSetDict is already set, the partial
        /// table is never rebuilt.
        /// </summary>
        public static void GenerateTable(List<string> names)
        {
            if (orignNameSetDict != null)
            {
                return;
            }
            orignNameSetDict = new Dictionary<string, List<string>>();
            shortName2FullName = new Dictionary<string, string>();
            string orignName = string.Empty;
            foreach (var shortName in names)
            {
                orignName = string.Format("data/audio/sound/{0}.ogg", shortName);
                orignNameSetDict.Add(orignName, new List<string>() { AudioBoudleName, shortName });
                shortName2FullName.Add(shortName, orignName);
            }
        }

        /// <summary>
        /// Editor setup uses empty maps, version "0" and the built-in preload list instead of
        /// parsed JSON, so lookups by hash or by name all return null.
        /// </summary>
        public void InitializeEditor()
        {
            fileHash2AbDict.Clear();
            fileName2AbDict.Clear();
            s_version = "0";
            svn_version = "???";
            json = new JsonBundleData();
            json.preLoadList = PreLoadAssetList;
        }

        /// <summary>
        /// Returns null for an unknown hash instead of throwing; GetAbInfoByFileName below does the
        /// same for names.
        /// </summary>
        public AssetBundleDesc GetAbInfoByFileHash(string hashName)
        {
            if (!fileHash2AbDict.ContainsKey(hashName))
            {
                return null;
            }
            return fileHash2AbDict[hashName];
        }

        public AssetBundleDesc GetAbInfoByFileName(string fileName)
        {
            if (!fileName2AbDict.ContainsKey(fileName))
            {
                return null;
            }
            return fileName2AbDict[fileName];
        }



        /// <summary>
        /// True only when filePath exactly matches an orginName; unlike GetFatherAssetName, it does
        /// not lower-case the input.
        /// </summary>
        public bool IsFileExisted(string filePath)
        {
            return this.GetAbInfoByFileName(filePath) != null;
        }

        /// <summary>
        /// Collects bundles under data/texture/atlas whose path contains none of battle, guide,
        /// icon or common. Each word is checked only in its all-lower and capitalized spellings.
        /// The result maps the origin path to hashName.
        /// </summary>
        public Dictionary<string, string> GetAllUIAtlasAssetBundleName()
        {
            Dictionary<string, string> nameList = new Dictionary<string, string>();
            foreach (var keyValue in fileName2AbDict)
            {
                if (keyValue.Key.Contains("data/texture/atlas") &&( keyValue.Key.Contains("battle") == false && keyValue.Key.Contains("Battle") == false
                    && keyValue.Key.Contains("Guide") == false && keyValue.Key.Contains("guide") == false &&
                    keyValue.Key.Contains("Icon") == false && keyValue.Key.Contains("icon") == false 
                    && keyValue.Key.Contains("Common") == false && keyValue.Key.Contains("common") == false))
                {
                    
                    nameList.Add(keyValue.Key, keyValue.Value.hashName);
                }
            }
            return nameList;
        }

        /// <summary>
        /// Returns json's own list, so changes to it change the parsed data.
        /// </summary>
        public List<AssetBundleDesc> GetItems()
        {
            return this.json.list;
        }


        /// <summary>
        /// The two file-list JSON files sit directly under the base directory, and every other
        /// bundle goes into a per-version folder. Example: with base "P/", fileVersion 3 and
        /// hashName "ab12", the result is "P/v3/ab12". No separator is inserted, so the base must
        /// end with one.
        /// </summary>
        public static string GetPersistentDataPath(AssetBundleDesc desc)
        {
            if (desc.orginName == "data/config/updatefilelist.json" || desc.orginName == "data/config/filelist.json")
            {
                return string.Format("{0}{1}", GetPersistentDataPathStr(), desc.hashName);
            }
            else
            {
                return string.Format("{0}v{1}/{2}", GetPersistentDataPathStr(), desc.fileVersion, desc.hashName);
            }
        }

        /// <summary>
        /// Reads App.Defines.PersistentDataPath only on the first call; later changes to that value
        /// are not picked up.
        /// </summary>
        private static string GetPersistentDataPathStr()
        {
            if (isInitPersistentDataPath)
            {
                return persistentDataPath;
            }
            isInitPersistentDataPath = true;
            persistentDataPath = App.Defines.PersistentDataPath;

            return persistentDataPath;
        }
    }
}
