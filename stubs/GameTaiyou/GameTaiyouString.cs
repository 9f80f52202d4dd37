// Stand-in for the Taiyou channel SDK (GameTaiyou): GameTaiyouString, the SDK's own texts. One English
// table of the keys the game asks for; an unknown key answers itself.
using System.Collections.Generic;

namespace GameTaiyou
{
    public static class GameTaiyouString
    {
        private static readonly Dictionary<string, string> texts = new Dictionary<string, string>
        {
            { "MobileSDK.Client.Android.permission_record_state", "Recording needs access to the microphone." },
            { "MobileSDK.Client.Android.permission_record_state_cancel", "Without the microphone permission recording is not available." },
            { "MobileSDK.Client.Android.permission_record_state_deny", "Please allow the microphone permission in the settings." },
            { "MobileSDK.Client.Ok", "OK" },
            { "MobileSDK.Client.Cancel", "Cancel" },
        };

        public static string GetLang(string key)
        {
            return key != null && texts.TryGetValue(key, out string text) ? text : key;
        }
    }
}
