using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using AnyDataRecovery.Config;
using AnyDataRecovery.Helper;
using AnyDataRecovery.Tests.Recovery;
using AnyDataRecovery.ViewModels;
using DataRecoveryParser;
using DataRecoveryParser.Helper;
using DataRecoveryParser.Models;
using Xunit;

namespace AnyDataRecovery.Tests.PreviewRecover
{
    /// <summary>
    /// The preview and recover commands of the result and preview screens, as far as they run without
    /// WPF: the preview's temporary file, the save folder set through GlobalParameters, the progress
    /// model over DataParser, the free limit.
    /// </summary>
    [Collection(nameof(ScannedFolder))]
    public class RecoverToFolderTests
    {
        readonly ScannedFolder scanned;
        readonly DiskFile a, b;

        public RecoverToFolderTests(ScannedFolder scanned)
        {
            this.scanned = scanned;
            DiskManager.Instance.SetScanPartition(new List<DiskPartition> { scanned.Partition });
            a = ScannedFolder.FileIn(scanned.Roots.Item1, "a.txt");
            b = ScannedFolder.FileIn(scanned.Roots.Item1.ChildFolderDic.Values.Single(f => f.FileName == "sub"), "b.bin");
        }

        [Fact]
        public void Recover_WritesTheChosenFilesToTheSaveFolderAndReportsTheResult()
        {
            var target = ScannedFolder.NewFolder();
            b.IsChecked = true;
            try
            {
                var previous = RecoveryHelper.SetRecoveryFiles(new List<DiskFile> { a }, target);
                Assert.Contains(b, previous);
                var model = new RecoveryProgressVM();
                int code = -1;
                var done = new ManualResetEventSlim();
                model.CompletedAction = c => { code = c; done.Set(); };
                model.ExecuteLoaded.Execute(null);
                Assert.True(done.Wait(30000), "the recovery did not end");

                Assert.Equal(1, code);
                Assert.True(model.IsCompleted);
                Assert.Equal("100%", model.CompleteText);
                Assert.Equal(target, DataParser.RecoverFolder);
                Assert.Equal("hello a", File.ReadAllText(Path.Combine(target, "a.txt")));
                Assert.False(File.Exists(Path.Combine(target, "b.bin")));
                Assert.Equal(RecoveredType.Partition, GlobalParameters.RecoveredFilesType);
            }
            finally
            {
                Directory.Delete(target, true);
            }
        }

        [Fact]
        public void Stop_EndsTheRecoveryBeforeAllFilesAreWritten()
        {
            var folder = ScannedFolder.NewFolder();
            var target = Directory.CreateDirectory(ScannedFolder.NewFolder()).FullName;
            for (int i = 0; i < 300; i++)
            {
                Directory.CreateDirectory(Path.Combine(folder, "d" + i));
                File.WriteAllText(Path.Combine(folder, "d" + i, "f" + i + ".txt"), "x");
            }
            try
            {
                ScannedFolder.Scan(folder, out var partition, out var roots, null);
                var files = roots.Item1.ChildFolderDic.Values.Select(d => DataParseHelper.FileDic[d.ChildFileIds.Single()]).ToList();
                RecoveryHelper.SetRecoveryFiles(files, target);
                var model = new RecoveryProgressVM();
                var ended = new ManualResetEventSlim();
                EventHandler completed = (s, e) => ended.Set();
                DataParser.RecoveryCompleted += completed;
                model.ExecuteLoaded.Execute(null);
                model.ExecuteStop.Execute(null);
                Assert.True(ended.Wait(30000), "the recovery did not end");
                DataParser.RecoveryCompleted -= completed;

                Assert.True(model.IsCompleted);
                Assert.True(Directory.GetFiles(target).Length < 300);
                ScanHistoryHepler.DeleteScanHistory(partition);
                DiskManager.Instance.SetScanPartition(new List<DiskPartition> { scanned.Partition });
            }
            finally
            {
                Directory.Delete(folder, true);
                if (Directory.Exists(target))
                    Directory.Delete(target, true);
            }
        }

        [Fact]
        public void Preview_WritesTheFilesBytesUnderItsNameForTheViews()
        {
            string path = PreviewHelper.RecoverToTempFile(a);
            try
            {
                Assert.Equal("a.txt", Path.GetFileName(path));
                Assert.Equal("hello a", File.ReadAllText(path));
            }
            finally
            {
                Directory.Delete(Path.GetDirectoryName(path), true);
            }
        }

        [Fact]
        public void AnUnregisteredCopyIsOfferedThePurchaseAndRecoversNothing()
        {
            int offered = 0;
            Assert.False(RecoveryHelper.CanRecover(() => offered++));
            Assert.Equal(1, offered);
        }
    }
}
