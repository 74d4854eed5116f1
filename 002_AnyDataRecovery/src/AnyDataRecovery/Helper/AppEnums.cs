namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// Burnsuccess is 0, so an unset code reads as success. One list for the USB burn and the disc
    /// burn (PEDeviceManager.BurnDVD); None is the disc burn's name for success.
    /// </summary>
    public enum BurnErrorCode
    {
        Burnsuccess,
        Formatfail,
        Unzipfail,
        FirmwareError,
        NoMedia,
        FileNotFound,
        UnspecifiedError,
        PathIsDirectory,
        BUSY,
        IOError,
        None = Burnsuccess
    }

    public enum BuyDialogType
    {
        Register,
        Upgrade,
        Coupon,
        Retention
    }

    public enum CollectEvent
    {
        All,
        ScanComplete
    }

    /// <summary>
    /// Negative mode numbers for EnumDisplaySettings: -1 reads the current display mode and -2
    /// reads the mode saved in the registry.
    /// </summary>
    public enum DEVMODE_SETTINGS
    {
        ENUM_CURRENT_SETTINGS = -1,
        ENUM_REGISTRY_SETTINGS = -2
    }

    /// <summary>
    /// Byte-backed; values 0 to 3 follow the declared order.
    /// </summary>
    public enum DocRepairMethod : byte
    {
        NEW_OFFICE,
        OLD_OFFICE,
        PDF_AND_AI,
        CHECK_PDF_AND_AI
    }

    public enum DocumentExe
    {
        None,
        Office,
        WPS
    }

    public enum DriveInfoType : byte
    {
        Size,
        Letter,
        Name
    }

    /// <summary>
    /// None is the zero value, the state before any result is set.
    /// </summary>
    public enum FreeRecoveryStatus : byte
    {
        None,
        Exist,
        Error
    }
}
