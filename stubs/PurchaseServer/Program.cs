// Stand-in for the purchase servers of 001: HTTP on 127.0.0.1, port from the first argument.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QRCoder;

namespace PurchaseServer
{
    /// <summary>
    /// Serves the goods list, sends SMS codes (to its console), creates orders with a QR code
    /// and answers the order poll, always unpaid: no payment can be made here. Every
    /// answer is HTTP 200 with a "status" field.
    /// </summary>
    internal class Program
    {
        private class Order
        {
            public string Token, Oid;
            public long Created;
        }

        private static readonly object Sync = new object();
        private static readonly Dictionary<string, (string Code, DateTime Sent)> SmsCodes = new Dictionary<string, (string, DateTime)>();
        private static readonly HashSet<string> VerifiedPhones = new HashSet<string>();
        private static readonly Dictionary<string, Order> Orders = new Dictionary<string, Order>();
        private static readonly Random Rng = new Random();
        private static readonly Regex PhoneRule = new Regex(@"^1[1-9]\d{9}$");
        private static JObject _data;
        private static string _baseUrl;
        private static int _showCount;

        private static void Main(string[] args)
        {
            int port = int.Parse(args[0]);
            _data = JObject.Parse(File.ReadAllText(args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "goods.json")));
            _baseUrl = $"http://127.0.0.1:{port}";
            var listener = new HttpListener();
            listener.Prefixes.Add(_baseUrl + "/");
            listener.Start();
            Console.WriteLine("listening on " + _baseUrl);
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                System.Threading.ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        private static void Handle(HttpListenerContext ctx)
        {
            string body;
            int code = 200;
            try
            {
                var q = ctx.Request.QueryString;
                lock (Sync)
                {
                    switch (ctx.Request.Url.AbsolutePath)
                    {
                        case "/api/v1/goods": body = _data["goods"].ToString(Formatting.None); break;
                        case "/v1/sms-code": body = SmsCode(q["phone"]); break;
                        case "/v1/cart": body = Cart(q); break;
                        case "/v1/cart/order": body = OrderDetail(q["token"] ?? ctx.Request.Headers["Access-Token"]); break;
                        case "/go": _showCount++; body = Answer(200, "shown " + _showCount); break;
                        default: code = 404; body = "not found"; break;
                    }
                }
            }
            catch (Exception ex)
            {
                body = Answer(500, ex.Message);
            }
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            ctx.Response.StatusCode = code;
            ctx.Response.ContentType = "application/json; charset=utf-8";
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        private static string Answer(int status, string msg, object data = null)
        {
            var o = new JObject { ["status"] = status, ["msg"] = msg };
            if (data != null) o["data"] = JToken.FromObject(data);
            return o.ToString(Formatting.None);
        }

        /// <summary>
        /// 401 for a malformed phone, 100009 within 60 s of the last code; the code is "sent" to the console.
        /// </summary>
        private static string SmsCode(string phone)
        {
            if (phone == null || !PhoneRule.IsMatch(phone))
                return Answer(401, "invalid phone");
            if (SmsCodes.TryGetValue(phone, out var last) && (DateTime.Now - last.Sent).TotalSeconds < 60)
                return Answer(100009, "too frequent");
            string smsCode = Rng.Next(0, 1000000).ToString("D6");
            SmsCodes[phone] = (smsCode, DateTime.Now);
            Console.WriteLine($"sms {phone} {smsCode}");
            return Answer(200, "ok");
        }

        /// <summary>
        /// Creates an order: 1000 unknown goods, 1001 bad phone, 1002 wrong code, 1005 unknown coupon.
        /// Without an sms_code the phone must have been verified by an earlier cart (QR refresh).
        /// </summary>
        private static string Cart(System.Collections.Specialized.NameValueCollection q)
        {
            string goodsKey = q.AllKeys.FirstOrDefault(k => k != null && k.StartsWith("g["));
            var goods = goodsKey == null ? null : _data["goods"].FirstOrDefault(g => "g[" + (string)g["id"] + "]" == goodsKey) as JObject;
            if (goods == null)
                return Answer(1000, "unknown goods");
            string phone = q["phone"];
            if (phone == null || !PhoneRule.IsMatch(phone))
                return Answer(1001, "invalid phone");
            string sms = q["sms_code"];
            bool verified = sms == null ? VerifiedPhones.Contains(phone) : SmsCodes.TryGetValue(phone, out var sent) && sent.Code == sms;
            if (!verified)
                return Answer(1002, "wrong sms code");
            VerifiedPhones.Add(phone);
            double amount = (double)goods["price"];
            string coupon = q["coupon"];
            if (!string.IsNullOrEmpty(coupon))
            {
                JToken off = _data["coupons"]?[coupon];
                if (off == null)
                    return Answer(1005, "invalid coupon");
                amount = Math.Max(0, amount - (double)off);
            }
            var order = new Order
            {
                Token = Guid.NewGuid().ToString("N"),
                Oid = "SI" + DateTime.Now.ToString("yyyyMMddHHmmss") + Rng.Next(1000, 9999),
                Created = DateTimeOffset.Now.ToUnixTimeSeconds()
            };
            Orders[order.Token] = order;
            string png = Convert.ToBase64String(PngByteQRCodeHelper.GetQRCode(order.Oid, QRCodeGenerator.ECCLevel.M, 5));
            return Answer(200, "ok", new
            {
                custom_oid = order.Oid,
                body = "data:image/png;base64," + png,
                scene = "qrcode",
                token = order.Token,
                create_time = order.Created,
                goods_name = (string)goods["name"],
                amount = amount.ToString("0.00"),
                vendor = "stand-in",
                cart = (int)goods["cart"]
            });
        }

        /// <summary>
        /// Unpaid: status 200 with an empty list; unknown token: 1004.
        /// </summary>
        private static string OrderDetail(string token)
        {
            if (token == null || !Orders.ContainsKey(token))
                return Answer(1004, "order not found");
            return Answer(200, "unpaid", new object[0]);
        }
    }
}
