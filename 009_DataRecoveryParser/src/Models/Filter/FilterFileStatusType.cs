/*
 * Status filter flags in the low five bits, from LostFiles (1) to RAWFiles (16), in a different
 * order from FileStatusType.
 */
using System;
using System.ComponentModel;
namespace DataRecoveryParser.Models.Filter
{
    [Flags]
    public enum FilterFileStatusType
    {
        None = 0,
        /// <summary>
        /// Begin is 0, the same value as None, and is the bit position of LostFiles.
        /// </summary>
        [Description("Begin")]
        Begin = 0,
        [Description("End")]
        End = 4,

        /// <summary>
        /// 丢失的文件(0001)
        /// </summary>
        [Description("Lost files")]
        LostFiles = 1 << 0,
        /// <summary>
        /// 现有文件(0010)
        /// </summary>
        [Description("Existing files")]
        ExistingFiles = 1 << 1,
        /// <summary>
        /// 已删除的文件(0100)
        /// </summary>
        [Description("Delete files")]
        DeleteFiles = 1 << 2,
        /// <summary>
        /// 含有标签的文件
        /// </summary>
        [Description("Tag files")]
        TagFiles = 1 << 3,
        /// <summary>
        /// 裸文件
        /// </summary>
        [Description("RAW files")]
        RAWFiles = 1 << 4,

        /// <summary>
        /// All is 31, binary 11111, with all five status bits set.
        /// </summary>
        [Description("Any status")]
        All = LostFiles | ExistingFiles | DeleteFiles | TagFiles | RAWFiles,
    }
}
