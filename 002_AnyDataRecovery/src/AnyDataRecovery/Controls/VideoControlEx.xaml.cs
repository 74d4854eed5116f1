/*
 * User control for previewing a repair file. Assigning a PreviewRepairFile to PreviewFile resets
 * the audio toggle declared in the XAML to unchecked. The control also declares a MediaOpened
 * routed event for hosts to subscribe to.
 */
namespace AnyDataRecovery.Controls
{
    using System.Windows;
    using System.Windows.Controls;

    using AnyDataRecovery.Models;

    /// <summary>
    /// VideoControlEx.xaml 的交互逻辑
    /// </summary>
    public partial class VideoControlEx : UserControl
    {
        public static readonly DependencyProperty PreviewFileProperty =
            DependencyProperty.Register(
                "PreviewFile",
                typeof(PreviewRepairFile),
                typeof(VideoControlEx),
                new PropertyMetadata(null, PreviewChanged));

        /// <summary>
        /// Direct routing means only handlers attached to this control receive the event; it
        /// neither bubbles nor tunnels.
        /// </summary>
        public static readonly RoutedEvent MediaOpenedEvent = EventManager.RegisterRoutedEvent(
            "MediaOpened",
            RoutingStrategy.Direct,
            typeof(RoutedEventHandler),
            typeof(VideoControlEx));

        public VideoControlEx()
        {
            // Creates the named XAML elements, including audio, which PreviewChanged later writes
            // to.
            this.InitializeComponent();
        }

        public PreviewRepairFile PreviewFile
        {
            get => this.GetValue(PreviewFileProperty) as PreviewRepairFile;
            set => this.SetValue(PreviewFileProperty, value);
        }

        public event RoutedEventHandler MediaOpened
        {
            add => this.AddHandler(MediaOpenedEvent, value);
            remove => this.RemoveHandler(MediaOpenedEvent, value);
        }

        /// <summary>
        /// Called only when PreviewFile changes value, so assigning the same file again leaves the
        /// toggle alone.
        /// </summary>
        private static void PreviewChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
        {
            VideoControlEx vce = dp as VideoControlEx;

            switch (e.NewValue)
            {
                // A null value does not match this type pattern and goes to the default branch, so
                // clearing the preview leaves the toggle unchanged.
                case PreviewRepairFile file:
                    vce.audio.IsChecked = false;
                    break;

                default:
                    break;

            }
        }
    }
}
