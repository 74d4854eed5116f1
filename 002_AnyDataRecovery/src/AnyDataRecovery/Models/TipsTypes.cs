namespace AnyDataRecovery.Models
{
    /// <summary>
    /// The main window's modal tips; a value's number doubles as the language key of its text.
    /// </summary>
    public enum TipsType
    {
        None,
        BitLocker,
        CorruptedMatchHeader,
        DecryptFailed,
        DecryptFailedUnknownFormat,
        DecryptSuccess,
        DeviceScanOverConnectFailed,
        FreeRecoverySoftware,
        GainHandle,
        GetMatch,
        HistoryScan,
        LookForFreeRestore,
        Other,
        PasswordEmpty,
        PasswordError,
        Purchase,
        QuickScan,
        RegisterFailed,
        RepairComplete,
        ScanComplete,
        ScanCompromised,
        Search,
        StopDeepScanning,
        StopScanning,
        UnpredictableSituation,
    }

    /// <summary>
    /// The main window's top bar tips.
    /// </summary>
    public enum TopTipsType
    {
        None,
        DownloadAnNewerVersion,
        LookForFreeRestore,
        RegisterSuccess,
        RegisterSuccess_IntelRST_Hs,
        RegisterSuccess_Override_Hs,
        RegisterSuccess_PD_Hs,
        RemoteDevice,
        SaveScanningResults,
    }

    /// <summary>
    /// The main window's second-level dialogs.
    /// </summary>
    public enum SecondTipsType
    {
        None,
        Register,
    }

    /// <summary>
    /// The side panel's guide tips during a device scan or repair.
    /// </summary>
    public enum GuideTipsType
    {
        None,
        DeviceClusteringKey,
        DeviceRepairAnalysDataues,
        DeviceRepairDirItemOperation,
        DeviceRepairSectorScan,
        DeviceScanBaseDirTreeTransformDirItems,
        DeviceScanBaseMainFatScan,
        DeviceScanBaseRawTableScan,
        DeviceScanComplete,
        DeviceScanCompleteScanDirectory,
        DeviceScanConnectFailed,
        DeviceScanDoing,
        DeviceScanFileCategoryInit,
        DeviceScanLoading,
        DeviceScanRaTable,
        DeviceScanStop,
        DeviceScanTargetFileMatchDealData,
        DeviceScanTargetNotFound,
        DeviceScanTargetScanProcess,
        NTFSNewRaTable,
        NTFSRaTable,
    }

    /// <summary>
    /// Steps of the home page's guide.
    /// </summary>
    public enum HomeGuideStep
    {
        None,
    }

    /// <summary>
    /// Stages of a repair, as the repair reports them.
    /// </summary>
    public enum RepairStatusType
    {
        SectorScan,
        DirItemOperation,
        RaTable,
        DiskClusteringKey,
        AnalysisData,
    }

    /// <summary>
    /// Which scan histories the history list shows.
    /// </summary>
    public enum HistoryClickType
    {
        LastScan,
        AllScan,
    }

    /// <summary>
    /// The work that holds the main window open when it is asked to close.
    /// </summary>
    public enum WindowClosingSupportData
    {
        SuspendClosing,
        DriveClosing,
        PartitionClosing,
        RepairClosing,
    }
}
