/*
 * Byte-backed device kinds, from 0 for unknown to 4 for camera, plus signed media attribute codes:
 * -1 unknown, 0 removable, 1 fixed.
 */
using System;

namespace DataRecoveryParser.Models
{
    [Flags]
    public enum DiskDeviceType : byte
    {
        DEV_UNKNOWN = 0,
        DEV_DISK,		//硬盘
        DEV_ANDROID,	//安卓手机
        DEV_IPHONE,		//苹果手机
        DEV_CAMERA		//数码相机
    }

    [Flags]
    public enum DiskMediaAttribute : sbyte
    {
        DMA_UNKNOWN = -1,
        DMA_REMOVEABLE = 0,			//可移动盘
        DMA_FIXED					//固定盘
    };
}
