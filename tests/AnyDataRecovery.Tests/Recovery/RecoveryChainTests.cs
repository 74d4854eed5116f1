using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using AnyDataRecovery.Helper;
using AnyDataRecovery.Models;
using DataRecoveryParser;
using DataRecoveryParser.Helper;
using DataRecoveryParser.Models;
using Xunit;

// The parser's tables and the engine clients are process-wide: no two tests may use them at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AnyDataRecovery.Tests.Recovery
{
    /// <summary>
    /// A folder of two files scanned once through DiskManager and the engine stand-in.
    /// </summary>
    public class ScannedFolder : IDisposable
    {
        public readonly string Folder = NewFolder();
        public readonly DiskPartition Partition;
        public readonly Tuple<DiskFolder, DiskFolder> Roots;
        public readonly int Code;

        public ScannedFolder()
        {
            AppConfigHelper.Instance.SetAppSettingValue("DataRecoveryParserPath", "DataRecoveryEngine.exe");
            Directory.CreateDirectory(Path.Combine(Folder, "sub"));
            File.WriteAllText(Path.Combine(Folder, "a.txt"), "hello a");
            File.WriteAllBytes(Path.Combine(Folder, "sub", "b.bin"), new byte[300]);
            Code = Scan(Folder, out Partition, out Roots);
        }

        public static string NewFolder() => Path.Combine(Path.GetTempPath(), "adr-" + Guid.NewGuid().ToString("N"));

        /// <summary>Scans the folder as the program does; afterStart runs once the scan has started.</summary>
        public static int Scan(string folder, out DiskPartition partition, out Tuple<DiskFolder, DiskFolder> roots, Action afterStart = null)
        {
            partition = new DiskPartition { Uuid = "test-" + Path.GetFileName(folder), DeviceId = folder, MountPoint = Path.GetDirectoryName(folder), ScanFolder = folder, Name = "T" };
            int code = int.MinValue;
            var done = new ManualResetEventSlim();
            DiskManager.Instance.SetScanPartition(new List<DiskPartition> { partition });
            roots = DiskManager.Instance.CreateScanRootFolder(ScanHistoryHepler.Instance.Add);
            DiskManager.Instance.StartScan(c => { code = c; done.Set(); }, null, ScanType.NoPartition);
            afterStart?.Invoke();
            Assert.True(done.Wait(60000), "the scan did not end");
            return code;
        }

        public static DiskFile FileIn(DiskFolder folder, string name)
        {
            return folder.ChildFileIds.Select(id => DataParseHelper.FileDic[id]).Single(f => f.FileName == name);
        }

        public void Dispose()
        {
            ScanHistoryHepler.DeleteScanHistory(Partition);
            NamedPipeDiskScan.Instance.Dispose();
            NamedPipeDiskPreview.Instance.Dispose();
            Directory.Delete(Folder, true);
        }
    }

    /// <summary>
    /// The classes that share the one scanned folder: its Dispose ends the engine clients for the process.
    /// </summary>
    [CollectionDefinition(nameof(ScannedFolder))]
    public class ScannedFolderCollection : ICollectionFixture<ScannedFolder>
    {
    }

    [Collection(nameof(ScannedFolder))]
    public class RecoveryChainTests
    {
        readonly ScannedFolder scanned;
        readonly DiskFile a, b;

        public RecoveryChainTests(ScannedFolder scanned)
        {
            this.scanned = scanned;
            DiskManager.Instance.SetScanPartition(new List<DiskPartition> { scanned.Partition });
            a = ScannedFolder.FileIn(scanned.Roots.Item1, "a.txt");
            b = ScannedFolder.FileIn(scanned.Roots.Item1.ChildFolderDic.Values.Single(f => f.FileName == "sub"), "b.bin");
        }

        [Fact]
        public void ListDisks_GivesThisMachinesVolumes()
        {
            Assert.True(DiskManager.Instance.UpdateDiskPartition());
            Assert.NotEmpty(DiskManager.Instance.AllDisks);
            Assert.NotEmpty(DiskManager.Instance.AllPartitons);
        }

        [Fact]
        public void ScanFolder_PutsItsFilesInTheResultTreeWithTheirSizes()
        {
            Assert.Equal(0, scanned.Code);
            Assert.Equal(2u, scanned.Roots.Item1.Count);
            Assert.Equal(7ul, a.Size);
            Assert.Equal(300ul, b.Size);
            Assert.Equal(2u, scanned.Roots.Item2.Count);
        }

        [Fact]
        public void StopScan_EndsTheScanAsStopped()
        {
            var folder = ScannedFolder.NewFolder();
            for (int i = 0; i < 300; i++)
            {
                Directory.CreateDirectory(Path.Combine(folder, "d" + i));
                File.WriteAllText(Path.Combine(folder, "d" + i, "f.txt"), "x");
            }
            try
            {
                Assert.Equal(1, ScannedFolder.Scan(folder, out var partition, out var roots, DiskManager.Instance.StopScan));
                Assert.Equal(ScanStatus.Stop, DiskManager.Instance.ScanStatus);
                Assert.True(roots.Item1.Count < 300);
                ScanHistoryHepler.DeleteScanHistory(partition);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ScanHistory_IsSavedAndReadBackIntoANewTree()
        {
            var info = ScanHistoryHepler.GetScanHistoryInfo(scanned.Partition, true);
            Assert.Equal(2, info.FileCount);
            var roots = DiskManager.Instance.CreateScanRootFolder();
            ScanHistoryHepler.Read(info.SaveFilePath, true, null, null);
            Assert.Equal(2u, roots.Item1.Count);
            Assert.Equal(7ul, ScannedFolder.FileIn(roots.Item1, "a.txt").Size);
        }

        [Fact]
        public void Preview_GivesAFilesBytes()
        {
            Assert.Equal(1, NamedPipeDiskPreview.Instance.RecoverToBuffer(a.ToProtoBuf(scanned.Partition, null), out var bytes));
            Assert.Equal("hello a", Encoding.UTF8.GetString(bytes));
        }

        [Fact]
        public void Recover_WritesTheCheckedFilesUnderFreeNames()
        {
            var target = ScannedFolder.NewFolder();
            try
            {
                Recover(target, a, b);
                Assert.Equal("hello a", File.ReadAllText(Path.Combine(target, "a.txt")));
                Assert.Equal(300, new FileInfo(Path.Combine(target, "b.bin")).Length);
                Recover(target, a);
                Assert.Equal("hello a", File.ReadAllText(Path.Combine(target, "a_1.txt")));
            }
            finally
            {
                Directory.Delete(target, true);
            }
        }

        static void Recover(string folder, params DiskFile[] files)
        {
            foreach (var file in DataParseHelper.FileDic.Values)
                file.IsChecked = files.Contains(file);
            DataParser.RecoverFolder = folder;
            var done = new ManualResetEventSlim();
            EventHandler completed = (s, e) => done.Set();
            DataParser.RecoveryCompleted += completed;
            DataParser.StartRecoverFiles();
            Assert.True(done.Wait(30000), "the recovery did not end");
            DataParser.RecoveryCompleted -= completed;
        }
    }
}
