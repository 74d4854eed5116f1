/*
 * Byte-backed time filter choices: 0 to 3 are presets, and Customized (4) makes GetFilterTimeRange
 * use a picked start and end.
 */
using System.ComponentModel;

namespace DataRecoveryParser.Models
{
    public enum DateTimeType : byte
    {
        [Description("时间(所有时间)")]
        AllDate = 0,
        [Description("时间(今天)")]
        Today,
        [Description("时间(近7天)")]
        Recent7Days,
        [Description("时间(近30天)")]
        Recent30Days,
        [Description("自定义")]
        Customized
    }
}
