/*
 * Create-time filter flags in bits 21 to 25. Today to Day30More are bits 21 to 24, built by
 * GetCreateTimeSets as 1 << (Begin + index), and DayNull is bit 25. Begin and End are plain
 * numbers, not flags.
 */
using System;
using System.ComponentModel;
namespace DataRecoveryParser.Models.Filter
{
    [Flags]
    public enum FilterCreateTimeType
    {
        None = 0,

        [Description("Begin")]
        Begin = 21,
        [Description("End")]
        End = 26,

        [Description("The same day")]
        Today = 1 << Begin,
        [Description("1-7 days")]
        Day1_7 = 2 << Begin,
        [Description("7-30 days")]
        Day7_30 = 4 << Begin,
        [Description("30+ days")]
        Day30More = 8 << Begin,
        [Description("No create time")]
        DayNull = 16 << Begin,

        [Description("Any time")]
        All = Today | Day1_7 | Day7_30 | Day30More | DayNull,
    }
}
