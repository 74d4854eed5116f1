namespace AnyDataRecovery.Models
{
    /// <summary>
    /// What a scan covers: the selected partitions, or no partition (a folder).
    /// </summary>
    public enum ScanType
    {
        All,
        NoPartition
    }

    /// <summary>
    /// State of the current scan, as DiskManager reports it.
    /// </summary>
    public enum ScanStatus
    {
        Free,
        Start,
        Stop,
        Successful,
        Failed
    }
}
