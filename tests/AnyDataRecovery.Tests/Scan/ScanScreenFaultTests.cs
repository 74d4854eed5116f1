using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using AnyDataRecovery.Helper;
using AnyDataRecovery.Models;
using AnyDataRecovery.Tests.Recovery;
using DataRecoveryParser.Models;
using Xunit;

namespace AnyDataRecovery.Tests.Scan
{
    /// <summary>
    /// Faults of the scan screens' non-WPF parts: the result tree, the scan history, the engine client.
    /// </summary>
    public class ScanScreenFaultTests
    {
        [Fact]
        public void ResultTree_ReadAndOpenedWhileTheScanAddsFolders_NeverFailsAndListsEachOnce()
        {
            var folder = ScannedFolder.NewFolder();
            for (int i = 0; i < 300; i++)
            {
                Directory.CreateDirectory(Path.Combine(folder, "d" + i));
                File.WriteAllText(Path.Combine(folder, "d" + i, "f.txt"), "f");
            }
            var partition = new DiskPartition { Uuid = "test-" + Path.GetFileName(folder), DeviceId = folder, MountPoint = Path.GetDirectoryName(folder), ScanFolder = folder, Name = "T" };
            try
            {
                DiskManager.Instance.SetScanPartition(new List<DiskPartition> { partition });
                var root = DiskManager.Instance.CreateScanRootFolder(ScanHistoryHepler.Instance.Add).Item1;
                // The list CreateChilds makes (its WPF registration doesn't load under Mono).
                root.Children = new System.Collections.ObjectModel.ObservableCollection<DiskFolder>();
                var done = new ManualResetEventSlim();
                DiskManager.Instance.StartScan(c => done.Set(), started => Assert.True(started), ScanType.NoPartition);
                var deadline = System.DateTime.Now.AddSeconds(60);
                // The scan page opens the root again and again while the scan's reader adds to it (ScanPageVM.OnFolderExpanded).
                while (!done.Wait(0))
                {
                    Assert.True(System.DateTime.Now < deadline, "the scan did not end");
                    // The page reads the folders on its own thread (ScanBaseVM.PathTo, the list, FilesUnder): a copy, never the live values.
                    foreach (var child in root.ChildFolderDic.Values)
                        root.AddChild(child);
                }
                Assert.Equal(300, root.ChildFolderDic.Count);
                Assert.Equal(300, root.Children.Distinct().Count());
                Assert.Equal(300, root.Children.Count);
            }
            finally
            {
                ScanHistoryHepler.DeleteScanHistory(partition);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ScanHistory_AFolderScanOfARoot_IsArchivedInTheHistoryFolderAndListedWithAPartitionForTheFolderThatReloads()
        {
            var folder = ScannedFolder.NewFolder();
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "a.txt"), "a");
            // A folder scan as the home page makes it (the folder is its Uuid); the trailing separator stands for a drive root ("D:\").
            var root = folder + Path.DirectorySeparatorChar;
            var partition = DiskManager.GetFolderPartition(root, DiskPartitionType.Document, null);
            try
            {
                Assert.True(DiskManager.Instance.UpdateDiskPartition());
                DiskManager.Instance.SetScanPartition(new List<DiskPartition> { partition });
                DiskManager.Instance.CreateScanRootFolder(ScanHistoryHepler.Instance.Add);
                var done = new ManualResetEventSlim();
                DiskManager.Instance.StartScan(c => done.Set(), null, ScanType.NoPartition);
                Assert.True(done.Wait(60000));
                Assert.Equal(ScanStatus.Successful, DiskManager.Instance.ScanStatus);
                var saved = DiskManager.Instance.GetScanHistory().Single(h => h.Uuid == root);
                Assert.Equal(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "AnyDataRecovery", "ScanHistory"), Path.GetDirectoryName(saved.SaveFilePath));
                Assert.Equal(new[] { "a.txt" }, Directory.GetFileSystemEntries(folder).Select(Path.GetFileName));
                Assert.Equal(root, saved.Partition.ScanFolder);
                Assert.Equal(DiskPartitionType.Document, saved.Partition.PartitionType);
                // Reloaded as the history window does.
                DiskManager.Instance.SetScanPartition(new List<DiskPartition> { saved.Partition });
                var roots = DiskManager.Instance.CreateScanRootFolder();
                ScanHistoryHepler.Read(saved.SaveFilePath, saved.IsBaseFilter, null, null);
                Assert.Equal(1u, roots.Item1.Count);
            }
            finally
            {
                ScanHistoryHepler.DeleteScanHistory(partition);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void DeviceList_AskedFromTwoThreadsAtOnce_AnswersEveryAsk()
        {
            AppConfigHelper.Instance.SetAppSettingValue("DataRecoveryParserPath", "DataRecoveryEngine.exe");
            var engine = NamedPipeDiskScan.Instance;
            Assert.NotNull(engine.GetDeviceInfo());
            // As at start, when the window's load and the home page ask at once; a lost answer shows after the wait.
            int wait = engine.TimeOut;
            engine.TimeOut = 3000;
            try
            {
                var asks = Enumerable.Range(0, 2).Select(_ => System.Threading.Tasks.Task.Factory.StartNew(() => Enumerable.Range(0, 200).All(i => engine.GetDeviceInfo() != null), System.Threading.Tasks.TaskCreationOptions.LongRunning)).ToArray();
                Assert.All(asks, a => Assert.True(a.Result));
            }
            finally
            {
                engine.TimeOut = wait;
            }
        }

        [Fact]
        public void EngineCheck_WhileTheEngineRuns_KeepsItAndStartsNoSecond()
        {
            AppConfigHelper.Instance.SetAppSettingValue("DataRecoveryParserPath", "DataRecoveryEngine.exe");
            using (var client = new EngineClient())
            {
                int started = client.CheckedPid();
                Assert.Equal(started, client.CheckedPid());
            }
        }

        /// <summary>Asks CheckProcess as InitPipe does when its pipes are not connected.</summary>
        private class EngineClient : NamedPipeBase
        {
            public int CheckedPid()
            {
                Assert.True(CheckProcess());
                return _process.Pid;
            }
        }
    }
}
