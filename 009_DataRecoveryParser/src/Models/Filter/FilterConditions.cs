/*
 * Holds one selection for each of the five filter dimensions that FilterKeyGenerator expands into
 * keys.
 */
namespace DataRecoveryParser.Models.Filter
{
    public class FilterConditions
    {
        public FilterFileStatusType FileStatus { get; set; }

        public FilterFileFormatType FileFormat { get; set; }

        public FilterFileSizeType FileSize { get; set; }

        public FilterCreateTimeType CreateTime { get; set; }

        public FilterModifyTimeType ModifyTime { get; set; }
    }
}
