using AnyDataRecovery.Application;
using AnyDataRecovery.Models;
using AnyDataRecovery.Pages;
using DataRecoveryParser.Helpers;
using DataRecoveryParser.Models;
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using AnyDataRecovery.Application.Managers;
using System.Threading.Tasks;
using DataRecoveryParserCLR.Helpers;
using TS.LibUtil.Item;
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
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(string), typeof(BigAudioControl), new PropertyMetadata(null, SourcePropertyChanged));
        #region 事件包装
        public string Source
        {
            get { return (string)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }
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

        private void MediaControlClick(object sender, RoutedEventArgs e)
        {
            media.Source = new System.Uri(Source);
            media.Play();
        }

        private void MediaControlOpened(object sender, KeywordRoutedEventArgs e)
        {
        }
        #region MediaOpened
        private void OnMediaOpened(object sender, MediaOpenedEventArgs e)
        {
        }

        #endregion
        private async Task ReloadMediaAsync(PreviewDiskFile file)
        {
            var guid = Guid.NewGuid().ToString();
            FileDecode fLocalFileDecode = file.LocalFileDecode;
            // Captured before the await, so the check further down uses the playing state from
            // before the preview call, not after it.
            var playing = IsCurrentFilePlaying;
            // An existing UUID is kept; a new GUID is assigned only when it is null or empty.
            if (string.IsNullOrEmpty(fLocalFileDecode.UUID))
            {
                fLocalFileDecode.UUID = guid;
            }
            // The synchronous preview operation runs on a pool thread so the UI thread is not
            // blocked while the file's cluster range is processed.
            var url = await Task.Run(() => DAFactory.Controller.ExecuteOperationSync(Operation.DA_PREVIEW_IMAGE, null, null, fLocalFileDecode.ClusterRange, null));
            // A recovered item whose type is the folder type gets a failed preview status, but the
            // source is still assigned below.
            if (file.IsRecovered && file.FileType.FileType == (int)DataRecoveryCLR.Helpers.FileType.FILE_FOLDE)
            {
                file.PreviewImageStatus = PreviewStatus.FAIL;
            }
            // If this same file was already playing and is still the selected one, the current
            // playback is left alone instead of being restarted.
            if (playing && file == PreviewFile)
            {
                return;
            }
            // The selected file may have changed during the await; the player is reset before a
            // new source is assigned.
            if (file != PreviewFile)
            {
                Reset();
            }
            media.Source = new Uri($"file://{url}");
        }
        private void OnMediaCompleted(object sender, RoutedEventArgs e)
        {
        }
        private void Reset()
        {
        }

        /// <summary>
        /// Source属性改变事件
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        static void SourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public BigAudioControl()
        {
            DefaultPreviewBitmapImage = new BitmapImage(new Uri(DataRecoveryCLR.Helpers.Constant.AUDIO_PICTURE));
            InitializeComponent();
            playTB.Click += PlayTBClick;
            audio.Click += AudioClick;
            media.MouseDown += MediaClick;
            media.Completed += OnMediaCompleted;
            media.MediaOpened += OnMediaOpened;
            cover.MouseDown += CoverMouseDown;
        }
        private void CoverMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Clicking the cover only starts or resumes playback; it never pauses.
            if (!media.IsPlaying)
            {
                PlayOrPauseOrResume();
            }
        }
        private void AudioClick(object sender, RoutedEventArgs e)
        {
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
            // IsPlaying is checked before Paused, so a playing player always takes the first
            // branch.
            if (media.IsPlaying)
            {
            }
            else if (media.PlayState == PlayState.Paused)
            {
            }
            else
            {
                //PlayState 显示的是媒体文件的状态 而 CanPlay 是播放组件的加载状态。

                //所以只有一个 PlayState 为空的情况也是无法开始播放的，
                //如果你强行的开始播放，那么很有可能什么怪问题都会见鬼出现的。
                if (media.PlayState == PlayState.Empty || (media.PlayState == PlayState.Stopped && !media.CanPlay))
                {
                    // When the player cannot start, the file is marked for recovery first so it
                    // can be previewed afterwards.
                    App.g_PreviewModel.PreRecoverFile = PreviewFile;
                }
            }
        }
    }
}
