/*
 * Voice chat payloads: room, uid and elapsed; an extended form adding muted, txQuality and
 * rxQuality; and a speaker list of per-uid volumes with a total.
 */
using System.Collections.Generic;


   public class VoiceChatInfo : CmdRet
    {
        public string roomId;
        public string uid;
        public int elapsed;
    }


    public class VoiceChatInfoEx : VoiceChatInfo
    {
        public bool muted;
        public int txQuality;
        public int rxQuality;
    }


    public class VoiceChatSpeakInfo : CmdRet
    {
        public List<VoiceChatAudioVolumeInfo> speakers = new List<VoiceChatAudioVolumeInfo>();
        public int totalVolume;
    }

    public class VoiceChatAudioVolumeInfo
    {
        public string uid;
        public int volume;
    }
