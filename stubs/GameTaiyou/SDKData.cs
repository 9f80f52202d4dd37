// Stand-in for the Taiyou channel SDK (GameTaiyou): SDKData, the SDK's session data (languages and the
// signed-in local user). The user id and name are made on this machine; the token is new on each login.
using System;

namespace GameTaiyou
{
    public static class SDKData
    {
        /// <summary>Language the SDK runs in (set by Init and SetLanguage).</summary>
        public static string Language { get; set; } = "";

        /// <summary>Language the player last picked (set by Init and SetLanguage).</summary>
        public static string UserSelectLanguage { get; set; } = "";

        /// <summary>True between a login and a logout.</summary>
        public static bool IsLogin { get; private set; }

        /// <summary>Token of the current login; empty when signed out.</summary>
        public static string LoginToken { get; private set; } = "";

        private static string localUserId;

        /// <summary>Id of the signed-in user; empty when signed out.</summary>
        public static string GetUserId()
        {
            return IsLogin ? localUserId : "";
        }

        /// <summary>Name of the signed-in user; empty when signed out.</summary>
        public static string GetUserName()
        {
            return IsLogin ? "LocalPlayer" : "";
        }

        internal static void SignIn()
        {
            if (string.IsNullOrEmpty(localUserId))
            {
                localUserId = "local-" + Guid.NewGuid().ToString("N").Substring(0, 12);
            }
            LoginToken = Guid.NewGuid().ToString("N");
            IsLogin = true;
        }

        internal static void SignOut()
        {
            LoginToken = "";
            IsLogin = false;
        }

        internal static void Reset()
        {
            SignOut();
            localUserId = null;
            Language = "";
            UserSelectLanguage = "";
        }
    }
}
