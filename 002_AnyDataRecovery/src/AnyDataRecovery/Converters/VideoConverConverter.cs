/*
 * Turns a recovered video item into a WPF Image for binding, showing its thumbnail at once when
 * one can be made and otherwise deferring it to a background worker. Convert builds the Image.
 * When the thumbnail source is null, Convert stores the item and the Image in a shared dictionary
 * keyed by the item's ID and signals an AutoResetEvent. A long-running task started by the static
 * constructor wakes on that signal and retries each pending entry whose Image has a non-zero size.
 * It assigns the thumbnail through the Image's dispatcher and removes the entry. Clear empties the
 * pending entries.
 */
using DataRecoveryParser.Helper;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using AnyDataRecovery.Helpers;
using AnyDataRecovery.Models;
using System.Threading;
using System.Diagnostics;
using System.Windows.Media.Imaging;
using System.Threading.Tasks;

namespace AnyDataRecovery.Converters
{
    public class VideoConverConverter : IValueConverter
    {
        /// <summary>
        /// Convert sets this to wake the background loop, and the auto-reset releases one pass over
        /// the pending entries for each signal.
        /// </summary>
        private static readonly AutoResetEvent _event;
        /// <summary>
        /// Holds pending thumbnails keyed by item ID, and each entry pairs the bound item with the
        /// Image still waiting for its source.
        /// </summary>
        private static readonly SafeDictionary<int, Tuple<object, Image>> _tempdictionary;

        static VideoConverConverter()
        {
            _event = new AutoResetEvent(false);
            _tempdictionary = new SafeDictionary<int, Tuple<object, Image>>();
            Task.Factory.StartNew(() =>
            {
                while (true)
                {
                    _event.WaitOne();
                    if (_tempdictionary.Count > 0)
                    {
                        foreach (var item in _tempdictionary)
                        {
                            Task.Delay(100).Wait();
                            if (item.Value != null)
                            {
                                if (item.Value.Item2 == null)
                                    continue;
                                // Size is read on the UI thread. A zero width and height means the
                                // Image is not laid out yet, so the entry is checked once more
                                // after a short delay below.
                                if (item.Value.Item2.Dispatcher.Invoke(() => item.Value.Item2.ActualHeight > 0 || item.Value.Item2.ActualWidth > 0))
                                {
                                    var thumbimage = new VideoConverter().Convert(item.Value.Item1, 0);
                                    item.Value.Item2.Dispatcher.Invoke(() => item.Value.Item2.Source = thumbimage);
                                    _tempdictionary.Remove(item.Key);
                                    continue;
                                }

                                try
                                {
                                    Task.Delay(100).Wait();
                                    if (item.Value.Item2.ActualHeight > 0 || item.Value.Item2.ActualWidth > 0)
                                    {
                                        var thumbimage = new VideoConverter().Convert(item.Value.Item1, 0);
                                        item.Value.Item2.Dispatcher.Invoke(() => item.Value.Item2.Source = thumbimage);
                                        _tempdictionary.Remove(item.Key);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Debug.WriteLine(ex.Message);
                                }
                            }
                        }
                    }


                }
            }, TaskCreationOptions.LongRunning);

        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only successful items of the 720P video type get an Image, and every other value
            // yields null.
            if (value is FileRepair ff && ff.Type == TypeFilter.Video720P && ff.State == FileType.Success)
            {
                // A rebound ID replaces its older pending Image, clearing that Image's source
                // first so it stops showing the old thumbnail.
                if (_tempdictionary.ContainsKey(ff.ID) && _tempdictionary[ff.ID].Item2 != null)
                {
                    var fff = _tempdictionary[ff.ID];
                    fff.Item2.Source = null;
                    _tempdictionary.Remove(ff.ID);
                }
                Image image = new Image();
                image.Source = new VideoConverter().Convert(value, 0);
                if (image.Source == null)
                {
                    // On a system whose major version number is 6, the Image shows a packaged
                    // placeholder once it loads if no thumbnail has arrived by then.
                    if (Container.SysVersion.Major == 6)
                        image.Loaded += Image_Loaded;
                    // Removing first means Add does not meet an entry left for this ID whose Image
                    // was null.
                    _tempdictionary.Remove(ff.ID);
                    _tempdictionary.Add(ff.ID, new Tuple<object, Image>(value, image));
                    _event.Set();
                }
                else
                {
                    // Freezing the ready source lets it be used from threads other than the one
                    // that created it.
                    if (image.Source.CanFreeze)
                        image.Source.Freeze();
                }
                return image;
            }

            return null;
        }

        private void Image_Loaded(object sender, RoutedEventArgs e)
        {
            var image = sender as Image;
            var bitmaimage = new BitmapImage(new Uri("pack://application:,,,/AnyDataRecovery;component/Resources/Thumbnail/2.png"));
            if (bitmaimage.CanFreeze)
                bitmaimage.Freeze();
            if (image.Source == null)
                image.Source = bitmaimage;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }


        /// <summary>
        /// Drops every pending entry, and Images already returned keep whatever source they have.
        /// </summary>
        public static void Clear()
        {
            _tempdictionary?.Clear();
        }
    }
}
