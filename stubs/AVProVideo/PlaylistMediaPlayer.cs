// Stand-in for AVPro Video (video player plugin): a player that plays a list of media in turn and
// raises PlaylistFinished after the last one; an empty list finishes at once.
using System.Collections.Generic;
using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
    public class PlaylistMediaPlayer : MediaPlayer
    {
        /// <summary>
        /// One entry of the playlist.
        /// </summary>
        public class MediaItem
        {
            public MediaPathType PathType;
            public string Path;
        }

        private readonly List<MediaItem> items = new List<MediaItem>();
        private int itemIndex = -1;
        private bool stopped;

        public List<MediaItem> Items
        {
            get { return items; }
        }

        /// <summary>
        /// The first Update opens the first item (or finishes an empty list); each item's end or
        /// error moves on to the next.
        /// </summary>
        protected override void Update()
        {
            if (itemIndex < 0 && !stopped)
            {
                NextItem();
            }
            base.Update();
        }

        protected override void RaiseEvent(MediaPlayerEvent.EventType eventType, ErrorCode code)
        {
            base.RaiseEvent(eventType, code);
            bool itemEnded = eventType == MediaPlayerEvent.EventType.FinishedPlaying || eventType == MediaPlayerEvent.EventType.Error;
            if (itemEnded && !stopped)
            {
                NextItem();
            }
        }

        private void NextItem()
        {
            itemIndex++;
            if (itemIndex >= items.Count)
            {
                stopped = true;
                RaiseEvent(MediaPlayerEvent.EventType.PlaylistFinished, ErrorCode.None);
                return;
            }
            OpenMedia(items[itemIndex].PathType, items[itemIndex].Path);
        }

        /// <summary>
        /// Stops playback; the rest of the list is not played and PlaylistFinished is not raised.
        /// </summary>
        public void Stop()
        {
            stopped = true;
            Control.Stop();
            Debug.Log("PlaylistMediaPlayer >> Stop");
        }
    }
}
