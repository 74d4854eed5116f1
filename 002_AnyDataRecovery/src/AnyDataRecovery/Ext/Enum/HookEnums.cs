namespace AnyDataRecovery.Ext.Enum
{
    /// <summary>
    /// The window messages MainWinHookBehavior handles (WM_*).
    /// </summary>
    public enum WindowsMessage
    {
        KEYDOWN = 0x0100,
        CONTEXTMENU = 0x007B,
        DEVICECHANGE = 0x0219
    }

    /// <summary>
    /// dbch_devicetype of a WM_DEVICECHANGE broadcast header.
    /// </summary>
    public enum DeviceType
    {
        DBT_DEVTYP_VOLUME = 0x0002,
        DBT_DEVTYP_DEVICEINTERFACE = 0x0005
    }

    /// <summary>
    /// wParam of WM_DEVICECHANGE.
    /// </summary>
    public enum WinParam
    {
        DBT_DEVICEARRIVAL_0X8000 = 0x8000
    }

    /// <summary>
    /// Whether the devices chosen for the scan are still there.
    /// </summary>
    public enum DeviceStatus
    {
        Normal,
        SomeValid,
        Invalid
    }
}
