using System;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Threading.Tasks;
using AnalyticsService;
using AnyDataRecovery.Helper;
using MsgSupportService;
using TS.MsgSupport;
using Xunit;

namespace AnyDataRecovery.Tests.Recovery
{
    [Collection("Relay")]
    public class GaHelperTests
    {
        [Fact]
        public void SendGA_ReachesTheRelayWithTheActionWithoutItsCategory()
        {
            string log = Path.GetTempFileName(), pipeName = "ga" + Guid.NewGuid().ToString("N");
            var server = new GAPipeServer(pipeName, new GAService(log));
            var run = Task.Run(() => server.Run(server.Handle));
            using (var probe = new NamedPipeClientStream(".", pipeName, PipeDirection.Out))
                probe.Connect(5000);
            MsgSupportClient.Close();
            MsgSupportClient.PipeName = pipeName;
            MsgSupportClient.ServicePath = "none";

            GaHelper.SendGA(GACategory.Scan, GAction.Scan_BSectorsCheck, "l", isExit: true);

            Assert.True(run.Wait(5000), "the relay did not end");
            Assert.Contains("type=Multi\tpid=0\tcategory=Scan\taction=BSectorsCheck\tlabel=l\t", File.ReadAllLines(log).Single());
        }
    }
}
