using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataRecoveryParser.Helper;
using DataRecoveryParser.Helper.Filter;
using DataRecoveryParser.Models;
using DataRecoveryParser.Models.Filter;
using Xunit;

namespace AnyDataRecovery.Tests.Parser
{
    public class FilterRulesTests
    {
        [Fact]
        public void FilterKeyGenerator_CombinesOneBitPerGroup()
        {
            Assert.Equal(136331297, FilterKeyGenerator.GetAccurateFilterKey(FilterFileStatusType.LostFiles, FilterFileFormatType.Photo,
                FilterFileSizeType.Size0_512K, FilterCreateTimeType.Today, FilterModifyTimeType.Today));

            var keys = FilterKeyGenerator.GetFilterKeys(FilterFileStatusType.LostFiles | FilterFileStatusType.ExistingFiles, FilterFileFormatType.Photo,
                FilterFileSizeType.All, FilterCreateTimeType.Today, FilterModifyTimeType.All);
            Assert.Equal(2 * 7 * 5, keys.Distinct().Count());
            Assert.Contains(keys, k => k.GetFilterConditions().ModifyTime == FilterModifyTimeType.DayNull);
            Assert.All(keys, k => Assert.Equal(FilterFileFormatType.Photo, k.GetFilterConditions().FileFormat));

            Assert.Empty(FilterKeyGenerator.GetFilterKeys(FilterFileStatusType.None));
        }

        [Fact]
        public void FilterTimeRangeHelper_SplitsDaySpansIntoFullAndPartialBuckets()
        {
            Assert.Equal(Tuple.Create(FilterCreateTimeType.Today | FilterCreateTimeType.Day1_7, FilterCreateTimeType.Day7_30), FilterTimeRangeHelper.GetCreateTimes(15, 0));
            Assert.Equal(Tuple.Create(FilterModifyTimeType.Day7_30, FilterModifyTimeType.Day1_7 | FilterModifyTimeType.Day30More), FilterTimeRangeHelper.GetModifyTimes(2, 31));

            var filters = new List<DateTimeFilter> { new DateTimeFilter { Name = DateTimeType.Today }, new DateTimeFilter { Name = DateTimeType.Recent7Days }, new DateTimeFilter { Name = DateTimeType.Customized } };
            Assert.Equal(Tuple.Create(FilterModifyTimeType.All, FilterModifyTimeType.None), FilterTimeRangeHelper.GetFilterTimeRange(filters, false));

            filters[0].IsSelected = true;
            Assert.Equal(Tuple.Create(FilterCreateTimeType.Today, FilterCreateTimeType.None), FilterTimeRangeHelper.GetFilterTimeRange(filters, true));

            filters[2].IsSelected = true;
            filters[2].StartTime = DateTime.Today.AddDays(-10);
            Assert.Equal(Tuple.Create(FilterCreateTimeType.Today | FilterCreateTimeType.Day1_7, FilterCreateTimeType.Day7_30), FilterTimeRangeHelper.GetFilterTimeRange(filters, true));
        }

        [Fact]
        public void StorageInfo_CompressPicksSmallestWidthsAndRoundTrips()
        {
            var small = new StorageInfo { Offset = 10, Start = 300, Size = 70000 };
            var data = StorageInfo.Compress(small);
            Assert.Equal(8, data.Length);
            Assert.Equal(36, data[0]);

            var big = new StorageInfo { Offset = 5000000000, Start = 0, Size = 1 };
            var file = new DiskFile { Storage = new List<StorageInfo> { small, big } };
            Assert.Equal(8 + 11, file.FileStoragesData.Length);
            var back = StorageInfo.UnCompress(file.FileStoragesData, 8);
            Assert.Equal(11, back.Item1);
            Assert.Equal(5000000000UL, back.Item2.Offset);
            Assert.Equal(new ulong[] { 10, 300, 70000, 5000000000, 0, 1 }, file.Storage.SelectMany(s => new[] { s.Offset, s.Start, s.Size }));
        }

        [Fact]
        public void PathHelper_GivesUniqueFileAndFolderNames()
        {
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "x.y"));
            File.WriteAllText(Path.Combine(dir, "a.txt"), "");
            File.WriteAllText(Path.Combine(dir, "a_1.txt"), "");
            try
            {
                Assert.Equal(Path.Combine(dir, "b.txt"), PathHelper.GetValidFilePath(dir, "b.txt"));
                Assert.Equal(Path.Combine(dir, "a_2.txt"), PathHelper.GetValidFilePath(dir, "a.txt"));
                Assert.Equal(Path.Combine(dir, "x.y_1"), PathHelper.GetValidFolderPath(dir, "x.y", true));
                Assert.True(Directory.Exists(Path.Combine(dir, "x.y_1")));
                Assert.Throws<ArgumentException>(() => PathHelper.GetValidFilePath(dir, ""));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
