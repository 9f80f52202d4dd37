// Stand-in for the Taiyou channel SDK (GameTaiyou): SDKPermission, the answers of the phone's
// permission dialog. The player's choice comes from the Answer setting (TAIYOU_PERMISSION=granted|denied,
// default granted); a permission denied once is denied for good the next time.
using System;
using System.Collections.Generic;

namespace GameTaiyou
{
    public class SDKPermission
    {
        public enum PermissionResult
        {
            /// <summary>Already held; no dialog.</summary>
            SUCCESS = 0,
            /// <summary>Denied in the dialog (first denial).</summary>
            DENIED = 1,
            /// <summary>Allowed by the player in the dialog.</summary>
            SUCCESS_USER_CLICK = 2,
            /// <summary>Denied again: the phone no longer asks.</summary>
            DENIED_DONT_ASK_AGAIN = 4,
        }

        /// <summary>"granted" or "denied"; anything but "denied" grants. Default from TAIYOU_PERMISSION, else "granted".</summary>
        public static string Answer { get; set; } = DefaultAnswer();

        private static readonly HashSet<string> granted = new HashSet<string>();
        private static readonly HashSet<string> deniedOnce = new HashSet<string>();

        public static bool Grants
        {
            get { return !string.Equals(Answer, "denied", StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>The dialog's answer for one ask of the permission.</summary>
        internal static PermissionResult Ask(string permission)
        {
            if (Grants)
            {
                deniedOnce.Remove(permission);
                return granted.Add(permission) ? PermissionResult.SUCCESS_USER_CLICK : PermissionResult.SUCCESS;
            }
            granted.Remove(permission);
            return deniedOnce.Add(permission) ? PermissionResult.DENIED : PermissionResult.DENIED_DONT_ASK_AGAIN;
        }

        internal static void Reset()
        {
            Answer = DefaultAnswer();
            granted.Clear();
            deniedOnce.Clear();
        }

        private static string DefaultAnswer()
        {
            string value = Environment.GetEnvironmentVariable("TAIYOU_PERMISSION");
            return string.IsNullOrEmpty(value) ? "granted" : value;
        }
    }
}
