/*
 * Shows a media file read from recovered storage and drives its playback, as a WPF Image whose
 * Source is replaced with each decoded frame. When the control loads, a background thread creates
 * an AVPlayer for SourcePath, attaches its open, frame and end callbacks, and opens the file. The
 * open callback loads video or audio according to MediaType, using DeviceId and Storage. Callbacks
 * are marshalled through a Dispatcher before they touch dependency properties, Source or routed
 * events. Play, Pause and Stop forward to the player and keep PlayState in step with what it
 * reports.
 */
using DataRecoveryParser.Models;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Imaging;
using System.IO;
using System.Windows.Media;
using DataRecoveryParser.ReadFileSystem;
using CYSAREX.Media;
using AVPlayer = AnyDataRecovery.Helper.AVPlayer;

namespace AnyDataRecovery.Controls
{
    public class MediaElement : Image
    {
        public static readonly DependencyProperty VolumeProperty = DependencyProperty.Register(
            "Volume", typeof(double), typeof(MediaElement), new PropertyMetadata(100.0, OnVolumeChanged));

        public double Volume
        {
            get
            {
                return (double)GetValue(VolumeProperty);
            }
            set
            {
                SetValue(VolumeProperty, value);
            }
        }

        /// <summary>
        /// Start position handed to the player by Play, so setting it before Play chooses where
        /// playback begins.
        /// </summary>
        public static readonly DependencyProperty PositionProperty = DependencyProperty.Register(
            "Position", typeof(double), typeof(MediaElement), new PropertyMetadata(0.0));

        public double Position
        {
            get
            {
                return (double)GetValue(PositionProperty);
            }
            set
            {
                SetValue(PositionProperty, value);
            }
        }

        public static readonly DependencyProperty IsPosDragingProperty = DependencyProperty.Register(
            "IsPosDraging", typeof(bool), typeof(MediaElement), new PropertyMetadata(false));

        public bool IsPosDraging
        {
            get
            {
                return (bool)GetValue(IsPosDragingProperty);
            }
            set
            {
                SetValue(IsPosDragingProperty, value);
            }
        }

        /// <summary>
        /// Filled from the player's GetDuration after a successful open, and used as the divisor
        /// when position updates are turned into fractions.
        /// </summary>
        public static readonly DependencyProperty NaturalDurationProperty = DependencyProperty.Register(
            "NaturalDuration", typeof(double), typeof(MediaElement), new PropertyMetadata(0.0));

        public double NaturalDuration
        {
            get
            {
                return (double)GetValue(NaturalDurationProperty);
            }
            set
            {
                SetValue(NaturalDurationProperty, value);
            }
        }

        /// <summary>
        /// Changed only by Play, Pause and Stop, which set it from the player's return values.
        /// </summary>
        public static readonly DependencyProperty PlayStateProperty = DependencyProperty.Register(
            "PlayState", typeof(PlayState), typeof(MediaElement), new PropertyMetadata(PlayState.Stopped));

        public PlayState PlayState
        {
            get
            {
                return (PlayState)GetValue(PlayStateProperty);
            }
            set
            {
                SetValue(PlayStateProperty, value);
            }
        }

        /// <summary>
        /// Plain CLR properties, unlike the dependency properties above, so the loader thread reads
        /// Storage, SourcePath and MediaType directly without going through the Dispatcher.
        /// </summary>
        private List<StorageInfo> storage;
        public List<StorageInfo> Storage
        {
            get { return storage; }
            set
            {
                storage = value;
            }
        }

        private string sourcePath;
        public string SourcePath
        {
            get { return sourcePath; }
            set
            {
                sourcePath = value;
            }
        }

        /// <summary>
        /// The open callback loads video for 0 and audio for 1; any other value loads nothing and
        /// is reported as a failed open.
        /// </summary>
        private byte mediaType;
        public byte MediaType
        {
            get { return mediaType; }
            set { mediaType = value; }
        }

        public static readonly DependencyProperty DeviceIdProperty = DependencyProperty.Register(
          "DeviceId", typeof(string), typeof(MediaElement), new PropertyMetadata(null, new PropertyChangedCallback(OnVolumeChanged)));

        public string DeviceId
        {
            get
            {
                return (string)GetValue(DeviceIdProperty);
            }
            set
            {
                SetValue(DeviceIdProperty, value);
            }
        }

