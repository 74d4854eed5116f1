/*
 * A WPF control that plays a video from the Source string through a MediaElement named media, with
 * a play toggle, a mute toggle and a seek slider. Loaded turns Source into a Uri for media,
 * MediaOpened sizes the slider and shows or hides the play toggle, and slider moves seek the
 * media. Playback that ends rewinds to the start. Unloaded unhooks these handlers and closes the
 * media.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using AnyDataRecovery.Models;
using TS.MvvmLight.Common.Controls;

namespace AnyDataRecovery.Controls
{
    /// <summary>
    /// BigVideoControl.xaml 的交互逻辑
    /// </summary>
    public partial class BigVideoControl : UserControl
    {
        private static readonly double SizeTolerance = 15000d;

        private bool _isPaused;

        #region Properties

        /// <summary>
        /// Registered without metadata, so setting it runs no callback in this class.
        /// </summary>
        public static readonly DependencyProperty PreviewFileProperty =
            DependencyProperty.Register("PreviewFile", typeof(PreviewDiskFile), typeof(BigVideoControl));

        public PreviewDiskFile PreviewFile
        {
            get { return (PreviewDiskFile)GetValue(PreviewFileProperty); }
            set { SetValue(PreviewFileProperty, value); }
        }

        /// <summary>
        /// Passed to new Uri, which throws if Source is still null or is not an absolute URI or
        /// rooted file path.
        /// </summary>
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source",
            typeof(string), typeof(BigVideoControl), new PropertyMetadata(null, OnSourceChanged));

        public string Source
        {
            get { return (string)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        #endregion

        #region Events

        /// <summary>
        /// With the Direct strategy, only handlers attached to this control receive the event.
        /// </summary>
        public static readonly RoutedEvent MediaOpenedEvent = EventManager.RegisterRoutedEvent("MediaOpened",
            RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(BigVideoControl));

        public event RoutedEventHandler MediaOpened
        {
            add { AddHandler(MediaOpenedEvent, value); }
            remove { RemoveHandler(MediaOpenedEvent, value); }
        }

        /// <summary>
        /// Rewinding and unchecking the toggle makes the next click replay from the beginning.
        /// </summary>
        private void OnMediaCompleted(object sender, RoutedEventArgs e)
        {
            media.Position = TimeSpan.Zero;
            playTB.IsChecked = false;
        }

        private void OnMediaOpened(object sender, RoutedEventArgs e)
        {
            try
            {
                // NaturalDuration.TimeSpan throws InvalidOperationException when the duration has
                // no time span, which the catch below handles.
                if (media.NaturalDuration.TimeSpan.Ticks <= 0)
                {
                    playTB.Visibility = Visibility.Collapsed;
                }
                else
                {
                    playTB.Visibility = Visibility.Visible;
                }
                // The duration is known only now: the slider seeks over the whole of it.
                slider.Maximum = media.NaturalDuration.TimeSpan.TotalMilliseconds;
            }
            catch (Exception)
            {
                // Reassigning the same Source reopens the media, so MediaOpened fires again.
                media.Stop();
                media.Source = new Uri(Source);
            }
        }

        #endregion

        public BigVideoControl()
        {
            this.InitializeComponent();
        }

        #region Private Methods

        /// <summary>
        /// Playback only stops here: media.Source is set only in OnLoaded and in the error path of
        /// OnMediaOpened.
        /// </summary>
        private static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (BigVideoControl)d;
            // A new source stops the previous playback and resets the play toggle.
            control.media.Stop();
            control.playTB.IsChecked = false;
            control.playTB.Visibility = Visibility.Visible;
        }

        #endregion

        #region Event Handlers

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The preview hands over the whole recovered file, so playback needs no watch for the
            // end of a partly recovered one.
            media.Source = new Uri(Source);
        }

        private void OnPlayTBClicked(object sender, RoutedEventArgs e)
        {
            // IsChecked is a bool?, so a null state counts as unchecked and pauses.
            if (playTB.IsChecked == true)
            {
                media.Play();
            }
            else
            {
                media.Pause();
            }
        }

        private void OnAudioClicked(object sender, RoutedEventArgs e)
        {
            // A checked audio toggle means muted. Unchecking sets a fixed 0.6 rather than the
            // volume used before muting.
            if (!(audio.IsChecked == true))
            {
                media.Volume = 0.6d;
            }
            else
            {
                media.Volume = 0.0d;
            }

            // Marking the click handled stops it from routing further.
            e.Handled = true;
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            media.MediaOpened -= this.OnMediaOpened;
            media.MediaEnded -= this.OnMediaCompleted;
            // Once this runs, a later Loaded no longer reassigns the source.
            Loaded -= this.OnLoaded;
            Unloaded -= this.OnUnloaded;
            media.Stop();
            media.Close();
        }

        private void OnStop(object sender, KeywordRoutedEventArgs e)
        {
            media.Stop();
            // The play toggle is not reset here. After Close, play needs media to open a source
            // again.
            media.Close();
        }

        private void SliderValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // For example, a slider value of 5000 seeks to 5 seconds. The comparison skips the
            // seek when the position already matches.
            if (media.Position.TotalMilliseconds != e.NewValue)
            {
                media.Position = TimeSpan.FromMilliseconds(e.NewValue);
            }
        }
        #endregion
    }
}
