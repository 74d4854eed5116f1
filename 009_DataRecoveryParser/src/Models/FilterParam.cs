/*
 * Defines protobuf-net message contracts for scan progress, scan results, recovered-file records
 * and scan requests. Each ProtoMember number is the field's tag on the wire, so existing numbers
 * must keep their meaning for data already written or exchanged. FixedSize members are encoded as
 * fixed-width 32- or 64-bit values instead of varints. ProtoInclude entries register subtypes
 * under tags taken from the same numbering as the members.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace DataRecoveryParser.Models
{
    [ProtoContract]
    public class ProgressInfo
    {
        [ProtoMember(1)]
        public ProgressType Type { get; set; }


        [ProtoMember(2)]
        public ProgressSubType Sub_type { get; set; }

        /// <summary>
        /// FixedSize writes Progress and Total as four bytes each regardless of magnitude, which
        /// also keeps negative values out of the ten-byte varint form.
        /// </summary>
        [ProtoMember(3, DataFormat = DataFormat.FixedSize)]
        public Int32 Progress { get; set; }

        [ProtoMember(4, DataFormat = DataFormat.FixedSize)]
        public Int32 Total { get; set; }

    }

    [ProtoContract]
    public class SmallMemoryInfo
    {
        /// <summary>
        /// Unsigned 64-bit counters, sent as fixed eight-byte fields.
        /// </summary>
        [ProtoMember(1, DataFormat = DataFormat.FixedSize)]
        public UInt64 FileCount { get; set; }

        [ProtoMember(2, DataFormat = DataFormat.FixedSize)]
        public UInt64 TotalFileSize { get; set; }
    }
    [ProtoContract]
    public class ScanResult
    {
        [ProtoMember(1, DataFormat = DataFormat.FixedSize)]
        public Int32 Code { get; set; }
    }


    /// <summary>
    /// Tag 18 for the StorageInfo subtype sits above the member tags 1 to 17, which it must not
    /// reuse. CreateTime and ModifyTime are signed 64-bit FixedSize values, while the sizes and the
    /// offset are unsigned.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(18,typeof(StorageInfo))]
    public class RecoveryFileInfo
    {
        ///<summary>
        ///类型
        ///</summary>
        [ProtoMember(1, DataFormat = DataFormat.FixedSize)]
        public Int32 Type { get; set; }

        ///<summary>
        ///文件大小
        ///</summary>
        [ProtoMember(2, DataFormat = DataFormat.FixedSize)]
        public UInt64 Size { get; set; }
        

        ///<summary>
        ///目标路径
        ///</summary>
        [ProtoMember(3)]
        public string Dest { get; set; }

        ///<summary>
        ///路径
        ///</summary>
        [ProtoMember(4)]
        public string SourcePath { get; set; }

        ///<summary>
        ///创建日期
        ///</summary>
        [ProtoMember(5, DataFormat = DataFormat.FixedSize)]
        public Int64 CreateTime { get; set; }

        ///<summary>
        ///修改日期
        ///</summary>
        [ProtoMember(6, DataFormat = DataFormat.FixedSize)]
        public Int64 ModifyTime { get; set; }



        ///<summary>
        ///存储列表
        ///</summary>
        [ProtoMember(10)]
        public List<StorageInfo> Storage { get; set; }

        ///<summary>
        ///设备剩余文件使用的，
        ///任意一个Storage的DeviceId设置到外面，这样里面的Storage的DeviceId都可以删除
        ///</summary>
        [ProtoMember(11)]
        public string DeviceId { get; set; }

        ///<summary>
        ///使用磁盘nuid作为DeviceId
        ///</summary>
        [ProtoMember(12)]
        public bool IsUsedDiskId { get; set; }

        ///<summary>
        ///名称
        ///</summary>
        [ProtoMember(13)]
        public string Name { get; set; }

        ///<summary>
        ///在磁盘中的偏移
        ///0则表示不起作用
        ///</summary>
        [ProtoMember(14, DataFormat = DataFormat.FixedSize)]
        public UInt64 DiskOffset { get; set; }

        /// <summary>
        /// 总大小
        /// </summary>
        [ProtoMember(15, DataFormat = DataFormat.FixedSize)]
        public UInt64 TotalSize { get; set; }

        /// <summary>
        /// 空闲大小
        /// </summary>
        [ProtoMember(16, DataFormat = DataFormat.FixedSize)]
        public UInt64 FreeSize { get; set; }

        /// <summary>
        /// 块大小
        /// </summary>
        [ProtoMember(17, DataFormat = DataFormat.FixedSize)]
        public UInt64 BlockSize { get; set; }
    }

    /// <summary>
    /// ProtoInclude tags 12, 13 and 14 register Disk, DiskPartition and ScanSearchParam as
    /// subtypes, placed after the member tags 1 to 11. The same types also appear as members 9, 10
    /// and 11, so the tags of the two lists must stay disjoint.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(12,typeof(Disk))]
    [ProtoInclude(13,typeof(DiskPartition))]
    [ProtoInclude(14,typeof(ScanSearchParam))]
    public class ScanParam
    {
        /// <summary>
        /// DiskIndex只是索引的含义，第几个磁盘
        /// 从1开始
        /// </summary>
        [ProtoMember(1, DataFormat = DataFormat.FixedSize)]
        public Int32 DiskIndex { get; set; }

        /// <summary>
        /// 从1开始
        /// </summary>
        [ProtoMember(2, DataFormat = DataFormat.FixedSize)]
        public Int32 PartitionIndex { get; set; }

        /// <summary>
        /// ScanType, ScanDataType and ScanFileTypes are carried as raw integers, and this contract
        /// does not check their values.
        /// </summary>
        [ProtoMember(3, DataFormat = DataFormat.FixedSize)]
        public Int32 ScanType { get; set; }

        [ProtoMember(4, DataFormat = DataFormat.FixedSize)]
        public Int32 ScanDataType { get; set; }

        [ProtoMember(5)]
        public string Password { get; set; }

        /// <summary>
        /// ScanDataType为Raw时，用来存储Raw文件
        /// </summary>
        [ProtoMember(6)]
        public string RawFolder { get; set; }

        /// <summary>
        /// A uint with FixedSize, so it always takes four bytes and no sign handling applies.
        /// </summary>
        [ProtoMember(7, DataFormat = DataFormat.FixedSize)]
        public uint ScanFileTypes { get; set; }

        /// <summary>
        /// 扫描到文件夹下
        /// </summary>
        [ProtoMember(8)]
        public string ScanFolder { get; set; }


        /// <summary>
        /// 需要扫描的磁盘
        /// </summary>
        [ProtoMember(9)]
        public Disk DiskInfo { get; set; }
        /// <summary>
        /// 需要扫描的分区
        /// </summary>
        [ProtoMember(10)]
        public DiskPartition PartitionInfo { get; set; }

        /// <summary>
        /// 按搜索的方式搜索，此时所有的分区全部扫描
        /// </summary>
        [ProtoMember(11)]
        public ScanSearchParam ScanSearch { get; set; }

    }


    /// <summary>
    /// A separate request carrying an identifier, a scan type and two folder paths; it declares no
    /// subtypes and is not tied to ScanParam's tags.
    /// </summary>
    [ProtoContract]
    public class SpecialScanParam
    {
        [ProtoMember(1)]
        public string Uuid { get; set; }

        [ProtoMember(2, DataFormat = DataFormat.FixedSize)]
        public Int32 ScanType { get; set; }

        [ProtoMember(3)]
        public string DBFolder { get; set; }
        [ProtoMember(4)]
        public string OutFolder { get; set; }
    }

    /// <summary>
    /// Combines name, folder and type lists with a byte-size window; the contract itself does not
    /// check that FileMinSize is at most FileMaxSize.
    /// </summary>
    [ProtoContract]
    public class ScanSearchParam
    {
        /// <summary>
        /// 按类型搜索
        /// </summary>
        [ProtoMember(1)]
        public List<string> FileTypes { get; set; }

        /// <summary>
        /// 按文件名搜索
        /// </summary>
        [ProtoMember(2)]
        public List<string> FileNames { get; set; }

        /// <summary>
        /// 按文件夹名称搜索
        /// </summary>
        [ProtoMember(3)]
        public List<string> DirNames { get; set; }

        /// <summary>
        /// 按文件大小搜索 字节单位
        /// </summary>
        [ProtoMember(4, DataFormat = DataFormat.FixedSize)]
        public ulong FileMinSize { get; set; }

        /// <summary>
        /// 按文件大小搜索 字节单位
        /// </summary>
        [ProtoMember(5, DataFormat = DataFormat.FixedSize)]
        public ulong FileMaxSize { get; set; }
    }
}