        /// <summary>
        /// Bubbles a success flag so containers can react to whether the load worked.
        /// </summary>
        public static readonly RoutedEvent MediaOpenedEvent = EventManager.RegisterRoutedEvent("MediaOpened", RoutingStrategy.Bubble, typeof(MediaOpenedEventHandler), typeof(MediaElement));
        public event MediaOpenedEventHandler MediaOpened
        {
            add { AddHandler(MediaOpenedEvent, value); }
            remove { RemoveHandler(MediaOpenedEvent, value); }
        }
        private void RaiseMediaOpened(bool isSuccess)
        {
            RaiseEvent(new MediaOpenedEventArgs(MediaOpenedEvent, isSuccess));
        }

        public static readonly RoutedEvent MediaCompletedEvent = EventManager.RegisterRoutedEvent("MediaCompleted", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MediaElement));
        public event RoutedEventHandler MediaCompleted
        {
            add { AddHandler(MediaCompletedEvent, value); }
            remove { RemoveHandler(MediaCompletedEvent, value); }
        }
        private void RaiseMediaCompleted()
        {
            RaiseEvent(new RoutedEventArgs(MediaCompletedEvent));
        }

        /// <summary>
        /// Bubbles the playback position as a fraction of NaturalDuration rather than as a raw
        /// time.
        /// </summary>
        public static readonly RoutedEvent MediaPositionEvent = EventManager.RegisterRoutedEvent("MediaPosition", RoutingStrategy.Bubble, typeof(MediaPositionEventHandler), typeof(MediaElement));
        public event MediaPositionEventHandler MediaPosition
        {
            add { AddHandler(MediaPositionEvent, value); }
            remove { RemoveHandler(MediaPositionEvent, value); }
        }
        private void RaiseMediaPosition(double position)
        {
            RaiseEvent(new MediaPositionEventArgs(MediaPositionEvent, position));
        }

        private static void OnVolumeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Reused across frames and recreated only when a frame's size or pixel format differs.
        /// </summary>
        private WriteableBitmap videoBitmap;
        public WriteableBitmap VideoBitmap
        {
            get
            {
                return videoBitmap;
            }
        }

        public MediaElement()
        {
            this.Loaded += this.OnLoaded;
        }

        #region logInfo

        private void Log(string log)
        {
            System.Diagnostics.Debug.WriteLine(log);
        }

        #endregion

        /// <summary>
        /// Replaced by a fresh instance each time the control loads with a non-blank SourcePath.
        /// </summary>
        private AVPlayer player = new AVPlayer();

        public void Play()
        {
            // Returns early when already playing, so repeated calls do not restart from Position.
            if (this.PlayState == PlayState.Playing)
                return;
            if (player.Play(this.Position))
            {
                this.PlayState = PlayState.Playing;
            }
        }
        public void Pause(bool isPause)
        {
            // Parsed as (PlayState == Paused) == isPause, so the call returns early when the
            // control is already in the requested state. For example, Pause(true) while Paused
            // does nothing.
            if (this.PlayState == PlayState.Paused == isPause)
                return;
            // The state follows the player's answer: Paused if it reports true, otherwise Playing.
            this.PlayState = player.Pause(isPause) ? PlayState.Paused : PlayState.Playing;
        }
        public void Stop()
        {
            // Set before calling the player, so the control reads Stopped even if player.Stop
            // throws; such exceptions only go to debug output.
            this.PlayState = PlayState.Stopped;
            try
            {
                player.Stop();
            }
            catch (Exception ex)
            {
                Log(ex.ToString());
            }
        }
        public void SetProgress(ulong time, Action afterAction)
        {
            player.SetProgress(time, afterAction);
        }

        private void OnMediaOpened(bool isSuccess)
        {
            // Invoke blocks the calling thread until NaturalDuration is set and the event has been
            // raised, so handlers can read the duration.
            Dispatcher.Invoke((Action)delegate ()
            {
                if (isSuccess)
                {
                    this.NaturalDuration = player.GetDuration();
                }
                this.RaiseMediaOpened(isSuccess);
            });
        }

        private void OnWatcherMediaPosition(ulong time)
        {
            Dispatcher.Invoke(() =>
            {
                // Converts a time into a fraction of the duration, e.g. 30 over a duration of 120
                // gives 0.25. The division is in double, so a zero duration gives infinity or NaN
                // rather than an exception.
                this.RaiseMediaPosition((double)time / this.NaturalDuration);
            });
        }

