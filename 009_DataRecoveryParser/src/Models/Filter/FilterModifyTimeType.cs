/*
 * Modify-time filter flags in bits 27 to 31, built from Begin 27 by GetModifyTimeSets in the same
 * way as the create-time flags.
 */
using System;
using System.ComponentModel;

namespace DataRecoveryParser.Models.Filter
{
    [Flags]
    public enum FilterModifyTimeType
    {
        None = 0,

        [Description("Begin")]
        Begin = 27,
        [Description("End")]
        End = 32,

        [Description("The same day")]
        Today = 1 << Begin,
        [Description("1-7 days")]
        Day1_7 = 2 << Begin,
        [Description("7-30 days")]
        Day7_30 = 4 << Begin,
        [Description("30+ days")]
        Day30More = 8 << Begin,
        /// <summary>
        /// DayNull is 1 &lt;&lt; 31, the int sign bit, so All is negative.
        /// </summary>
        [Description("No Modified Time")]
        DayNull = 1 << (Begin + 4),

        [Description("Any time")]
        All = Today | Day1_7 | Day7_30 | Day30More | DayNull,
    }
}
