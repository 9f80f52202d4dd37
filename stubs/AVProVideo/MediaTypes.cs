// Stand-in for AVPro Video (video player plugin): the event type, error codes and path types.
using UnityEngine.Events;

namespace RenderHeads.Media.AVProVideo
{
    /// <summary>
    /// Raised by a player with itself, what happened and an error code (None unless Error).
    /// </summary>
    public class MediaPlayerEvent : UnityEvent<MediaPlayer, MediaPlayerEvent.EventType, ErrorCode>
    {
        public enum EventType
        {
            FirstFrameReady,
            FinishedPlaying,
            Closing,
            Error,
            PlaylistFinished,
        }
    }

    public enum ErrorCode
    {
        None,
        LoadFailed,
    }

    /// <summary>
    /// The folder a media path is relative to; a rooted path is used as it is.
    /// </summary>
    public enum MediaPathType
    {
        AbsolutePathOrURL,
        RelativeToDataFolder,
        RelativeToPersistentDataFolder,
        RelativeToStreamingAssetsFolder,
    }

    /// <summary>
    /// Playback controls of a player (MediaPlayer.Control).
    /// </summary>
    public interface IMediaControl
    {
        void Play();
        void Pause();
        void Stop();
        void Rewind();
        void Seek(double time);
        double GetCurrentTime();
        bool IsPlaying();
        void MuteAudio(bool mute);
        bool IsMuted();
        void CloseMedia();
    }

    /// <summary>
    /// Facts about the open media (MediaPlayer.Info).
    /// </summary>
    public interface IMediaInfo
    {
        double GetDuration();
    }
}
