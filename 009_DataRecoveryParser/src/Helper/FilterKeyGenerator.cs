/*
 * Turns filter selections into integer keys, each naming one exact combination of file status,
 * format, size, creation-time band and modification-time band. Every selection is a bit mask. The
 * five-argument GetFilterKeys walks each dimension's bit positions from Begin to End, keeps the
 * bits present in the mask, and ORs one bit from each dimension into a key, which yields the cross
 * product of the selected bits. The single-dimension overloads fill the other four dimensions with
 * All. The range overloads first ask FilterTimeRangeHelper for two time bands from integer bounds,
 * then build one key list per band.
 */
using DataRecoveryParser.Models.Filter;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataRecoveryParser.Helper
{
    public static class FilterKeyGenerator
    {
        /// <summary>
        /// 获取文件状态的筛选Keys
        /// </summary>
        /// <param name="fileStatus">文件状态</param>
        public static List<int> GetFilterKeys(FilterFileStatusType fileStatus)
        {
            // Only the status dimension narrows the result here; the other four dimensions use
            // All, so each matched status bit is combined with every bit those All masks allow.
            return GetFilterKeys(fileStatus, Models.Filter.FilterFileFormatType.All, Models.Filter.FilterFileSizeType.All, Models.Filter.FilterCreateTimeType.All, Models.Filter.FilterModifyTimeType.All);
        }

        /// <summary>
        /// 获取文件类型的筛选Keys
        /// </summary>
        /// <param name="fileType">文件类型</param>
        public static List<int> GetFilterKeys(FilterFileFormatType fileType)
        {
            return GetFilterKeys(Models.Filter.FilterFileStatusType.All, fileType, Models.Filter.FilterFileSizeType.All, Models.Filter.FilterCreateTimeType.All, Models.Filter.FilterModifyTimeType.All);
        }

        /// <summary>
        /// 获取文件大小的筛选Keys
        /// </summary>
        /// <param name="fileSize">文件大小</param>
        public static List<int> GetFilterKeys(FilterFileSizeType fileSize)
        {
            return GetFilterKeys(Models.Filter.FilterFileStatusType.All, Models.Filter.FilterFileFormatType.All, fileSize, Models.Filter.FilterCreateTimeType.All, Models.Filter.FilterModifyTimeType.All);
        }

        /// <summary>
        /// 获取创建时间的筛选Keys
        /// </summary>
        /// <param name="createTimeRange"></param>
        /// <returns></returns>
        public static List<int> GetFilterKeys(FilterCreateTimeType createTimeRange)
        {
            return GetFilterKeys(Models.Filter.FilterFileStatusType.All, Models.Filter.FilterFileFormatType.All, Models.Filter.FilterFileSizeType.All, createTimeRange, Models.Filter.FilterModifyTimeType.All);
        }

        /// <summary>
        /// 获取最后修改时间的筛选Keys
        /// </summary>
        /// <param name="modifiedTimeRange"></param>
        /// <returns></returns>
        public static List<int> GetFilterKeys(FilterModifyTimeType modifiedTimeRange)
        {
            return GetFilterKeys(Models.Filter.FilterFileStatusType.All, Models.Filter.FilterFileFormatType.All, Models.Filter.FilterFileSizeType.All, Models.Filter.FilterCreateTimeType.All, modifiedTimeRange);
        }

        public static Tuple<List<int>, List<int>> GetCreateTimesFilterKeys(int begin, int end)
        {
            //这里的range时分档
            try
            {
                // Item1 and Item2 are creation-time bands derived from begin and end, and each
                // band is expanded on its own into the first and second list of the tuple.
                var create_times = Helper.Filter.FilterTimeRangeHelper.GetCreateTimes(begin, end);
                var begins = GetFilterKeys(create_times.Item1);
                var ends = GetFilterKeys(create_times.Item2);
                return new Tuple<List<int>, List<int>>(begins, ends);
            }
            catch
            {
            }

            // Any exception from the helper or from the expansion ends up here, so callers get two
            // empty lists instead of an exception and cannot tell a failure apart from a selection
            // that matches nothing.
            return new Tuple<List<int>, List<int>>(new List<int>(), new List<int>());
        }

        public static Tuple<List<int>, List<int>> GetModifyTimesFilterKeys(int begin, int end)
        {
            //这里的range时分档
            try
            {
                // Same pattern as the creation-time overload, applied to the modification-time
                // dimension with the other four dimensions set to All.
                var modify_times = Helper.Filter.FilterTimeRangeHelper.GetModifyTimes(begin, end);
                var begins = GetFilterKeys(modify_times.Item1);
                var ends = GetFilterKeys(modify_times.Item2);
                return new Tuple<List<int>, List<int>>(begins, ends);
            }
            catch
            {
            }

            return new Tuple<List<int>, List<int>>(new List<int>(), new List<int>());
        }

        /// <summary>
        /// 5重循环合并
        /// </summary>
        public static List<int> GetFilterKeys(
            FilterFileStatusType fileStatus,
            FilterFileFormatType fileType,
            FilterFileSizeType fileSize,
            FilterCreateTimeType createTimeRange,
            FilterModifyTimeType modifiedTimeRange)
        {
            // Example: if fileStatus has bits at two positions and each of the other four masks
            // matches one position, the loops produce 2×1×1×1×1 = 2 keys. Each of those keys is
            // the OR of its status bit with the same four other bits. Keys are appended in loop
            // order, with status outermost and modification time innermost.
            var keys = new List<int>();

            try
            {
                // Begin and End are bit positions, not mask values: each i is shifted into a
                // single-bit value and tested against the mask. C# uses only the low five bits of
                // an int shift count.
                for (int i = (int)FilterFileStatusType.Begin; i <= (int)FilterFileStatusType.End; i++)
                {
                    int key_level_1 = 0;
                    int statusValue = 1 << i;//循环移位
                    //和筛选条件匹配
                    if ((statusValue & (int)fileStatus) == statusValue)
                    {
                        key_level_1 |= statusValue;
                        for (int j = (int)FilterFileFormatType.Begin; j <= (int)FilterFileFormatType.End; j++)
                        {
                            int typeValue = 1 << j;//循环移位
                                                   //和筛选条件匹配
                            if ((typeValue & (int)fileType) == typeValue)
                            {
                                for (int k = (int)FilterFileSizeType.Begin; k <= (int)FilterFileSizeType.End; k++)
                                {
                                    int sizeValue = 1 << k;//循环移位
                                                           //和筛选条件匹配
                                    if ((sizeValue & (int)fileSize) == sizeValue)
                                    {
                                        for (int l = (int)FilterCreateTimeType.Begin; l <= (int)FilterCreateTimeType.End; l++)
                                        {
                                            int createTimeValue = 1 << l;//循环移位
                                                                         //和筛选条件匹配
                                            if ((createTimeValue & (int)createTimeRange) == createTimeValue)
                                            {
                                                for (int n = (int)FilterModifyTimeType.Begin; n <= (int)FilterModifyTimeType.End; n++)
                                                {
                                                    int modifyTimeValue = 1 << n;//循环移位
                                                                                 //和筛选条件匹配
                                                    if ((modifyTimeValue & (int)modifiedTimeRange) == modifyTimeValue)
                                                    {
                                                        // Because the key is a plain OR, keys from different
                                                        // combinations stay distinct only while the five
                                                        // dimensions use non-overlapping bit positions.
                                                        keys.Add(GetAccurateFilterKey(statusValue, typeValue, sizeValue, createTimeValue, modifyTimeValue));
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            // An exception inside the loops is swallowed, and the keys gathered up to that point
            // are what is returned.
            return keys;
        }

        public static Tuple<List<int>, List<int>> GetFilterKeys(FilterFileStatusType fileStatus,
            FilterFileFormatType fileType,
            FilterFileSizeType fileSize,
            int createTimeBegin, int createTimeEnd,
            FilterModifyTimeType modifiedTimeRange)
        {
            //这里的range时分档
            try
            {
                // Only the creation-time dimension is replaced by bands from the helper. The
                // status, format, size and modification-time masks pass unchanged to both
                // expansions.
                var create_times = Helper.Filter.FilterTimeRangeHelper.GetCreateTimes(createTimeBegin, createTimeEnd);
                var begins = GetFilterKeys(fileStatus, fileType, fileSize, create_times.Item1, modifiedTimeRange);
                var ends = GetFilterKeys(fileStatus, fileType, fileSize, create_times.Item2, modifiedTimeRange);
                return new Tuple<List<int>, List<int>>(begins, ends);
            }
            catch
            {
            }

            return new Tuple<List<int>, List<int>>(new List<int>(), new List<int>());
        }
        public static Tuple<List<int>, List<int>> GetFilterKeys(FilterFileStatusType fileStatus,
            FilterFileFormatType fileType,
            FilterFileSizeType fileSize,
            FilterCreateTimeType createTimeRange,
            int modifiedTimeBegin, int modifiedTimeEnd)
        {
            //这里的range时分档
            try
            {
                // Mirror of the previous overload: the modification-time bounds become two bands,
                // while the creation-time mask is used as given on both sides.
                var modify_times = Helper.Filter.FilterTimeRangeHelper.GetModifyTimes(modifiedTimeBegin, modifiedTimeEnd);
                var begins = GetFilterKeys(fileStatus, fileType, fileSize, createTimeRange, modify_times.Item1);
                var ends = GetFilterKeys(fileStatus, fileType, fileSize, createTimeRange, modify_times.Item2);
                return new Tuple<List<int>, List<int>>(begins, ends);
            }
            catch
            {
            }

            return new Tuple<List<int>, List<int>>(new List<int>(), new List<int>());
        }
        public static Tuple<List<int>, List<int>> GetFilterKeys(FilterFileStatusType fileStatus,
            FilterFileFormatType fileType,
            FilterFileSizeType fileSize,
            int createTimeBegin, int createTimeEnd,
            int modifiedTimeBegin, int modifiedTimeEnd)
        {
            //这里的range时分档
            try
            {
                // Both helpers run before any expansion, so a throw from either one yields the
                // empty pair. Item1 of each helper is combined into the first list and Item2 of
                // each into the second; Item1 is never paired with Item2.
                var create_times = Helper.Filter.FilterTimeRangeHelper.GetCreateTimes(createTimeBegin, createTimeEnd);
                var modify_times = Helper.Filter.FilterTimeRangeHelper.GetModifyTimes(modifiedTimeBegin, modifiedTimeEnd);
                var begins = GetFilterKeys(fileStatus, fileType, fileSize, create_times.Item1, modify_times.Item1);
                var ends = GetFilterKeys(fileStatus, fileType, fileSize, create_times.Item2, modify_times.Item2);
                return new Tuple<List<int>, List<int>>(begins, ends);
            }
            catch
            {
            }

            return new Tuple<List<int>, List<int>>(new List<int>(), new List<int>());
        }

        public static int GetAccurateFilterKey(
            FilterFileStatusType fileStatus,
            FilterFileFormatType fileType,
            FilterFileSizeType fileSize,
            FilterCreateTimeType createTimeRange,
            FilterModifyTimeType modifiedTimeRange)
        {
            // Meant for single-bit arguments: with one bit per dimension, the result equals the
            // key GetFilterKeys builds for that combination. With multi-bit masks, the bits are
            // simply merged into one value.
            return (int)fileStatus | (int)fileType | (int)fileSize | (int)createTimeRange | (int)modifiedTimeRange;
        }

        private static int GetAccurateFilterKey(
            int fileStatus,
            int fileType,
            int fileSize,
            int createTimeRange,
            int modifiedTimeRange)
        {
            // Integer form used by the loop in GetFilterKeys; it takes the single-bit values that
            // have already been shifted.
            return fileStatus | fileType | fileSize | createTimeRange | modifiedTimeRange;
        }

        public static void Test()
        {
            // Exercises the generators and times them. Per-status key lists are merged, sorted and
            // de-duplicated, then intersected with the All-status list so the counts can be
            // compared. The stopwatch readings at the end cover the whole run.
            var sw = System.Diagnostics.Stopwatch.StartNew();

            var lossKeys = GetFilterKeys(FilterFileStatusType.LostFiles);
            var remainKeys = GetFilterKeys(FilterFileStatusType.ExistingFiles);
            var deletedKeys = GetFilterKeys(FilterFileStatusType.DeleteFiles);
            var tagKeys = GetFilterKeys(FilterFileStatusType.TagFiles);
            var rawKeys = GetFilterKeys(FilterFileStatusType.RAWFiles);

            var allStatusKeys = GetFilterKeys(FilterFileStatusType.All);
            allStatusKeys.Sort();

            List<int> tempKeys = new List<int>();
            tempKeys.AddRange(lossKeys);
            tempKeys.AddRange(remainKeys);
            tempKeys.AddRange(rawKeys);
            tempKeys.AddRange(tagKeys);
            tempKeys.Sort();
            var tKeys = tempKeys.Distinct().ToList();
            var t1Keys = tKeys.Intersect(allStatusKeys).ToList();

            var count = tKeys.Count;
            var countAll = allStatusKeys.Count;


            var datas = GetFilterKeys(FilterFileFormatType.Document);

            // Sample bounds passed straight to FilterTimeRangeHelper; a throw there shows up only
            // as empty lists in the returned tuples.
            var createTimes = GetCreateTimesFilterKeys(0, 8);
            var modifyTimes = GetModifyTimesFilterKeys(-1, 0);

            var ticks = sw.ElapsedTicks;
            var ms = sw.ElapsedMilliseconds;
        }
    }
}
