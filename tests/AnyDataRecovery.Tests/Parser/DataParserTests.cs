using System;
using System.Collections.Generic;
using System.Linq;
using DataRecoveryParser;
using DataRecoveryParser.Helper;
using DataRecoveryParser.Helper.Filter;
using DataRecoveryParser.Models;
using DataRecoveryParser.Models.Filter;
using Xunit;

namespace AnyDataRecovery.Tests.Parser
{
    public class DataParserTests
    {
        const ulong MB = 1024 * 1024;

        static DiskPartition Part(string id, string mount, ulong size, bool external = false, bool lost = false, int disk = 0,
            VolumeType vt = VolumeType.SP_EXIST, FileSystemType fs = FileSystemType.FILESYSTEM_NTFS, ulong offset = 200 * MB, ulong free = 0)
        {
            return new DiskPartition { Uuid = id + mount + disk, DeviceId = id, MountPoint = mount, TotalSize = size, FreeSize = free, IsExternal = external,
                IsLostPartition = lost, DiskIndex = disk, VoumeType = vt, SystemType = fs, DiskOffset = offset, Name = "n" };
        }

        [Fact]
        public void ParseDeviceInfo_FiltersVolumesAndNumbersLostAndUnmounted()
        {
            var system = Part("d", "C:", 100 * 1024 * MB);
            system.IsSystemPartition = true;
            var wrapper = new DiskWrapper
            {
                SystemTrimStatus = 1,
                Disks = new List<Disk>(),
                Volumes = new List<DiskPartition>
                {
                    Part("d", "D:", 10 * 1024 * MB),
                    system,
                    Part("", "E:", 10 * 1024 * MB),                                  // no device id
                    Part("d", "", 128 * MB, vt: VolumeType.SP_MSR),                  // MSR
                    Part("d", "", 300 * MB, free: 272 * MB),                         // recovery partition (28 MB used)
                    Part("d", "", 120 * MB, lost: true, offset: MB),                 // small lost partition near the start
                    Part("d", "", 200 * MB, lost: true),                             // internal lost
                    Part("d", "", 1024 * MB, disk: 0),                               // internal unmounted
                    Part("", "", 1024 * MB, disk: 1, vt: VolumeType.SP_WRE, fs: FileSystemType.FILESYSTEM_EXT4),
                    Part("u", "", 500 * MB, external: true, lost: true),             // external lost
                    Part("u", "", 1024 * MB, external: true, disk: 2),               // external unmounted
                }
            };

            var result = wrapper.Serialize().ParseDeviceInfo(out bool trim);

            Assert.True(trim);
            Assert.Equal(7, result.Item2.Count);
            Assert.Equal(new[] { "C:", "D:", "LostPartition-1:", "UnmountedPartition-1:", "UnmountedPartition-2:" }, result.Item3.Select(p => p.MountPoint));
            Assert.Equal(new List<DiskPartitionType> { DiskPartitionType.System, DiskPartitionType.Local, DiskPartitionType.LocalLost, DiskPartitionType.LocalUnknow, DiskPartitionType.LocalUnknow },
                result.Item3.Select(p => p.PartitionType).ToList());
            Assert.Equal(FileSystemType.FILESYSTEM_EXT4, result.Item3[4].SystemType);
            Assert.Equal(new[] { "LostPartition-2:", "UnmountedPartition-3:" }, result.Item4.Select(p => p.MountPoint));
            Assert.Equal(new List<DiskPartitionType> { DiskPartitionType.ExternalLost, DiskPartitionType.External }, result.Item4.Select(p => p.PartitionType).ToList());
            Assert.Equal("", result.Item4[0].Name);
            Assert.True(result.Item4[1].IsUnmountedPartition);

            Assert.Null(((byte[])null).ParseDeviceInfo(out trim));
            Assert.False(trim);
        }

        [Fact]
        public void ParseBufferSync_FillsFileDicAndFilterKeyIndex()
        {
            long now = DateTimeOffset.Now.ToUnixTimeSeconds();
            var sent = FilterKeyGenerator.GetAccurateFilterKey(FilterFileStatusType.ExistingFiles, FilterFileFormatType.Photo,
                FilterFileSizeType.Size1M_10M, FilterCreateTimeType.DayNull, FilterModifyTimeType.DayNull);
            var wrapper = new DiskDataWrapper
            {
                Uuid = "p1",
                File_list = new List<DiskFile>
                {
                    new DiskFile { IsExist = true, Size = 100, FullPath = @"C:\docs\a.txt", SourcePath = @"C:\docs\a.txt", Create_time = now, Modify_time = now - 10 * 86400 },
                    new DiskFile { IsExist = true, Size = 2 * MB, FullPath = @"C:\docs\b.jpg", FilterKey = sent },
                }
            };
            wrapper.Serialize().ParseBufferSync(true);
            var deep = new DiskDataWrapper { File_list = new List<DiskFile> { new DiskFile { Size = 5, TagType = TagsType.Camera, TagName = "X100", FullPath = "c.jpg" } } };
            deep.Serialize().ParseBufferSync(false);

            var files = DataParseHelper.FileDic.Values.Where(f => f.FullPath == @"C:\docs\a.txt" || f.FullPath == @"C:\docs\b.jpg" || f.FullPath == "c.jpg").ToList();
            Assert.Equal(3, files.Count);
            var a = files.Single(f => f.FileName == "a.txt");
            var b = files.Single(f => f.FileName == "b.jpg");
            Assert.Equal(@"C:\docs\a.txt", a.SourcePath);
            Assert.Equal(a.ParentId, b.ParentId);
            Assert.Equal(@"C:\docs", DataParseHelper.UnCompressPath(a.ParentId));
            Assert.Contains(a.Id, DataParseHelper.FilterKeyFileDic[a.FilterKey]);

            var conditions = a.FilterKey.GetFilterConditions();
            Assert.Equal(FilterFileStatusType.ExistingFiles, conditions.FileStatus);
            Assert.Equal(FilterFileSizeType.Size0_512K, conditions.FileSize);
            Assert.Equal(FilterCreateTimeType.Today, conditions.CreateTime);
            Assert.Equal(FilterModifyTimeType.Day7_30, conditions.ModifyTime);

            // The engine's own key is kept, and the program's lookup finds the file through it.
            Assert.Equal(sent, b.FilterKey);
            Assert.Contains(b, FilterHelper.GetSimilarScanFiles(FilterFileFormatType.Photo, FilterFileSizeType.Size1M_10M, "jpg", MB, 3 * MB));

            var c = files.Single(f => f.FileName == "c.jpg").FilterKey.GetFilterConditions();
            Assert.Equal(FilterFileStatusType.TagFiles, c.FileStatus);
            Assert.Equal(FilterCreateTimeType.Today, c.CreateTime);
        }
    }
}
