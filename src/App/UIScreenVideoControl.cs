/*
 * Runs a video toolbar made of FairyGUI controls on top of an AVPro MediaPlayer. The constructor
 * looks up the slider, buttons and time labels and wires them. OnStart hands over the player, and
 * every handler checks it first, so clicks before that do nothing. The play, pause and replay
 * handlers also set the "State" controller to the matching EMediaState value.
 */
using FairyGUI;
using UnityEngine;
using RenderHeads.Media.AVProVideo;

namespace App
{
    public class UIScreenVideoControl
    {
        /// <summary>
        /// These values are used directly as controller page indices: None 0, Pause 1, Play 2.
        /// </summary>
        public enum EMediaState
        {
            None,
            Pause,
            Play,
        }

        private MediaPlayer m_mediaPlayer;
        private GComponent GCom;
        private Controller m_stateCtrl;
        private GObject m_toolBar;
        private GSlider m_mediaSlider;
        private GButton m_playBtn;
        private GButton m_pauseBtn;
        private GButton m_replayBtn;
        private GTextField m_duration;
        private GTextField m_totalDuration;
        private string m_strUpdateTimer = "DownVideoUpdateTimer";

        public UIScreenVideoControl(GComponent controlCom)
        {
            GCom = controlCom;
            m_stateCtrl = GCom.GetController("State");
            m_mediaSlider = GCom.GetChild("VideoSlider").asSlider;
            m_playBtn = GCom.GetChild("StartBtn").asButton;
            m_pauseBtn = GCom.GetChild("StopBtn").asButton;
            m_replayBtn = GCom.GetChild("ReplayBtn").asButton;
            m_duration = GCom.GetChild("Duration").asTextField;
            m_totalDuration = GCom.GetChild("TotalDuration").asTextField;
            m_toolBar = GCom.GetChild("toolBar");
            Utils.SetVisible(m_toolBar, false);

            m_mediaSlider.onChanged.Add(OnSlider);

            Utils.AddListener(m_playBtn, OnPlay);
            Utils.AddListener(m_pauseBtn, OnPause);
            Utils.AddListener(m_replayBtn, OnReplay);
        }

        public void OnStart(MediaPlayer mediaPlayer)
        {
            m_mediaPlayer = mediaPlayer;
        }

        public void OnStop()
        {
            // This is Unity's implicit bool on a UnityEngine.Object, so a player that was
            // destroyed also counts as absent.
            if (m_mediaPlayer)
            {
                // The player is moved back to the start and stopped before its media is closed.
                m_mediaPlayer.Control.Seek(0);
                m_mediaPlayer.Control.Stop();
                m_mediaPlayer.Control.CloseMedia();
            }
        }

        private void OnMediaUpdate()
        {
            if (m_mediaPlayer)
            {
                double currentTime = m_mediaPlayer.Control.GetCurrentTime();
                double totalDuration = m_mediaPlayer.Info.GetDuration();
                // Shows minutes and seconds, each padded to two digits. For example, 125.7 seconds
                // shows as "02:05", and 6000 seconds shows as "100:00".
                m_duration.text = string.Format("{0:D2}:{1:D2}", (int)(currentTime / 60), (int)(currentTime % 60));
                m_totalDuration.text = string.Format("{0:D2}:{1:D2}", (int)(totalDuration / 60), (int)(totalDuration % 60));
                // The slider runs from 0 to 100 as a percent of the length. For example, 30
                // seconds of a 120-second video gives 25.
                m_mediaSlider.value = currentTime / totalDuration * 100;
            }
        }

        private void OnSlider()
        {
            if (m_mediaPlayer)
            {
                double totalDuration = m_mediaPlayer.Info.GetDuration();
                // Seeks only when the slider differs from the playback position by more than one
                // percent of the length. For example, with 50 of 200 seconds played (0.25) and the
                // slider at 30 (0.30), the gap is 0.05, so it seeks to 60 seconds.
                if (System.Math.Abs(m_mediaPlayer.Control.GetCurrentTime() / totalDuration - m_mediaSlider.value / 100) > 0.01f)
                {
                    m_mediaPlayer.Control.Seek((float)(m_mediaSlider.value) / 100f * totalDuration);
                }
            }
        }

        private void OnPlay()
        {
            if (m_mediaPlayer)
            {
                m_mediaPlayer.Control.Play();
                m_stateCtrl.selectedIndex = (int)EMediaState.Play;
            }
        }

        private void OnPause()
        {
            if (m_mediaPlayer)
            {
                m_mediaPlayer.Control.Pause();
                m_stateCtrl.selectedIndex = (int)EMediaState.Pause;
            }
        }

        private void OnReplay()
        {
            if (m_mediaPlayer)
            {
                // Replay jumps back to the start and shows the Play state.
                m_mediaPlayer.Control.Rewind();
                m_stateCtrl.selectedIndex = (int)EMediaState.Play;
            }
        }

        public void OnMute(bool mute)
        {
            if (m_mediaPlayer)
            {
                // The mute flag is passed straight to the player and is not stored here.
                m_mediaPlayer.Control.MuteAudio(mute);
            }
        }
    }
}
