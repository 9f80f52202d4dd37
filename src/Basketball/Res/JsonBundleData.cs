/*
 * Deserialization target for the bundle list JSON: versions (svnVersion defaults to "0"),
 * animation name map, preload names, bundle entries and asset pack names.
 */
using System.Collections.Generic;

namespace Basketball.Res
{
	public class JsonBundleData
	{
		public string version;

		public string svnVersion = "0";
        public Dictionary<string,string> animDict = new Dictionary<string, string>();
        public List<string> preLoadList = new List<string>();
        public List<AssetBundleDesc> list = new List<AssetBundleDesc>();
        public List<string> assetPackList = new List<string>();

    }
}
