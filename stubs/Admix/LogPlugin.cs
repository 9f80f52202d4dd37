// Stand-in for the Admix ad SDK log helper: writes to the log.
using UnityEngine;

namespace Admix.AdmixCore
{
    public static class LogPlugin
    {
        public static void log(string message)
        {
            Debug.Log($"LogPlugin >> {message}");
        }
    }
}
