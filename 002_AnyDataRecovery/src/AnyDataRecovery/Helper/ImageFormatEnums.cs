namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// Values 0 to 4 follow the IMAPI2 boot image emulation types in the same order.
    /// </summary>
    public enum EmulationType
    {
        EmulationNone,
        Emulation12MFloppy,
        Emulation144MFloppy,
        Emulation288MFloppy,
        EmulationHardDisk
    }

    /// <summary>
    /// Bit flags that can be combined; ISO9660 plus Joliet is 3. Unknown uses the high bit
    /// 0x40000000.
    /// </summary>
    public enum FsiFileSystems
    {
        FsiFileSystemNone = 0,
        FsiFileSystemISO9660 = 1,
        FsiFileSystemJoliet = 2,
        FsiFileSystemUDF = 4,
        FsiFileSystemUnknown = 0x40000000
    }

    /// <summary>
    /// FsiItemNotFound is 0, the value returned when a path has no item.
    /// </summary>
    public enum FsiItemType
    {
        FsiItemNotFound,
        FsiItemDirectory,
        FsiItemFile
    }
}
