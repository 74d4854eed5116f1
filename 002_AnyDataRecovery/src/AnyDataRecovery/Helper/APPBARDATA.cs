/*
 * Managed layout of the Win32 APPBARDATA structure used with SHAppBarMessage; cbSize should hold
 * the structure's byte size.
 */
using System;
using CYSAREX.Media.D3D9;

namespace AnyDataRecovery.Helper
{
    public struct APPBARDATA
    {
        public int cbSize;
        public IntPtr hWnd;
        public uint uCallbackMessage;
        public uint uEdge;
        public RECT rc;
        public IntPtr lParam;
    }
}
