using System;
using System.Drawing;
using System.Runtime.InteropServices;
using AnyDataRecovery.Helper;

namespace AnyDataRecovery.Manager
{
    /// <summary>
    /// The shell's system image list of one size: the index of a file's icon (by its name or extension) and the icon at an
    /// index.
    /// </summary>
    public class SysImageList
    {
        const uint SHGFI_SYSICONINDEX = 0x4000;
        const uint SHGFI_USEFILEATTRIBUTES = 0x10;
        const uint FILE_ATTRIBUTE_NORMAL = 0x80;
        const int ILD_TRANSPARENT = 1;
        static Guid IID_IImageList = new Guid("46EB5926-582E-4017-9FDF-E8998DAA0950");

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

        [DllImport("shell32.dll", EntryPoint = "#727")]
        static extern int SHGetImageList(int iImageList, ref Guid riid, out IntPtr ppv);

        [DllImport("comctl32.dll")]
        static extern IntPtr ImageList_GetIcon(IntPtr himl, int i, int flags);

        [DllImport("user32.dll")]
        static extern bool DestroyIcon(IntPtr hIcon);

        readonly IntPtr _imageList;

        public SysImageList(SysImageListSize size)
        {
            SHGetImageList((int)size, ref IID_IImageList, out _imageList);
        }

        /// <summary>The icon index of the file; with forceLoadFromDisk false only its extension counts.</summary>
        public int IconIndex(string fileName, bool forceLoadFromDisk)
        {
            var info = new SHFILEINFO();
            uint flags = SHGFI_SYSICONINDEX | (forceLoadFromDisk ? 0 : SHGFI_USEFILEATTRIBUTES);
            SHGetFileInfo(fileName, FILE_ATTRIBUTE_NORMAL, ref info, (uint)Marshal.SizeOf(info), flags);
            return info.iIcon;
        }

        /// <summary>The icon at the index (the caller disposes it); null when the list has none there.</summary>
        public Icon Icon(int index)
        {
            if (_imageList == IntPtr.Zero)
                return null;
            IntPtr handle = ImageList_GetIcon(_imageList, index, ILD_TRANSPARENT);
            if (handle == IntPtr.Zero)
                return null;
            var icon = (Icon)System.Drawing.Icon.FromHandle(handle).Clone();
            DestroyIcon(handle);
            return icon;
        }
    }
}
