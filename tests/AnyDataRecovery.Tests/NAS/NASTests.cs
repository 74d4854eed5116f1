using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using AnyDataRecovery.Helper;
using AnyDataRecovery.Models;
using AnyDataRecovery.Tests.Recovery;
using AnyDataRecovery.ViewModels;
using DataRecoveryParser.Models;
using Xunit;

namespace AnyDataRecovery.Tests.NAS
{
    /// <summary>
    /// A share folder of two volumes named to the engine stand-in by its settings, and a listener
    /// on 127.0.0.1 that stands for the NAS's port.
    /// </summary>
    public class NASShare : IDisposable
    {
        public const string User = "nasuser", Password = "naspass";
        public readonly string Folder = ScannedFolder.NewFolder();
        public readonly TcpListener Listener = new TcpListener(IPAddress.Loopback, 0);
        readonly string config = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DataRecoveryEngine.exe.config");
        readonly string configText;

        public NASShare()
        {
            AppConfigHelper.Instance.SetAppSettingValue("DataRecoveryParserPath", "DataRecoveryEngine.exe");
            Directory.CreateDirectory(Path.Combine(Folder, "vol1", "sub"));
            Directory.CreateDirectory(Path.Combine(Folder, "vol2"));
            File.WriteAllText(Path.Combine(Folder, "vol1", "sub", "a.txt"), "hello a");
            File.WriteAllText(Path.Combine(Folder, "vol2", "b.txt"), "hello b");
            File.WriteAllBytes(Path.Combine(Folder, "vol2", "c.bin"), new byte[300]);
            configText = File.ReadAllText(config);
            File.WriteAllText(config, "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><appSettings>"
                + $"<add key=\"NASFolder\" value=\"{Folder}\"/><add key=\"NASUser\" value=\"{User}\"/><add key=\"NASPassword\" value=\"{Password}\"/>"
                + "</appSettings></configuration>");
            Listener.Start();
        }

        public int Port => ((IPEndPoint)Listener.LocalEndpoint).Port;

        public NASServerInfo Server(string password = Password) => new NASServerInfo { Ip = "127.0.0.1", Port = Port, UserName = User, Password = password };

        public void Dispose()
        {
            Listener.Stop();
            NamedPipeNAS.Instance.Dispose();
            File.WriteAllText(config, configText);
            Directory.Delete(Folder, true);
        }
    }

    public class NASTests : IClassFixture<NASShare>
    {
        readonly NASShare share;

        public NASTests(NASShare share)
        {
            this.share = share;
        }

