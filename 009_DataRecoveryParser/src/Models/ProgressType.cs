/*
 * Progress stages with explicit values: 0 started, 1 in progress, 2 completed.
 */
using System;
using System.ComponentModel;

namespace DataRecoveryParser.Models
{
    /// <summary>
    /// 进度条类型
    /// </summary>
    [Flags]
    public enum ProgressType
    {
        [Description("开始")]
        Started = 0x00000000,

        [Description("进行中")]
        Progressing = 0x00000001,

        [Description("完成")]
        Completed = 0x00000002,
    }
}
