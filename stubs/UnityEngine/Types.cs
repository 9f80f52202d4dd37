// Stand-in for the Unity engine's value types, textures, asset bundles, attributes and input/audio
// settings. AssetBundle format of this stand-in: `offset` bytes of padding followed by one asset's raw
// bytes; LoadAllAssets<TextAsset>() gives that one asset.
using System;
using System.IO;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity => new Quaternion { w = 1 };
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int value) => Math.Abs(value);
        public static float Min(float a, float b) => Math.Min(a, b);
        public static int Min(int a, int b) => Math.Min(a, b);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static int Max(int a, int b) => Math.Max(a, b);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    /// <summary>Keeps its pixels (row-major from the bottom row, as SetPixels32 takes them).</summary>
    public class Texture2D : Object
    {
        Color32[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        public int width { get; }
        public int height { get; }

        public void SetPixels32(Color32[] colors)
        {
            if (colors.Length != pixels.Length)
                throw new ArgumentException("SetPixels32 called with invalid number of pixels in the array");
            pixels = (Color32[])colors.Clone();
        }

        public Color32[] GetPixels32() => (Color32[])pixels.Clone();

        /// <summary>
        /// Does nothing here; Unity's Apply uploads the pixels set so far to the GPU.
        /// </summary>
        public void Apply()
        {
        }
    }

    public class AssetBundle : Object
    {
        readonly byte[] asset;

        AssetBundle(byte[] asset)
        {
            this.asset = asset;
        }

        /// <summary>
        /// Finishes at once, before returning, and ignores crc; Unity loads in the background and,
        /// when crc is non-zero, fails on a checksum mismatch.
        /// </summary>
        public static AssetBundleCreateRequest LoadFromFileAsync(string path, uint crc, ulong offset)
        {
            AssetBundle bundle = null;
            if (File.Exists(path))
            {
                var data = File.ReadAllBytes(path);
                if ((ulong)data.Length > offset)
                {
                    var asset = new byte[data.Length - (int)offset];
                    Array.Copy(data, (int)offset, asset, 0, asset.Length);
                    bundle = new AssetBundle(asset) { name = Path.GetFileName(path) };
                }
            }
            if (bundle == null)
                Debug.LogError($"AssetBundle >> Unable to open archive file: {path}");
            return new AssetBundleCreateRequest { assetBundle = bundle, isDone = true };
        }

        public T[] LoadAllAssets<T>() where T : Object
        {
            if (typeof(T) != typeof(TextAsset))
                return new T[0];
            return new[] { new TextAsset(asset) { name = name } as T };
        }

        /// <summary>
        /// Does nothing here; Unity frees the bundle, and with true also the objects loaded from
        /// it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }
        public float updateInterval { get; set; }
        /// <summary>The device's rotation rate; the stand-in's device lets a caller set it.</summary>
        public Vector3 rotationRateUnbiased { get; set; }
    }

    public static class Input
    {
        public static Gyroscope gyro { get; } = new Gyroscope();
    }

    public struct AudioConfiguration
    {
        public int sampleRate;
    }

    public static class AudioSettings
    {
        public static AudioConfiguration GetConfiguration() => new AudioConfiguration { sampleRate = Player.SampleRate };
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);
    }

    public class PropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header) { }
    }

    public sealed class RangeAttribute : PropertyAttribute
    {
        /// <summary>
        /// Drops min and max; Unity's RangeAttribute keeps them as public fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    public class ContextMenuItemAttribute : PropertyAttribute
    {
        public ContextMenuItemAttribute(string name, string function) { }
    }

    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
}
