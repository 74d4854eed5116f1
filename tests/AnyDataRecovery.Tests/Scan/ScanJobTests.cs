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
