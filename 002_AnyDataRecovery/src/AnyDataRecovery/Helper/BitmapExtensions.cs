/*
 * Loads image files from disk into frozen WPF bitmaps, measures their pixel size, sorts file
 * extensions into three case-insensitive lookup tables, and encodes bitmaps back to disk. The
 * path-based loaders share one guard sequence: an empty path, a rooted path with a system-icon or
 * shortcut extension, a file name starting with "f0", a missing file, or a length outside (0,
 * Constant.MaxPictureLength] all end the call early. Only then is a read-only, shared stream
 * opened and decoded with OnLoad caching, so the pixels are fully read before the stream is
 * disposed. When the WPF decode throws, several methods retry with TsFileImageDecoder. The
 * extension tables are filled once in the static constructor and only read afterwards, and most
 * failures come back as null, Size.Empty or false rather than as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using TSImageLib;
using System.Linq;
using AnyDataRecovery.Models;
using System.Windows.Controls;
using AnyDataRecovery.Business;
using DiskInfoBiz.Common;
using TS.Common.Helper;
using IOPath = System.IO.Path;
using System.Runtime.CompilerServices;

namespace AnyDataRecovery.Helper
{
    public static class BitmapExtensions
    {
        /// <summary>
        /// JPEG quality used by Save when it falls back to JpegBitmapEncoder, on that encoder's 1
        /// to 100 scale.
        /// </summary>
        public const int QualityLevel = 70;

        /// <summary>
        /// Fills the two tables that have no inline initializer. Each Dictionary&lt;string,
        /// byte&gt; serves as a set: only keys are used, the byte values are always 0, and the
        /// OrdinalIgnoreCase comparer makes ".PNG" match ".png".
        /// </summary>
        static BitmapExtensions()
        {
            const string subfix =
                ".webp,.jd,.dib,.dng,.fff,.gif,.heic,.heif,.hei,.psb,.tga,.ico,.svg,.icns,.pgm,.ppm,.xbm,.xpm,.pbm,.wbmp,.arw,.cr2,.cs1,.dcr,.erf,.raf,.hdp,.wdp,.nef,.nrw,.orf,.pef,.ptx,.rw2,.rwl,.sr2,.x3f,.jif,.jp2,.j2c,.png,.pcd,.pct,.pic,.pcx,.tif,.psd,.tiff,.tif,.bmp,.pnm,.wmf,.emf,.dds,.avif,.jpf,.jpm,.exr";

            var result = new Dictionary<string, byte>(StringComparer.OrdinalIgnoreCase);

            // RemoveEmptyEntries drops empty pieces, so a stray or doubled comma adds no
            // empty-string key.
            foreach (string ext in subfix.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Indexer assignment is used rather than Add because the list holds ".tif" twice,
                // and Add would throw on the second one inside the static constructor.
                result[ext] = 0;
            }

            ImageRepairSubfix = result;

            // Read by IsNormalBitmap, IsSupportFreeImage, IsSupportImageExtension and
            // IsNormalImage. It differs from the repair table, for example ".jpg" is here but not
            // there.
            NormalImageSubfix = new Dictionary<string, byte>(StringComparer.OrdinalIgnoreCase)
            {
                {".bmp",0},
                {".dib",0},
                {".gif",0},
                {".icon",0},
                {".ico",0},
                {".icto",0},
                {".icns",0},
                {".jpg",0},
                {".jpeg",0},
                {".jpe",0},
                {".jfif",0},
                {".jfi",0},
                {".jif",0},
                {".jxl",0},
                {".j2k",0},
                {".j2c",0},
                {".jp2",0},
                {".png",0},
                {".tif",0},
                {".tiff",0},
                {".tga",0},
                {".tpic",0},
                {".wbmp",0},
                {".wdp",0},
                {".jxr",0},
                {".jpf",0},
                {".jpx",0},
                {".jpm",0},
                {".avif",0},
                {".heic",0},
                {".heif",0},
                {".hif",0},
                {".hei",0},
                {".webp",0},
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressUnmanagedCodeSecurity]
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public static BitmapSource ToBitmap(this string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return null;
            }

            // skip support file system image
            if (IsSupportSystemImage(filePath))
            {
                return null;
            }

            // skip dummy file
            string fileName;
            try
            {
                // Any exception while taking the name counts as unusable input and yields null
                // instead of propagating.
                fileName = filePath.GetFileName();
            }
            catch (Exception)
            {
                return null;
            }
            // The prefix test is ordinal and case-sensitive, so "f0123.jpg" is skipped while
            // "F0123.jpg" passes on to the size check.
            if (string.IsNullOrEmpty(fileName) || fileName.StartsWith("f0", StringComparison.Ordinal))
            {
                return null;
            }

            // get file size first
            FileInfo fi;
            try
            {
                // The existence check sits inside the try so that a path FileInfo rejects also
                // ends in null.
                if (!File.Exists(filePath))
                {
                    return null;
                }

                fi = new FileInfo(filePath);
            }
            catch (Exception)
            {
                return null;
            }

            long fileSize = fi.Length;
            // A zero-byte file is rejected, and a length exactly equal to
            // Constant.MaxPictureLength is still accepted.
            if (fileSize > Constant.MaxPictureLength || fileSize <= 0)
            {
                AppTrace.Instance.Info("Exceeded the limit image size " + fileSize +  "file path = "+ filePath);
                return null;
            }

            BitmapSource bitmap;
            try
            {
                // SVG files are not decoded on this path. The method returns an empty 3840×3840
                // Pbgra32 render target at 96 DPI with nothing drawn into it.
                if (filePath.IsSvg())
                {
                    return new RenderTargetBitmap(3840, 3840, 96, 96, PixelFormats.Pbgra32);
                }
                using (var stream = fi.Open(FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    var bit = new BitmapImage();
                    bit.BeginInit();
                    bit.CacheOption = BitmapCacheOption.OnLoad;
                    // PreservePixelFormat keeps the decoder's native format, which decides whether
                    // the Bgra32 conversion below changes anything.
                    bit.CreateOptions = BitmapCreateOptions.IgnoreImageCache | BitmapCreateOptions.PreservePixelFormat;
                    bit.StreamSource = stream;
                    bit.EndInit();
                    // Freezing makes the bitmap read-only and usable from threads other than the
                    // one that decoded it.
                    bit.Freeze();
                    bitmap = bit;
                }
            }
            catch (Exception exception)
            {
                AppTrace.Instance.Info(exception.ToString());

                {
                    // own define decoder
                    try
                    {
                        // The fallback frame is returned directly, so it skips the color-context
                        // check and the Bgra32 conversion applied to the normal path.
                        var frame = BitmapFrame.Create(new TsFileImageDecoder(filePath));

                        frame.Freeze();
                        return frame;
                    }
                    catch
                    {
                        return null;
                    }
                }
            }
            
            // Only a BitmapFrame with at least one color context is passed through unchanged.
            // Every other source is converted to Bgra32 first.
            if (bitmap is BitmapFrame { ColorContexts: { Count: > 0 } })
            {
                return bitmap;
            }
            
            // 规避 bitmap 没有色域的问题
            // 项目中的场景是 fat 58 多删除 tiff 预览，页面预览一片黑和控制台报错
            try
            {
                // If this conversion throws, the method returns null rather than the unconverted
                // bitmap.
                var db2 = new FormatConvertedBitmap(bitmap, PixelFormats.Bgra32, null, 0);
                db2.Freeze();
                return db2;
            }
            catch
            {
                // ignored
            }
            
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static BitmapSource ToBitmap(this byte[] buffer)
        {
            // The bitmap is built from the raw buffer. IsThumb is set to false before the buffer
            // is checked.
            var image = new FastBitmap(buffer)
            {
                IsThumb = false
            };
            // Both a null and a zero native buffer mean the data could not be turned into pixels,
            // so null is returned.
            if (image.Buffer == null || image.Buffer == IntPtr.Zero)
            {
                return null;
            }

            // CacheAndDispose(false) runs before return, and the caller receives the same
            // FastBitmap instance.
            image.CacheAndDispose(false);
            return image;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressUnmanagedCodeSecurity]
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public static BitmapSource ToBitmap(this string filePath, int maxPixelSize, out bool hasAlpha)
        {
            // Set before any early return, so every null result also reports false.
            hasAlpha = false;
            if (string.IsNullOrEmpty(filePath))
            {
                return null;
            }

            // skip support file system image
            if (IsSupportSystemImage(filePath))
            {
                return null;
            }

            // skip dummy file
            string fileName;
            try
            {
                fileName = filePath.GetFileName();
            }
            catch (Exception)
            {
                return null;
            }
            if (string.IsNullOrEmpty(fileName) || fileName.StartsWith("f0", StringComparison.Ordinal))
            {
                return null;
            }

            // get file size first
            FileInfo fi;
            try
            {
                if (!File.Exists(filePath))
                {
                    return null;
                }

                fi = new FileInfo(filePath);
            }
            catch (Exception)
            {
                return null;
            }

            long fileSize = fi.Length;
            // Unlike the one-argument overload, this log line does not include the path.
            if (fileSize > Constant.MaxPictureLength || fileSize <= 0)
            {
                AppTrace.Instance.Info("Exceeded the limit image size " + fileSize);
                return null;
            }

            BitmapSource bitmap;
            try
            {
                using (var stream = fi.Open(FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    var size = filePath.GetImageSize();
                    // For SVG this opens the file a second time to read its declared size. An
                    // exception here is caught by the outer handler and yields null.
                    var isSvg = filePath.IsSvg(out var svgSize);

                    var bit = new BitmapImage();
                    bit.BeginInit();
                    bit.CacheOption = BitmapCacheOption.OnLoad;
                    // Only the width is constrained, so WPF keeps the aspect ratio when it
                    // decodes. A value of 0 decodes at full size.
                    bit.DecodePixelWidth = maxPixelSize;
                    bit.CreateOptions = BitmapCreateOptions.IgnoreImageCache | BitmapCreateOptions.PreservePixelFormat;

                    if (isSvg)
                    {
                        // SVG is loaded by URI, so the open stream is not used for it, and the
                        // halving below never applies to SVG.
                        bit.UriSource = new Uri(filePath);
                    }
                    else
                    {
                        bit.StreamSource = stream;
                        // Halving applies only to raster files with 0 < maxPixelSize ≤
                        // Constant.DefaultLargeImgPreviewSize. For example, a maxPixelSize of 400
                        // within that range decodes at width 200.
                        if (maxPixelSize is > 0 and <= Constant.DefaultLargeImgPreviewSize)
                        {
                            bit.DecodePixelWidth /= 2;
                        }
                    }                    
                    bit.EndInit();
                    if (isSvg)
                    {
                        // The scale fits the declared SVG size inside a square of
                        // DecodePixelWidth. With width 400 and an 800×200 SVG, scale = min(0.5, 2)
                        // = 0.5, which draws at 400×100.
                        var scale = Math.Min(bit.DecodePixelWidth / svgSize.Width, bit.DecodePixelWidth / svgSize.Height);
                        var width = (int)Math.Ceiling(svgSize.Width * scale);
                        var height = (int)Math.Ceiling(svgSize.Height * scale);
                        var visual = new DrawingVisual();

                        // The decoded SVG is drawn into a DrawingVisual, then rendered into a 96
                        // DPI Pbgra32 bitmap of exactly the computed size.
                        var context = visual.RenderOpen();
                        context.DrawImage(bit, new Rect(0, 0, width, height));
                        context.Close();

                        bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
                        ((RenderTargetBitmap)bitmap).Render(visual);
                    }
                    else if (bit.IsRotatedImg())
                    {
                        var src = bit;
                        // The target width is capped by maxPixelSize, and the height follows the
                        // source ratio. With maxPixelSize 300 and a 1200×800 source, the target is
                        // 300×200.
                        var width = Math.Min(maxPixelSize, src.PixelWidth);
                        var height = (int)(width * ((double)src.PixelHeight / src.PixelWidth));
                        // GetSampledSize turns that target into the final dimensions passed to
                        // ResizeBitmap below.
                        var actualSize = stream.GetSampledSize(width, height);

                        var bit2 = new BitmapImage();
                        bit2.BeginInit();
                        bit2.CacheOption = BitmapCacheOption.OnLoad;
                        bit2.DecodePixelWidth = maxPixelSize;
                        bit2.StreamSource = stream;
                        // The second decode reuses the same stream and applies the rotation
                        // reported by the first decode.
                        bit2.Rotation = src.Rotation;
                        bit2.CreateOptions = BitmapCreateOptions.IgnoreImageCache | BitmapCreateOptions.PreservePixelFormat;
                        bit2.EndInit();

                        bitmap = bit2.ResizeBitmap(actualSize.Width, actualSize.Height);

                        // hasAlpha is true only for exactly Bgra32. Other alpha formats, and the
                        // Pbgra32 SVG result, report false.
                        hasAlpha = bitmap.Format == PixelFormats.Bgra32;
                    }
                    else
                    {
                        bitmap = bit;
                        hasAlpha = bitmap.Format == PixelFormats.Bgra32;
                    }
                    // Freezing happens before the stream is disposed, and the result is then
                    // resized.
                    bitmap.Freeze();
                }
            }
            catch (Exception exception)
            {
                AppTrace.Instance.Info(exception.ToString());
                return null;
            }

            // Every successful branch, SVG, rotated and plain, passes through this final resize to
            // maxPixelSize.
            return bitmap.ResizeBitmap(maxPixelSize);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static BitmapImage ToBitmap(this string filePath, int pixelWidth)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return null;
            }

            // skip support file system image
            if (IsSupportSystemImage(filePath))
            {
                return null;
            }

            // skip dummy file
            string fileName;
            try
            {
                fileName = filePath.GetFileName();
            }
            catch (Exception)
            {
                return null;
            }
            if (string.IsNullOrEmpty(fileName) || fileName.StartsWith("f0", StringComparison.Ordinal))
            {
                return null;
            }

            // get file size first
            FileInfo fi;
            try
            {
                if (!File.Exists(filePath))
                {
                    return null;
                }

                fi = new FileInfo(filePath);
            }
            catch (Exception)
            {
                return null;
            }

            long fileSize = fi.Length;
            if (fileSize > Constant.MaxPictureLength || fileSize <= 0)
            {
                AppTrace.Instance.Info("Exceeded the limit image size " + fileSize);
                return null;
            }

            //File is to big? it may cause out of memory! 
            if (fileSize > Constant.DefaultPreviewMaximalSize && pixelWidth == 0)
            {
                AppTrace.Instance.Info("File is to big? it may cause out of memory! return null");
                return null;
            }

            try
            {
                using var stream = fi.Open(FileMode.Open, FileAccess.Read, FileShare.Read);
                var bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                // This overload has no fallback decoder and no color conversion, and it returns
                // the BitmapImage itself.
                bitmap.DecodePixelWidth = pixelWidth;
                bitmap.CreateOptions = BitmapCreateOptions.IgnoreImageCache | BitmapCreateOptions.PreservePixelFormat;
                bitmap.StreamSource = stream;
                bitmap.EndInit();
                bitmap.Freeze();
                return bitmap;
            }
            catch (Exception)
            {
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsNormalBitmap(this string filePath)
        {
            // The table's comparer ignores case, so the extension's casing does not affect the
            // result.
            var extension = filePath.GetLowerExtension();
            return NormalImageSubfix.ContainsKey(extension);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Size GetImageSize(this string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return Size.Empty;
            }

            // skip support file system image
            if (IsSupportSystemImage(filePath))
            {
                return Size.Empty;
            }

            // skip dummy file
            string fileName;
            try
            {
                fileName = filePath.GetFileName();
            }
            catch (Exception)
            {
                return Size.Empty;
            }
            if (string.IsNullOrEmpty(fileName) || fileName.StartsWith("f0", StringComparison.Ordinal))
            {
                return Size.Empty;
            }

            // get file size first
            FileInfo fi;
            try
            {
                if (!File.Exists(filePath))
                {
                    return Size.Empty;
                }

                fi = new FileInfo(filePath);
            }
            catch (Exception)
            {
                return Size.Empty;
            }

            long fileSize = fi.Length;
            if (fileSize > Constant.MaxPictureLength || fileSize <= 0)
            {
                AppTrace.Instance.Info("Exceeded the limit image size " + fileSize);
                return Size.Empty;
            }
            BitmapSource bitmap;
            try
            {
                using (var stream = fi.Open(FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // A JPEG decoder is used whatever the extension. Non-JPEG content throws here
                    // and falls through to TsFileImageDecoder below.
                    var bit = new JpegBitmapDecoder(stream, BitmapCreateOptions.IgnoreImageCache | BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                    bitmap = bit.Frames[0];
                    bitmap.Freeze();
                    int width, height;
                    // Only Rotate90 swaps the axes. A 4000×3000 frame tagged Rotate90 reports
                    // 3000×4000, while other rotations keep 4000×3000.
                    if (bitmap.GetRotation() == Rotation.Rotate90)
                    {
                        width = bitmap.PixelHeight;
                        height = bitmap.PixelWidth;
                    }
                    else
                    {
                        width = bitmap.PixelWidth;
                        height = bitmap.PixelHeight;
                    }
                    return new Size(width, height);
                }
            }
            catch (IOException)
            {
                // An I/O failure returns Size.Empty at once, without trying the fallback decoder.
                return Size.Empty;
            }
            catch (Exception)
            {
                // own define decoder
                try
                {
                    // The fallback decoder reads the file by path and applies the same Rotate90
                    // width and height swap.
                    var frame = new TsFileImageDecoder(filePath);
                    int width, height;
                    if (frame.GetRotation() == Rotation.Rotate90)
                    {
                        width = frame.PixelHeight;
                        height = frame.PixelWidth;
                    }
                    else
                    {
                        width = frame.PixelWidth;
                        height = frame.PixelHeight;
                    }
                    return new Size(width, height);
                }
                catch
                {
                    return Size.Empty;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Size GetJpegImageSize(this string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return Size.Empty;
            }
            
            if (IsSupportSystemImage(filePath))
            {
                return Size.Empty;
            }

            string result;
            try
            {
                result = filePath.GetFileName();
            }
            catch (Exception)
            {
                return Size.Empty;
            }
            
            if (string.IsNullOrEmpty(result) || result.StartsWith("f0", StringComparison.Ordinal))
            {
                return Size.Empty;
            }

            FileInfo fileInfo;
            try
            {
                if (File.Exists(filePath))
                {
                    fileInfo = new FileInfo(filePath);
                }
                else
                {
                    return Size.Empty;
                }
            }
            catch (Exception)
            {
                return Size.Empty;
            }

            long length = fileInfo.Length;
            // A zero-length file, or one longer than the literal limit, returns Size.Empty.
            if (length > 1000000000L || length <= 0L)
            {
                AppTrace.Instance.Info("Exceeded the limit image size " + length);
                return Size.Empty;
            }
            
            try
            {
                using FileStream stream = fileInfo.Open(FileMode.Open, FileAccess.Read, FileShare.Read);
                
                var jpegBitmapDecoder = new JpegBitmapDecoder(stream, BitmapCreateOptions.IgnoreImageCache | BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                
                var source = jpegBitmapDecoder.Frames[0];
                source.Freeze();
                
                int width;
                int height;
                if (source.GetRotation().Equals(Rotation.Rotate90))
                {
                    width = source.PixelHeight;
                    height = source.PixelWidth;
                }
                else
                {
                    width = source.PixelWidth;
                    height = source.PixelHeight;
                }
                
                return new Size(width, height);
            }
            catch (IOException)
            {
                return Size.Empty;
            }
            catch (Exception)
            {
                Size result2;
                try
                {
                    var tsFileImageDecoder = new TsFileImageDecoder(filePath);
                    int width;
                    int height;
                    if (tsFileImageDecoder.GetRotation().Equals(Rotation.Rotate90))
                    {
                        width = tsFileImageDecoder.PixelHeight;
                        height = tsFileImageDecoder.PixelWidth;
                    }
                    else
                    {
                        width = tsFileImageDecoder.PixelWidth;
                        height = tsFileImageDecoder.PixelHeight;
                    }
                    result2 = new Size(width, height);
                }
                catch
                {
                    result2 = Size.Empty;
                }
                
                return result2;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsSupportSystemImage(this string filePath)
        {
            // The check returns true only when the path is rooted and the extension is one of the
            // four listed. "C:\x\a.ico" gives true and "a.ico" gives false, so the loaders above
            // reject only rooted paths of these types.
            var extName = filePath.GetExtension();
            return IOPath.IsPathRooted(filePath) && (
                extName.Equals(".jpt", StringComparison.OrdinalIgnoreCase) ||
                extName.Equals(".ico", StringComparison.OrdinalIgnoreCase) ||
                extName.Equals(".lnk", StringComparison.OrdinalIgnoreCase) ||
                extName.Equals(".exe", StringComparison.OrdinalIgnoreCase)
                );
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsSvg(this string filePath, out Size result)
        {
            result = default;

            // A file error or a parse error while reading the size propagates to the caller. The
            // out value stays default when the file is not SVG.
            if (IsSvg(filePath))
            {
                using FileStream fileStream = File.OpenRead(filePath);
                result = fileStream.GetSvgSize();
                return true;
            }

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsSvg(this string filePath) => filePath.GetLowerExtension().Equals(".svg");

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Size GetSvgSize(this Stream stream)
        {
            // The whole stream is read into memory as text before either pattern is tried.
            var result = stream.ReadAllAsString();

            // Captures only the leading digits of each value, and the width attribute must come
            // before the height attribute. width="120px" height="40px" gives 120×40, and
            // width="12.5" captures 12.
            var svgRectReg = new Regex(@"width=""(\d+).*""\s+height=""(\d+).*""");
            // Used only when the width/height pattern fails. It requires four unsigned integers
            // and takes the third and fourth, so viewBox="0 0 24 24" gives 24×24, while negative
            // or decimal values do not match.
            var svgViewBoxReg = new Regex(@"viewBox=""(?:\d+)\s+(?:\d+)\s+(\d+)\s+(\d+)""");

            if (svgRectReg.IsMatch(result))
            {
                var match = svgRectReg.Match(result);

                var width = match.Groups[1].Value.StringToDouble();
                var height = match.Groups[2].Value.StringToDouble();

                return new Size(width, height);
            }

            if (svgViewBoxReg.IsMatch(result))
            {
                var match = svgViewBoxReg.Match(result);

                var width = match.Groups[1].Value.StringToDouble();
                var height = match.Groups[2].Value.StringToDouble();

                return new Size(width, height);
            }

            // When neither pattern matches, the size is 0×0 rather than Size.Empty.
            return new Size();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsSupportFreeImage(this string filePath)
        {
            // Checks the same table as IsNormalBitmap, but takes the extension with
            // Path.GetExtension.
            return NormalImageSubfix.ContainsKey(IOPath.GetExtension(filePath));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsSupportImagePreview(this string filePath)
        {
            // Path.GetExtension can throw on malformed paths, and such paths are treated as
            // unsupported.
            try
            {
                return IsSupportImageExtension(IOPath.GetExtension(filePath));
            }
            catch (Exception)
            {
               return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsSupportImageExtension(this string extension)
        {
            // The extension counts as supported if either table lists it, so ".jptx" passes
            // through the system table alone.
            return NormalImageSubfix.ContainsKey(extension) || SystemImageSubfix.ContainsKey(extension);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsSupportImageRepair(this string filePath)
        {
            // The check uses the repair table, which includes camera raw and other formats missing
            // from the normal table.
            return ImageRepairSubfix.ContainsKey(IOPath.GetExtension(filePath));
        }

        /// <summary>
        /// The inline initializer runs before the static constructor body, so all three tables are
        /// set before any method can run.
        /// </summary>
        private static readonly Dictionary<string, byte> SystemImageSubfix = new(StringComparer.OrdinalIgnoreCase)
        {
            {".png",0},
            {".bmp",0},
            {".jpg",0},
            {".jpeg",0},
            {".gif",0},
            {".icon",0},
            {".tif",0},
            {".tiff",0},
            {".jptx",0},
            {".ico", 0},
        };

        private static readonly Dictionary<string, byte> ImageRepairSubfix;

        private static readonly Dictionary<string, byte> NormalImageSubfix;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetImageRepairFilterFormat()
        {
            // The result concatenates the keys in the dictionary's enumeration order, using the
            // FormatSumExtension.Sum step for each key.
            string s = ImageRepairSubfix.Keys.Aggregate(String.Empty,
                FormatSumExtension.Sum<string, string, FormatSumExtension>);
            // The last character of the aggregated string is removed before the label is prefixed.
            // The repair table is never empty, so s is never empty here.
            return "Supported image format;" + s.Remove(s.Length - 1, 1);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsJPG(this string filePath)
        {
            // A null or empty path returns false before the extension is read. Both ".jpg" and
            // ".jpeg" match without regard to case.
            if (string.IsNullOrEmpty(filePath))
            {
                return false;
            }

            var extensin = filePath.GetExtension();
            return extensin.Equals(".jpg", StringComparison.OrdinalIgnoreCase)
                || extensin.Equals(".jpeg", StringComparison.OrdinalIgnoreCase);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsICO(this string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return false;
            }

            var extensin = filePath.GetExtension();
            return extensin.Equals(".ico", StringComparison.OrdinalIgnoreCase);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Save(this BitmapSource bitmap, string filePath, BitmapFormat format = BitmapFormat.Jpg)
        {
            // The loop runs once. Each break skips the write and reaches the shared false return,
            // and only a completed write returns true.
            while (true)
            {
                if (string.IsNullOrEmpty(filePath) || bitmap == null)
                {
                    break;
                }

                // skip support file system image
                if (IsSupportSystemImage(filePath))
                {
                    break;
                }

                BitmapEncoder encoder;
                switch (format)
                {
                    case BitmapFormat.Bmp:
                        encoder = new BmpBitmapEncoder { Frames = { BitmapFrame.Create(bitmap) } };
                        AppTrace.Instance.Debug("Format bmp");
                        break;
                    case BitmapFormat.Png:
                        encoder = new PngBitmapEncoder { Frames = { BitmapFrame.Create(bitmap) } };
                        AppTrace.Instance.Debug("Format png");
                        break;
                    case BitmapFormat.Gif:
                        encoder = new GifBitmapEncoder { Frames = { BitmapFrame.Create(bitmap) } };
                        AppTrace.Instance.Debug("Format gif");
                        break;
                    case BitmapFormat.Tif:
                        encoder = new TiffBitmapEncoder { Frames = { BitmapFrame.Create(bitmap) } };
                        AppTrace.Instance.Debug("Format tif");
                        break;
                    default:
                        // In the default case an Indexed8 bitmap is encoded as PNG and everything
                        // else as JPEG at QualityLevel.
                        encoder = bitmap.Format == PixelFormats.Indexed8 ? 
                            new PngBitmapEncoder { Frames = { BitmapFrame.Create(bitmap) } } : 
                            new JpegBitmapEncoder { QualityLevel = QualityLevel, Frames = { BitmapFrame.Create(bitmap) } };
                        // Save jpeg by default
                        AppTrace.Instance.Debug("Format jpeg");
                        break;
                }
                try
                {
                    AppTrace.Instance.Debug("Jpeg save type compressionformat " + bitmap.Format);
                    // FileMode.Create overwrites any existing file. A failure to create or write
                    // is logged and returns false.
                    using var fs = new FileStream(filePath, FileMode.Create);
                    fs.Write(encoder);
                    return true;
                }
                catch (Exception exception)
                {
                    AppTrace.Instance.Info(exception.ToString());
                    break;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true when the built-in decode succeeds, or when the fallback decoder's frame
        /// exposes a Thumbnail. isInCompleteJpg is set whenever the built-in decode throws, for any
        /// extension, and it stays set even if the fallback also fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsNormalImage(this string filePath, out bool isInCompleteJpg)
        {
            isInCompleteJpg = false;
            // The file must exist and have an extension in the normal table. Otherwise the result
            // is false, and isInCompleteJpg stays false.
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
            {
                AppTrace.Instance.Error("File path is invalid");
                return false;
            }
            var extension = filePath.GetLowerExtension();
            if (!NormalImageSubfix.ContainsKey(extension))
            {
                return false;
            }

            try
            {
                // WindowsCodecs.dll 包含了常见图片格式(BMP, Jpeg, Png, Gif, Tiff, Ico)的解码器
                // if file is not normal image, a exception will be thrown to indicate the error.
                BitmapCreateOptions bitmapCreateOption = extension == ".ico"
                    ? BitmapCreateOptions.IgnoreImageCache
                    : BitmapCreateOptions.IgnoreImageCache | BitmapCreateOptions.PreservePixelFormat;
                // The Uri constructor needs an absolute path. A relative one throws, which takes
                // the same fallback route as a decode failure.
                return BitmapFrame.Create(new Uri(filePath), bitmapCreateOption, BitmapCacheOption.OnLoad) != null;
            }
            catch (Exception exception)
            {
                AppTrace.Instance.Info(exception.ToString());
                isInCompleteJpg = true;
                {
                    try
                    {
                        TsFileImageDecoder decoder = new TsFileImageDecoder(filePath);
                        // Fallback success depends only on the first frame having a thumbnail, not
                        // on its full pixel data.
                        if (decoder.Frames[0].Thumbnail != null)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    catch
                    {
                        return false;
                    }

                }
            }
        }
    }
}
