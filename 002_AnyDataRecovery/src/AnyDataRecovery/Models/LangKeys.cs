namespace AnyDataRecovery.Models
{
    /// <summary>
    /// Keys of the main window's texts in the language files (Languages/*.xaml).
    /// </summary>
    public static class LangKeys
    {
        public const string AdvancedScanTips = nameof(AdvancedScanTips);
        public const string BreakDamagedHeaders = nameof(BreakDamagedHeaders);
        public const string DeepScan = nameof(DeepScan);
        public const string DetermineCocation = nameof(DetermineCocation);
        public const string PartitionMismatchTip = "Fd502Based";
        public const string DriveDisconnectedTip = "Fd505Based";
        public const string RecoveredFilesKeptOn = "Fd505based";
        public const string TempScanFilesDeleted = "Fd505based1";
        public const string NoTempScanFilesDeleted = "Fd505based2";
        public const string OnChosenDrive = "Fd505based3";
        public const string OnAnotherDrive = "Fd505based4";
        public const string BitLockerLockedTip = "Fd519Based";
        public const string GetMatch = nameof(GetMatch);
        public const string HandbrakeHD = nameof(HandbrakeHD);
        public const string HandbrakeSD = nameof(HandbrakeSD);
        public const string HistoryExportFileName = nameof(HistoryExportFileName);
        public const string HistoryExportFileType = nameof(HistoryExportFileType);
        public const string HistoryExportImport = nameof(HistoryExportImport);
        public const string HistoryImportFileName = nameof(HistoryImportFileName);
        public const string InitMatchItem = nameof(InitMatchItem);
        public const string MatchItem = nameof(MatchItem);
        public const string ReminTitle = nameof(ReminTitle);
        public const string StatusGetMatch = nameof(StatusGetMatch);
        public const string StatusOverScan = nameof(StatusOverScan);
        public const string StatusPartScan = nameof(StatusPartScan);
        public const string StatusScanFileGenerate = nameof(StatusScanFileGenerate);
        public const string StatusScanFileIndex = nameof(StatusScanFileIndex);
        public const string StatusScanFiles = nameof(StatusScanFiles);
        public const string SwitchA_B_Disk = nameof(SwitchA_B_Disk);
        public const string TargetCatalog = nameof(TargetCatalog);
        public const string TipsGainHandle = nameof(TipsGainHandle);
        public const string TopSaveScanningResults = nameof(TopSaveScanningResults);
        public const string TopTipsRemoteDevice = nameof(TopTipsRemoteDevice);
        public const string UsuallyScan = nameof(UsuallyScan);
    }
}
