using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AnyDataRecovery.Helper;
using DataRecoveryParser;
using DataRecoveryParser.Helper;
using DataRecoveryParser.Models;

namespace DataRecoveryDLL
{
    /// <summary>
    /// The older screens' file recovery: one found file's bytes from the engine (NamedPipeDiskPreview), written to a path.
    /// </summary>
    public class DataRecovery
    {
        static readonly DataRecovery _instance = new DataRecovery();

        public static DataRecovery Instance() => _instance;

        /// <summary>
        /// Reads the file from the partition of the current scan (DataParser.RecoverPartition) and saves it as savePath.
        /// </summary>
        public int RecoveryFile(FileDataInfo fileInfo, string savePath)
        {
            if (fileInfo?.File == null || string.IsNullOrEmpty(savePath))
                return (int)RECOVERY_RESULT.ERROR_INVALID_PARAMETER;
            var partition = DataParser.RecoverPartition;
            if (partition == null)
                return (int)RECOVERY_RESULT.DISK_NOT_FOUND;
            if (NamedPipeDiskPreview.Instance.RecoverToBuffer(fileInfo.File.ToProtoBuf(partition, null), out byte[] bytes) != 1)
                return (int)RECOVERY_RESULT.ERROR_RECOVERY_FAILED;
            try
            {
                File.WriteAllBytes(savePath, bytes);
                return (int)RECOVERY_RESULT.RESULT_SUCCESS;
            }
            catch (Exception)
            {
                return (int)RECOVERY_RESULT.ERROR_RECOVERY_FAILED;
            }
        }
    }

    /// <summary>
    /// Whether a partition is on this machine, from DiskManager's device list.
    /// </summary>
    public class DataRecoveryLib
    {
        static readonly DataRecoveryLib _instance = new DataRecoveryLib();

        public static DataRecoveryLib Instance() => _instance;

        /// <summary>True when the refreshed device list holds a partition mounted at driveLetter.</summary>
        public bool CheckPartitionIsExist(string driveLetter)
        {
            if (string.IsNullOrEmpty(driveLetter) || !DiskManager.Instance.UpdateDiskPartition())
                return false;
            return DiskManager.Instance.GetDiskPartitionByRoot(driveLetter) != null;
        }
    }

    public class DataRecoveryWrapper
    {
        static readonly ScanManager _scanManager = new ScanManager();

        public static ScanManager Instance() => _scanManager;
    }

    /// <summary>
    /// The scan side of the older wrapper over DiskManager: the partitions being scanned and the places' folders.
    /// </summary>
    public class ScanManager
    {
        public List<PartitionDataInfo> GetScanningPartitions()
        {
            var manager = DiskManager.Instance;
            if (!manager.IsScaning || manager.ScanPartitions == null)
                return new List<PartitionDataInfo>();
            return manager.ScanPartitions.Select(p => new PartitionDataInfo(p)).ToList();
        }

        /// <summary>The mount points (drive letters) that hold the place's folders.</summary>
        public List<string> GetDriveLetterWithPlace(ScanPlaceType place)
        {
            return GetPlaceFolders(place).Select(Path.GetPathRoot).Where(p => !string.IsNullOrEmpty(p))
                .Distinct(StringComparer.OrdinalIgnoreCase).ToList();
        }

        /// <summary>
        /// The folders a place stands for: the user's desktop, documents or downloads folder; the recycle bin folder of each
        /// local partition; the root of every partition for the whole computer. Only folders that exist are given.
        /// </summary>
        public List<string> GetPlaceFolders(ScanPlaceType place)
        {
            var folders = new List<string>();
            switch (place)
            {
                case ScanPlaceType.Position_Of_Desktop:
                    folders.Add(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
                    break;
                case ScanPlaceType.Position_Of_My_Documents:
                    folders.Add(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments));
                    break;
                case ScanPlaceType.Position_Of_Download:
                    folders.Add(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads"));
                    break;
                case ScanPlaceType.Position_Of_Recycle_Bin:
                    folders.AddRange(Partitions(m => m.LocalPartitons).Select(p => Path.Combine(p.MountPoint, "$Recycle.Bin")));
                    break;
                case ScanPlaceType.Status_Of_Scanning_Whole_Computer:
                    folders.AddRange(Partitions(m => m.AllPartitons).Select(p => p.MountPoint));
                    break;
            }
            return folders.Where(f => !string.IsNullOrEmpty(f) && Directory.Exists(f)).ToList();
        }

        /// <summary>The partitions of a DiskManager list, the device list read first when it isn't yet.</summary>
        static IEnumerable<DiskPartition> Partitions(Func<DiskManager, List<DiskPartition>> pick)
        {
            if (pick(DiskManager.Instance) == null)
                DiskManager.Instance.UpdateDiskPartition();
            return (pick(DiskManager.Instance) ?? new List<DiskPartition>()).Where(p => !string.IsNullOrEmpty(p.MountPoint));
        }
    }

    public interface ISearchManager
    {
        void StartSearch(string keyword);
        List<IItemInfoBase> GetResult();
    }

    /// <summary>
    /// Searches the files of the current scan result (DataParseHelper.FileDic) by name.
    /// </summary>
    public class SearchManager : ISearchManager
    {
        static readonly SearchManager _instance = new SearchManager();
        List<IItemInfoBase> _result = new List<IItemInfoBase>();

        public static SearchManager Instance() => _instance;

        public ISearchManager GetSearchManager() => this;

        /// <summary>Keeps the found files whose name holds the keyword (any case).</summary>
        public void StartSearch(string keyword)
        {
            _result = DataParseHelper.FileDic.Values
                .Where(f => !string.IsNullOrEmpty(keyword) && (f.FileName ?? string.Empty).IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0)
                .Select(f => (IItemInfoBase)new FileDataInfo(f)).ToList();
        }

        public List<IItemInfoBase> GetResult() => _result;
    }
}
