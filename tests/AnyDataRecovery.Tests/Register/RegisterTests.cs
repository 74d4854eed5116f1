using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using CommonRegister.Enums;
using CommonRegister.Helpers;
using CommonRegister.HelpersInternal;
using CommonRegister.Models;
using CommonRegister.Models.HttpJsons;
using Xunit;

namespace AnyDataRecovery.Tests.Register
{
    public class RegisterTests
    {
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void LogOnIsRefusedByTheAccountServerAndStaysUnregistered()
        {
            int port = FreePort();
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AccountServer.exe");
            using (var server = Process.Start(new ProcessStartInfo(exe, port.ToString()) { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                try
                {
                    server.StandardOutput.ReadLine();
                    var request = new LogonRequestJson { username = "someone@example.com", password = "ABCDE-FGHIJ-KLMNO-PQRST-UVWXT" };
                    var url = HttpClientHelper.CombineUrl($"http://127.0.0.1:{port}/", AccountApi.LoginApi);
                    var response = HttpClientHelper.Post(url, ConvertHelper.SerializeObject(request));

                    var user = HttpClientHelper.GetData<LogonResponseData>(response, out int status);
                    Assert.Equal(EnumResultType.VertifyCodeError, ConvertHelper.ConvertHttpCodeToResultType(status));
                    Assert.False(new LogonViewData { UserInfo = user }.IsRegisted);
                }
                finally
                {
                    server.Kill();
                }
            }
        }

        [Fact]
        public void PostHeadersGoOnlyWithTheirOwnRequest()
        {
            int port = FreePort();
            using (var server = new HttpListener())
            {
                server.Prefixes.Add($"http://127.0.0.1:{port}/");
                server.Start();
                var seen = new List<string>();
                var serving = Task.Run(() =>
                {
                    for (int i = 0; i < 2; i++)
                    {
                        var context = server.GetContext();
                        seen.Add(context.Request.Headers["Authorization"]);
                        context.Response.Close();
                    }
                });
                var url = HttpClientHelper.CombineUrl($"http://127.0.0.1:{port}/", AccountApi.DeviceRegisterApi);
                HttpClientHelper.Post(url, "{}", new Dictionary<string, string> { { "Authorization", "Bearer first" } });
                HttpClientHelper.Post(url, "{}");

                Assert.True(serving.Wait(TimeSpan.FromSeconds(30)));
                Assert.Equal(new[] { "Bearer first", null }, seen);
            }
        }

        [Fact]
        public void CodeFormatRules()
        {
            Assert.True(CodeHelper.IsOldVertifyCode("ABC123-DEF456-GHI789-JKL012-12345678"));
            Assert.False(CodeHelper.IsOldVertifyCode("ABC123-DEF456-GHI789-JKL012-1234567"));
            Assert.True(CodeHelper.IsNewVertifyCode("ABCDE-FGHIJ-KLMNO-PQRST-UVWXT"));
            Assert.False(CodeHelper.IsNewVertifyCode("ABCDE-FGHIJ-KLMNO-PQRST"));
            Assert.False(CodeHelper.QuickCheckSN("ABCDE-FGHIJ-KLMNO-PQRST-UVWXT"));
            Assert.False(CodeHelper.QuickCheckSN("ABCDE-FGHIJ-KLMNO-PQRST-UVWX"));
        }

        [Fact]
        public void HttpCodeMapsToResult()
        {
            var cases = new (int Code, EnumResultType Result)[]
            {
                (200, EnumResultType.Success), (101, EnumResultType.Cracked), (401524, EnumResultType.PCLimited),
                (401523, EnumResultType.Expired), (401301, EnumResultType.EmailError), (401100, EnumResultType.VertifyCodeError),
                (401525, EnumResultType.DeviceLimited), (401108, EnumResultType.VertifyFailed), (401, EnumResultType.NetworkError),
                (401522, EnumResultType.BlackList), (401521, EnumResultType.AccountBlackList), (500, EnumResultType.Default),
                (123456, EnumResultType.UnkownException),
            };
            foreach (var c in cases)
            {
                Assert.Equal(c.Result, ConvertHelper.ConvertHttpCodeToResultType(c.Code));
            }
        }
    }
}
