using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Windows;
using DataRecoveryParser.Models;
using DataRecoveryParser;
using DataRecoveryParser.Helper;
using System.Management;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Security.Cryptography;
using System.Security;
using AnyDataRecovery.Models;
using System.Resources;
using NLog;
using CYSAREX.Language;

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
        private static DiskManager m_Instance;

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

        /// <summary>
        /// Roots of the result tree (folders, file types), the folders by path, and the last file of
        /// DataParseHelper.FileDic already placed in the tree.
        /// </summary>
        private Tuple<DiskFolder, DiskFolder> m_RootFolders;
        private Dictionary<string, DiskFolder> m_FoldersByPath;
        private Dictionary<DiskFolder, DiskFolder> m_ParentFolders;
        private int m_LastFileId;
        private int m_ScanResultCode;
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
                if (m_Instance == null)
                {
                    lock (m_AccessLock)
                    {
                        if (m_Instance == null)
                        {
                            m_Instance = new DiskManager();
                        }
                    }
                }
                return m_Instance;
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
        public ScanStatus ScanStatus { get; set; } = ScanStatus.Free;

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
            // Recovery reads the found files' bytes through the preview engine.
            DataParser.RecoverBufferHandler = buffer => NamedPipeDiskPreview.Instance.RecoverToBuffer(buffer, out byte[] bytes) == 1 ? bytes : null;
            // The scan's reader adds to the result tree and the file table while the pages read them: readers take a copy.
            SafeDictionaryConfig.ValueReadOnly = true;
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
            // Asked outside the lock: the map reader that delivers the answer takes it for scan files.
            var devices = NamedPipeDiskScan.Instance.GetDeviceInfo();
            lock (m_LoadLock)
            {
                var scanDiskList = devices.ParseDeviceInfo(out bool enableTRIM);
                if (scanDiskList == null)
                    return false;
                m_ScanDiskList = scanDiskList;
                IsSupportTRIM = enableTRIM;
            }
            // A drive went or came (the device hook refreshes the list): the partition being scanned is gone while it isn't listed.
            var scanned = CurrentScanPartition;
            ReConnectDevice(IsScaning && !string.IsNullOrEmpty(scanned?.MountPoint) && !AllPartitons.Any(p => string.Equals(p.MountPoint, scanned.MountPoint, StringComparison.OrdinalIgnoreCase)));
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
            ScanPartitions = scanPartitions;
            SearchParam = param;
            CurrentScanPartition = scanPartitions?.FirstOrDefault();
            DataParser.RecoverPartition = CurrentScanPartition;
            DiskPartitionChanged?.Invoke();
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
            // A partition matches if its MountPoint equals the upper-cased root exactly, or equals
            // "root(name)" or "/name" ignoring case, where name comes from GetLocalDiskName. If
            // that name were "Data", root "c" would match "C", "c(data)" or "/DATA". The first
            // match in selection order wins.
            DiskPartition result = m_ScanPartitions.Where(x => x.MountPoint == root || x.MountPoint?.ToLower() == $"{root}({DriveFileSystemFactory.GetLocalDiskName(root)})".ToLower() || x.MountPoint?.ToLower() == $"/{DriveFileSystemFactory.GetLocalDiskName(root)}".ToLower()).FirstOrDefault();

            return result;
        }

        /// <summary>
        /// A folder scanned as a partition of its own: the one of the partitions that holds it, with the folder to read.
        /// </summary>
        public static DiskPartition GetFolderPartition(string folder, DiskPartitionType type, IEnumerable<DiskPartition> partitions)
        {
            var holder = partitions?.Where(p => !string.IsNullOrEmpty(p.MountPoint) && folder.StartsWith(p.MountPoint, StringComparison.OrdinalIgnoreCase))
                .OrderByDescending(p => p.MountPoint.Length).FirstOrDefault();
            return new DiskPartition
            {
                Uuid = folder,
                DeviceId = folder,
                Name = System.IO.Path.GetFileName(folder.TrimEnd('\\', '/')),
                ScanFolder = folder,
                PartitionType = type,
                MountPoint = holder?.MountPoint ?? System.IO.Path.GetPathRoot(folder),
                DiskIndex = holder?.DiskIndex ?? 0,
                PartitionIndex = holder?.PartitionIndex ?? 0,
                SystemType = holder?.SystemType ?? default(FileSystemType)
            };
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
            DiskPartition result = AllPartitons.Where(x => x.MountPoint == root || x.MountPoint?.ToLower() == $"{root}({DriveFileSystemFactory.GetLocalDiskName(root)})".ToLower() || x.MountPoint?.ToLower() == $"/{DriveFileSystemFactory.GetLocalDiskName(root)}".ToLower()).FirstOrDefault();
           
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

            // The mount point is a bare letter, so "D" matches MountPoint "D:\". Unlike the root
            // lookups, this comparison is case-sensitive.
            var result = AllPartitons.Where(x => x.MountPoint == $"{mountPoint}:\\");
            // Returns string.Empty when no devices are loaded but null when nothing matches, so
            // callers must handle both.
            return result.FirstOrDefault()?.DeviceId;
        }

        /// <summary>
        /// 获取选择分区大小
        /// </summary>
        public double GetSelectPartitionTotalSize()
        {
            // Partitions of unknown file system are left out of the total. Casting each size to
            // double before Sum avoids long overflow. For example, selections of 500, 250 and an
            // unknown 100 give 750. No selection, or only unknown partitions, gives 0.
            return ScanPartitions == null ? 0 : m_ScanPartitions.Where(x => x.SystemType != FileSystemType.FILESYSTEM_UNKNOWN).Sum(x => (double)x.TotalSize);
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
            var partition = CurrentScanPartition;
            if (partition == null || IsScaning)
            {
                gaAction?.Invoke(false);
                return;
            }
            m_ScanType = type;
            IsScaning = true;
            ScanStatus = ScanStatus.Start;
            m_ScanStartTicks = DateTime.Now.Ticks;
            m_ScanPausedDuration = 0;

            // The caller has made the result tree with CreateScanRootFolder(ScanHistoryHepler.Instance.Add),
            // so the buffers from here on also go to this scan's archive.
            var history = ScanHistoryHepler.Instance;
            history.CreateFile(partition.Uuid ?? partition.DeviceId, IsDeepScan);

            var scan = NamedPipeDiskScan.Instance;
            scan.ScanCompleted = code =>
            {
                m_ScanEndTicks = DateTime.Now.Ticks;
                var duration = m_ScanEndTicks - m_ScanStartTicks - m_ScanPausedDuration;
                if (IsDeepScan) m_DeepScanDuration = duration; else m_FastScanDuration = duration;
                m_ScanResultCode = code;
                ScanStatus = code == 0 ? ScanStatus.Successful : code == 1 ? ScanStatus.Stop : ScanStatus.Failed;
                // A failed scan keeps the partition's earlier history.
                history.Close(ScanStatus == ScanStatus.Failed ? null : GetScanHistory(!IsDeepScan));
                IsScaning = false;
                scanResult?.Invoke(code);
                afterAction?.Invoke();
            };
            var param = new ScanParam
            {
                DiskIndex = partition.DiskIndex,
                PartitionIndex = partition.PartitionIndex,
                ScanType = (int)(IsDeepScan ? DiskScanType.DEEP_SCAN : DiskScanType.FAST_SCAN),
                ScanDataType = (int)DiskDataType.SCAN_ALL_DATA,
                ScanFileTypes = GetScanFileTypes(),
                ScanFolder = partition.ScanFolder,
                PartitionInfo = partition,
                ScanSearch = SearchParam
            };
            StartDeepScanChanged?.Invoke();
            bool started = scan.Start(param);
            if (!started)
            {
                history.Close(null);
                IsScaning = false;
                ScanStatus = ScanStatus.Failed;
            }
            gaAction?.Invoke(started);
        }

        /// <summary>
        /// 过滤扫描结果
        /// </summary>
        /// <param name="partition"></param>
        /// <param name="scanType"></param>
        /// <param name="dataType"></param>
        int FilterScanResult(DataRecoveryParser.Models.DiskPartition partition, DiskScanType scanType, DiskDataType dataType)
        {
            // The files found under the partition's mount point (or scanned folder) by the given scan
            // and of the given state (deleted, existing or both).
            string root = partition?.ScanFolder ?? partition?.MountPoint ?? string.Empty;
            return DataParseHelper.FileDic.Values.Count(f => (f.FullPath ?? string.Empty).StartsWith(root, StringComparison.OrdinalIgnoreCase)
                && (scanType == DiskScanType.COMBINE_SCAN || f.ScanType == (scanType == DiskScanType.DEEP_SCAN ? FileScanType.FILE_INFO_RAW_SCAN : scanType == DiskScanType.FORMAT_SCAN ? FileScanType.FILE_INFO_FORMAT_SCAN : FileScanType.FILE_INFO_FAST_SCAN))
                && ((dataType & DiskDataType.SCAN_EXIST_DATA) != 0 && f.IsExist || (dataType & DiskDataType.SCAN_DELETE_DATA) != 0 && !f.IsExist));
        }

        int FilterScanResult(DiskScanType scanType, DiskDataType dataType)
        {
            return FilterScanResult(CurrentScanPartition, scanType, dataType);
        }

        /// <summary>
        /// 过滤扫描结果
        /// </summary>
        /// <param name="partition"></param>
        /// <param name="scanType"></param>
        int FilterScanResult(DataRecoveryParser.Models.DiskPartition partition, DiskScanType scanType)
        {
            return FilterScanResult(partition, scanType, DiskDataType.SCAN_ALL_DATA);
        }

        /// <summary>
        /// The file types the scan-type choice checked; null scans every type.
        /// </summary>
        public static List<FolderType> ScanFileTypes { get; set; }

        /// <summary>
        /// 获取过滤类型
        /// </summary>
        public static uint GetScanFileTypes()
        {
            var types = ScanFileTypes;
            if (types == null || types.Count == Enum.GetValues(typeof(FolderType)).Length - 1)
                return (uint)DiskFileType.SCAN_FILE_ALL;
            uint mask = 0;
            foreach (var type in types)
                mask |= (uint)(type == FolderType.Photo ? DiskFileType.SCAN_FILE_PHOTO : type == FolderType.Video ? DiskFileType.SCAN_FILE_VIDEO
                    : type == FolderType.Audio ? DiskFileType.SCAN_FILE_AUDIO : type == FolderType.Document ? DiskFileType.SCAN_FILE_DOCUMENT : DiskFileType.SCAN_FILE_OTHER);
            return mask;
        }

        /// <summary>
        /// 获取当前扫描类型
        /// </summary>
        public ScanType GetScanType()
        {
            return m_ScanType;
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
            // Item1 holds the found files by folder, from the scanned folder or mount point down;
            // Item2 holds them by file type. Files parsed from here on, from the scan or from a scan
            // history being read, are placed in both.
            var partition = CurrentScanPartition;
            string rootPath = TreePath(partition);
            var pathRoot = new DiskFolder { Id = -1, FileName = partition?.Name, MountPoint = partition?.MountPoint, PartitionType = partition?.PartitionType ?? default(DiskPartitionType) };
            var typeRoot = new DiskFolder { Id = -2, FileName = partition?.Name, MountPoint = partition?.MountPoint, IsTypeFolder = true };
            lock (m_LoadLock)
            {
                m_RootFolders = Tuple.Create(pathRoot, typeRoot);
                m_FoldersByPath = new Dictionary<string, DiskFolder>(StringComparer.OrdinalIgnoreCase) { { rootPath, pathRoot } };
                m_ParentFolders = new Dictionary<DiskFolder, DiskFolder>();
                m_LastFileId = DataParseHelper.FileDic.Count == 0 ? 0 : DataParseHelper.FileDic.Keys.Max();
            }
            NamedPipeDiskScan.Instance.ScanDataReceived = buffer =>
            {
                zipFileAction?.Invoke(buffer);
                buffer.ParseBufferSync(true);
                AddParsedFiles();
            };
            ScanHistoryHepler.ReadProgress -= OnHistoryReadProgress;
            ScanHistoryHepler.ReadProgress += OnHistoryReadProgress;
            return m_RootFolders;
        }

        /// <summary>
        /// The path of the partition's folder in the result tree: its scanned folder or mount point, without a trailing separator.
        /// </summary>
        static string TreePath(DiskPartition partition)
        {
            return (partition?.ScanFolder ?? partition?.MountPoint ?? string.Empty).TrimEnd('\\', '/');
        }

        void OnHistoryReadProgress(double progress)
        {
            AddParsedFiles();
        }

        /// <summary>
        /// Places the files that DataParseHelper has parsed since the last call in the result tree.
        /// </summary>
        void AddParsedFiles()
        {
            lock (m_LoadLock)
            {
                if (m_RootFolders == null)
                    return;
                DiskFile file;
                while (DataParseHelper.FileDic.TryGetValue(m_LastFileId + 1, out file))
                {
                    m_LastFileId++;
                    var folder = GetFolder(DataParseHelper.UnCompressPath(file.ParentId) ?? string.Empty, file);
                    folder.AddFileIds(new List<int> { file.Id });
                    DiskFolder typeFolder;
                    if (!m_RootFolders.Item2.ChildFolderDic.TryGetValue((int)file.FolderType, out typeFolder))
                    {
                        typeFolder = new DiskFolder { Id = (int)file.FolderType, ParentId = m_RootFolders.Item2.Id, FolderType = file.FolderType, FileName = file.FolderType.ToString(), IsTypeFolder = true, Level = 1 };
                        AddChildFolder(m_RootFolders.Item2, typeFolder);
                    }
                    typeFolder.AddFileIds(new List<int> { file.Id });
                    for (var item = folder; item != null; item = m_ParentFolders.TryGetValue(item, out var parent) ? parent : null)
                        Count(item, file);
                    Count(typeFolder, file);
                    Count(m_RootFolders.Item2, file);
                }
            }
        }

        static void Count(DiskFolder folder, DiskFile file)
        {
            folder.Count++;
            folder.Size = (folder.Size ?? 0) + (file.Size ?? 0);
        }

        /// <summary>
        /// The tree folder of a directory of a found file, made with its missing parents; a directory
        /// that is not under the scanned root hangs from the root as a whole.
        /// </summary>
        DiskFolder GetFolder(string dirPath, DiskFile sample)
        {
            dirPath = dirPath.TrimEnd('\\', '/');
            DiskFolder folder;
            if (m_FoldersByPath.TryGetValue(dirPath, out folder))
                return folder;
            int index = dirPath.LastIndexOfAny(new[] { '\\', '/' });
            var parent = index <= 0 ? m_RootFolders.Item1 : GetFolder(dirPath.Substring(0, index), sample);
            // The directory gets its id from the same table as the files' parents.
            var probe = new DiskFile { FullPath = dirPath + (index < 0 ? "\\" : dirPath.Substring(index, 1)) };
            folder = new DiskFolder
            {
                Id = probe.ParentId,
                ParentId = parent.Id < 0 ? -1 : parent.Id,
                FileName = dirPath.Substring(index + 1),
                MountPoint = sample.MountPoint,
                PartitionType = parent.PartitionType,
                Level = (ushort)(parent.Level + 1)
            };
            m_FoldersByPath[dirPath] = folder;
            m_ParentFolders[folder] = parent;
            AddChildFolder(parent, folder);
            return folder;
        }

        static void AddChildFolder(DiskFolder parent, DiskFolder folder)
        {
            parent.ChildFolderDic[folder.Id] = folder;
            parent.IsHasChildItems = true;
            // The view's list exists once the view has called CreateChilds; it is changed under its lock.
            parent.AddChild(folder, children => SortHelper.GetSortInsertIndex(children, folder));
        }

        /// <summary>
        /// 暂停扫描
        /// </summary>
        public void PauseScan()
        {
            if (IsScaning && NamedPipeDiskScan.Instance.Pause())
                m_ScanPauseTicks = DateTime.Now.Ticks;
        }

        /// <summary>
        /// 恢复扫描
        /// </summary>
        public void ResumeScan()
        {
            if (IsScaning && m_ScanPauseTicks != 0 && NamedPipeDiskScan.Instance.Resume())
            {
                m_ScanPausedDuration += DateTime.Now.Ticks - m_ScanPauseTicks;
                m_ScanPauseTicks = 0;
            }
        }

        /// <summary>
        /// 停止扫描
        /// </summary>
        public void StopScan()
        {
            // The scan ends through ScanCompleted, with the stop code.
            if (IsScaning)
                NamedPipeDiskScan.Instance.Stop();
            // A stopped scan's partition is no longer being scanned: it is not disconnected any more.
            ReConnectDevice(false);
        }


        /// <summary>
        /// 保存扫描记录
        /// </summary>
        public ScanHistory GetScanHistory(bool isFastScan)
        {
            var partition = CurrentScanPartition;
            if (partition == null)
                return null;
            // The partition's own folder of the tree: the root, or one NAS volume of the share's tree.
            DiskFolder scanned = null;
            lock (m_LoadLock)
                m_FoldersByPath?.TryGetValue(TreePath(partition), out scanned);
            return new ScanHistory
            {
                ScanPartitionType = partition.PartitionType,
                FileCount = scanned?.Count ?? 0,
                FileSize = (long)(scanned?.Size ?? 0),
                ScanTime = new DateTime(m_ScanStartTicks == 0 ? DateTime.Now.Ticks : m_ScanStartTicks),
                ScanFolderPath = partition.ScanFolder,
                ScanResultCode = m_ScanResultCode,
                IsSupportMergeScan = IsSupportMergeScan,
                IsBaseFilter = true,
                Uuid = partition.Uuid,
                ScanType = (int)(isFastScan ? DiskScanType.FAST_SCAN : DiskScanType.DEEP_SCAN),
                SystemType = partition.SystemType,
                VolumeName = partition.Name,
                Partition = partition
            };
        }

        /// <summary>
        /// 获取扫描记录的名称
        /// </summary>
        public string GetScanHistoryName()
        {
            return ScanHistoryHepler.GetScanHistoryInfo(CurrentScanPartition, !IsDeepScan)?.SaveFilePath;
        }
       
        /// <summary>
        /// 获取扫描记录
        /// </summary>
        public List<ScanHistory> GetScanHistory()
        {
            return ScanHistoryHepler.GetScanHistorys(AllPartitons ?? ScanPartitions);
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
            ScanPartitions?.ForEach(ScanHistoryHepler.DeleteScanHistory);
        }

        #endregion

        #region 断开重连

        /// <summary>
        /// Whether the partition being scanned has been removed (IsDisconnected); the main window's bar follows it.
        /// </summary>
        public void ReConnectDevice(bool isRemoveDevice)
        {
            if (IsDisconnected == isRemoveDevice)
                return;
            IsDisconnected = isRemoveDevice;
            RaisePropertyChanged(nameof(IsDisconnected));
        }

        public void ConnectDeviceResult(bool isSuccess)
        {
        }
        #endregion
    }
}
