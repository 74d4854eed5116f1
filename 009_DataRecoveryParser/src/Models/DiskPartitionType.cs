/*
 * Byte-backed categories for partitions and locations, numbered 0 to 15 in declaration order
 * starting from None.
 */
namespace DataRecoveryParser.Models
{
    public enum DiskPartitionType : byte
    {
        None = 0,
        System,
        Local,
        External,
        LocalLost,
        LocalUnknow,
        ExternalLost,
        ExternalUnknow,
        Camera,
        Desktop,
        Document,
        ReycleBin,
        AllLocal,
        NAS,
        NASVoume,
        DiskSearch,
    };
}
