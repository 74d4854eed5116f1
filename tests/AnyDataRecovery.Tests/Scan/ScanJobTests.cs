using System.IO;
using System.Linq;
using AnyDataRecovery.Helper;
using AnyDataRecovery.Models;
using AnyDataRecovery.Tests.Recovery;
using DataRecoveryParser.Helper;
using DataRecoveryParser.Models;
using Xunit;

namespace AnyDataRecovery.Tests.Scan
{
    /// <summary>
    /// The scan jobs of the scan screens, through DiskManager and the engine stand-in.
    /// </summary>
    public class ScanJobTests
    {
        [Fact]
        public void ResultTreeByType_PutsAJpgUnderPhotoAndATxtUnderDocument()
        {
            var folder = ScannedFolder.NewFolder();
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, "p.jpg"), new byte[10]);
            File.WriteAllText(Path.Combine(folder, "n.txt"), "note");
            try
            {
                Assert.Equal(0, ScannedFolder.Scan(folder, out var partition, out var roots));
                var types = roots.Item2.ChildFolderDic.Values.ToDictionary(f => f.FolderType);
                Assert.Equal("p.jpg", DataParseHelper.FileDic[types[FolderType.Photo].ChildFileIds.Single()].FileName);
                Assert.Equal("n.txt", DataParseHelper.FileDic[types[FolderType.Document].ChildFileIds.Single()].FileName);
                Assert.Equal(2, types.Count);
                ScanHistoryHepler.DeleteScanHistory(partition);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void SearchAndFilter_MatchANamePartTheTypesASizeAndAModifyTime()
        {
            var folder = ScannedFolder.NewFolder();
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, "Holiday.JPG"), new byte[2 << 20]);
            File.WriteAllBytes(Path.Combine(folder, "small.jpg"), new byte[10]);
            File.WriteAllText(Path.Combine(folder, "holiday-notes.txt"), "notes");
            File.SetLastWriteTime(Path.Combine(folder, "small.jpg"), System.DateTime.Now.AddDays(-40));
            try
            {
                Assert.Equal(0, ScannedFolder.Scan(folder, out var partition, out var roots));
                ScanHistoryHepler.DeleteScanHistory(partition);
                var files = roots.Item1.ChildFileIds.Select(id => DataParseHelper.FileDic[id]).ToList();
                string[] Names(System.Collections.Generic.List<DiskBase> found) => found.Select(f => f.FileName).OrderBy(n => n).ToArray();
                var photo = new System.Collections.Generic.List<FolderType> { FolderType.Photo };
                Assert.Equal(new[] { "Holiday.JPG", "holiday-notes.txt" }, Names(FilterHelper.Search(files, "HOLIDAY")));
                Assert.Equal(new[] { "Holiday.JPG", "small.jpg" }, Names(FilterHelper.Search(files, "", photo)));
                Assert.Equal(new[] { "Holiday.JPG" }, Names(FilterHelper.Search(files, null, photo, FileSizeType.Size_1MB_10MB)));
                Assert.Equal(new[] { "Holiday.JPG", "holiday-notes.txt" }, Names(FilterHelper.Search(files, "", null, FileSizeType.AllSize, new DateTimeFilter { Name = DateTimeType.Recent7Days })));
                var range = new DateTimeFilter { Name = DateTimeType.Customized, StartTime = System.DateTime.Today.AddDays(-45), EndTime = System.DateTime.Today.AddDays(-35) };
                Assert.Equal(new[] { "small.jpg" }, Names(FilterHelper.Search(files, "", null, FileSizeType.AllSize, range)));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ScanTypeChoice_ScansOnlyTheCheckedTypes()
        {
            var folder = ScannedFolder.NewFolder();
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, "p.png"), new byte[10]);
            File.WriteAllText(Path.Combine(folder, "n.txt"), "note");
            var choice = new AnyDataRecovery.ViewModels.ScanFileTypeVM { Partitions = new System.Collections.Generic.List<DiskPartition>() };
            choice.ScanTypes.ForEach(t => t.IsSelected = t.Name == FolderType.Photo);
            choice.ExecuteStartScan.Execute(null);
            try
            {
                Assert.Equal(PageToken.Scan, AnyDataRecovery.ViewModels.VMBase.Navigator.CurrentPage);
                Assert.Same(choice.Partitions, AnyDataRecovery.ViewModels.VMBase.Navigator.CurrentParameter);
                Assert.Equal(0, ScannedFolder.Scan(folder, out var partition, out var roots));
                ScanHistoryHepler.DeleteScanHistory(partition);
                Assert.Equal("p.png", DataParseHelper.FileDic[roots.Item1.ChildFileIds.Single()].FileName);
            }
            finally
            {
                AnyDataRecovery.ViewModels.VMBase.Navigator.GoBack();
                DiskManager.ScanFileTypes = null;
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void PreciseScan_FindsOnlyTheTypedFormatsAndNames()
        {
            var folder = ScannedFolder.NewFolder();
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, "Holiday.jpg"), new byte[10]);
            File.WriteAllBytes(Path.Combine(folder, "work.png"), new byte[10]);
            File.WriteAllText(Path.Combine(folder, "holiday.txt"), "note");
            var partition = new DiskPartition { Uuid = "test-" + Path.GetFileName(folder), DeviceId = folder, MountPoint = Path.GetDirectoryName(folder), ScanFolder = folder, Name = "T" };
            try
            {
                DiskManager.Instance.SetScanPartition(new System.Collections.Generic.List<DiskPartition> { partition }, SearchTextMatcher.GetSearchParam(".JPG, png", "holi", "", ""));
                var roots = DiskManager.Instance.CreateScanRootFolder(ScanHistoryHepler.Instance.Add);
                var done = new System.Threading.ManualResetEventSlim();
                DiskManager.Instance.StartScan(c => done.Set(), null, ScanType.NoPartition);
                Assert.True(done.Wait(60000));
                Assert.Equal("Holiday.jpg", DataParseHelper.FileDic[roots.Item1.ChildFileIds.Single()].FileName);
            }
            finally
            {
                DiskManager.Instance.SetScanPartition(null);
                ScanHistoryHepler.DeleteScanHistory(partition);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void FailedRescan_KeepsThePartitionsEarlierHistory()
        {
            var folder = ScannedFolder.NewFolder();
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "a.txt"), "a");
            Assert.Equal(0, ScannedFolder.Scan(folder, out var partition, out _));
            Directory.Delete(folder, true);
            try
            {
                // The folder is gone, so the rescan of the same partition fails.
                DiskManager.Instance.SetScanPartition(new System.Collections.Generic.List<DiskPartition> { partition });
                DiskManager.Instance.CreateScanRootFolder(ScanHistoryHepler.Instance.Add);
                var done = new System.Threading.ManualResetEventSlim();
                DiskManager.Instance.StartScan(c => done.Set(), null, ScanType.NoPartition);
                Assert.True(done.Wait(60000));
                Assert.Equal(ScanStatus.Failed, DiskManager.Instance.ScanStatus);
                var info = ScanHistoryHepler.GetScanHistoryInfo(partition, true);
                Assert.Equal(1, info.FileCount);
                var roots = DiskManager.Instance.CreateScanRootFolder();
                ScanHistoryHepler.Read(info.SaveFilePath, true, null, null);
                Assert.Equal(1u, roots.Item1.Count);
            }
            finally
            {
                ScanHistoryHepler.DeleteScanHistory(partition);
            }
        }

        [Fact]
        public void EngineClient_LeavesNoMapOrPipeFilesInTheTempFolder()
        {
            var folder = ScannedFolder.NewFolder();
            Directory.CreateDirectory(folder);
            try
            {
                ScannedFolder.Scan(folder, out var partition, out _);
                ScanHistoryHepler.DeleteScanHistory(partition);
                NamedPipeDiskScan.Instance.Dispose();
                var names = "AnyDataRecovery" + System.Diagnostics.Process.GetCurrentProcess().Id;
                System.Threading.Thread.Sleep(500);
                Assert.Empty(Directory.GetFileSystemEntries(Path.GetTempPath()).Where(p => Path.GetFileName(p).Contains(names + "WriteScan") || Path.GetFileName(p).Contains(names + "ReadScan")));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
