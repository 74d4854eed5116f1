/*
 * Supplies WPF image sources for icons and caches them. For a file name it asks the extra-large
 * system image list for the shell icon, converts it to a BitmapSource and caches it per extension,
 * so every later file with that extension gets the same image. For a CommonIconType it loads a PNG
 * packaged in the AnyDataRecovery assembly and caches it per type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using AnyDataRecovery.Helper;

namespace AnyDataRecovery.Manager
{
    [Export(typeof(IIconManager))]
    public class IconManager : IIconManager
    {
        SysImageList _imgList = new SysImageList(SysImageListSize.extraLargeIcons);

        /// <summary>
        /// Keys are extensions from TSGetExtension, compared with the dictionary's default
        /// case-sensitive comparer.
        /// </summary>
        Dictionary<string, ImageSource> extensionIconMap = new Dictionary<string, ImageSource>();

        Dictionary<CommonIconType, ImageSource> commonIconMap = new Dictionary<CommonIconType, ImageSource>();

        /// <summary>
        /// The first file seen with an extension decides the icon for all of them. Returns null
        /// when no icon is found or anything throws.
        /// </summary>
        public ImageSource GetBitmapImage(string fileName)
        {
            try
            {
                string extension = Helper.CommonHelper.TSGetExtension(fileName);
                if (extensionIconMap.ContainsKey(extension))
                {
                    return extensionIconMap[extension];
                }
                else
                {
                    Icon icon = _imgList.Icon(_imgList.IconIndex(fileName,false));
                    if (icon != null)
                    {
                        ImageSource iconSrc = ToImageSource(icon);
                        extensionIconMap.Add(extension, iconSrc);
                        // The converted source already holds its own pixels, so the Icon object
                        // can be released here.
                        icon.Dispose();

                        
                        return iconSrc;
                    }
                }
            }
            catch (Exception)
            {

                return null;
            }

            return null;
        }


        /// <summary>
        /// Copies the icon's pixels into a BitmapSource; the finally block passes the icon handle
        /// to DeleteObject whether or not the copy succeeded.
        /// </summary>
        private ImageSource ToImageSource(Icon icon)
        {
            try
            {
                return System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(
                   icon.Handle,
                   System.Windows.Int32Rect.Empty,
                   System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            }
            finally
            {
                if (icon != null)
                {
                    DeleteObject(icon.Handle);
                }
            }   
        }
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Builds the image on the first request for a type and returns the cached instance after
        /// that. Pack URIs of the form /AnyDataRecovery;component/... resolve to resources in the
        /// AnyDataRecovery assembly.
        /// </summary>
        public ImageSource GetBitmapImage(CommonIconType type)
        {
            if (commonIconMap.ContainsKey(type))
            {
                return commonIconMap[type];
            }

            System.Windows.Media.Imaging.BitmapImage bitmapImage = new System.Windows.Media.Imaging.BitmapImage();
            bitmapImage.BeginInit();
            switch (type)
            {
                case CommonIconType.Disk:
                    bitmapImage.UriSource = new Uri("/AnyDataRecovery;component/Themes/Image/Icons/disk.png", UriKind.RelativeOrAbsolute);
                    break;
                case CommonIconType.Folder:
                    bitmapImage.UriSource = new Uri("/AnyDataRecovery;component/Themes/Image/Icons/folder_normal.png", UriKind.RelativeOrAbsolute);
                    break;
                case CommonIconType.Audio:
                    bitmapImage.UriSource = new Uri("/AnyDataRecovery;component/Themes/Image/Icons/audio_Normal.png", UriKind.RelativeOrAbsolute);
                    break;
                case CommonIconType.Email:
                    bitmapImage.UriSource = new Uri("/AnyDataRecovery;component/Themes/Image/Icons/email_Normal.png", UriKind.RelativeOrAbsolute);
                    break;
                case CommonIconType.File:
                    bitmapImage.UriSource = new Uri("/AnyDataRecovery;component/Themes/Image/Icons/file_Normal.png", UriKind.RelativeOrAbsolute);
                    break;

                // Files without an extension share the plain file image.
                case CommonIconType.Nosuffix:
                    bitmapImage.UriSource = new Uri("/AnyDataRecovery;component/Themes/Image/Icons/file_Normal.png", UriKind.RelativeOrAbsolute);
                    break;


                case CommonIconType.Picture:
                    bitmapImage.UriSource = new Uri("/AnyDataRecovery;component/Themes/Image/Icons/Photos_Normal.png", UriKind.RelativeOrAbsolute);
                    break;
                case CommonIconType.Web:
                    bitmapImage.UriSource = new Uri("/AnyDataRecovery;component/Themes/Image/Icons/web_Normal.png", UriKind.RelativeOrAbsolute);
                    break;
                case CommonIconType.Zip:
                    bitmapImage.UriSource = new Uri("/AnyDataRecovery;component/Themes/Image/Icons/zip_Normal.png", UriKind.RelativeOrAbsolute);
                    break;

                case CommonIconType.Video:
                    bitmapImage.UriSource = new Uri("/AnyDataRecovery;component/Themes/Image/Icons/Video_Normal.png", UriKind.RelativeOrAbsolute);
                    break;

            }

            bitmapImage.EndInit();
            commonIconMap.Add(type, bitmapImage);
            return bitmapImage;
        }



    }
}
