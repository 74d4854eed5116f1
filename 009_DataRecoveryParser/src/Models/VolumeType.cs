/*
 * Volume kinds with explicit values 0 to 6: 0 unknown, 1 existing, 4 lost, and 2, 3, 5 and 6 for
 * the other named kinds.
 */
using System;

namespace DataRecoveryParser.Models
{
    [Flags]
    public enum VolumeType
    {
        SP_UNKNOWN = 0x0000,

        SP_EXIST = 0X0001,
        SP_ESP = 0X0002,
        SP_MSR = 0X0003,
        SP_LOST = 0X0004,
        SP_OEM = 0X0005,
        SP_WRE = 0X0006
    }
}
