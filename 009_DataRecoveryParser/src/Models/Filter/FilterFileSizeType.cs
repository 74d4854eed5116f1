/*
 * Size filter flags in bits 14 to 20, one per band, with All the OR of the seven.
 */
using System;
using System.ComponentModel;


namespace DataRecoveryParser.Models.Filter
{
    [Flags]
    public enum FilterFileSizeType
    {
        None = 0,

        /// <summary>
        /// Begin is the first flag's bit position.
        /// </summary>
        [Description("Begin")]
        Begin = 14,
        [Description("End")]
        End = 20,

        /// <summary>
        /// Shifting 1, 2, 4 up to 64 by Begin (14) gives 1 &lt;&lt; 14 up to 1 &lt;&lt; 20.
        /// </summary>
        [Description("0 - 512KB")]
        Size0_512K = 1 << Begin,
        [Description("512KB - 1MB")]
        Size512K_1M = 2 << Begin,
        [Description("1 - 10MB")]
        Size1M_10M = 4 << Begin,
        [Description("10 - 100MB")]
        Size10M_100M = 8 << Begin,
        [Description("100 - 500MB")]
        Size100M_500M = 16 << Begin,
        [Description("500 - 1GB")]
        Size500M_1G = 32 << Begin,
        [Description("More than 1GB")]
        Size1GMore = 64 << Begin,

        [Description("Any size")]
        All = Size0_512K | Size512K_1M | Size1M_10M | Size10M_100M | Size100M_500M | Size500M_1G | Size1GMore
    }
}
