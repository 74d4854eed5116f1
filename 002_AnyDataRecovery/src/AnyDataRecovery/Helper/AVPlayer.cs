/*
 * Drives native playback through AVPlayerHelper by queuing open, start, stop, volume and seek as
 * actions on the dispatcher inherited from AVDispatcher, so they run one after another in request
 * order on that thread. Open keeps the remote and local handles it gets back, and Stop and the
 * next Open pass them to the release calls. Open also sets the length and video size before
 * raising MediaOpened. GetCurrentMStoPercentage polls finish state and position and reports them
 * through MediaCompleted and MediaPosition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Threading;
using DataRecoveryParser;
using DataRecoveryParser.Models;

namespace AnyDataRecovery.Helper
{
    public class AVPlayer : AVDispatcher
    {
        public event Action<byte[]> ReceiveBuffer;
        public event Action<bool> MediaOpened;
        public event Action<ulong> MediaPosition;
        public event Action MediaCompleted;

        private static readonly object _objSingleton = new object();

        /// <summary>
        /// Handles from the latest Open; zero until the first Open runs, and passed to the release
        /// calls even then.
        /// </summary>
        private long m_remoteHandle = 0;
        private long m_localHandle = 0;
        private long m_hWnd = 0;

        public long TotalDuration { get; private set; }

        public int VideoWidth { get; private set; }

        public int VideoHeight { get; private set; }

        public void Open(string deviceId, List<StorageInfo> storage, string sourcePath, byte type)
        {
            this.BeginInvoke(delegate
            {
                string disk = string.Empty;

                if (storage != null && storage.Count > 0)
                    disk = storage.FirstOrDefault().Disk;

                // With a device ID, that ID is the source; without one, types 0 and 1 read
                // sourcePath and other types open the raw volume of the first storage entry, so
                // disk "C:\" becomes "\\.\C:". An empty storage list leaves disk empty, giving
                // "\\.\".
                string FVSource = deviceId == string.Empty ? ((type == 0 || type == 1) ? sourcePath : "\\\\.\\" + disk.Replace("\\", "")) : deviceId;
                // The previous playback is stopped and its handles released here, before the new
                // handles are stored.
                AVPlayerHelper.NPD_Stop();
                AVPlayerHelper.NPD_RemoteRelease(m_remoteHandle);
                AVPlayerHelper.NPD_LocalRelease(m_localHandle);

                m_remoteHandle = AVPlayerHelper.NPD_SetSourceDevice(FVSource);
                m_localHandle = AVPlayerHelper.NPD_SetLocalDevice(deviceId);

                // Only types other than 2 register sourcePath as an item, passing the type as an
                // int.
                if (type != 2)
                {
                    var ss = AVPlayerHelper.NPD_SetItem(sourcePath, (int)type);
                }

                //获取media total duration.直接复制本机播放器的时间长度
                TotalDuration = AVPlayerHelper.NPD_GetLen();
                VideoWidth = AVPlayerHelper.NPD_GetVidWidth();
                VideoHeight = AVPlayerHelper.NPD_GetVidHeight();
                // Raised on the dispatcher thread after the properties are set, so handlers can
                // read TotalDuration and the video size.
                if (MediaOpened != null)
                    MediaOpened(true);
            });
        }

        public void Start()
        {
            BeginInvoke(() =>
            {
                AVPlayerHelper.NPD_Start();
            });
        }

        /// <summary>
        /// Not queued: runs at once on the caller's thread, so it can take effect ahead of calls
        /// still waiting on the dispatcher.
        /// </summary>
        public void Pause(bool isPause)
        {
            AVPlayerHelper.NPD_Pause();
        }

        public void Stop()
        {
            this.BeginInvoke(delegate
            {
                AVPlayerHelper.NPD_Stop();
                AVPlayerHelper.NPD_RemoteRelease(m_remoteHandle);
                AVPlayerHelper.NPD_LocalRelease(m_localHandle);
            });
        }

        public void SetVolume(uint value)
        {
            this.BeginInvoke(delegate
            {
                AVPlayerHelper.NPD_SetVol(value);
            });
        }

        public void SetProgress(ulong time, Action afterAction)
        {
            this.BeginInvoke(delegate
            {
                int fraction = 0;
                // NPD_SeekFract fills fraction from time, and NPD_Seek takes it by ref and can
                // change it; a value of 100 after seeking leads to a stop, a start and NPD_Next
                // before afterAction runs.
                AVPlayerHelper.NPD_SeekFract(ref fraction, time);
                AVPlayerHelper.NPD_Seek(ref fraction);
                if (fraction == 100)
                {
                    AVPlayerHelper.NPD_Stop();
                    AVPlayerHelper.NPD_Start();
                    AVPlayerHelper.NPD_Next();
                }

                if (afterAction != null)
                    afterAction();
            });
        }

        private void ShowReceiveBuffer()
        {
        }

        private void GetCurrentMStoPercentage()
        {
            double position = 0;
            uint videoFrame = 0;

            bool mfFinish = AVPlayerHelper.NPD_MovieFinish();
            if (mfFinish)
            {
                if (MediaCompleted != null)
                    MediaCompleted();

                return;
            }
            else
            {
                if (Dispatcher.CurrentDispatcher.Thread.ThreadState == System.Threading.ThreadState.Stopped)
                    return;
            }

            if (Dispatcher.CurrentDispatcher.Thread.ThreadState == System.Threading.ThreadState.Stopped)
                return;

            position = AVPlayerHelper.NPD_GetCurPos();

            videoFrame = AVPlayerHelper.NPD_GetGetCurVideoFrame();

            if (position == 0 && videoFrame == 0)
                return;

            if (Dispatcher.CurrentDispatcher.Thread.ThreadState == System.Threading.ThreadState.Stopped)
                return;

            // The position is truncated to ulong and capped at TotalDuration: 1200.7 gives 1200,
            // and 5200 with a TotalDuration of 5000 gives 5000; MediaPosition fires only for a
            // positive position.
            ulong tick = (ulong)position >= (ulong)TotalDuration ? (ulong)TotalDuration : (ulong)position;
            if (position > 0)
            {
                if (MediaPosition != null)
                    MediaPosition(tick);
            }
        }

        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
