using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using AnyDataRecovery.Common;
using AnyDataRecovery.Models;
using CYSAREX.Language.Interface;
using CYSAREX.Media;
using TS.MvvmLight.Common.Push;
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

        public static readonly DependencyProperty PreviewFileProperty =
            DependencyProperty.Register("PreviewFile", typeof(PreviewDiskFile), typeof(BigVideoControl));

        public PreviewDiskFile PreviewFile
        {
            get { return (PreviewDiskFile)GetValue(PreviewFileProperty); }
            set { SetValue(PreviewFileProperty, value); }
        }

        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source",
            typeof(string), typeof(BigVideoControl), new PropertyMetadata(null, OnSourceChanged));

        public string Source
        {
            get { return (string)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        #endregion

        #region Events

        public static readonly RoutedEvent MediaOpenedEvent = EventManager.RegisterRoutedEvent("MediaOpened",
            RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(BigVideoControl));

        public event RoutedEventHandler MediaOpened
        {
            add { AddHandler(MediaOpenedEvent, value); }
            remove { RemoveHandler(MediaOpenedEvent, value); }
        }

        private void OnMediaCompleted(object sender, RoutedEventArgs e)
        {
            // Rewinds and unchecks the toggle so the next click plays from the start.
            media.Position = TimeSpan.Zero;
            playTB.IsChecked = false;
        }

        private void OnMediaOpened(object sender, MediaOpenedEventArgs e)
        {
            try
            {
                // Reading NaturalDuration.TimeSpan throws when the duration has no TimeSpan. The
                // catch then stops the player and reopens the source.
                if (media.MediaPlayer.NaturalDuration.TimeSpan.Ticks <= 0)
                {
                    playTB.Visibility = Visibility.Collapsed;
                }
                else
                {
                    playTB.Visibility = Visibility.Visible;
                }
            }
            catch (Exception)
            {
                media.MediaPlayer.Stop();
                media.MediaPlayer.Open(new Uri(Source));
            }
        }

        #endregion

        public BigVideoControl()
        {
            this.InitializeComponent();
        }

        #region Private Methods

        private static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (BigVideoControl)d;
            // A new source stops the previous position task and resets the play toggle.
            control.media.MediaPlayer.PositionChangedTaskStop();
            control.playTB.IsChecked = false;
            control.playTB.Visibility = Visibility.Visible;
        }

        #endregion

        #region Event Handlers

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            media.MediaPlayer.IsShowingBackGroundImage = false;
            // A fully recovered file needs no position watch and opens from a relative URI. A
            // partial one is watched so playback never runs past the recovered part.
            if (PreviewFile.PreviewStatus == PreviewStatus.Completed)
            {
                media.Source = new Uri(Source, UriKind.Relative);
                media.MediaPlayer.IsShowingBackGroundImage = true;
            }
            else
            {
                media.MediaPlayer.PositionChanged += async (o, args) =>
                {
                    // The check runs 200 ms after the event, but it still uses the position
                    // carried in args.
                    await Task.Delay(200);
                    // Milliseconds times 10,000 gives ticks, the same unit OnUnloaded reads from
                    // Position.Ticks. Playback stops once ticks plus SizeTolerance reach
                    // RestoredSize. For example, at 2,000 ms the left side is 20,000,000 + 15,000.
                    if (args.Position.TotalMilliseconds * 10000 + SizeTolerance >= PreviewFile.RestoredSize)
                    {
                        media.MediaPlayer.PositionChangedTaskStop();
                        media.MediaPlayer.Close();
                        var textBlock = new TextBlock
                        {
                            Text = ApplicationLanguage.ToCurrentLanguage(CommonStrings.RestoredSizeMessage),
                            Margin = new Thickness(10),
                            TextAlignment = TextAlignment.Center,
                            TextWrapping = TextWrapping.Wrap,
                            VerticalAlignment = VerticalAlignment.Center
                        };

                        playTB.Visibility = Visibility.Collapsed;
                        // The notice is shown only when Content is a Panel.
                        var panel = this.Content as Panel;
                        if (panel != null)
                        {
                            panel.Children.Add(textBlock);
                        }
                    }
                };

                media.Source = new Uri(Source);
            }
        }

        private void OnPlayTBClicked(object sender, MouseButtonEventArgs e)
        {
            if (playTB.IsChecked == true)
            {
                media.Play();
            }
            else
            {
                media.Pause();
            }
        }

        private void OnAudioClicked(object sender, MouseButtonEventArgs e)
        {
            if (!(audio.IsChecked == true))
            {
                media.Volume = 0.6d;
            }
            else
            {
                media.Volume = 0.0d;
            }

            // Keeps the click from reaching parent elements.
            e.Handled = true;
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Detaches all handlers so a reload of this instance does not subscribe twice.
            media.MediaOpened -= this.OnMediaOpened;
            media.MediaEnded -= this.OnMediaCompleted;
            Loaded -= this.OnLoaded;
            Unloaded -= this.OnUnloaded;
            media.MediaPlayer.PositionChangedTaskStop();
                // The partial preview file is deleted only when playback reached the same
                // threshold; otherwise it stays on disk.
                if (media.MediaPlayer.Position.Ticks + SizeTolerance >= PreviewFile.RestoredSize)
                {
                    File.Delete(media.Source.LocalPath);
                }
        }

        private void OnStop(object sender, KeywordRoutedEventArgs e)
        {
            media.MediaPlayer.Stop();
            media.MediaPlayer.Close();
        }

        private void SliderValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Seeks only when the value differs, so an unchanged position causes no seek.
            if (media.MediaPlayer.Position.TotalMilliseconds != e.NewValue)
            {
                media.MediaPlayer.Position = TimeSpan.FromMilliseconds(e.NewValue);
            }
        }
        #endregion
    }
}
