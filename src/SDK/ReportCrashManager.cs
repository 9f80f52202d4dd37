using UnityEngine;

namespace SDK
{
    /// <summary>
    /// While enabled, every logged exception is forwarded to the channel SDK's crash reporting.
    /// </summary>
    public class ReportCrashManager
    {
        public static void EnableExceptionHandler()
        {
            // Removed first so that a second enable does not report each exception twice.
            Application.logMessageReceived -= OnLogMessageReceived;
            Application.logMessageReceived += OnLogMessageReceived;
        }

        public static void DisabledExceptionHandler()
        {
            Application.logMessageReceived -= OnLogMessageReceived;
        }

        private static void OnLogMessageReceived(string condition, string stackTrace, LogType type)
        {
            if (type != LogType.Exception)
                return;
            // condition reads "ExceptionName: message"
            var index = condition.IndexOf(':');
            var name = index > 0 ? condition.Substring(0, index) : condition;
            SDKManager.Instance?.PostException(name, condition, stackTrace);
        }
    }
}
