// Stand-in for the Taiyou channel SDK (GameTaiyou): TaiyouRecorder, the screen recorder. It keeps the
// recording state and answers the path a recording is saved under; no frames are captured, so no file
// is written. Starting needs the record permission (SDKPermission.Answer).
using System.IO;
using UnityEngine;

namespace GameTaiyou
{
    public static class TaiyouRecorder
    {
        public static bool IsRecording { get; private set; }

        private static int recordCount;

        /// <summary>Answers true when a recording starts; false when one is already running or the permission is denied.</summary>
        public static void StartRecording(System.Action<bool> callback)
        {
            bool ok = !IsRecording && SDKPermission.Grants;
            if (ok)
            {
                IsRecording = true;
            }
            Debug.Log($"TaiyouRecorder >> StartRecording: ok={ok}");
            callback?.Invoke(ok);
        }

        /// <summary>Answers the path of the stopped recording, or "" when none was running.</summary>
        public static void StopRecording(System.Action<string> callback)
        {
            string path = "";
            if (IsRecording)
            {
                IsRecording = false;
                recordCount++;
                path = Path.Combine(Application.persistentDataPath, "TaiyouRecorder", "record_" + recordCount + ".mp4");
            }
            Debug.Log($"TaiyouRecorder >> StopRecording: path={path}");
            callback?.Invoke(path);
        }

        internal static void Reset()
        {
            IsRecording = false;
            recordCount = 0;
        }
    }
}
