/*
 * Holds Win32 shell interop used to get file icons. The enums mirror native image list sizes and
 * draw flags, and the Shell32 and User32 classes import SHGetFileInfo and DestroyIcon with the
 * constants and struct they need. A caller passes a Shfileinfo by ref to SHGetFileInfo with SHGFI_
 * flags. When SHGFI_ICON was set, the caller reads hIcon and then owns that handle until it is
 * released with DestroyIcon.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Windows.Interop;
using System.Runtime.InteropServices.ComTypes;

namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// SysImageListSizes Enumerated constants for the iImageList
    /// </summary>
    public enum SysImageListSize : int
    {
        /// <summary>
        /// Values match the native system image list size indices, and 3 is skipped, so jumbo is 4,
        /// not 3.
        /// </summary>
        largeIcons = 0x0,
        smallIcons = 0x1,
        extraLargeIcons = 0x2,
        jumbo = 0x4
    }

    /// <summary>
    /// Flags used to initialize the IMAGELISTDRAWPARAMS structure.
    /// </summary>
    [FlagsAttribute]
    public enum ImageListDrawItemConstants : int
    {
        /// <summary>
        /// These are flag values, so styles combine with bitwise OR: ILD_TRANSPARENT | ILD_SCALE
        /// gives 0x2001.
        /// </summary>
        ILD_NORMAL = 0x00000000,
        ILD_TRANSPARENT = 0x00000001,
        ILD_BLEND25 = 0x00000002,
        ILD_SELECTED = 0x00000004,
        ILD_MASK = 0x00000010,
        ILD_IMAGE = 0x00000020,
        ILD_ROP = 0x00000040,        
        ILD_PRESERVEALPHA = 0x00001000,      
        ILD_SCALE = 0x00002000,    
        ILD_DPISCALE = 0x00004000
    }

    /// <summary>
    /// Flags used to initialize the IMAGELISTDRAWPARAMS structure.
    /// </summary>
    [FlagsAttribute]
    public enum ImageListDrawStateConstants : int
    {
        ILS_NORMAL = 0x00000000,
        ILS_GLOW = 0x00000001,
        ILS_SHADOW = 0x00000002,
        ILS_SATURATE = 0x00000004,
        ILS_ALPHA = 0x00000008
    }

    /// <summary>
    ///  ShellIconStateConstants - Initialize this structure with this flags.
    /// </summary>
    [FlagsAttribute]
    public enum ShellIconStateConstants : int
    {
        ShellIconStateNormal = 0,
        ShellIconAddOverlays = 0x00000020,
        ShellIconStateOpen = 0x00000002,
        ShellIconStateSelected = 0x00010000,
        ShellIconStateLinkOverlay = 0x00008000        
    }
}

namespace AnyDataRecovery.Manager
{
    internal static class Shell32
    {
        private const int MaxPath = 260;
        
        /// <summary>
        /// The shell writes into this by position, so the field order and the fixed string lengths
        /// of 260 and 80 characters must match the native layout.
        /// </summary>
        public struct Shfileinfo
        {
            private const int Namesize = 80;
            public readonly IntPtr hIcon;
            private readonly int iIcon;
            private readonly uint dwAttributes;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MaxPath)]
            private readonly string szDisplayName;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Namesize)]
            private readonly string szTypeName;
        }

        internal const uint SHGFI_ICON = 0x100;
        /// <summary>
        /// This is zero, so large icons are what you get whenever SHGFI_SMALLICON is not set.
        /// </summary>
        internal const uint SHGFI_LARGEICON = 0x0;
        internal const uint SHGFI_SMALLICON = 0x1;
        internal const uint SHGFI_SYSICONINDEX = 0x4000;
        /// <summary>
        /// Makes the shell use dwFileAttributes instead of opening the file, so the path need not
        /// exist.
        /// </summary>
        internal const uint SHGFI_USEFILEATTRIBUTES = 0x10;
        internal const uint SHGFI_TYPENAME = 0x400;

        [DllImport("Shell32.dll")]
        public static extern IntPtr SHGetFileInfo(
            string pszPath,
            uint dwFileAttributes,
            ref Shfileinfo psfi,
            uint cbFileInfo,
            uint uFlags);
    }

    internal static class User32
    {
        /// <summary>
        /// Frees an icon handle returned in Shfileinfo.hIcon.
        /// </summary>
        [DllImport("User32.dll")]
        public static extern int DestroyIcon(IntPtr hIcon);

    } 
}
