/*
 * Byte-backed size filter choices: 0 for any size, then 1 to 7 for the bands named in each
 * Description. FilterFileSizeType holds the same seven bands as bit flags.
 */
using System.ComponentModel;

namespace DataRecoveryParser.Models
{
    public enum FileSizeType : byte
    {
        [Description("文件大小(所有大小)")]
        AllSize = 0,
        [Description("文件大小(0-512KB)")]
        Size_0_512KB,
        [Description("文件大小(512KB-1MB)")]
        Size_512KB_1MB,
        [Description("文件大小(1-10MB)")]
        Size_1MB_10MB,
        [Description("文件大小(10-100MB)")]
        Size_10MB_100MB,
        [Description("文件大小(100-500MB)")]
        Size_100MB_500MB,
        [Description("文件大小(500MB-1GB)")]
        Size_500MB_1GB,
        [Description("文件大小(1GB以上)")]
        Size_Greater_1GB,
    }
}
