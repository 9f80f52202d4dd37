// Stand-in for the Taiyou channel SDK (GameTaiyou): SDKPushNotification, the push token. The token is
// made on this machine; no push service is contacted.
using System;

namespace GameTaiyou
{
    public class SDKPushNotification
    {
        public delegate void ReceivedFCMTokenDelegate(string token);

        /// <summary>The device's push token, handed to SetFCMTokenCallBack listeners.</summary>
        public static string Token { get; set; } = MakeToken();

        internal static void Reset()
        {
            Token = MakeToken();
        }

        private static string MakeToken()
        {
            return "local-push-" + Guid.NewGuid().ToString("N");
        }
    }
}
