/*
 * Byte-backed partition table kinds: 0 raw, 1 GPT, 2 MBR.
 */
using System;

namespace DataRecoveryParser.Models
{
    [Flags]
    public enum DiskPTType : byte
    {
        RAW = 0,
        GPT,	//GPT格式
        MBR		//MBR格式
    }
}
