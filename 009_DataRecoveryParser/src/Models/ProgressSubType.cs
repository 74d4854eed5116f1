/*
 * Progress sub-kinds with explicit values 0 to 6: unknown, file recovery, then fast, format,
 * single-format fast, deep and combined whole-disk scans.
 */
using System;
using System.ComponentModel;

namespace DataRecoveryParser.Models
{
    /// <summary>
    /// 子进度类型
    /// </summary>
    [Flags]
    public enum ProgressSubType
    {
        [Description("未知")]
        TYPE_UNKNOWN = 0X0000,

        [Description("恢复文件")]
        TYPE_RECOVER_FILE = 0X0001,

        [Description("快速扫描")]
        TYPE_FAST_SCAN = 0X0002,

        [Description("格式扫描")]
        TYPE_FORMAT_SCAN = 0X0003,

        [Description("单格式快速扫描")]
        TYPE_SINGLE_FORMAT_SCAN = 0X0004,

        [Description("深度扫描")]
        TYPE_DEEP_SCAN = 0X0005,

        [Description("全盘组合扫描")]
        TYPE_COMBINE_SCAN = 0X0006
    }
}
