/*
 * A WPF user control that previews an audio file behind a default cover image and lets the user
 * play, pause, resume and mute it. A private play state (Empty, Stopped, Running, Paused) decides
 * what each toggle does. Opening media sets it to Stopped, the toggle moves it between Running and
 * Paused, and the end of playback or a reset sets it to Stopped or Empty. Setting Source resets
 * the player and loads the new path, while ReloadMediaAsync recovers the file to a temporary path
 * off the UI thread and assigns it only if that file is still selected. Clicks on the toggle
 * button, the media element and the cover all run the same toggle, which hands the file back to
 * the global preview model for a retry when playback cannot start.
 */
using AnyDataRecovery.Helper;
using AnyDataRecovery.Models;
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Threading.Tasks;
using CYSAREX.Media;
using TS.MvvmLight.Common.Controls;

namespace AnyDataRecovery.Controls
{
    /// <summary>
    /// BigAudioControl.xaml 的交互逻辑
    /// </summary>
    public partial class BigAudioControl : UserControl
    {

        #region Variables for drawing
        private static readonly Double TIMEOUT = 15000.0;
        #endregion // Variables for drawing
        private readonly BitmapImage DefaultPreviewBitmapImage = null;
        #region XAML member
        /// <summary>
        /// ReloadMediaAsync compares its file against this value after its await to detect a change
        /// of selection, and PlayOrPauseOrResume hands this value back when playback cannot start.
        /// </summary>
        public static readonly DependencyProperty PreviewFileProperty = DependencyProperty.Register("PreviewFile", typeof(PreviewDiskFile), typeof(BigAudioControl), new PropertyMetadata(null));
        public PreviewDiskFile PreviewFile
        {
            get { return (PreviewDiskFile)GetValue(PreviewFileProperty); }
            set
            {
                SetValue(PreviewFileProperty, value);
            }
        }
        #endregion

        #region events
        /// <summary>
        /// Each change runs SourcePropertyChanged, which resets the player before any new URI is
        /// assigned.
        /// </summary>
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(string), typeof(BigAudioControl), new PropertyMetadata(null, SourcePropertyChanged));
        #region 事件包装
        public string Source
        {
            get { return (string)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }
        /// <summary>
        /// With Direct routing the event is raised only on this control and does not bubble to its
        /// ancestors.
        /// </summary>
        public static readonly RoutedEvent MediaOpenedEvent = EventManager.RegisterRoutedEvent("MediaOpened", RoutingStrategy.Direct, typeof(MediaOpenedEventHandler), typeof(BigAudioControl));

        #endregion
        /// <summary>
        /// MediaOpened事件
        /// </summary>
        public event RoutedEventHandler MediaOpened
        {
            add { AddHandler(MediaOpenedEvent, value); }
            remove { RemoveHandler(MediaOpenedEvent, value); }
        }
        #endregion

        private bool IsCurrentFilePlaying;

        /// <summary>
        /// The player's state: Empty until a file has opened, then Stopped, Running or Paused.
        /// </summary>
        private PlayState _playState = PlayState.Empty;

        /// <summary>
        /// Only Running counts as playing, so a Paused file is treated as not playing and a click
        /// on the cover resumes it.
        /// </summary>
        private bool IsPlaying => _playState == PlayState.Running;

        private void MediaControlClick(object sender, RoutedEventArgs e)
        {
            media.Source = new System.Uri(Source);
            media.Play();
        }

        private void MediaControlOpened(object sender, KeywordRoutedEventArgs e)
        {
        }
        #region MediaOpened
        private void OnMediaOpened(object sender, RoutedEventArgs e)
        {
            // Moving from Empty to Stopped is what lets the final branch of PlayOrPauseOrResume
            // call Play.
            _playState = PlayState.Stopped;
            RaiseEvent(new MediaOpenedEventArgs(MediaOpenedEvent, true));
        }

        #endregion
        private async Task ReloadMediaAsync(PreviewDiskFile file)
        {
            // The flag is read before the await, so the state from before recovery decides whether
            // a playing file is left alone.
            var playing = IsCurrentFilePlaying;
            // The file is recovered for preview on a pool thread so the UI thread is not blocked.
            var url = await Task.Run(() => PreviewHelper.RecoverToTempFile(file.DiskFile));
            // A file the engine gives no bytes for gets a failed preview status.
            if (url == null)
            {
                file.PreviewStatus = PreviewStatus.Failed;
                return;
            }
            // A file that was playing and is still selected keeps its current source, so playback
            // is not interrupted.
            if (playing && file == PreviewFile)
            {
                return;
            }
            // The selected file may have changed during the await; the player is then reset and
            // this file's source is not assigned.
            if (file != PreviewFile)
            {
                Reset();
                return;
            }
            media.Source = new Uri(url);
        }
        private void OnMediaCompleted(object sender, RoutedEventArgs e)
        {
            media.Stop();
            // The state becomes Stopped rather than Empty, so the next toggle plays the same
            // source again, and the toggle button is unchecked to match.
            _playState = PlayState.Stopped;
            playTB.IsChecked = false;
        }
        private void Reset()
        {
            media.Stop();
            // Empty blocks Play in PlayOrPauseOrResume until the media raises its opened event
            // again.
            _playState = PlayState.Empty;
            playTB.IsChecked = false;
        }

        /// <summary>
        /// Source属性改变事件
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        static void SourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (BigAudioControl)d;
            control.Reset();
            // A null or empty path leaves the player reset with no source assigned.
            if (e.NewValue is string path && path.Length != 0)
                control.media.Source = new Uri(path);
        }

