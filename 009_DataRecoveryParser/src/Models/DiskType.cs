/*
 * Signed byte disk kinds: -1 for unknown, then 0 to 4 from HDD to image file.
 */
using System;

namespace DataRecoveryParser.Models
{
    [Flags]
    public enum DiskType : sbyte
    {
        UNKNOWN = -1,
        HDD = 0,	//机械盘
        SSD,		//固态盘
        SCM,
        FLASH,		//U盘
        FILE,		//镜像文件

    }
}
