/*
 * Turns strings, files, streams or byte arrays into lowercase hex digests using the default
 * algorithm from HashAlgorithm.Create(). GetHashCode maps a name to a small non-negative number.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;//引用System.Security.Cryptography
using UnityEngine;


public class HashUtil
{
    /// <summary>
    /// 获取
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    public static string Get(string s)
    {
        return Get(System.Text.Encoding.UTF8.GetBytes(s));
    }

    /// <summary>
    /// 计算文件哈希
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static string GetHash(string path)
    {
        string hash = string.Empty;
        FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
        {
            hash = Get(fileStream);
        }
        fileStream.Close();

        return hash;
    }

    /// <summary>
    /// 计算流的哈希
    /// </summary>
    /// <param name="fs"></param>
    /// <returns></returns>
    public static string Get(Stream fs)
    {
        byte[] hashBytes = System.Security.Cryptography.HashAlgorithm.Create().ComputeHash(fs);
        // The stream passed in is closed here, so callers cannot read from it afterwards.
        fs.Close();
        return ToHexString(hashBytes);
    }


    public static string Get(byte[] data)
    {
        byte[] hashBytes = System.Security.Cryptography.HashAlgorithm.Create().ComputeHash(data);

        return ToHexString(hashBytes);
    }

   

    public static string ToHexString(byte[] bytes)
    {
        string hexString = string.Empty;
        if (bytes != null)
        {
            StringBuilder strB = new StringBuilder();
            for (int i = 0; i < bytes.Length; i++)
            {
                strB.Append(bytes[i].ToString("X2"));
            }
            // X2 gives two upper-case digits per byte, which are then lowercased; bytes 0x0A, 0xFF
            // give 0aff. Null input gives an empty string.
            hexString = strB.ToString().ToLower();
        }
        return hexString;
    }

    public static ulong GetHashCode(string fileName)
    {
        if (string.IsNullOrEmpty(fileName))
        {
            return 0;
        }
        var hashCode = fileName.GetHashCode();
        // Both remainders share the sign of the hash code, so the sum lies in -9189..9189 and the
        // result in 0..9189. For example, a hash of -10000 gives -1808 + -10 = -1818, which is
        // returned as 1818. Null or empty names give 0.
        var offset = hashCode % 8192 + (hashCode % 999);
        if (offset < 0)
        {
            offset = Mathf.Abs(offset);
        }
        return (ulong)offset;
    }
}
