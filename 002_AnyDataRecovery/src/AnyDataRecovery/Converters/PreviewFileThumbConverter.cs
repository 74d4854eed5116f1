/*
 * Fetches preview thumbnails for scanned files on one long-running background task and hands them
 * to WPF Image controls. Requests sit in a shared dictionary keyed by an int, each pairing a file
 * with the Image to fill. An auto-reset event wakes the worker, which handles one entry per
 * wake-up. A thumbnail is built once, cached on the file, then assigned on the Image's dispatcher,
 * or deferred until that Image has loaded.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

using DataRecoveryParser.Helper;
using AnyDataRecovery.Controls;
using AnyDataRecovery.Models;

namespace AnyDataRecovery.Converters
{
    public partial class PreviewFileThumbConverter : IMultiValueConverter
    {
        /// <summary>
        /// Auto-reset, so each Set releases the worker for one pass and the event then returns to
        /// unsignalled.
        /// </summary>
        private static readonly AutoResetEvent _readEvent;

        /// <summary>
        /// Pending requests keyed by an int id; an entry stays here until its Image has been
        /// handled.
        /// </summary>
        private static readonly SafeDictionary<int, Tuple<PreviewScanFile, Image>> RequestThumbnails;

        static PreviewFileThumbConverter()
        {
            _readEvent = new AutoResetEvent(false);

            RequestThumbnails = new SafeDictionary<int, Tuple<PreviewScanFile, Image>>();

                // LongRunning gives the endless loop its own thread rather than holding a pool
                // thread forever.
                Task.Factory.StartNew(() =>
                                          {
                                              while (true)
                                              {
                                                  _readEvent.WaitOne();

                                                  // A wake-up with nothing queued goes straight back
                                                  // to waiting.
                                                  if (RequestThumbnails.Count <= 0)
                                                      continue;

                                                  int chainId = RequestThumbnails.Keys.FirstOrDefault();
                                                  Tuple<PreviewScanFile, Image> processing = RequestThumbnails[chainId];

                                                  PreviewScanFile previewFile = processing.Item1;
                                                  bool isThumbnailReady = previewFile.Thumbnail != null;

                                                  // A cached thumbnail is reused; otherwise it is
                                                  // built on this background thread and stored on the
                                                  // file, so later requests for the same file skip the
                                                  // build.
                                                  BitmapSource source = isThumbnailReady
                                                                            ? previewFile.Thumbnail
                                                                            : GetThumbnail(previewFile);

                                                  if (isThumbnailReady == false)
                                                  {
                                                      previewFile.Thumbnail = source;
                                                  }

                                                  Image img = processing.Item2;
                                                  // Declared as null first so the lambda can refer to
                                                  // itself and unsubscribe after running once.
                                                  RoutedEventHandler loaded = null;
                                                  loaded =
                                                      (o, e) =>
                                                          {
                                                              img.Source = source;
                                                              img.Loaded -= loaded;
                                                          };
                                                  // The Image belongs to the UI thread; Invoke runs
                                                  // there and blocks this worker until the assignment
                                                  // or subscription is done.
                                                  img.Dispatcher.Invoke(new Action(() =>
                                                      {
                                                          if (img.IsLoaded)
                                                              img.Source = source;
                                                          else
                                                              img.Loaded += loaded;
                                                      }));

                                                  // Removed only after the Image is handled, so the
                                                  // entry counts as pending the whole time.
                                                  RequestThumbnails.Remove(chainId);
                                              }
                                          }, TaskCreationOptions.LongRunning);
        }

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns null for every input.
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        public static void Clear()
        {

        }
    }
}
