using System;
using System.IO;
using System.IO.Pipes;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AnalyticsService;
using MsgSupportService;
using preuninstall.Helper;
using TS.MsgSupport;
using Xunit;

namespace AnyDataRecovery.Tests.Relay
{
    /// <summary>006's pipe server with the analytics stand-in, fed by the TS.MsgSupport client; one at a time.</summary>
    [Collection("Relay")]
    public class RelayTests
    {
        private readonly string _log = Path.GetTempFileName();
        private readonly GAPipeServer _server;
        private readonly Task _run;

        public RelayTests()
        {
            string pipeName = "relay" + Guid.NewGuid().ToString("N");
            _server = new GAPipeServer(pipeName, new GAService(_log));
            _run = Task.Run(() => _server.Run(_server.Handle));
            using (NamedPipeClientStream probe = new NamedPipeClientStream(".", pipeName, PipeDirection.Out))
            {
                probe.Connect(5000);
            }
            MsgSupportClient.Close();
            MsgSupportClient.PipeName = pipeName;
            MsgSupportClient.ServicePath = "none";
        }

        private string[] Lines()
        {
            Assert.True(_run.Wait(5000), "IsExit did not end the loop");
            return File.ReadAllLines(_log);
        }

        [Fact]
        public void FramedEventReachesServiceAndExitFlushesAndEndsLoop()
        {
            Assert.True(MsgSupportClient.Send(new GAPipeMsg { GAType = GAType.Multi, Info = new GAInfo { Pid = 7, Category = "Scan", Action = "Start",
                Label = "l", Account = "a@b", Labels = new Dictionary<string, string> { { "k", "v" } }, StepNum = 2 } }));
            Assert.False(_run.IsCompleted);
            MsgSupportClient.Send(new GAPipeMsg { IsExit = true });
            Assert.Equal(new[] { "type=Multi\tpid=7\tcategory=Scan\taction=Start\tlabel=l\tdimension=\taccount=a@b\tga4id=\tlabels=k:v\tfunc=\tevent=\tstep=2" }, Lines());
        }

        [Fact]
        public void LoginAccountGoesWithLaterEventsUntilLogout()
        {
            _server.Handle(new GAPipeMsg { GAType = GAType.Login, IsLogin = true, Info = new GAInfo { Account = "me@x" } });
            _server.Handle(new GAPipeMsg { Info = new GAInfo { Action = "a1", Account = "NULL" } });
            _server.Handle(new GAPipeMsg { GAType = GAType.Login, IsLogin = false });
            _server.Handle(new GAPipeMsg { Info = new GAInfo { Action = "a2", Account = "NULL" }, IsExit = true });
            string[] lines = Lines();
            Assert.Contains("account=me@x", lines[0]);
            Assert.Contains("account=NULL", lines[1]);
        }

        [Fact]
        public void NullAndEmptyMessagesSendNothing()
        {
            _server.Handle(null);
            MsgSupportClient.Send(new GAPipeMsg());
            MsgSupportClient.Send(new GAPipeMsg { IsExit = true });
            Assert.Empty(Lines());
        }

        [Fact]
        public void PreuninstallSendsUninstallEventWithReasonAndClosesRelay()
        {
            preuninstall.Program.Main(new[] { "price" });
            string line = Lines().Single();
            Assert.Contains("category=CorePublicModule\taction=Uninstall\tlabel=Price", line);
            Assert.Contains("$IsRegistered=False$", line);
        }
    }

    [Collection("Relay")]
    public class PreuninstallSettingsTests
    {
        [Fact]
        public void AppSettingsAreWrittenToTheExeConfigAndReadTyped()
        {
            string exe = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".exe");
            File.WriteAllText(exe, "");
            AppConfigHelper config = AppConfigHelper.Instance;
            config.Init(exe);
            Assert.Equal(7, config.GetAppSettingValue("Count", 7));
            config.SetAppSettingValue("Count", "3");
            config.SetAppSettingValue("IsRegister", "true");
            config.SetAppSettingValue("Count", "4");
            config.Init(exe);
            Assert.Equal(4, config.GetAppSettingValue("Count", 0));
            Assert.True(config.IsRegister);
            config.SetAppSettingValue("Count", "x");
            Assert.Equal(9, config.GetAppSettingValue("Count", 9));
        }
    }
}
