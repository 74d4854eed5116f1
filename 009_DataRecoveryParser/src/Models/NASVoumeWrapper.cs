/*
 * Protobuf shapes for remote volume lists: a wrapper holding common info and a list of volumes,
 * which ParseNASVoume sorts by VolumeIndex.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace DataRecoveryParser.Models
{
    /// <summary>
    /// 远程盘符对象
    /// </summary>
    [ProtoContract]
    [ProtoInclude(3, typeof(NASCommon))]
    [ProtoInclude(4, typeof(NASVoume))]
    public class NASVoumeWrapper
    {
        /// <summary>
        /// 基础信息
        /// </summary>
        [ProtoMember(1)]
        public NASCommon Common { get; set; }

        /// <summary>
        /// 磁盘列表
        /// </summary>
        [ProtoMember(2)]
        public List<NASVoume> Volumes { get; set; }
    }

    /// <summary>
    /// Extends SelectedBindBase so a remote volume can be selected in a view.
    /// </summary>
    [ProtoContract]
    public class NASVoume : SelectedBindBase
    {
        [ProtoMember(1, DataFormat = DataFormat.FixedSize)]
        public int VolumeIndex { get; set; }

        /// <summary>
        /// SystemType has no tag of its own and is sent through this int via sbyte, so negative
        /// enum values go out as negative ints, and an incoming 200 becomes -56.
        /// </summary>
        [ProtoMember(2, DataFormat = DataFormat.FixedSize)]
        public int EnumSystemType { get { return (sbyte)SystemType; } set { SystemType = (FileSystemType)(sbyte)value; } }

        [ProtoMember(3)]
        public string CacheDevPath { get; set; }

        [ProtoMember(4)]
        public string MountPath { get; set; }

        [ProtoMember(5)]
        public string Uuid { get; set; }

        [ProtoMember(6, DataFormat = DataFormat.FixedSize)]
        public ulong TotalSize { get; set; }

        [ProtoMember(7, DataFormat = DataFormat.FixedSize)]
        public ulong FreeSize { get; set; }

        public FileSystemType SystemType { get; set; }

        /// <summary>
        /// Computed from VolumeIndex, so index 3 gives "3:"; it is not serialized.
        /// </summary>
        public string MountPoint { get {return string.Format("{0}:",VolumeIndex); } }
    }
}
