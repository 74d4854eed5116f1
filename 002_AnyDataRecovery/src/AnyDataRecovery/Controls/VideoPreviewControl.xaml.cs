/*
 * Code-behind for a user control that previews video. It exposes a bindable preview object and a
 * decoding flag as dependency properties and keeps a dragging flag. It also declares handlers for
 * media, play toggle, mouse, slider and keyword events, none of which contain statements.
 */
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
        /// Typed as object with a null default, so a value of any type can be bound here.
        /// </summary>
        public static readonly DependencyProperty PreviewObjectProperty = DependencyProperty.Register("PreviewObject", typeof(object), typeof(VideoPreviewControl), new PropertyMetadata(null));

        /// <summary>
        /// The false default keeps the cast in the IsDecoding getter valid before anything sets the
        /// property.
        /// </summary>
        public static readonly DependencyProperty IsDecodingProperty = DependencyProperty.Register("IsDecoding", typeof(bool), typeof(VideoPreviewControl), new PropertyMetadata(false));

        private bool isDragging;

        public VideoPreviewControl()
        {
            // Loads the layout defined in XAML; it must run before any named element of the
            // control is used.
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

        private void media_MediaEnded(object sender, RoutedEventArgs e)
        {
        }

        private void media_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void Preview_Keyword(object sender, TS.MvvmLight.Common.Controls.KeywordRoutedEventArgs e)
        {
        }

        private void media_MediaOpened(object sender, RoutedEventArgs e)
        {
        }

        private void playTB_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        private void playTB_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void vmedia_Down(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        private void vmedia_Up(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        private void slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }
    }
}
