using System;
using System.Collections.Generic;
using System.Linq;
using AnyDataRecovery.Models;
using AnyDataRecovery.ViewModels;
using DataRecoveryParser.Helper;
using DataRecoveryParser.Helper.Filter;
using DataRecoveryParser.Models;
using DataRecoveryParser.Models.Filter;

namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// The result page's search and filter: a name part, and the type, size and modify-time choices of the filter window,
    /// matched through 009's filter keys.
    /// </summary>
    public static class FilterHelper
    {
        /// <summary>
        /// The files whose name holds the search text (any case) and, with filter choices, whose filter key they select.
        /// No type chosen means every type; a customized modify time keeps the files modified between its two dates.
        /// </summary>
        public static List<DiskBase> Search(IEnumerable<DiskFile> files, string searchText, List<FolderType> types = null, FileSizeType size = FileSizeType.AllSize, DateTimeFilter modifyTime = null)
        {
            var format = types == null || types.Count == 0 ? FilterFileFormatType.All : types.GetFilterFileFormat();
            var modify = modifyTime == null || modifyTime.Name == DateTimeType.Customized ? FilterModifyTimeType.All : modifyTime.Name.GetFilterModifyTime();
            var keys = new HashSet<int>(FilterKeyGenerator.GetFilterKeys(FilterFileStatusType.All, format, size.GetFilterFileSize(), FilterCreateTimeType.All, modify));
            return files.Where(f => (string.IsNullOrEmpty(searchText) || (f.FileName ?? string.Empty).IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0)
                    && keys.Contains(f.FilterKey)
                    && (modifyTime?.Name != DateTimeType.Customized || InRange(DataParseHelper.TimestampToDataTime(f.Modify_time), modifyTime)))
                .Cast<DiskBase>().ToList();
        }

        static bool InRange(DateTime? time, DateTimeFilter range)
        {
            return time != null && time.Value.Date >= range.StartTime.Date && time.Value.Date <= range.EndTime.Date;
        }

        /// <summary>
        /// The filter window's choices back to every type, every size and every date.
        /// </summary>
        public static void ResetFilter(ScanBaseVM vm)
        {
            vm.FileTypes.ForEach(t => t.IsSelected = false);
            vm.FileSizes.ForEach(s => s.IsSelected = s.Name == FileSizeType.AllSize);
            vm.ModifyTimes.ForEach(d => d.IsSelected = d.Name == DateTimeType.AllDate);
        }

        /// <summary>
        /// Leaves the result page for the scan page, with the search and filter dropped.
        /// </summary>
        public static void BackScan(ScanSearchPageVM vm)
        {
            ResetFilter(vm);
            vm.SearchKey = null;
            vm.ClearSearchResult();
            VMBase.Navigator.NavigateTo(PageToken.Scan);
        }
    }
}
