using DataRecoveryParser.Models;
using ParserFileSystemType = DataRecoveryParser.Models.FileSystemType;

namespace DataRecoveryDLL
{
    public enum FileSystemType
    {
        Unknown,
        Ntfs,
        Fat16,
        Fat32,
        Exfat,
        HFS,
        Apfs,
        ReFS
    }

    /// <summary>
    /// The fixed places the older home screen offers to scan.
    /// </summary>
    public enum ScanPlaceType
    {
        Position_Of_Desktop,
        Position_Of_My_Documents,
        Position_Of_Download,
        Position_Of_Recycle_Bin,
        Status_Of_Scanning_Whole_Computer
    }

    public enum RECOVERY_RESULT
    {
        RESULT_SUCCESS,
        ERROR_RECOVERY_FAILED,
        ERROR_INVALID_PARAMETER,
        DISK_NOT_FOUND
    }

    public delegate void ScanProgressChangedEvent(object sender, double progress);

    /// <summary>
    /// A partition of this machine (a 009 DiskPartition); DriveLetter is its mount point.
    /// </summary>
    public class PartitionDataInfo
    {
        public PartitionDataInfo(DiskPartition partition)
        {
            Partition = partition;
        }

        public DiskPartition Partition { get; }

        public string DriveLetter => Partition.MountPoint;

        public string Name => Partition.Name ?? string.Empty;

        public bool IsSystemPartition => Partition.IsSystemPartition;

        public FileSystemType Type
        {
            get
            {
                switch (Partition.SystemType)
                {
                    case ParserFileSystemType.FILESYSTEM_NTFS: return FileSystemType.Ntfs;
                    case ParserFileSystemType.FILESYSTEM_FAT16: return FileSystemType.Fat16;
                    case ParserFileSystemType.FILESYSTEM_FAT32: return FileSystemType.Fat32;
                    case ParserFileSystemType.FILESYSTEM_EXFAT: return FileSystemType.Exfat;
                    case ParserFileSystemType.FILESYSTEM_HFS: return FileSystemType.HFS;
                    case ParserFileSystemType.FILESYSTEM_APFS: return FileSystemType.Apfs;
                    case ParserFileSystemType.FILESYSTEM_REFS: return FileSystemType.ReFS;
                    default: return FileSystemType.Unknown;
                }
            }
        }
    }
}
