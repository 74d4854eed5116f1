/*
 * Byte-backed codes numbered 0 to 3 in the order declared; HomeNotOperated is the default zero.
 */
namespace AnyDataRecovery.Models
{
    public enum FeedbackType : byte
    {
        HomeNotOperated,
        ScanNotRecovery,
        ScanRecovery,
        ScanComplete
    }
}
