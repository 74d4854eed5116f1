/*
 * Turns each bound FileRepair into a fresh Image control and fills that control with a thumbnail
 * built off the UI thread. Convert hands out the Image, and when WPF raises Loaded the handler
 * files the (file, image) pair in the shared PendingPreviews map and signals PreviewQueued. A
 * worker started once by the static constructor snapshots the keys and builds either a
 * 48-pixel-wide decode of the repaired file's bytes or a 256-pixel shell icon for its extension.
 * It sets that picture through the image's Dispatcher, removes the entry, and then sleeps until
 * the next signal. Clear empties the queue.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using AnyDataRecovery.Manager;
using AnyDataRecovery.Models;
using DataRecoveryParser.Helper;
using DataRecoveryParser.Models;

namespace AnyDataRecovery.Converters
{
    public partial class ImageRepairConverter : IValueConverter
    {
        /// <summary>
        /// Previews waiting for the worker, keyed by FileRepair.Id; the worker removes each entry
        /// it handles, whether or not a picture was set.
        /// </summary>
        private static readonly SafeDictionary<int, Tuple<FileRepair, Image>> PendingPreviews;

        /// <summary>
        /// Auto-reset, so each Set wakes the worker once; a Set made while a pass is running stays
        /// signalled, so the next WaitOne returns at once and entries added meanwhile are still
        /// picked up.
        /// </summary>
        private static readonly AutoResetEvent PreviewQueued;

        static ImageRepairConverter ()
        {
            PendingPreviews = new SafeDictionary<int, Tuple<FileRepair, Image>>();
            PreviewQueued = new AutoResetEvent(false);

            // LongRunning gives the endless loop its own thread instead of holding a pool thread
            // forever.
            Task.Factory.StartNew(delegate { RunPreviewWorker(); }, TaskCreationOptions.LongRunning);
        }

        private static void RunPreviewWorker ()
        {
            while (true)
            {
                // Checked once per pass; after GlobalData.IsClosed turns true, the worker exits as
                // soon as it is next woken.
                if (GlobalData.IsClosed)
                {
                    break;
                }

                int[] keys;
                lock (PendingPreviews)
                {
                    // A copy of the keys taken under the lock lets the loop walk a fixed list
                    // while Image_Loaded keeps adding entries.
                    keys = PendingPreviews.Keys.ToArray();
                }
                foreach (var key in keys)
                {
                    var task = PendingPreviews[key];
                    if (task?.Item1 == null)
                    {
                        continue;
                    }
                    // An entry with no Image has nowhere to show a picture, so it is dropped.
                    if (task.Item2 == null)
                    {
                        PendingPreviews.TryRemove(key, out _);
                        continue;
                    }

                    var file = task.Item1;
                    var imageControl = task.Item2;

                    // Files decoded as Normal get a 48-pixel-wide thumbnail of RepairPath's
                    // content; every other file gets the 256 by 256 icon of its extension.
                    if (file.FileDecode == FileDecode.Normal)
                    {
                        var source = GetImageFromBytes(System.IO.File.ReadAllBytes(file.RepairPath), 48);
                        if (source == null)
                        {
                            PendingPreviews.TryRemove(key, out _);
                            continue;
                        }
                        // The source is frozen, so it can cross from the worker thread to the
                        // image's thread; Invoke waits until it is set.
                        imageControl.Dispatcher.Invoke(delegate { imageControl.Source = source; },
                            DispatcherPriority.Background);
                    }
                    else
                    {
                        var source = GetImageFromIcon(file.Extension, 256);
                        if (source == null)
                        {
                            PendingPreviews.TryRemove(key, out _);
                            continue;
                        }
                        imageControl.Dispatcher.Invoke(delegate { imageControl.Source = source; },
                            DispatcherPriority.Background);
                    }

                    PendingPreviews.TryRemove(key, out _);
                }

                // Blocks until Image_Loaded queues something new.
                PreviewQueued.WaitOne();
            }
        }

        /// <summary>
        /// Gives an Image for a FileRepair; once it is loaded the worker puts the repaired picture (or the icon of the
        /// file's type) into it.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            var file = value as FileRepair;
            if (file == null)
            {
                return null;
            }
            // Tag carries the file to Image_Loaded, so no preview work starts until the control is
            // actually loaded.
            var image = new Image { Tag = file };
            image.Loaded += Image_Loaded;
            return image;
        }

        private void Image_Loaded (object sender, RoutedEventArgs e)
        {
            var image = (Image)sender;
            // Unhooked first, so a later Loaded on the same control does not queue it again.
            image.Loaded -= Image_Loaded;
            var file = (FileRepair)image.Tag;
            lock (PendingPreviews)
            {
                // Keyed by Id, so a second image for the same file replaces the earlier pair.
                PendingPreviews[file.Id] = Tuple.Create(file, image);
            }
            PreviewQueued.Set();
        }

        /// <summary>
        /// The picture in the bytes, decoded to the given width (0: full size), frozen for use on any thread; null
        /// when the bytes hold no picture.
        /// </summary>
        public static BitmapSource GetImageFromBytes(byte[] bytes, int width)
        {
            try
            {
                var bitmap = new BitmapImage();
                bitmap.BeginInit();
                // OnLoad reads the whole stream during EndInit, so the bitmap no longer needs the
                // MemoryStream afterwards.
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                // With only the width set, the height keeps the picture's aspect ratio.
                bitmap.DecodePixelWidth = width;
                bitmap.StreamSource = new System.IO.MemoryStream(bytes);
                bitmap.EndInit();
                // Freezing is what lets the worker-created bitmap be used on the UI thread.
                bitmap.Freeze();
                return bitmap;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The system's icon for files of the extension (upper case, no dot), frozen; null when there is none.
        /// </summary>
        private static BitmapSource GetImageFromIcon(string extension, int size)
        {
            var info = new Shell32.Shfileinfo();
            // The file need not exist: only its extension is asked for.
            if (Shell32.SHGetFileInfo("file." + extension, 0x80, ref info, (uint)Marshal.SizeOf(info), Shell32.SHGFI_ICON | Shell32.SHGFI_LARGEICON | Shell32.SHGFI_USEFILEATTRIBUTES) == IntPtr.Zero || info.hIcon == IntPtr.Zero)
            {
                return null;
            }
            try
            {
                // Scaled to size by size, for example 256 by 256 from the worker.
                var source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(info.hIcon, Int32Rect.Empty, BitmapSizeOptions.FromWidthAndHeight(size, size));
                source.Freeze();
                return source;
            }
            finally
            {
                // The icon handle from SHGetFileInfo is released in every case, including when the
                // conversion throws.
                User32.DestroyIcon(info.hIcon);
            }
        }


        /// <summary>
        /// The Image exists only for display, so nothing is converted back.
        /// </summary>
        public object ConvertBack (object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            return null;
        }

        /// <summary>
        /// Drops queued entries the worker has not reached; the one being processed still finishes
        /// from its local copies.
        /// </summary>
        public static void Clear ()
        {
            PendingPreviews.Clear();
        }
    }
}
