/*
 * Turns a multi-binding on a file entry into a preview image for WPF. Convert reads the bound
 * values by position: values[0] is the trigger, values[1] a thumbnail BitmapSource or an Image,
 * values[2] the large Image and values[4] the PreviewScanFile. Office documents are not rendered
 * in Convert. They go into the shared static dealOfficeFiles map, and a single background loop,
 * woken by dealDocOfficeEvent, renders them and sets the Image source later. Other files go
 * through ThumbnailCache: cached bytes are decoded, while a cached path, a newly written JPEG or a
 * special-type thumbnail is loaded at 1000 pixels wide. Setting an Image's Tag to "CLEAR" tells
 * the loop to drop that Image's pending work.
 */
using AnyDataRecovery.Helper;
using AnyDataRecovery.Models;
using DataRecoveryParser;
using DataRecoveryParser.Helper;
using DataRecoveryParser.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using TaoTie;
using Image = System.Windows.Controls.Image;

namespace AnyDataRecovery.Converters
{
    /// <summary>
    /// 这是文档文件使用的转换器
    /// </summary>
    public class DocumentThumbConverter : IMultiValueConverter
    {
        /// <summary>
        /// Auto-reset, so one Set wakes the loop once. Sets that arrive while it is busy collapse
        /// into one pending signal, which is enough because the loop drains the whole map before it
        /// waits again.
        /// </summary>
        static readonly AutoResetEvent dealDocOfficeEvent = new AutoResetEvent(false);
        /// <summary>
        /// Pending Office renders keyed by PreviewScanFile.Id, each holding the file path and the
        /// Image to fill. A newer request for the same Id replaces the older tuple, so only the
        /// latest Image receives the result.
        /// </summary>
        static readonly SafeDictionary<Int32, Tuple<String, Image>> dealOfficeFiles = new SafeDictionary<Int32, Tuple<String, Image>>();
        /// <summary>
        /// Runs once, before the type is first used, and starts the single consumer loop, which has
        /// no exit condition.
        /// </summary>
        static DocumentThumbConverter()
        {
            Task.Factory.StartNew(() =>
            {
                while (true)
                {
                    dealDocOfficeEvent.WaitOne();
                    // Keeps whatever RegisterOffice.Office97 returns alive for one drain of the
                    // map and disposes it before the pause.
                    using (var regdll = RegisterOffice.Office97())
                    {
                        // Repeats until the map is empty because Convert can add entries while the
                        // foreach is running.
                        while (dealOfficeFiles.Count > 0)
                        {
                            foreach (var item in dealOfficeFiles)
                            {
                                // Checked before rendering so that a cancelled request costs no
                                // work.
                                if (IsCleared(item.Value.Item2))
                                {
                                    RemoveIfSame(item.Key, item.Value);
                                    continue;
                                }
                                var tsk = DocHelper.GetDocIamgeNew(item.Value.Item1, item.Key);
                                // Waits at most 10 seconds. A slower render is abandoned here and
                                // its entry is removed below, which leaves the Image without a
                                // source.
                                tsk.Wait(TimeSpan.FromSeconds(10));
                                if (tsk.IsCompleted)
                                {
                                    var image = tsk.Result;
                                    if (image != null)
                                    {
                                        // Frozen so that the image, created on this worker thread,
                                        // can be used on the Image's UI thread.
                                        image.Freeze();
                                    }
                                    // Checked again because Clear or a CLEAR binding may have run
                                    // during the render.
                                    if (IsCleared(item.Value.Item2))
                                    {
                                        RemoveIfSame(item.Key, item.Value);
                                        continue;
                                    }
                                    if (image != null)
                                    {
                                        // Posted at ApplicationIdle so setting the source waits
                                        // for input and layout work. The Tag is reset to empty so
                                        // the Image no longer counts as cleared.
                                        item.Value.Item2.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            item.Value.Item2.Source = image;
                                            item.Value.Item2.Tag = String.Empty;
                                            item.Value.Item2.UpdateLayout();
                                        }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
                                    }
                                }
                                // Reached when the render finished, timed out or returned null.
                                RemoveIfSame(item.Key, item.Value);
                            }
                        }
                    }
                    // After each full drain, memory is trimmed and the loop pauses 2 seconds
                    // before waiting for the next signal.
                    System.Runtime.GCExtend.TrimComputerMemory(); Thread.Sleep(TimeSpan.FromSeconds(2));
                }
            }, TaskCreationOptions.LongRunning);
        }
        public Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            Object valueToConvert = values[0];
            // UnsetValue arrives while a binding source is not yet resolved. Returning null leaves
            // the target empty.
            if (valueToConvert == null || valueToConvert.Equals(DependencyProperty.UnsetValue))
            {
                return null;
            }

