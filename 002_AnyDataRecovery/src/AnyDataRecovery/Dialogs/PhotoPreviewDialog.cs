using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace AnyDataRecovery.Dialogs
{
    /// <summary>
    /// The older screens' picture preview: the picture file, fitted to the window.
    /// </summary>
    public class PhotoPreviewDialog : Window
    {
        public PhotoPreviewDialog(string path)
        {
            Title = Path.GetFileName(path);
            Width = 800;
            Height = 600;
            var bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.UriSource = new Uri(path);
            bitmap.EndInit();
            Content = new Image { Source = bitmap, Stretch = Stretch.Uniform };
        }
    }
}
