using AnyDataRecovery.ViewModels;
using AnyDataRecovery.Views;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;

namespace AnyDataRecovery.Controls
{
    public partial class VideoPreviewControl : UserControl
    {
        /// <summary>
        /// Typed as object with a null default, so any value can be bound and nothing is checked at
        /// set time.
        /// </summary>
        public static readonly DependencyProperty PreviewObjectProperty = DependencyProperty.Register("PreviewObject", typeof(object), typeof(VideoPreviewControl), new PropertyMetadata(null));

        /// <summary>
        /// Defaults to false until a binding or caller sets it.
        /// </summary>
        public static readonly DependencyProperty IsDecodingProperty = DependencyProperty.Register("IsDecoding", typeof(bool), typeof(VideoPreviewControl), new PropertyMetadata(false));

        /// <summary>
        /// Not set or read by any handler here, so it stays false.
        /// </summary>
        private bool isDragging;

        public VideoPreviewControl()
        {
            InitializeComponent();
        }

        public object PreviewObject
        {
            get => this.GetValue(PreviewObjectProperty);
            set => this.SetValue(PreviewObjectProperty, value);
        }

        public bool IsDecoding
        {
            get => (bool)this.GetValue(IsDecodingProperty);
            set => this.SetValue(IsDecodingProperty, value);
        }

        /// <summary>
        /// Empty handler, so playback ending changes neither the toggle button nor the slider.
        /// </summary>
        private void media_MediaEnded(object e, RoutedEventArgs o)
        {
        }

        private void media_Loaded(object e, RoutedEventArgs o)
        {
        }

        private void Preview_Keyword(object e, TS.MvvmLight.Common.Controls.KeywordRoutedEventArgs o)
        {
        }

        /// <summary>
        /// Empty handler, so the slider range is not set when media opens.
        /// </summary>
        private void media_MediaOpened(object e, RoutedEventArgs o)
        {
        }

        private void playTB_Unchecked(object e, RoutedEventArgs o)
        {
        }

        private void playTB_Checked(object e, RoutedEventArgs o)
        {
        }

        private void vmedia_Down(object e, System.Windows.Input.MouseButtonEventArgs o)
        {
        }

        private void vmedia_Up(object e, System.Windows.Input.MouseButtonEventArgs o)
        {
        }

        /// <summary>
        /// Empty handler, so moving the slider does not seek.
        /// </summary>
        private void slider_ValueChanged(object e, RoutedPropertyChangedEventArgs<double> o)
        {
        }
    }
}