            Image imgLarge = values[2] as Image;
            if (imgLarge != null)
            {
                // Resets any earlier CLEAR mark so the background loop does not drop this fresh
                // conversion.
                imgLarge.Tag = String.Empty;
            }
            BitmapSource imgThumb = values[1] as BitmapSource;

            // The CLEAR trigger only tags the Image. The loop sees the tag through IsCleared and
            // discards the queued entry, and Convert returns a plain new Object instead of an
            // image.
            if (valueToConvert.Equals("CLEAR"))
            {
                // 清空所有加载任务，重新加载
                Image image = (imgLarge != null) ? imgLarge : values[1] as Image;
                if (image != null)
                {
                    image.Tag = "CLEAR";
                }
                return new Object();
            }
            PreviewScanFile previewFile = values[4] as PreviewScanFile;
            if (previewFile == null)
            {
                return null;
            }
            // A null previewFile has already returned, so file comes from previewFile.DiskFile.
            ScanFile file = (previewFile == null) ? (values[3] as ScanFile) : previewFile.DiskFile;
            String fileName = file.TargetFilePath;
            if (!File.Exists(fileName))
            {
                return null;
            }
            //获取缓存数据
            String cacheKey = file.GetFixCacheKey();

            //作为Thumb时
            if (imgThumb != null)
            {
                // In the thumbnail role only the cached header size is used. SetFitSize runs on
                // the UI thread, and its Boolean result becomes the converted value.
                var cacheTp = DataRecoveryParser.Helper.HeaderCache.Instance.SearchCache(cacheKey);
                if (cacheTp != null)
                {
                    return Application.Current.Dispatcher.Invoke(new Func<Tuple<Int32, Int32>, Boolean>(ExBindingExtensions.SetFitSize), System.Windows.Threading.DispatcherPriority.Normal, cacheTp);
                }
                return null;
            }

            Object cache = DataRecoveryParser.Helper.ThumbnailCache.Instance.SearchCache(cacheKey);
            String tempFile = null;
            if (cache != null)
            {
                // Byte[] entries are decoded directly. A String entry is taken as the path of a
                // thumbnail file written earlier.
                if (cache is Byte[])
                {
                    using (MemoryStream ms = FileHelper.Instance.GetMemory(cache as Byte[]))
                    using (System.Drawing.Image drawingImage = System.Drawing.Image.FromStream(ms, true, true))
                    {
                        // Cloned before the using blocks dispose the stream and the Drawing image.
                        return drawingImage.ToBitmapSource().Clone();
                    }
                }
                tempFile = cache as String;
            }

