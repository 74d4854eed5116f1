/*
 * Gets a shell icon for a name or path through SHGetFileInfo and returns a managed copy,
 * destroying the native handle.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace AnyDataRecovery.Manager
{
    static class IconReader
    {
        /// <summary>
        /// Only Small changes the request; every other size asks for the default icon.
        /// </summary>
        public enum IconSize
        {
            Large = 0,
            Small = 1,
            ExtraLarge = 2,
            Jumbo = 3,
            Thumbnail = 4
        } // enum   


        public static System.Drawing.Icon GetFileIcon(string name, IconSize size)
        {
            Shell32.Shfileinfo shfileinfo = new Shell32.Shfileinfo();
            const uint shgfi_icon = 0x000000100;
            const uint shgfi_useFileAttributes = 0x000000010;
            const uint shgfi_sysIconIndex = 0x000004000;
            uint flags = shgfi_sysIconIndex;
            // A name with no colon, such as a bare extension, is looked up by file attributes, so
            // nothing needs to exist on disk.
            if (name.IndexOf(":") == -1)
            {
                flags |= shgfi_useFileAttributes;
            }
            //Size
            if (size == IconSize.Small)
            {
                flags = flags | shgfi_icon | 0x000000001;
            }
            else
            {
                flags |= shgfi_icon;
            }
            Shell32.SHGetFileInfo(name, 0, ref shfileinfo, (uint)Marshal.SizeOf(shfileinfo), flags);
            // Cloning first gives an icon that stays valid after DestroyIcon releases the shell's
            // handle.
            System.Drawing.Icon icon = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(shfileinfo.hIcon).Clone();

            User32.DestroyIcon(shfileinfo.hIcon);
            return icon;
        }



    }
}