        private void OnMediaCompleted()
        {
            // InvokeAsync queues the event without making the caller wait for the UI thread.
            Dispatcher.InvokeAsync(() =>
            {
                this.RaiseMediaCompleted();
            });
        }

        #region Image

        private void ShowFrame(byte[] frameData)
        {
            // Serialises frame handling among threads that lock the same player instance.
            lock (player)
            {
                // Runs synchronously at Render priority, so the caller waits until the frame is on
                // screen.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    var data = frameData;
                    if (data == null)
                    {
                        // A null frame clears the displayed image.
                        this.Source = null;
                    }
                    else
                    {
                        var args = new
                        {
                            VideoPreviewData = new MemoryStream(data)
                        };
                        // Each frame is expected to be a single JPEG image, and only its first
                        // frame is used.
                        var decoder = new JpegBitmapDecoder(args.VideoPreviewData, BitmapCreateOptions.IgnoreColorProfile, BitmapCacheOption.None);
                        var source = decoder.Frames[0];
                        int width = source.PixelWidth;
                        int height = source.PixelHeight;
                        if (videoBitmap == null || videoBitmap.PixelWidth != width || videoBitmap.PixelHeight != height || videoBitmap.Format != source.Format)
                        {
                            // Indexed8 needs the palette to keep its colours, while other formats
                            // take none.
                            videoBitmap = new WriteableBitmap(width, height, 96, 96, source.Format, source.Format == PixelFormats.Indexed8 ? source.Palette : null);
                        }
                        // Zero-sized frames skip the copy but still become the Source.
                        if (width > 0 && height > 0)
                        {
                            // Bytes per row, rounded up to whole bytes. A 640-pixel-wide 24-bit
                            // frame gives (640*24+7)/8 = 1920, and 1-bit pixels at width 10 give
                            // (10+7)/8 = 2.
                            int stride = (width * source.Format.BitsPerPixel + 7) / 8;
                            var pixels = new byte[stride * height];
                            source.CopyPixels(pixels, stride, 0);
                            videoBitmap.WritePixels(new Int32Rect(0, 0, width, height), pixels, stride, 0);
                        }
                        this.Source = videoBitmap;
                    }
                },
                System.Windows.Threading.DispatcherPriority.Render);
            }
        }

        #endregion

        #region Dispose

        public void Dispose()
        {
            try
            {
                // Detaching first stops a later Loaded event from building a new player after
                // disposal.
                this.Loaded -= this.OnLoaded;

                if (player != null)
                {
                    player.Stop();
                    player.Dispose();
                    player = null;
                }
            }
            catch (Exception ex)
            {
                Log(ex.ToString());
            }
        }

        #endregion

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Loading runs on a new thread so opening the file does not block the UI thread.
            new Thread(() =>
            {
                do
                {
                    // While the control is not loaded, continue jumps to the true condition and
                    // checks again. Once it is loaded, the body runs one pass and then breaks.
                    if (!this.IsLoaded)
                    {
                        continue;
                    }

                    // A blank or whitespace path creates no player, and the existing one is kept.
                    if (!string.IsNullOrWhiteSpace(this.SourcePath))
                    {
                        if (player != null)
                        {
                            player.Stop();
                            player.Dispose();
                            player = null;
                        }

                        player = new AVPlayer();
                        player.MediaOpened += (a, b) =>
                        {
                            bool flag = false;
                            // DeviceId is a dependency property, so it is read on the Dispatcher's
                            // thread and not on the thread running this callback.
                            string deviceId = Dispatcher.Invoke(() => this.DeviceId);
                            if (this.MediaType == 0)
                            {
                                flag = player.LoadVideo(deviceId, this.Storage, this.SourcePath);
                            }
                            else if (this.MediaType == 1)
                            {
                                flag = player.LoadAudio(deviceId, this.Storage, this.SourcePath);
                            }
                            // OnMediaOpened reads the duration only after a successful load; a
                            // failed one is raised as such.
                            this.OnMediaOpened(flag);
                        };
                        // Each decoded frame goes to ShowFrame.
                        player.OnImageChanged += (c, d) =>
                        {
                            this.ShowFrame(d);
                        };
                        player.MediaEnded += (a, b) =>
                        {
                            this.OnMediaCompleted();
                        };
                        // All handlers are attached before Open, so any event raised during or
                        // after Open reaches them.
                        player.Open(this.SourcePath);
                    }

                    break;
                } while (true);
            }).Start();
        }
    }
}
