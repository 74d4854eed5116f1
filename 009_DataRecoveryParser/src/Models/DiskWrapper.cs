using System.Collections.Generic;
using ProtoBuf;

namespace DataRecoveryParser.Models
{
    /// <summary>
    /// 磁盘对象
    /// </summary>
    [ProtoContract]
    [ProtoInclude(4, typeof(Disk))]
    [ProtoInclude(5, typeof(DiskPartition))]
    public class DiskWrapper
    {
        /// <summary>
        /// 磁盘列表
        /// </summary>
        [ProtoMember(1)]
        public List<Disk> Disks { get; set; }

        /// <summary>
        /// 分区列表
        /// </summary>
        [ProtoMember(2)]
        public List<DiskPartition> Volumes { get; set; }

        /// <summary>
        /// 系统TRIM是否开启，1开启
        /// </summary>
        [ProtoMember(3, DataFormat = DataFormat.FixedSize)]
        public int SystemTrimStatus { get; set; }

    }
}
