using System.Collections.Generic;
using System.IO;
using AnyDataRecovery.Helper;
using AnyDataRecovery.Tests.Recovery;
using DataRecoveryDLL;
using DataRecoveryParser.Models;
using Xunit;

namespace AnyDataRecovery.Tests.OlderScreens
{
    /// <summary>
    /// The older preview's file recovery (PreviewContent's DataRecovery.RecoveryFile) over the engine stand-in.
    /// </summary>
    public class OldWrapperTests : IClassFixture<ScannedFolder>
    {
        readonly ScannedFolder scanned;

        public OldWrapperTests(ScannedFolder scanned)
        {
            this.scanned = scanned;
            DiskManager.Instance.SetScanPartition(new List<DiskPartition> { scanned.Partition });
        }

        [Fact]
        public void RecoveryFile_SavesTheFoundFilesBytesAtThePath()
        {
            var target = Path.Combine(Path.GetTempPath(), "adr-old-" + System.Guid.NewGuid().ToString("N") + ".txt");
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
        public void RecoveryFile_IntoAFolderThatIsGone_FailsAndWritesNothing()
        {
            var target = Path.Combine(ScannedFolder.NewFolder(), "a.txt");
            var file = new FileDataInfo(ScannedFolder.FileIn(scanned.Roots.Item1, "a.txt"));
            Assert.Equal((int)RECOVERY_RESULT.ERROR_RECOVERY_FAILED, DataRecovery.Instance().RecoveryFile(file, target));
            Assert.False(File.Exists(target));
        }
    }
}
