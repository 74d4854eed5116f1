/*
 * Protobuf messages for NAS commands. NASCommand carries a command code, server connection
 * details, a list of uuids, a filter type and file info. NASServerInfo holds the port, IP address,
 * user name and password.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace DataRecoveryParser.Models
{
	//NAS
    [ProtoContract]
    [ProtoInclude(7, typeof(NASServerInfo))]
    [ProtoInclude(8, typeof(RecoveryFileInfo))]
    public class NASCommand
    {
        /// <summary>
        /// Sent as a fixed-size int, but Type reads and writes it through a byte, so only the low 8
        /// bits count; for example, EnumType 257 reads back as command 1.
        /// </summary>
        [ProtoMember(1, DataFormat = DataFormat.FixedSize)]
        public int EnumType { get; set; }

        [ProtoMember(2)]
        public NASServerInfo ServerInfo { get; set; }

        [ProtoMember(3)]
        public List<string> Uuids { get; set; }

        [ProtoMember(4, DataFormat = DataFormat.FixedSize)]
        public int FilterType { get; set; }

        [ProtoMember(5)]
        public RecoveryFileInfo FileInfo { get; set; }

         /// <summary>
        /// 命令类型
        /// </summary>
        public NASCommandType Type { get { return (NASCommandType)(byte)EnumType; } set { EnumType = (byte)value; } }
    }

    [ProtoContract]
    public class NASServerInfo
    {
        [ProtoMember(1, DataFormat = DataFormat.FixedSize)]
        public int Port { get; set; }

        [ProtoMember(2)]
        public string Ip { get; set; }

        [ProtoMember(3)]
        public string UserName { get; set; }

        [ProtoMember(4)]
        public string Password { get; set; }
    }
}
