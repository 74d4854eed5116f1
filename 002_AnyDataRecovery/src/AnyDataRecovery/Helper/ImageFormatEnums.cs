/*
 * IMAPI2 image constants for boot emulation type, file-system flags, item kind and physical media
 * type, kept in IMAPI2's numbering.
 */
namespace AnyDataRecovery.Helper
{
    public enum EmulationType
    {
        /// <summary>
        /// EmulationNone, 0, means a boot image with no floppy or hard-disk emulation.
        /// </summary>
        EmulationNone,
        Emulation12MFloppy,
        Emulation144MFloppy,
        Emulation288MFloppy,
        EmulationHardDisk
    }

    public enum FsiFileSystems
    {
        /// <summary>
        /// File systems are bit flags, so 1 | 2 | 4 = 7 asks for ISO9660, Joliet and UDF together;
        /// Unknown sits far apart at 0x40000000.
        /// </summary>
        FsiFileSystemNone = 0,
        FsiFileSystemISO9660 = 1,
        FsiFileSystemJoliet = 2,
        FsiFileSystemUDF = 4,
        FsiFileSystemUnknown = 0x40000000
    }

    public enum FsiItemType
    {
        /// <summary>
        /// FsiItemNotFound is 0, so an unset value reads as not found.
        /// </summary>
        FsiItemNotFound,
        FsiItemDirectory,
        FsiItemFile
    }

    /// <summary>
    /// IMAPI2's physical media types, values 0 to 19 in its order.
    /// </summary>
    public enum IMAPI_MEDIA_PHYSICAL_TYPE
    {
        IMAPI_MEDIA_TYPE_UNKNOWN,
        IMAPI_MEDIA_TYPE_CDROM,
        IMAPI_MEDIA_TYPE_CDR,
        IMAPI_MEDIA_TYPE_CDRW,
        IMAPI_MEDIA_TYPE_DVDROM,
        IMAPI_MEDIA_TYPE_DVDRAM,
        IMAPI_MEDIA_TYPE_DVDPLUSR,
        IMAPI_MEDIA_TYPE_DVDPLUSRW,
        IMAPI_MEDIA_TYPE_DVDPLUSR_DUALLAYER,
        IMAPI_MEDIA_TYPE_DVDDASHR,
        IMAPI_MEDIA_TYPE_DVDDASHRW,
        IMAPI_MEDIA_TYPE_DVDDASHR_DUALLAYER,
        IMAPI_MEDIA_TYPE_DISK,
        IMAPI_MEDIA_TYPE_DVDPLUSRW_DUALLAYER,
        IMAPI_MEDIA_TYPE_HDDVDROM,
        IMAPI_MEDIA_TYPE_HDDVDR,
        IMAPI_MEDIA_TYPE_HDDVDRAM,
        IMAPI_MEDIA_TYPE_BDROM,
        IMAPI_MEDIA_TYPE_BDR,
        IMAPI_MEDIA_TYPE_BDRE
    }
}
