// Stand-in for AVPro Video (video player plugin): a player that opens a file by path type, reads
// its duration from the MP4 header and plays by counting frame time. Plain, no decoding or drawing.
using System;
using System.IO;
using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
    /// <summary>
    /// Events are raised from Update: Error (LoadFailed) for a missing file and FirstFrameReady
    /// on the frame after OpenMedia; then play time grows by Time.deltaTime each frame up to the
    /// duration, where FinishedPlaying is raised unless Loop is set.
    /// </summary>
    public class MediaPlayer : MonoBehaviour, IMediaControl, IMediaInfo
    {
        private enum MediaState
        {
            Closed,
            Missing,
            Opening,
            Open,
        }

        private readonly MediaPlayerEvent events = new MediaPlayerEvent();
        private MediaState state = MediaState.Closed;
        private int openFrame;
        private double duration;
        private double currentTime;
        private bool playing;
        private bool muted;

        public MediaPlayerEvent Events
        {
            get { return events; }
        }

        public bool Loop { get; set; }

        public IMediaControl Control
        {
            get { return this; }
        }

        public IMediaInfo Info
        {
            get { return this; }
        }

        /// <summary>
        /// The full path of the media last opened (kept after CloseMedia), or null.
        /// </summary>
        public string MediaPath { get; private set; }

        /// <summary>
        /// Opens the file at Path.Combine(folder of the path type, path) and plays it. Returns
        /// false when the file is missing; the Error event follows from Update.
        /// </summary>
        public bool OpenMedia(MediaPathType pathType, string path)
        {
            ResetMedia();
            MediaPath = ResolvePath(pathType, path);
            openFrame = Time.frameCount;
            if (!File.Exists(MediaPath))
            {
                Debug.Log($"MediaPlayer >> OpenMedia: file not found: {MediaPath}");
                state = MediaState.Missing;
                return false;
            }
            duration = Mp4Header.ReadDuration(MediaPath);
            state = MediaState.Opening;
            playing = true;
            Debug.Log($"MediaPlayer >> OpenMedia: {MediaPath}, duration={duration:0.###}s");
            return true;
        }

        private static string ResolvePath(MediaPathType pathType, string path)
        {
            switch (pathType)
            {
                case MediaPathType.RelativeToDataFolder:
                    return Path.Combine(Application.dataPath, path);
                case MediaPathType.RelativeToPersistentDataFolder:
                    return Path.Combine(Application.persistentDataPath, path);
                case MediaPathType.RelativeToStreamingAssetsFolder:
                    return Path.Combine(Application.streamingAssetsPath, path);
                default:
                    return path.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(path).LocalPath : path;
            }
        }

        protected virtual void Update()
        {
            switch (state)
            {
                case MediaState.Missing:
                    if (Time.frameCount > openFrame)
                    {
                        state = MediaState.Closed;
                        RaiseEvent(MediaPlayerEvent.EventType.Error, ErrorCode.LoadFailed);
                    }
                    break;
                case MediaState.Opening:
                    if (Time.frameCount > openFrame)
                    {
                        state = MediaState.Open;
                        RaiseEvent(MediaPlayerEvent.EventType.FirstFrameReady, ErrorCode.None);
                    }
                    break;
                case MediaState.Open:
                    if (playing)
                    {
                        AdvanceTime(Time.deltaTime);
                    }
                    break;
            }
        }

        private void AdvanceTime(double delta)
        {
            currentTime += delta;
            if (currentTime < duration)
            {
                return;
            }
            if (Loop)
            {
                currentTime = duration > 0 ? currentTime % duration : 0;
                return;
            }
            currentTime = duration;
            playing = false;
            RaiseEvent(MediaPlayerEvent.EventType.FinishedPlaying, ErrorCode.None);
        }

        /// <summary>
        /// Hands an event to the listeners of Events.
        /// </summary>
        protected virtual void RaiseEvent(MediaPlayerEvent.EventType eventType, ErrorCode code)
        {
            Debug.Log($"MediaPlayer >> {eventType} ({code}): {MediaPath ?? "(no media)"}");
            events.Invoke(this, eventType, code);
        }

        void IMediaControl.Play()
        {
            if (state == MediaState.Closed || state == MediaState.Missing)
            {
                return;
            }
            // Playing at the end starts over.
            if (state == MediaState.Open && currentTime >= duration)
            {
                currentTime = 0;
            }
            playing = true;
        }

        void IMediaControl.Pause()
        {
            playing = false;
        }

        void IMediaControl.Stop()
        {
            playing = false;
        }

        void IMediaControl.Rewind()
        {
            Control.Seek(0);
        }

        void IMediaControl.Seek(double time)
        {
            currentTime = Math.Max(0, Math.Min(time, duration));
        }

        double IMediaControl.GetCurrentTime()
        {
            return currentTime;
        }

        bool IMediaControl.IsPlaying()
        {
            return playing;
        }

        void IMediaControl.MuteAudio(bool mute)
        {
            muted = mute;
        }

        bool IMediaControl.IsMuted()
        {
            return muted;
        }

        /// <summary>
        /// Lets go of the media: Closing when one was open, then no more events until the next
        /// OpenMedia.
        /// </summary>
        void IMediaControl.CloseMedia()
        {
            var wasOpen = state != MediaState.Closed;
            ResetMedia();
            if (wasOpen)
            {
                RaiseEvent(MediaPlayerEvent.EventType.Closing, ErrorCode.None);
            }
        }

        double IMediaInfo.GetDuration()
        {
            return duration;
        }

        private void ResetMedia()
        {
            state = MediaState.Closed;
            duration = 0;
            currentTime = 0;
            playing = false;
        }
    }
}
