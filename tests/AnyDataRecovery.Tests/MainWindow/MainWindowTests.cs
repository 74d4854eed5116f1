using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using AnyDataRecovery.Helper;
using DataRecoveryParser.Helper;
using DataRecoveryParser.Models;
using IxdeNia.Helpers.Context;
using Xunit;

namespace AnyDataRecovery.Tests.MainWindow
{
    using Config = AnyDataRecovery.Helper.Config;

    /// <summary>
    /// The non-WPF pieces under the main window: the registration port the program hands to 001, its settings, and its
    /// scan history table.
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
    }
}
