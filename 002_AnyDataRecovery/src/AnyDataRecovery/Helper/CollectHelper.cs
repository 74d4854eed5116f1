/*
 * Two byte-backed code enumerations; a member with no explicit value is one more than the member
 * before it.
 */
namespace AnyDataRecovery.Helper
{
    public enum CollectType : byte
    {
        ImgNormal,
        HalfImg,
        ImgRepair,
        AdvancedImgRepair,
        ImgPreview,
        ThumbnailPreview,
        VideoRepair,
        AdvancedVideoRepair,
        VideoPreview,
        DiskSetting,
        NoRightFolder,
        MemoryLimit,
        AudioPreview,
        DocumentPreview,
        /// <summary>
        /// This jumps to 100, so ParseRecord is 101 and the values 14 to 99 have no name.
        /// </summary>
        LogUpload = 100,
        ParseRecord
    }

    public enum DiscountReason : byte
    {
        /// <summary>
        /// The numbering starts at 1, so a default zero value matches no reason.
        /// </summary>
        PEStart = 1,
        ScanRecovery,
        PhotoExport,
        VideoExport,
        BuyJump,
        RegisterBlackList
    }
}
