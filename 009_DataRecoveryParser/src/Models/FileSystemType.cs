/*
 * Signed byte file system codes with explicit values. Negatives are special cases (local Windows
 * system disk, hidden, core storage), 0 is an unrecognised format, and 1 to 12 run from HFS to
 * Btrfs.
 */
using System;

namespace DataRecoveryParser.Models
{
    [Flags]
    public enum FileSystemType : sbyte
    {
        //特殊类型
        FILESYSTEM_MICROSOFT = -3,		//Windows本机系统盘
        FILESYSTEM_SYSTEM_HIDE = -2,	//隐藏盘
        FILESYSTEM_CORE_STORAGE = -1,

        FILESYSTEM_UNKNOWN = 0,			//未知系统普通格式化盘

        FILESYSTEM_HFS = 1,
        FILESYSTEM_APFS = 2,			//苹果硬盘

        FILESYSTEM_NTFS = 3,
        FILESYSTEM_FAT12 = 4,
        FILESYSTEM_FAT16 = 5,
        FILESYSTEM_FAT32 = 6,
        FILESYSTEM_EXFAT = 7,
        FILESYSTEM_EXT2 = 8,
        FILESYSTEM_EXT3 = 9,
        FILESYSTEM_EXT4 = 10,			// Linux ext 文件系统

        FILESYSTEM_REFS = 11,           // windows
        FILESYSTEM_BTRFS = 12,
    }
}
