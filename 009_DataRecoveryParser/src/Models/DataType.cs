/*
 * Byte-backed kinds of data record, from 0 for general data to 4 for a file tag list. Each
 * ProtoEnum attribute fixes the name and number protobuf-net uses, and Description holds the
 * display text.
 */
using ProtoBuf;
using System.ComponentModel;

namespace DataRecoveryParser.Models
{
    [ProtoContract]
    public enum DataType : byte
    {
        [Description("普通数据")]
        [ProtoEnum(Name = "GeneralData", Value = 0)]
        GENERAL_DATA = 0,

        [Description("错误信息")]
        [ProtoEnum(Name = "ErrorInfo", Value = 1)]
        ERROR_INFO,

        [Description("指令信息")]
        [ProtoEnum(Name = "CommandInfo", Value = 2)]
        COMMAND_INFO,

        [Description("卷列表")]
        [ProtoEnum(Name = "VolumeList", Value = 3)]
        VOLUME_LIST,

        [Description("文件Tag列表")]
        [ProtoEnum(Name = "FileTagList", Value = 4)]
        FILE_LIST
    }
}
