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
    /// State of the current scan, as DiskManager reports it; the stages after Failed are the ones the main window's tips
    /// name, and None is the free state.
    /// </summary>
    public enum ScanStatus
    {
        Free,
        Start,
        Stop,
        Successful,
        Failed,
        Loading,
        NotFound,
        StartSubmit,
        RawTableScan,
        DirTreeTransformDirItems,
        MainFatScan,
        TargetScanProcess,
        RootItemAdd,
        InitMatchItem,
        DetermineCocation,
        MatchItem,
        TargetCatalog,
        GetMatch,
        ScanMftDeviceInfo,
        FileCategoryInit,
        CompleteScanDirectory,
        NTFSRaTable,
        NTFSNewRaTable,
        None = Free
    }
}
