/*
 * Signed byte scan modes: -1 for none, 0 to 3 in declaration order, and the MP4 scan set apart at
 * 100.
 */
using System;

namespace DataRecoveryParser.Models
{
    [Flags]
    public enum FileScanType : sbyte
    {
        None = -1,
        /// <summary>
        /// 这个只有右边菜单用
        /// </summary>
        FILE_INFO_RAW_SCAN = 0,
        FILE_INFO_FORMAT_SCAN,
        FILE_INFO_FAST_SCAN,
        FILE_INFO_THUMB_SCAN,

        FILE_INFO_MP4_SCAN = 100

    }
}
