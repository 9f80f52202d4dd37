// Stand-in for the Taiyou channel SDK (GameTaiyou): SDKSystemInfo, the device's advertising id, made on
// this machine once per run.
using System;
using System.Threading.Tasks;

namespace GameTaiyou
{
    public static class SDKSystemInfo
    {
        /// <summary>The advertising id GetAdvertisingIdentifier answers.</summary>
        public static string AdvertisingId { get; set; } = Guid.NewGuid().ToString();

        public static Task<string> GetAdvertisingIdentifier()
        {
            UnityEngine.Debug.Log("SDKSystemInfo >> GetAdvertisingIdentifier: " + AdvertisingId);
            return Task.FromResult(AdvertisingId);
        }
    }
}