        public BigAudioControl()
        {
            DefaultPreviewBitmapImage = new BitmapImage(new Uri("pack://application:,,,/AnyDataRecovery;component/Resources/audio.png"));
            InitializeComponent();
            // The image is built before InitializeComponent but assigned after it, because the
            // cover element exists only once the XAML has loaded.
            cover.Source = DefaultPreviewBitmapImage;
            playTB.Click += PlayTBClick;
            audio.Click += AudioClick;
            media.MouseDown += MediaClick;
            media.MediaEnded += OnMediaCompleted;
            media.MediaOpened += OnMediaOpened;
            cover.MouseDown += CoverMouseDown;
        }
        private void CoverMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // A click on the cover only starts or resumes playback and never pauses it.
            if (!IsPlaying)
            {
                PlayOrPauseOrResume();
            }
        }
        private void AudioClick(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so only true mutes, and false or null unmutes.
            media.IsMuted = audio.IsChecked == true;
        }

        private void PlayTBClick(object sender, RoutedEventArgs e)
        {
            PlayOrPauseOrResume();
        }

        private void MediaClick(object sender, MouseButtonEventArgs e)
        {
            PlayOrPauseOrResume();
        }
        /// <summary>
        /// 播放或暂停当前视频信号
        /// </summary>
        private void PlayOrPauseOrResume()
        {
            // For example, a Running file moves to Paused, a Paused file moves to Running, and a
            // Stopped file that has a source moves to Running.
            if (IsPlaying)
            {
                media.Pause();
                _playState = PlayState.Paused;
            }
            else if (_playState == PlayState.Paused)
            {
                media.Play();
                _playState = PlayState.Running;
            }
            else
            {
                //PlayState 显示的是媒体文件的状态 而 CanPlay 是播放组件的加载状态。

                //所以只有一个 PlayState 为空的情况也是无法开始播放的，
                //如果你强行的开始播放，那么很有可能什么怪问题都会见鬼出现的。
                if (_playState == PlayState.Empty || (_playState == PlayState.Stopped && media.Source == null))
                {
                    // When the player cannot start, the file is handed back so that it is
                    // previewed again.
                    App.g_PreviewModel.RetryPreviewFile = PreviewFile;
                }
                else
                {
                    // Reached only when the state is Stopped and a source is set, which means the
                    // media has opened.
                    media.Play();
                    _playState = PlayState.Running;
                }
            }
        }
    }
}
