namespace AnyDataRecovery.Models
{
    /// <summary>
    /// The program's one page enum: the pages of the view-model locator, and the names the main window's model gives the same pages.
    /// </summary>
    public enum PageToken
    {
        Home,
        Scan,
        ScanSearch,
        PhotoRepair,
        VideoRepair,
        PEBurn,
        PEGuide,
        PEGuidePreview,
        NASConnect,
        NASScan,
        DiskSearch,
        ScanHistory,
        AdvancedRepair,
        DiskScan = Home,
        PartitionScan = Scan,
        AdvancedScanning = Scan,
    }
}
