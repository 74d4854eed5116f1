/*
 * Turns a span of days before the scan into create-time or modify-time filter flags.
 * GetRangeIndexs sorts four fixed day bands into fully or partly covered. The …TimeSets methods
 * turn band indexes into flags by shifting from the enum's Begin bit, and the …Times methods OR
 * each list into one value. GetFilterTimeRange reads the user's time filter choices and returns a
 * whole-range answer, a custom-span answer from this band logic, or preset flags from
 * FilterConverter.
 */
using DataRecoveryParser.Models;
using DataRecoveryParser.Models.Filter;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataRecoveryParser.Helper.Filter
{
    public static class FilterTimeRangeHelper
    {
        /// <summary>
        /// Half-open day bands [Item1, Item2) keyed 0 to 3: today, 1 to 7, 7 to 30, and 30 and up.
        /// The key also selects the flag bit Begin + key, so it must stay in step with the four day
        /// flags of both time enums.
        /// </summary>
        static readonly Dictionary<int, Tuple<int, int>> timeRanges = new Dictionary<int, Tuple<int, int>>() {
            { 0,new Tuple<int, int>(0,1)},
            { 1,new Tuple<int, int>(1,7) },
            { 2,new Tuple<int, int>(7,30) },
            { 3,new Tuple<int, int>(30,int.MaxValue) }
        };

        /// <summary>
        /// ORs each list from GetCreateTimeSets into one value, which is None when a list is empty.
        /// For example, days 0 to 15 give full Today | Day1_7 and partial Day7_30.
        /// </summary>
        public static Tuple<FilterCreateTimeType, FilterCreateTimeType> GetCreateTimes(int begin, int end)
        {
            FilterCreateTimeType createTimeRangeFull = FilterCreateTimeType.None;
            FilterCreateTimeType createTimeRangePart = FilterCreateTimeType.None;

            var times = GetCreateTimeSets(begin, end);
            times.Item1.ForEach(o =>
              {
                  createTimeRangeFull |= o;
              });
            times.Item2.ForEach(o =>
            {
                createTimeRangePart |= o;
            });

            return new Tuple<FilterCreateTimeType, FilterCreateTimeType>(createTimeRangeFull, createTimeRangePart);
        }

        /// <summary>
        /// Maps band index o to 1 &lt;&lt; (21 + o), so 0 gives Today (bit 21) and 3 gives
        /// Day30More (bit 24). DayNull never comes from here.
        /// </summary>
        public static Tuple<List<FilterCreateTimeType>, List<FilterCreateTimeType>> GetCreateTimeSets(int begin, int end)
        {
            List<FilterCreateTimeType> results = new List<FilterCreateTimeType>();
            List<FilterCreateTimeType> partResults = new List<FilterCreateTimeType>();

            var rangeIndexs = GetRangeIndexs(begin, end);
            if (rangeIndexs != null)
            {
                if (rangeIndexs.Item1 != null) results = rangeIndexs.Item1.ConvertAll(o => (FilterCreateTimeType)(1 << ((int)FilterCreateTimeType.Begin + o)));
                if (rangeIndexs.Item2 != null) partResults = rangeIndexs.Item2.ConvertAll(o => (FilterCreateTimeType)(1 << ((int)FilterCreateTimeType.Begin + o)));
            }

            return new Tuple<List<FilterCreateTimeType>, List<FilterCreateTimeType>>(results, partResults);
        }

        /// <summary>
        /// Same folding as GetCreateTimes, over modify-time flags.
        /// </summary>
        public static Tuple<FilterModifyTimeType, FilterModifyTimeType> GetModifyTimes(int begin, int end)
        {
            FilterModifyTimeType modifyTimeRangeFull = FilterModifyTimeType.None;
            FilterModifyTimeType modifyTimeRangePart = FilterModifyTimeType.None;

            var times = GetModifyTimeSets(begin, end);
            times.Item1.ForEach(o =>
            {
                modifyTimeRangeFull |= o;
            });
            times.Item2.ForEach(o =>
            {
                modifyTimeRangePart |= o;
            });

            return new Tuple<FilterModifyTimeType, FilterModifyTimeType>(modifyTimeRangeFull, modifyTimeRangePart);
        }

        /// <summary>
        /// Same mapping with Begin 27, so indexes 0 to 3 give bits 27 to 30, Today to Day30More.
        /// </summary>
        public static Tuple<List<FilterModifyTimeType>, List<FilterModifyTimeType>> GetModifyTimeSets(int begin, int end)
        {
            List<FilterModifyTimeType> results = new List<FilterModifyTimeType>();
            List<FilterModifyTimeType> partResults = new List<FilterModifyTimeType>();

            var rangeIndexs = GetRangeIndexs(begin, end);
            if (rangeIndexs != null)
            {
                if (rangeIndexs.Item1 != null) results = rangeIndexs.Item1.ConvertAll(o => (FilterModifyTimeType)(1 << ((int)FilterModifyTimeType.Begin + o)));
                if (rangeIndexs.Item2 != null) partResults = rangeIndexs.Item2.ConvertAll(o => (FilterModifyTimeType)(1 << ((int)FilterModifyTimeType.Begin + o)));
            }

            return new Tuple<List<FilterModifyTimeType>, List<FilterModifyTimeType>>(results, partResults);
        }

        /// <summary>
        /// A band is full when the span starts at or before its start and ends at or after its end;
        /// otherwise it is partial when either endpoint lies inside it. For example, days 2 to 31
        /// give band 2 full and bands 1 and 3 partial, while band 0 gets neither.
        /// </summary>
        static Tuple<List<int>, List<int>> GetRangeIndexs(int begin, int end)
        {
            int realBegin = begin;
            int realEnd = end;

            // Reversed arguments are swapped, so (15, 0) acts like (0, 15).
            if (begin > end)
            {
                realBegin = end;
                realEnd = begin;
            }

            List<int> fullResults = new List<int>();
            List<int> partResults = new List<int>();

            timeRanges.ToList().ForEach(o =>
            {
                // Band 3 ends at int.MaxValue, so it is full only for a span reaching
                // int.MaxValue.
                if (realBegin <= o.Value.Item1 && realEnd >= o.Value.Item2)
                {
                    fullResults.Add(o.Key);
                }
                else
                if ((realBegin >= o.Value.Item1 && realBegin < o.Value.Item2) || (realEnd >= o.Value.Item1 && realEnd < o.Value.Item2))
                {
                    partResults.Add(o.Key);
                }
            });

            return new Tuple<List<int>, List<int>>(fullResults, partResults);
        }

        /// <summary>
        /// Returns a boxed Tuple of create-time flags when isCreateTime is true, and of modify-time
        /// flags otherwise, so callers cast to the matching type. Item2 is None except on the
        /// custom-span path. Any exception, such as a null list, yields (None, None).
        /// </summary>
        public static object GetFilterTimeRange(List<DateTimeFilter> timeFilters, bool isCreateTime)
        {
            try
            {
                // Every option selected or none selected, including an empty list, means no
                // restriction. The result is All, which also sets DayNull, with no partial flags.
                if (timeFilters.All(p => p.IsSelected) || timeFilters.All(p => !p.IsSelected))
                {
                    if (isCreateTime)
                        return new Tuple<FilterCreateTimeType, FilterCreateTimeType>(FilterCreateTimeType.All, FilterCreateTimeType.None);
                    else
                        return new Tuple<FilterModifyTimeType, FilterModifyTimeType>(FilterModifyTimeType.All, FilterModifyTimeType.None);
                }

                List<DateTimeType> timeTypes = new List<DateTimeType>();
                List<DateTimeFilter> selectedFilters = timeFilters.Where(o => o.IsSelected).ToList();

                // A selected Customized entry wins: its start and end become days before the scan
                // and go through the band logic, and any other selected presets are ignored.
                var customFilter = selectedFilters.Find(o => o.Name == DateTimeType.Customized);

                if (customFilter != null)
                {
                    ulong startDays = DataParseHelper.GetDaysBeforeScan(customFilter.StartTime);
                    ulong endDays = DataParseHelper.GetDaysBeforeScan(customFilter.EndTime);

                    if (startDays < 0)
                    {
                        if (isCreateTime)
                            return new Tuple<FilterCreateTimeType, FilterCreateTimeType>(FilterCreateTimeType.None, FilterCreateTimeType.None);
                        else
                            return new Tuple<FilterModifyTimeType, FilterModifyTimeType>(FilterModifyTimeType.None, FilterModifyTimeType.None);

                    }

                    endDays = endDays < 0 ? 0 : endDays;

                    if (isCreateTime)
                        return GetCreateTimes((int)startDays, (int)endDays);
                    else
                        return GetModifyTimes((int)startDays, (int)endDays); ;
                }
                else
                {
                    // Otherwise the selected preset names go to FilterConverter to become one
                    // flags value.
                    selectedFilters.ForEach(o =>
                    {
                        timeTypes.Add(o.Name);
                    });
                }

                if (isCreateTime)
                    return new Tuple<FilterCreateTimeType, FilterCreateTimeType>(FilterConverter.GetFilterCreateTime(timeTypes), FilterCreateTimeType.None);
                else
                    return new Tuple<FilterModifyTimeType, FilterModifyTimeType>(FilterConverter.GetFilterModifyTime(timeTypes), FilterModifyTimeType.None);

            }
            catch
            {
                if (isCreateTime)
                    return new Tuple<FilterCreateTimeType, FilterCreateTimeType>(FilterCreateTimeType.None, FilterCreateTimeType.None);
                else
                    return new Tuple<FilterModifyTimeType, FilterModifyTimeType>(FilterModifyTimeType.None, FilterModifyTimeType.None);

            }
        }

        /// <summary>
        /// Calls the range methods with sample spans and discards the results; nothing is checked.
        /// </summary>
        public static void Test()
        {
            GetCreateTimes(0, 15);
            GetCreateTimeSets(0, 15);

            GetCreateTimes(2, 31);
            GetCreateTimeSets(2, 31);

            GetModifyTimes(0, 15);
            GetModifyTimeSets(0, 15);

            GetModifyTimes(2, 31);
            GetModifyTimeSets(0, 15);
        }
    }
}