        [Fact]
        public void Connect_PortWhereNothingListens_FailsOnAddressOrPort()
        {
            var closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            var port = ((IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();
            Assert.Equal(ScanErrorCode.NASConnect_Fail_IPOrPort, NamedPipeNAS.Instance.Connect(new NASServerInfo { Ip = "127.0.0.1", Port = port, UserName = NASShare.User, Password = NASShare.Password }));
        }

        [Fact]
        public void Connect_ListeningPortAndItsUser_Succeeds()
        {
            Assert.Equal(ScanErrorCode.CHECK_SUCCESS, NamedPipeNAS.Instance.Connect(share.Server()));
        }

        [Fact]
        public void Connect_WrongPassword_FailsOnUserOrPassword_AndListsNoVolumes()
        {
            Assert.Equal(ScanErrorCode.NASConnect_Fail_PathOrUserOrPassword, NamedPipeNAS.Instance.Connect(share.Server("wrong")));
            Assert.Null(NamedPipeNAS.Instance.Enum());
        }

        [Fact]
        public void Enum_ListsTheSharesSubfoldersAsVolumes()
        {
            Assert.Equal(ScanErrorCode.CHECK_SUCCESS, NamedPipeNAS.Instance.Connect(share.Server()));
            var volumes = NamedPipeNAS.Instance.Enum();
            Assert.Equal(new[] { "vol1", "vol2" }, volumes.Select(v => Path.GetFileName(v.MountPath)));
            Assert.Equal(new[] { "1:", "2:" }, volumes.Select(v => v.MountPoint));
        }

        [Fact]
        public void ConnectPage_RightInput_ConnectsAndGoesToTheNASPage_AndTheNextPageShowsTheSavedConnection()
        {
            var page = new NASConnectPageVM { NASIP = "127.0.0.1", NASPort = share.Port.ToString(), NASUserName = NASShare.User, NASPassword = NASShare.Password };
            VMBase.Navigator.NavigateTo(PageToken.NASConnect);
            page.ExecuteConnect.Execute(null);
            Assert.Equal(NASErrorStatus.CONNECT_CONNECTING, page.ConnectStatus);
            for (var clock = System.Diagnostics.Stopwatch.StartNew(); page.IsLoading && clock.ElapsedMilliseconds < 20000; Thread.Sleep(50))
            {
            }
            Assert.Equal(PageToken.NASScan, VMBase.Navigator.CurrentPage);
            Assert.DoesNotContain(NASShare.Password, File.ReadAllText(new NASConnectStatus().FileName));
            var next = new NASConnectPageVM();
            next.ExecutePageLoaded.Execute(null);
            File.Delete(new NASConnectStatus().FileName);
            Assert.Equal(("127.0.0.1", share.Port.ToString(), NASShare.User, null), (next.NASIP, next.NASPort, next.NASUserName, next.NASPassword));
        }

        [Theory]
        [InlineData("300.1.1.1", "80", "u", "p", NASErrorStatus.ERR_IPERROR)]
        [InlineData("::1", "80", "u", "p", NASErrorStatus.ERR_IPERROR)]
        [InlineData("127.0.0.1", "65536", "u", "p", NASErrorStatus.ERR_PORT)]
        [InlineData("127.0.0.1", "80", "u", " ", NASErrorStatus.ERROR_USERANDPASS)]
        public void ConnectPage_BadInput_ShowsItsErrorUntilCleared(string ip, string port, string user, string password, NASErrorStatus error)
        {
            var page = new NASConnectPageVM();
            page.ExecutePageLoaded.Execute(null);
            (page.NASIP, page.NASPort, page.NASUserName, page.NASPassword) = (ip, port, user, password);
            page.ExecuteConnect.Execute(null);
            Assert.Equal(error, page.ConnectStatus);
            page.ExecuteClearError.Execute(null);
            Assert.Equal(NASErrorStatus.CONNECT_PLEASENAS, page.ConnectStatus);
        }

        [Fact]
        public void StartScan_ScansTheChosenVolumesIntoOneTreeUnderTheShare_AndEachVolumesHistoryListsAndReloadsItsOwnFiles()
        {
            Assert.Equal(ScanErrorCode.CHECK_SUCCESS, NamedPipeNAS.Instance.Connect(share.Server()));
            var page = new NASScanPageVM { NASVoumes = NamedPipeNAS.Instance.Enum() };
            foreach (var volume in page.NASVoumes)
                volume.IsSelected = true;
            page.ExecuteNASVoumeChanged.Execute(null);
            Assert.Equal(2, page.NASSelectCount);
            int ends = 0;
            NASScanPageVM.ScanEnded = code => Interlocked.Increment(ref ends);
            try
            {
                page.ExecuteStartScan.Execute(null);
                Assert.Equal(PageToken.Scan, VMBase.Navigator.CurrentPage);
                var root = page.ScanRoots.Item1;
                // The second volume's files come before its scan ends; the first volume's before it starts.
                for (var clock = System.Diagnostics.Stopwatch.StartNew(); (root.Count < 3 || DiskManager.Instance.IsScaning) && clock.ElapsedMilliseconds < 60000; Thread.Sleep(50))
                {
                }
                Assert.Equal(ScanStatus.Successful, DiskManager.Instance.ScanStatus);
                // The scan page is told once, when the last volume's scan has ended.
                Assert.True(SpinWait.SpinUntil(() => ends > 0, 10000));
                Assert.Equal(1, ends);
                Assert.Equal(3u, root.Count);
                Assert.Equal("vol2", DiskManager.Instance.CurrentScanPartition.Name);
                Assert.Equal(new[] { "vol1", "vol2" }, root.ChildFolderDic.Values.Select(f => f.FileName).OrderBy(n => n));
                Assert.All(DiskManager.Instance.ScanPartitions, p => Assert.Equal(DiskPartitionType.NASVoume, p.PartitionType));
                // The history window lists the machine's partitions' scans (the disks are listed at start) and reloads one.
                Assert.True(DiskManager.Instance.UpdateDiskPartition());
                var history = DiskManager.Instance.GetScanHistory();
                foreach (var (volume, count, size) in new[] { (page.NASVoumes[0], 1, 7), (page.NASVoumes[1], 2, 307) })
                {
                    var saved = history.Single(h => h.Uuid == volume.Uuid);
                    Assert.Equal((count, size), ((int)saved.FileCount, (int)saved.FileSize));
                    DiskManager.Instance.SetScanPartition(new System.Collections.Generic.List<DiskPartition> { saved.Partition });
                    var roots = DiskManager.Instance.CreateScanRootFolder();
                    ScanHistoryHepler.Read(saved.SaveFilePath, saved.IsBaseFilter, null, null);
                    Assert.Equal(((uint)count, (ulong)size), (roots.Item1.Count, roots.Item1.Size ?? 0));
                }
            }
            finally
            {
                NASScanPageVM.ScanEnded = null;
                foreach (var volume in page.NASVoumes)
                    ScanHistoryHepler.DeleteScanHistory(new DiskPartition { Uuid = volume.Uuid });
                NamedPipeDiskScan.Instance.Dispose();
            }
        }
    }
}
