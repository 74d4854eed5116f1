/*
 * Byte-backed file status choices 0 to 5: all, deleted, lost location, existing, tagged, RAW.
 * FilterFileStatusType holds the five statuses as bit flags in another order.
 */
using System.ComponentModel;

namespace DataRecoveryParser.Models
{
    public enum FileStatusType : byte
    {
        [Description("文件状态(所有状态)")]
        AllStatus = 0,
        [Description("文件状态(已删除文件)")]
        DeleteFile,
        [Description("文件状态(定位丢失文件)")]
        LostLocation,
        [Description("文件状态(现有文件)")]
        ExistFile,
        [Description("文件状态(带标记的文件)")]
        FileWithTag,
        [Description("文件状态(RAW格式)")]
        RawFile,
    }
}
