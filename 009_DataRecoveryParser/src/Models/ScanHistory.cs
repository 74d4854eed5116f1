using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DataRecoveryParser.Models
{
    /// <summary>
    /// 扫描历史记录
    /// </summary>
    public class ScanHistory
    { 
        /// <summary>
        /// 扫描分区类型
        /// </summary>
        public DiskPartitionType ScanPartitionType { get; set; }

        /// <summary>
        /// 文件数
        /// </summary>
        public Int64 FileCount { get; set; }

        /// <summary>
        /// 文件大小
        /// </summary>
        public Int64 FileSize { get; set; }

        /// <summary>
        /// 扫描时间
        /// </summary>
        public DateTime ScanTime { get; set; }

        /// <summary>
        /// 扫描文件夹路径
        /// </summary>
        public string ScanFolderPath { get; set; }

        /// <summary>
        /// 保存文档路径
        /// </summary>
        public string SaveFilePath { get; set; }

        /// <summary>
        /// 扫描结果码
        /// </summary>
        public int ScanResultCode { get; set; }

        /// <summary>
        /// 是否支持合并扫描
        /// </summary>
        public bool IsSupportMergeScan { get; set; }

         /// <summary>
        /// 文件类型过滤条件
        /// </summary>
        public Dictionary<FolderType, byte> FileTypeFilter { get; set; }

        /// <summary>
        /// 是否基础过滤
        /// </summary>
        public bool IsBaseFilter { get; set; }

        /// <summary>
        /// 选中分区uuid
        /// </summary>
        public string Uuid { get; set; }

        /// <summary>
        /// 扫描磁盘类型
        /// </summary>
        public int ScanType { get; set; }
        /// <summary>
        /// 系统类型
        /// </summary>
        public FileSystemType? SystemType { get; set; }

        /// <summary>
        /// 分区名称
        /// </summary>
        public string VolumeName { get; set; }

        /// <summary>
        /// 对应分区信息
        /// </summary>
        [IgnoreDataMember]
        public DiskPartition Partition { get; set; }
    }
}
