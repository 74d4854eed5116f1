/*
 * Three label enums: GA categories, core event kinds and core function names, all numbered
 * implicitly from 0.
 */
namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// The 34 members run from CrashRate at 0 to Exit at 33; inserting a member renumbers every
    /// member after it.
    /// </summary>
    public enum GACategory
    {
        CrashRate,
        IsItTheFirstTime,
        PC,
        Time,
        Scan,
        ChurnRate,
        DataFromScanning,
        DataFromScanCompleted,
        UserOperation,
        OtherCases,
        Register,
        FilesType,
        RD,
        AlertDeepScan,
        DeepScan,
        Files,
        RecoveryAndRegisterAndBuyStatus,
        MaxFileType,
        DataFromRecovery,
        PECreate,
        ImgRepair,
        VideoRepair,
        CorePublicModule,
        NAS,
        PFind,
        ErrorCatch,
        PCInfo,
        AppAction,
        FAT32,
        Buy,
        Recover,
        Preview,
        RightClick,
        Exit
    }

    public enum GACoreEventType
    {
        /// <summary>
        /// Keypoint is 0, so an unset value reads as Keypoint.
        /// </summary>
        Keypoint,
        CoreFuncEvent,
        Event
    }

    /// <summary>
    /// Null is 0, so an unset GACoreFuncName reads as Null. The 37 members end with PE at 36, and
    /// any insertion renumbers the members that follow.
    /// </summary>
    public enum GACoreFuncName
    {
        Null,
        Home,
        CombineScan,
        OnlyQuickScan,
        OnlyDeepScan,
        PEBurn,
        PhotoRepair,
        VideoRepair,
        NASScan,
        TrashScan,
        DiskScan,
        FolderScan,
        DesktopScan,
        PreciseScan,
        TrashScanHistory,
        DiskScanHistory,
        FolderScanHistory,
        DesktopScanHistory,
        Coupon,
        Resgister,
        Upgrade,
        ScanSession,
        HotUpdate,
        PartiEnum,
        HighCluster,
        Titlebar,
        Menu,
        ScanPartition,
        ScanDesktop,
        ScanTrash,
        ScanFolder,
        ScanPrecise,
        ScanHistory,
        ScanNAS,
        RepairPhoto,
        RepairVideo,
        PE
    }
}