            if (previewFile != null && tempFile == null)
            {

                Boolean written = false;

                try
                {
                    #region [Office文档使用]
                    // Office documents leave Convert at once. The Image is emptied, the request is
                    // queued for the loop, and UnsetValue is returned. The picture arrives later,
                    // when the loop sets Source directly.
                    if (fileName.IsDocFileN() == true)
                    {
                        // office文件直接转换为image
                        {
                            var sign = previewFile.Id;
                            var tp = Tuple.Create(fileName, imgLarge);
                            imgLarge.Source = null;
                            // Locks the same object that RemoveIfSame uses, so replacing an entry
                            // and the reference check cannot interleave.
                            lock (dealOfficeFiles) { dealOfficeFiles[sign] = tp; }
                            dealDocOfficeEvent.Set();
                            return DependencyProperty.UnsetValue;
                        }

                    }
                    #endregion

                    #region [倒退用快捷方式]

                    // When ConvertShortcutToPreview yields an image, that image is saved as a JPEG
                    // named after the recovery path.
                    var thumpImg = file.ConvertShortcutToPreview();
                    if (thumpImg != null)
                    {
                        Int32 quality = 70;
                        // Quality follows the thumbnail size. For a ThumbSize of 200 the first
                        // test fails and the second holds, so quality is 60; above 256 it is 80.
                        // Every branch overwrites the initial 70.
                        if (ApplicationHelper.Instance.ThumbSize <= 128)
                        {
                            quality = 50;
                        }
                        else if (ApplicationHelper.Instance.ThumbSize <= 256)
                        {
                            quality = 60;
                        }
                        else
                        {
                            quality = 80;
                        }
                        // Blocks on the task's Result. The lambda sets fileName and tempFile
                        // through the closure, so both hold the .jpg path only when it returns
                        // true. For a RecoveryPath of x, the file is x.jpg.
                        written = Task.Run(() =>
                        {
                            String tmpFile = previewFile.RecoveryPath + ".jpg";
                            if (DecodePicture.SavePicture(thumpImg, tmpFile, quality) == true)
                            {
                                if (File.Exists(tmpFile) == true)
                                {
                                    fileName = tmpFile;
                                    tempFile = fileName;
                                    return true;
                                }
                            }
                            return false;
                        }).Result;
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    // A failed save or conversion is only logged, and the code falls through to
                    // the special-type thumbnail below.
                    Trace.TraceInformation(ex.GetExceptionMsg());
                }
                
                if (written == false)
                {
                    // Used when no JPEG was written.
                    tempFile = previewFile.DiskFile.GetThumbForSpecialTypes(2);
                }

                // The outcome is cached even when it is null, under the same key used for the
                // lookups above.
                DataRecoveryParser.Helper.ThumbnailCache.Instance.AddCache(cacheKey, tempFile);
                if (tempFile != null)
                {
                    // Without a thumbnail file, fileName keeps the original TargetFilePath, and
                    // that file is decoded as the preview.
                    fileName = tempFile;
                }
            }
            //作为预览时
            Image image2 = (imgLarge != null) ? imgLarge : values[1] as Image;
            if (image2 != null)
            {
                BitmapImage bitmapImage = new BitmapImage();

                // FileShare.Read lets other readers open the file while it is being decoded.
                FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                try
                {
                    bitmapImage.BeginInit();
                    bitmapImage.StreamSource = fileStream;
                    // The image loads fully on EndInit so the stream can be closed afterwards.
                    // Decoding at a width of 1000 pixels limits memory
                    // use for big images.
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapImage.DecodePixelWidth = 1000;
                    bitmapImage.EndInit();

                    cache = bitmapImage;
                    // The decoded bitmap replaces any path entry stored under cacheKey.
                    DataRecoveryParser.Helper.ThumbnailCache.Instance.AddCache(cacheKey, cache);
                    // The decoded pixel size passes through GetTupleSize and GetCachePixel, then
                    // to SetFitSize on the UI thread. The returned value is not used.
                    var x = Application.Current.Dispatcher.Invoke(new Func<Tuple<Int32, Int32>, Boolean>(ExBindingExtensions.SetFitSize), System.Windows.Threading.DispatcherPriority.Normal, file.GetCachePixel(DecodePicture.GetTupleSize(bitmapImage.PixelWidth, bitmapImage.PixelHeight)));
                    // The background colour is applied once the Image has loaded, and the handler
                    // then detaches itself.
                    image2.Loaded += setScrollBackground;
                }
                catch (Exception ex)
                {
                    Trace.TraceInformation(ex.GetExceptionMsg());
                }
                finally
                {
                    fileStream.Dispose();
                    fileStream = null;
                }
                // If decoding threw, cache still holds its earlier value, such as the path string
                // or null.
                return cache;
            }

            return null;
        }

        /// <summary>
        /// 这个函数可以返回多个值,但是暂时不需要,返回null就对了
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetTypes">The target type.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public Object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, CultureInfo culture)
        {
            // Only one direction is supported: the result is always an array holding a single
            // null.
            return new Object[] { null };
        }
        /// <summary>
        /// Reads Tag on the Image's own dispatcher because the caller is the background loop. It
        /// blocks until the UI thread answers.
        /// </summary>
        private static Boolean IsCleared(Image image)
        {
            return image.Dispatcher.Invoke(() => image.Tag.ToStringN().Trim() == "CLEAR");
        }
        /// <summary>
        /// Removes the entry only if it is still the exact tuple that was processed. If Convert
        /// stored a newer tuple for the same key in the meantime, that newer request is kept.
        /// </summary>
        private static void RemoveIfSame(Int32 key, Tuple<String, Image> value)
        {
            lock (dealOfficeFiles)
            {
                if (ReferenceEquals(dealOfficeFiles[key], value))
                {
                    dealOfficeFiles.Remove(key);
                }
            }
        }
        /// <summary>
        /// Loaded handler that finds the enclosing ScrollViewer and paints it with the image's
        /// dominant colour. With no source or no ancestor ScrollViewer, nothing happens and the
        /// handler stays attached.
        /// </summary>
        private void setScrollBackground(Object sender, RoutedEventArgs e)
        {
            Image _image = sender as Image;
            if (_image.Source != null)
            {
                var invoke = _image.GetParentObject<ScrollViewer>();
                if (invoke != null)
                {
                    var backColor = (_image.Source as BitmapSource).GetImageDominantColor();
                    invoke.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        backColor.Freeze();
                        invoke.Background = backColor;

                        invoke.Loaded -= setScrollBackground;
                        _image.Loaded -= setScrollBackground;
                    }), System.Windows.Threading.DispatcherPriority.Normal);
                }
            }
        }
        /// <summary>
        /// 清空所有Doc文件转换器的加载任务
        /// </summary>
        public static void Clear()
        {
            // Marks every queued Image, and the loop removes each one at its next IsCleared check
            // instead of rendering it. Tag is a dependency property written from the calling
            // thread, so this must run on the thread that owns those Images.
            foreach (var item in dealOfficeFiles)
            {
                item.Value.Item2.Tag = "CLEAR";
            }
        }
    }
}
