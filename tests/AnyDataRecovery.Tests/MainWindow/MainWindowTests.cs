using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading;
using AnyDataRecovery.Helper;
using AnyDataRecovery.Models;
using AnyDataRecovery.Tests.Recovery;
using DataRecoveryParser.Helper;
using DataRecoveryParser.Models;
using IxdeNia.Helpers.Context;
using Xunit;

namespace AnyDataRecovery.Tests.MainWindow
{
    using Config = AnyDataRecovery.Helper.Config;

    /// <summary>
    /// The non-WPF pieces under the main window: the registration port the program hands to 001, its settings, its
    /// scan history table, and the disconnected-device flag its bar follows.
    /// </summary>
    public class MainWindowTests
    {
        [Fact]
        public void PurchaseActivationIsRefusedByTheLicenceAndStaysUnregistered()
        {
            AidedBase.RegistersPort = new RegistersPort();

            Assert.False(AidedBase.RegistersPort.IEmailAndCodeRegister("someone@example.com", "ABCDE-FGHIJ-KLMNO-PQRST-UVWXT"));
            Assert.False(AidedBase.RegistersPort.IsEmailRegister);
        }

        [Fact]
        public void ClosingPromptChoiceIsKeptInTheProgramsConfig()
        {
            bool before = Config.NotShowClosingPrompt;
            try
            {
                Config.NotShowClosingPrompt = true;
                var saved = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings["NotShowClosingPrompt"];
                Assert.Equal(bool.TrueString, saved.Value);
                Assert.True(Config.NotShowClosingPrompt);
            }
            finally
            {
                Config.NotShowClosingPrompt = before;
            }
        }

        [Fact]
        public void ImportedHistoryTableKeepsOnlyScansWhoseArchiveIsThere()
        {
            string folder = Path.Combine(Path.GetTempPath(), "adr-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var kept = new DiskPartition { Uuid = "test-kept-" + Guid.NewGuid().ToString("N") };
            var gone = new DiskPartition { Uuid = "test-gone-" + Guid.NewGuid().ToString("N") };
            try
            {
                string archive = Path.Combine(folder, "kept.zip");
                File.WriteAllBytes(archive, new byte[400]);
                var table = new List<ScanHistory>
                {
                    new ScanHistory { Uuid = kept.Uuid, SaveFilePath = archive, FileCount = 2 },
                    new ScanHistory { Uuid = gone.Uuid, SaveFilePath = Path.Combine(folder, "gone.zip"), FileCount = 3 },
                };
                string exported = Path.Combine(folder, "history.atk");
                File.WriteAllText(exported, table.SerializeJson());

                ScanHistoryHepler.UpdateHistoryData(exported);

                var list = ScanHistoryHepler.GetScanHistorys(new List<DiskPartition> { kept, gone });
                var history = Assert.Single(list);
                Assert.Same(kept, history.Partition);
                Assert.Equal(2, history.FileCount);
                Assert.Contains(kept.Uuid, File.ReadAllText(Config.HistoryTableDBFilePath));
            }
            finally
            {
                ScanHistoryHepler.DeleteScanHistory(kept);
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
        }

        [Fact]
        public void DeviceListRefreshedWhileTheScannedPartitionIsGone_MarksItDisconnectedUntilItIsBackOrTheScanStops()
        {
            string folder = ScannedFolder.NewFolder();
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "a.txt"), "a");
            Assert.True(DiskManager.Instance.UpdateDiskPartition());
            string listed = DiskManager.Instance.AllPartitons.First().MountPoint;
            string removed = Path.Combine(folder, "removed-drive");
            var partition = new DiskPartition { Uuid = "test-" + Path.GetFileName(folder), DeviceId = folder, MountPoint = removed, ScanFolder = folder, Name = "T" };
            // What the main window's model follows.
            var seen = new List<bool>();
            System.ComponentModel.PropertyChangedEventHandler bar = (s, e) =>
            {
                if (e.PropertyName == nameof(DiskManager.IsDisconnected))
                    seen.Add(DiskManager.Instance.IsDisconnected);
            };
            DiskManager.Instance.PropertyChanged += bar;
            // The device hook refreshes the list while the scan runs (here as it starts): gone, back, gone again.
            Action hook = () =>
            {
                DiskManager.Instance.UpdateDiskPartition();
                partition.MountPoint = listed;
                DiskManager.Instance.UpdateDiskPartition();
                partition.MountPoint = removed;
                DiskManager.Instance.UpdateDiskPartition();
            };
            DiskManager.Instance.StartDeepScanChanged += hook;
            try
            {
                var done = new ManualResetEventSlim();
                DiskManager.Instance.SetScanPartition(new List<DiskPartition> { partition });
                DiskManager.Instance.CreateScanRootFolder(ScanHistoryHepler.Instance.Add);
                DiskManager.Instance.StartScan(c => done.Set(), null, ScanType.NoPartition);
                Assert.True(done.Wait(60000), "the scan did not end");
                Assert.Equal(new[] { true, false, true }, seen);
                Assert.True(DiskManager.Instance.IsDisconnected);

                DiskManager.Instance.StopScan();
                Assert.False(DiskManager.Instance.IsDisconnected);
            }
            finally
            {
                DiskManager.Instance.StartDeepScanChanged -= hook;
                DiskManager.Instance.PropertyChanged -= bar;
                DiskManager.Instance.StopScan();
                ScanHistoryHepler.DeleteScanHistory(partition);
                Directory.Delete(folder, true);
            }
        }
    }
}
