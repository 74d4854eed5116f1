using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using AnyDataRecovery.Helper;
using AnyDataRecovery.Tests.Recovery;
using DataRecoveryDLL;
using DataRecoveryParser.Models;
using Xunit;

namespace AnyDataRecovery.Tests.OlderScreens
{
    /// <summary>
    /// A folder scanned with engine clients of its own: a client another class disposed is dropped first, and this class's
    /// clients are dropped at its end, so the next user of Instance gets a live one.
    /// </summary>
    public class FreshScannedFolder : IDisposable
    {
        public readonly string Folder = ScannedFolder.NewFolder();
        public readonly DiskPartition Partition;
        public readonly Tuple<DiskFolder, DiskFolder> Roots;

        public FreshScannedFolder()
        {
            DropClients();
            AppConfigHelper.Instance.SetAppSettingValue("DataRecoveryParserPath", "DataRecoveryEngine.exe");
            Directory.CreateDirectory(Folder);
            File.WriteAllText(Path.Combine(Folder, "a.txt"), "hello a");
            Assert.Equal(0, ScannedFolder.Scan(Folder, out Partition, out Roots));
        }

        static void DropClients()
        {
            foreach (var type in new[] { typeof(NamedPipeDiskScan), typeof(NamedPipeDiskPreview) })
            {
                var field = type.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
                (field.GetValue(null) as IDisposable)?.Dispose();
                field.SetValue(null, null);
            }
        }

        public void Dispose()
        {
            ScanHistoryHepler.DeleteScanHistory(Partition);
            DropClients();
            Directory.Delete(Folder, true);
        }
    }

    /// <summary>
    /// The older preview's file recovery (PreviewContent's DataRecovery.RecoveryFile) over the engine stand-in.
    /// </summary>
    public class OldWrapperTests : IClassFixture<FreshScannedFolder>
    {
        readonly FreshScannedFolder scanned;

        public OldWrapperTests(FreshScannedFolder scanned)
        {
            this.scanned = scanned;
            DiskManager.Instance.SetScanPartition(new List<DiskPartition> { scanned.Partition });
        }

        [Fact]
        public void RecoveryFile_SavesTheFoundFilesBytesAtThePath()
        {
            var target = Path.Combine(Path.GetTempPath(), "adr-old-" + Guid.NewGuid().ToString("N") + ".txt");
            try
            {
                var file = new FileDataInfo(ScannedFolder.FileIn(scanned.Roots.Item1, "a.txt"));
                Assert.Equal((int)RECOVERY_RESULT.RESULT_SUCCESS, DataRecovery.Instance().RecoveryFile(file, target));
                Assert.Equal("hello a", File.ReadAllText(target));
            }
            finally
            {
                File.Delete(target);
            }
        }

        [Fact]
        public void KeywordSearch_FindsTheScannedFileByPartOfItsNameInAnyCase()
        {
            SearchManager.Instance().StartSearch("A.T");
            var found = Assert.Single(SearchManager.Instance().GetResult(), f => f.FullPath.StartsWith(scanned.Folder));
            Assert.Equal("a.txt", found.Name);
            Assert.Equal(7ul, found.Size);
        }

        [Fact]
        public void RecoveryFile_IntoAFolderThatIsGone_FailsAndWritesNothing()
        {
            var target = Path.Combine(ScannedFolder.NewFolder(), "a.txt");
            var file = new FileDataInfo(ScannedFolder.FileIn(scanned.Roots.Item1, "a.txt"));
            Assert.Equal((int)RECOVERY_RESULT.ERROR_RECOVERY_FAILED, DataRecovery.Instance().RecoveryFile(file, target));
            Assert.False(File.Exists(target));
        }
    }
}
