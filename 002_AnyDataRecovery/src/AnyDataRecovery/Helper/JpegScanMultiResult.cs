
/*
 * A pipe result that also carries the count of JPEGs found by a scan.
 */
namespace AnyDataRecovery.Helper
{
    public class JpegScanMultiResult : PipeReturnResult
    {
        public int Jpeg_count { get; set; }

    }
}
