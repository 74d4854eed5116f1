/*
 * Numeric codes for disk enumeration and scan requests.
 */
namespace AnyDataRecovery.Helper
{
    public enum DiskCmd : sbyte
    {
        Enum,
        DiskExist,
        PartitionExist,
        GetPartitionInfo,
        GetPartitionNumber,
        GetPartitionFileSystem
    }

    public enum DiskDataType
    {
        /// <summary>
        /// SCAN_ALL_DATA, 3, is the other two ORed together: 1 | 2.
        /// </summary>
        SCAN_DELETE_DATA = 1,
        SCAN_EXIST_DATA = 2,
        SCAN_ALL_DATA = 3
    }

    public enum DiskFileType
    {
        /// <summary>
        /// File types are bit values meant to be ORed; SCAN_FILE_ALL, 0xFFFF, covers every bit
        /// listed, including 0x1000.
        /// </summary>
        SCAN_FILE_PHOTO = 0x1,
        SCAN_FILE_VIDEO = 0x2,
        SCAN_FILE_AUDIO = 0x4,
        SCAN_FILE_DOCUMENT = 0x8,
        SCAN_FILE_SYSTEM = 0x10,
        SCAN_FILE_OTHER = 0x1000,
        SCAN_FILE_ALL = 0xFFFF
    }

    public enum DiskScanCmd
    {
        /// <summary>
        /// None, -1, lies outside the real commands, which run from 1 to 5.
        /// </summary>
        None = -1,
        Start = 1,
        Pause = 2,
        Resume = 3,
        Stop = 4,
        Reconnect = 5
    }

    public enum DiskScanType
    {
        FAST_SCAN,
        FORMAT_SCAN,
        DEEP_SCAN,
        COMBINE_SCAN,
        /// <summary>
        /// MAX_SCAN_TYPE is 4, the count of scan modes declared before it.
        /// </summary>
        MAX_SCAN_TYPE
    }

    public enum EnumDeviceType
    {
        ENUM_DEV_UNKNOWN = 0,
        ENUM_DEV_DISK_PART = 1,
        ENUM_DEV_VOLUME_V0 = 2,
        ENUM_DEV_VOLUME_V1 = 0x10002
    }
}
