/*
 * A window that fades from transparent to opaque over half a second once loaded; the second
 * constructor also sets its background image from a URI string.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;



namespace AnyDataRecovery.Controls
{
    /// <summary>
    /// Interaction logic for FadeWindow.xaml
    /// </summary>
    public partial class FadeWindow
    {
        public FadeWindow()
        {
            InitializeComponent();
        }

        public FadeWindow(string imageSource)
        {
            InitializeComponent();
            // new Uri throws UriFormatException for a relative path, so callers must pass an
            // absolute URI such as a full file path or a pack URI.
            BackgroundImage.Source = new BitmapImage(new Uri(imageSource));
        }

        private void FadeWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            DoubleAnimation doubleAnimation1 = new DoubleAnimation();
            doubleAnimation1.From = 0;
            doubleAnimation1.To = 1;
            doubleAnimation1.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 500));
            this.BeginAnimation(Window.OpacityProperty, doubleAnimation1);
        }
    }
}
