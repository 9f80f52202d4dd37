/*
 * Describes one asset bundle entry in the bundle list: hashed file name, source path, version,
 * size, dependencies and MD5.
 */
using Basketball.Res;
namespace Basketball.Res
{
	using System.Collections.Generic;
	using App;
	using UnityEngine;

	public class AssetBundleDesc
	{
		public string hashName;

		public int fileVersion = 1;

		public string orginName;

		public int size;

		public List<string> dependencies = new List<string>();

		public string bundleMd5 = string.Empty;
	}
}
