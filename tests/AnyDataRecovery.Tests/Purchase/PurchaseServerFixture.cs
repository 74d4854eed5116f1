using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using IxdeNia.Properties;

namespace AnyDataRecovery.Tests.Purchase
{
    /// <summary>
    /// Starts the purchase-server stand-in on a free 127.0.0.1 port and points 001's settings at it.
    /// Its console is the SMS inbox: "sms PHONE CODE" lines.
    /// </summary>
    public sealed class PurchaseServerFixture : IDisposable
    {
        private readonly Process _server;
        private readonly List<string> _output = new List<string>();

        public PurchaseServerFixture()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            // bin/<Configuration>/net48 of the test project -> the same of the stub
            var outDir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'));
            string exe = Path.GetFullPath(Path.Combine(outDir.FullName, "../../../../../stubs/PurchaseServer/bin", outDir.Parent.Name, outDir.Name, "PurchaseServer.exe"));
            bool mono = Type.GetType("Mono.Runtime") != null;
            _server = Process.Start(new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + port)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            _server.StandardOutput.ReadLine(); // "listening on ..."
            new System.Threading.Thread(() =>
            {
                string line;
                while ((line = _server.StandardOutput.ReadLine()) != null)
                    lock (_output) _output.Add(line);
            }) { IsBackground = true }.Start();

            Settings.Default.HttpUrl = Settings.Default.HttpUrlCommon = "http://127.0.0.1:" + port;
        }

        public string LastSmsCode(string phone)
        {
            for (int i = 0; i < 50; i++)
            {
                lock (_output)
                {
                    string line = _output.FindLast(l => l != null && l.StartsWith("sms " + phone + " "));
                    if (line != null) return line.Split(' ')[2];
                }
                System.Threading.Thread.Sleep(100);
            }
            return null;
        }

        public void Dispose()
        {
            _server.Kill();
            _server.Dispose();
        }
    }
}
