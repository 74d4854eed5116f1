using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using DataRecovery;
using System.Windows;
using AnyDataRecovery.Views;
using DataRecoveryParser.Models;
using DataRecoveryParser.Enums;
using DataRecoveryParser.DriveSystem;
using AnyDataRecovery.Utils;
using TS.Launch;
using System.Management;
using System.Runtime.CompilerServices;
using DataRecoveryParser.Sql;
using DataRecoveryParser.NtfsDrive;
using DataRecoveryParser.CdRom;
using System.Windows.Controls;
using AnyDataRecovery.ScanServer;
using DataRecoveryParser.DriveSystem.ExFat;
using DataRecoveryParser.SystemMBR;
using DataRecoveryParser.iPod;
using System.Security.Cryptography;
using System.Security;
using AnyDataRecovery.Models;
using System.Resources;
using NLog;
using CYSAREX.Language;
using DataRecoveryParser.PartitionIso;
using TS.Commands;
using DataRecoveryParser.UploadServer;
using DataRecoveryParser.Helpers;

namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// 设备管理类
    /// </summary>
    public class DiskManager : BindBase
    {
        #region 事件
        /// <summary>
        /// 选择分区改变触发事件
        /// </summary>
        public event Action DiskPartitionChanged;

        /// <summary>
        /// 开始扫描触发事件
        /// </summary>
        public event Action StartDeepScanChanged;
        #endregion

        #region 静态字段
        /// <summary>
        /// 确保全局唯一实例的对象
        /// </summary>
        private static readonly object m_AccessLock = new object();
        private static readonly object m_LoadLock = new object();

        private static bool m_IsNASScan = false;

        /// <summary>
        /// 当前扫描类型
        /// </summary>
        private static ScanType m_ScanType;

        /// <summary>
        /// 当前扫描搜索条件
        /// </summary>
        private static string m_SearchText;

        /// <summary>
        /// 是否已经实例化
        /// </summary>
        static bool m_HasScan = false;

        /// <summary>
        /// 全局唯一实例
        /// </summary>
        private static DiskManager m_Disk;

        /// <summary>
        /// 是否为搜索结果界面
        /// </summary>
        private static bool m_IsSearchPage = false;
        #endregion

        #region 字段
        /// <summary>
        /// 扫描的设备列表
        /// </summary>
        private Tuple<List<Disk>, List<DiskPartition>, List<DiskPartition>, List<DiskPartition>> m_ScanDiskList;

        /// <summary>
        /// 当前选择扫描的分区或包装分区(NTFS\HFS\EXTFAT下保存所有)
        /// </summary>
        private List<DiskPartition> m_ScanPartitions;

        private long m_ScanStartTicks;
        private long m_ScanPauseTicks;
        private long m_ScanPausedDuration;
        private long m_ScanEndTicks;
        private long m_FastScanDuration;
        private long m_DeepScanDuration;
        #endregion

        #region 属性

        /// <summary>
        /// 是否为NAS扫描
        /// </summary>
        public static bool IsNASScan
        {
            get { return m_IsNASScan; }
            set
            {
                m_IsNASScan = value;
            }
        }

        /// <summary>
        /// 扫描类型
        /// </summary>
        public static ScanType ScanType
        {
            get { return m_ScanType; }
            set
            {
                m_ScanType = value;
            }
        }

        /// <summary>
        /// 搜索文件名
        /// </summary>
        public static string SearchText
        {
            get { return m_SearchText; }
            set
            {
                m_SearchText = value;
            }
        }
        /// <summary>
        /// 是否成功读取过扫描历史
        /// </summary>
        public static bool HasScan
        {
            get { return m_HasScan; }
            set
            {
                m_HasScan = value;
            }
        }

        /// <summary>
        /// 是否为搜索界面
        /// </summary>
        public static bool IsSearchPage
        {
            get { return m_IsSearchPage; }
        }

        /// <summary>
        /// 全局Instance
        /// </summary>
        public static DiskManager Instance
        {
            get
            {
                // The unlocked check skips the lock once the instance exists. The check inside the
                // lock makes sure that threads racing on first access create only one instance.
                if (m_Disk == null)
                {
                    lock (m_AccessLock)
                    {
                        if (m_Disk == null)
                        {
                            m_Disk = new DiskManager();
                        }
                    }
                }
                return m_Disk;
            }
        }

        /// <summary>
        /// 是否支持TRIM
        /// </summary>
        public static bool IsSupportTRIM { get; private set; } = false;
        
        /// <summary>
        /// 全局磁盘
        /// </summary>
        public List<Disk> AllDisks
        {
            get
            {
                // Null, not empty, until a device list has been loaded. The same holds for the
                // three partition lists below.
                if (m_ScanDiskList == null)
                    return null;
                // Item1 holds the disks, Item2 all partitions, Item3 the local partitions and
                // Item4 the external ones.
                return m_ScanDiskList.Item1;
            }
        }

        /// <summary>
        /// 全局磁盘分区
        /// </summary>
        public List<DiskPartition> AllPartitons
        {
            get
            {
                if (m_ScanDiskList == null)
                    return null;

                return m_ScanDiskList.Item2;
            }
        }

        /// <summary>
        /// 本地磁盘分区
        /// </summary>
        public List<DiskPartition> LocalPartitons
        {
            get
            {
                if (m_ScanDiskList == null)
                    return null;

                return m_ScanDiskList.Item3;
            }
        }

        /// <summary>
        /// 外接磁盘分区
        /// </summary>
        public List<DiskPartition> ExternalPartitons
        {
            get
            {
                if (m_ScanDiskList == null)
                    return null;

                return m_ScanDiskList.Item4;
            }
        }

        /// <summary>
        /// 当前选择扫描的分区信息（包含Lost Partiaiton）
        /// </summary>
        public List<DiskPartition> ScanPartitions
        {
            // This can hold partitions that are not in AllPartitons, because the selection may
            // include lost partitions.
            get { return m_ScanPartitions; }
            private set
            {
                m_ScanPartitions = value;
            }
        }

        /// <summary>
        /// 当前是否正在扫描
        /// </summary>
        public bool IsScaning { get; private set; } = false;

        /// <summary>
        /// 当前是否为深度扫描
        /// </summary>
        public bool IsDeepScan { get; set; }

        /// <summary>
        /// HFS/FAT/NTFS/ExFAT加载完成是否支持合并扫描
        /// </summary>
        public bool IsSupportMergeScan { get; set; } = false;

        /// <summary>
        /// 是否为断开设备
        /// </summary>
        public bool IsDisconnected { get; set; } = false;
        
        /// <summary>
        /// 当前扫描状态
        /// </summary>
        public ScanStatus ScanStatus { get; private set; } = ScanStatus.Free;

        /// <summary>
        /// 当前是否正在扫描MP4文件
        /// </summary>
        public bool IsMp4Scaning { get; private set; } = false;

        /// <summary>
        /// 搜索条件
        /// </summary>
        public ScanSearchParam SearchParam { get; private set; }

        /// <summary>
        /// 当前扫描分区
        /// </summary>
        public DiskPartition CurrentScanPartition { get; private set; }


        #endregion

        #region 构造和析构

        /// <summary>
        /// Private so the only instance comes from Instance.
        /// </summary>
        private DiskManager()
        {
        }
        #endregion

        /// <summary>
        /// DeepScanPage 离开界面之类移除，防止内存泄漏
        /// </summary>
        public void RemoveAllEvent()
        {
            // This drops every subscriber, not only the page's, so any other listener must
            // subscribe again afterwards.
            DiskPartitionChanged = null;
            StartDeepScanChanged = null;
        }

        /// <summary>
        /// 重连Disk
        /// </summary>
        public bool UpdateDiskPartition()
        {
            return true;
        }
        #region 设备方法

        /// <summary>
        /// 设置扫描信息
        /// </summary>
        /// <param name="scanPartitions"></param>
        /// <param name="param"></param>
        public void SetScanPartition(List<DiskPartition> scanPartitions, ScanSearchParam param = null)
        {
           
        }

        /// <summary>
        /// 获取扫描的分区信息
        /// </summary>
        /// <param name="root">待获取的分区的根信息(例如C)</param>
        /// <returns>分区信息</returns>
        public DiskPartition GetScanedDiskPartitionByRoot(string root)
        {
            // Returns null until the device list is loaded, even though only the selected
            // partitions are searched. A null root throws on ToUpper.
            if (AllPartitons == null || m_ScanPartitions == null)
                return null;
            root = root.ToUpper();
            // A partition matches if its Major equals the upper-cased root exactly, or equals
            // "root(name)" or "/name" ignoring case, where name comes from GetLocalDiskName. If
            // that name were "Data", root "c" would match "C", "c(data)" or "/DATA". The first
            // match in selection order wins.
            DiskPartition result = m_ScanPartitions.Where(x => x.Major == root || x.Major?.ToLower() == $"{root}({DriveFileSystemFactory.GetLocalDiskName(root)})".ToLower() || x.Major?.ToLower() == $"/{DriveFileSystemFactory.GetLocalDiskName(root)}".ToLower()).FirstOrDefault();

            return result;
        }

        /// <summary>
        /// 根据分区的根信息查找设备中对应的分区信息
        /// </summary>
        /// <param name="root"></param>
        public DiskPartition GetDiskPartitionByRoot(string root)
        {
            if (AllPartitons == null)
                return null;
            root = root.ToUpper();
            // Same three match forms as the scanned lookup, but searched over every detected
            // partition rather than the selection.
            DiskPartition result = AllPartitons.Where(x => x.Major == root || x.Major?.ToLower() == $"{root}({DriveFileSystemFactory.GetLocalDiskName(root)})".ToLower() || x.Major?.ToLower() == $"/{DriveFileSystemFactory.GetLocalDiskName(root)}".ToLower()).FirstOrDefault();
           
            return result;
        }

        /// <summary>
        /// 获取设备扫描的分区的DeviceID
        /// </summary>
        /// <param name="mountPoint"></param>
        public string GetScanPartitionDeviceId(string mountPoint)
        {
            if (AllPartitons == null)
                return string.Empty;

            // The mount point is a bare letter, so "D" matches Major "D:\". Unlike the root
            // lookups, this comparison is case-sensitive.
            var result = AllPartitons.Where(x => x.Major == $"{mountPoint}:\\");
            // Returns string.Empty when no devices are loaded but null when nothing matches, so
            // callers must handle both.
            return result.FirstOrDefault()?.MajorDeviceID;
        }

        /// <summary>
        /// 获取选择分区大小
        /// </summary>
        public double GetSelectPartitionTotalSize()
        {
            // Partitions of unknown file system are left out of the total. Casting each size to
            // double before Sum avoids long overflow. For example, selections of 500, 250 and an
            // unknown 100 give 750. No selection, or only unknown partitions, gives 0.
            return ScanPartitions == null ? 0 : m_ScanPartitions.Where(x => x.FSType != FileSystemType.Unknown).Sum(x => (double)x.TotalSize);
        }

        /// <summary>
        /// 检测分区是否有效
        /// </summary>
        /// <param name="mountPoint">需要检测的分区</param>
        public bool CheckPartitionIsExist(string mountPoint = null)
        {
            // With no selection at all this is false, even when no mount point is given.
            if (ScanPartitions == null)
                return false;

            // An empty mount point only asks whether a selection exists, so an empty list still
            // returns true.
            if (string.IsNullOrEmpty(mountPoint))
                return true;
            // This also returns false while the device list is not loaded, because the lookup
            // needs AllPartitons.
            return this.GetScanedDiskPartitionByRoot(mountPoint) != null;
        }
        #endregion

        #region 扫描方法

        /// <summary>
        /// 开始扫描
        /// </summary>
        /// <param name="scanResult">扫描结果改变事件</param>
        /// <param name="gaAction"></param>
        /// <param name="type"></param>
        /// <param name="afterAction"></param>
        public void StartScan(Action<int> scanResult, Action<bool> gaAction, ScanType type, Action afterAction = null)
        {
            
        }

        /// <summary>
        /// 过滤扫描结果
        /// </summary>
        /// <param name="partition"></param>
        /// <param name="scanType"></param>
        /// <param name="dataType"></param>
        int FilterScanResult(DataRecoveryParser.Models.DiskPartition partition, DiskScanType scanType, DiskDataType dataType)
        {
            return 0;
        }

        int FilterScanResult(DiskScanType scanType, DiskDataType dataType)
        {
            return 0;
        }

        /// <summary>
        /// 过滤扫描结果
        /// </summary>
        /// <param name="partition"></param>
        /// <param name="scanType"></param>
        int FilterScanResult(DataRecoveryParser.Models.DiskPartition partition, DiskScanType scanType)
        {
            return 0;
        }

        /// <summary>
        /// 获取过滤类型
        /// </summary>
        public static uint GetScanFileTypes()
        {
            return 0;
        }

        /// <summary>
        /// 获取当前扫描类型
        /// </summary>
        public ScanType GetScanType()
        {
            return ScanType.All;
        }
        /// <summary>
        /// 是否仅快速扫描
        /// </summary>
        public bool IsOnlyFastScan()
        {
            return false;
        }

        /// <summary>
        /// 是否仅合并扫描
        /// </summary>
        public bool IsOnlyCombineScan()
        {
            return false;
        }

        /// <summary>
        /// 创建接收扫描结果的目录
        /// </summary>
        public Tuple<DiskFolder, DiskFolder> CreateScanRootFolder(Action<byte[]> zipFileAction = null)
        {
            return null;
        }

        /// <summary>
        /// 暂停扫描
        /// </summary>
        public void PauseScan()
        {

        }

        /// <summary>
        /// 恢复扫描
        /// </summary>
        public void ResumeScan()
        {

        }

        /// <summary>
        /// 停止扫描
        /// </summary>
        public void StopScan()
        {

        }


        /// <summary>
        /// 保存扫描记录
        /// </summary>
        public ScanHistory GetScanHistory(bool isFastScan)
        {
            return null;
        }

        /// <summary>
        /// 获取扫描记录的名称
        /// </summary>
        public string GetScanHistoryName()
        {
            return null;
        }
       
        /// <summary>
        /// 获取扫描记录
        /// </summary>
        public List<ScanHistory> GetScanHistory()
        {
            return null;
        }

        /// <summary>
        /// 是否支持扫描历史
        /// </summary>
        public bool IsSupportHistory()
        {
            return true;
        }

        /// <summary>
        /// 删除扫描历史记录
        /// </summary>
        public void DeleteManualScanHistory()
        {

        }

        #endregion

        #region 断开重连

        public void ReConnectDevice(bool isRemoveDevice)
        {
        }

        public void ConnectDeviceResult(bool isSuccess)
        {
        }
        #endregion
    }
}
