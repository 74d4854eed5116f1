// Stand-in for the account (sign-in) server of 003: HTTP on 127.0.0.1, port from the first argument; refuses every account.
using System;
using System.Net;
using System.Text;
using System.Threading;

namespace AccountServer
{
    /// <summary>
    /// Answers the account API that 003 calls. No account exists here, so every call is refused the
    /// way the server does it: HTTP 200 with the {code,msg,data} envelope, code 401100 and empty data.
    /// </summary>
    internal class Program
    {
        private static readonly string[] Routes =
        {
            "POST /api/v1/account/dl-login",
            "GET /api/v1/account/refresh-auth",
            "GET /api/v1/device/records",
            "POST /api/v1/device/register",
            "GET /api/v1/dl-orders",
            "GET /api/v1/dl-products",
        };

        private static void Main(string[] args)
        {
            string baseUrl = $"http://127.0.0.1:{int.Parse(args[0])}/";
            var listener = new HttpListener();
            listener.Prefixes.Add(baseUrl);
            listener.Start();
            Console.WriteLine("listening on " + baseUrl);
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        private static void Handle(HttpListenerContext ctx)
        {
            string route = ctx.Request.HttpMethod + " " + ctx.Request.Url.AbsolutePath.TrimEnd('/');
            Console.WriteLine(route);
            string body = "";
            if (Array.IndexOf(Routes, route) < 0)
            {
                ctx.Response.StatusCode = 404;
            }
            else
            {
                body = "{\"code\":401100,\"msg\":\"account or code not accepted\",\"data\":\"\"}";
                ctx.Response.ContentType = "application/json";
            }
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }
    }
}
