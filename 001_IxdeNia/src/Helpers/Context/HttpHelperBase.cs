/*
 * Wraps blocking HTTP GET calls: each method builds a fresh HttpClient with a fixed User-Agent
 * header, appends the optional query text to the URL, waits synchronously on SendAsync and returns
 * the response body as a string. In the string-returning methods, non-success statuses and caught
 * exceptions come back as an empty string. The two methods that wait with a 15-second bound return
 * the literal "NULL" when that wait runs out, which is distinct from the empty string. The static
 * constructor sets the process-wide TLS version and certificate callback once, before any method
 * runs, and GetBuyShowCount alone runs in the background and returns nothing.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Threading;

namespace IxdeNia.Helpers.Context
{
    public class HttpHelperBase
    {
        /// <summary>
        /// HTTP status 429, Too Many Requests, compared against the numeric status code in
        /// GetProduct.
        /// </summary>
        private const int TooManyRequests = 429;

        static HttpHelperBase()
        {
            // Assigns a process-wide ServicePointManager setting that replaces any protocol list
            // with TLS 1.2 alone, so it reaches every connection made through ServicePointManager
            // in the process, not only these methods.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            // The callback accepts a server certificate only when SslPolicyErrors is None, so any
            // name mismatch, missing certificate or chain error fails the request with an
            // exception.
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
        }

        private static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            return errors == SslPolicyErrors.None;
        }

        /// <summary>
        /// GET with parameters
        /// </summary>
        /// <param name="url">url</param>
        /// <param name="parameters">query appended to url</param>
        public string GetVerifyCode(string url, string parameters = "")
        {
            try
            {
                using (var client = new HttpClient())
                {
                    // The parameters text is concatenated as-is, so it must already carry any
                    // leading question mark and encoding.
                    client.DefaultRequestHeaders.Add("User-Agent", "PostmanRuntime/7.29.2");
                    if (!string.IsNullOrEmpty(parameters))
                    {
                        url += parameters;
                    }
                    using (HttpRequestMessage message = new HttpRequestMessage(HttpMethod.Get, url))
                    {
                        Task<HttpResponseMessage> taskret = client.SendAsync(message, HttpCompletionOption.ResponseContentRead);
                        // Waits at most 15000 ms on the calling thread; this client keeps the
                        // default HttpClient timeout, so this bound is what ends a slow request.
                        bool taskretbool = taskret.Wait(15000);
                        if (!taskretbool)
                        {
                            AidedBase.LogProt?.Info($"Get http error GetVerifyCode Timeout");
                            // Returns the literal text NULL, distinct from the empty string used
                            // for other failures.
                            return "NULL";
                        }
                        if (taskretbool && taskret.Result.IsSuccessStatusCode)
                        {
                            // Reading the body also blocks, and it is outside the 15-second bound.
                            return taskret.Result.Content.ReadAsStringAsync()?.Result;
                        }
                        return string.Empty;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions with this HResult are logged at Info as timeout or network errors;
                // all others are logged at Error with the exception attached.
                if (ex.HResult == -2146233088)
                {
                    AidedBase.LogProt?.Info($"Get http GetVerifyCode: Exception:{ex.Message},errorCode:{ex.HResult}，outTime or Network error");
                }
                else
                {
                    AidedBase.LogProt?.Error($"Get have parameters http error GetVerifyCode:Exception:{ex.Message},errorCode:{ex.HResult}", ex);
                }
                // Reports the failure to GAHelpers with the HResult in the label, for example
                // LocalError_-2146233088.
                GAHelpers.GAReasonOfGetVerifCodeFailed($@"LocalError_{ex.HResult}");
                return string.Empty;
            }
            
        }
        /// <summary>
        /// GET with parameters
        /// </summary>
        /// <param name="url">url</param>
        /// <param name="parameters">query appended to url</param>
        public string GetProduct(string url, string parameters = "")
        {
            try
            {
                if (!string.IsNullOrEmpty(parameters))
                {
                    url += parameters;
                }
                using (var client = new HttpClient())
                {
                    // Here the client enforces the 15-second timeout instead of a bounded Wait, so
                    // a slow request ends in an exception caught below and returns an empty
                    // string, not NULL.
                    client.Timeout = new TimeSpan(0, 0, 15);
                    client.DefaultRequestHeaders.Add("User-Agent", "PostmanRuntime/7.29.2");
                    using (HttpRequestMessage message = new HttpRequestMessage(HttpMethod.Get, url))
                    {
                        Task<HttpResponseMessage> taskret = client.SendAsync(message, HttpCompletionOption.ResponseContentRead);
                        taskret.Wait();
                        // Checked before IsSuccessStatusCode; a 429 without a Retry-After header
                        // falls through and returns empty as a non-success status.
                        if ((int)taskret.Result.StatusCode == TooManyRequests)
                        {
                            AidedBase.LogProt?.Info("GetProduct  status:" + TooManyRequests);
                            if (taskret.Result.Headers.Contains("Retry-After"))
                            {
                                // Parses the header's text as whole seconds; a date-form
                                // Retry-After makes int.Parse throw here, outside the inner try,
                                // so the outer catch turns it into an empty string.
                                int times = int.Parse(taskret.Result.Headers.RetryAfter.ToString());
                                try
                                {
                                    // Blocks the calling thread, for example for 3000 ms after
                                    // Retry-After: 3, and then returns empty without retrying the
                                    // request.
                                    Thread.Sleep(times*1000);
                                }
                                catch
                                {
                                    AidedBase.LogProt?.Info($"GetProduct  status496 Thread.Sleep:{times}");
                                }
                                AidedBase.LogProt?.Info($"GetProduct  status496:{times}");
                                return string.Empty;
                            }

                        }
                        if (taskret.Result.IsSuccessStatusCode)
                        {
                            return taskret.Result.Content.ReadAsStringAsync()?.Result;
                        }
                        return string.Empty;
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex.HResult == -2146233088)
                {
                    AidedBase.LogProt?.Info($"Get http GetProduct: Exception:{ex.Message},errorCode:{ex.HResult}，outTime or Network error");
                }
                else
                {
                    AidedBase.LogProt?.Error($"Get have parameters http error GetProduct:Exception:{ex.Message},errorCode:{ex.HResult}", ex);
                }
                return string.Empty;
            }
            
        }
        /// <summary>
        /// GET with parameters
        /// </summary>
        /// <param name="url">url</param>
        /// <param name="parameters">query appended to url</param>
        public string GetBuyInformation(string url, string parameters = "")
        {
            try
            {
                using (var client = new HttpClient())
                {
                    // Follows the same flow as GetVerifyCode with an extra X-Requested-With
                    // header; failures are reported through GAPaySubmitFailedReason instead.
                    client.DefaultRequestHeaders.Add("X-Requested-With", "XMLHttpRequest");
                    client.DefaultRequestHeaders.Add("User-Agent", "PostmanRuntime/7.29.2");
                    if (!string.IsNullOrEmpty(parameters))
                    {
                        url += parameters;
                    }
                    using (HttpRequestMessage message = new HttpRequestMessage(HttpMethod.Get, url))
                    {
                        Task<HttpResponseMessage> taskret = client.SendAsync(message, HttpCompletionOption.ResponseContentRead);
                        bool taskretbool = taskret.Wait(15000);
                        if (!taskretbool)
                        {
                            AidedBase.LogProt?.Info($"Get http error GetBuyInformation Timeout");
                            return "NULL";
                        }
                        if (taskretbool && taskret.Result.IsSuccessStatusCode)
                        {
                            return taskret.Result.Content.ReadAsStringAsync()?.Result;
                        }
                        return string.Empty;
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex.HResult == -2146233088)
                {
                    AidedBase.LogProt?.Info($"Get http GetBuyInformation: Exception:{ex.Message},errorCode:{ex.HResult}，outTime or Network error");
                }
                else
                {
                    AidedBase.LogProt?.Error($"Get have parameters http error GetBuyInformation:Exception:{ex.Message},errorCode:{ex.HResult}", ex);
                }
                GAHelpers.GAPaySubmitFailedReason($@"LocalError_{ex.HResult}");
                return string.Empty;
            }
        }

        /// <summary>
        /// GET with parameters
        /// </summary>
        /// <param name="url">url</param>
        /// <param name="token">access token</param>
        /// <param name="parameters">query appended to url</param>
        public string GetPayYesOrderDetail(string url, string token, string parameters = "")
        {
            try
            {
                using (var client = new HttpClient())
                {
                    client.Timeout = new TimeSpan(0, 0, 15);
                    // The token is sent as an Access-Token header on the request made by this
                    // client.
                    client.DefaultRequestHeaders.Add("Access-Token", token);
                    client.DefaultRequestHeaders.Add("User-Agent", "PostmanRuntime/7.29.2");
                    if (!string.IsNullOrEmpty(parameters))
                    {
                        url += parameters;
                    }
                    using (HttpRequestMessage message = new HttpRequestMessage(HttpMethod.Get, url))
                    {
                        Task<HttpResponseMessage> taskret = client.SendAsync(message, HttpCompletionOption.ResponseContentRead);
                        // The Wait is unbounded, so the 15-second client timeout is what ends a
                        // hung request, through an exception caught below.
                        taskret.Wait();
                        if (taskret.Result.IsSuccessStatusCode)
                        {
                            return taskret.Result.Content.ReadAsStringAsync()?.Result;
                        }
                        return string.Empty;
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex.HResult == -2146233088)
                {
                    AidedBase.LogProt?.Info($"Get http GetPayYesOrderDetail: Exception:{ex.Message},errorCode:{ex.HResult}，outTime outTime or Network error");
                }
                else if (ex.HResult == -2146233040)
                {
                    AidedBase.LogProt?.Info($"Get http GetPayYesOrderDetail: Exception:{ex.Message},errorCode:{ex.HResult}，Result Prodout");
                }
                else
                {
                    AidedBase.LogProt?.Error($"Get have parameters http error GetPayYesOrderDetail: Exception:{ex.Message},errorCode:{ex.HResult}", ex);
                }
                return string.Empty;
            }
        }
        /// <summary>
        /// GET in the background, result ignored
        /// </summary>
        /// <param name="url"></param>
        public void GetBuyShowCount(string url)
        {
            // Starts a separate task and returns at once; the task is not kept, so callers cannot
            // await it or see its outcome.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    using (var client = new HttpClient())
                    {
                        client.Timeout = new TimeSpan(0, 0, 15);
                        client.DefaultRequestHeaders.Add("User-Agent", "PostmanRuntime/7.29.2");
                        using (HttpRequestMessage message = new HttpRequestMessage(HttpMethod.Get, url))
                        {
                            Task<HttpResponseMessage> taskret = client.SendAsync(message);
                            // The response is awaited only so the request can finish, and it is
                            // then discarded with its status unchecked.
                            taskret.Wait();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Every failure is logged at Info and swallowed, so nothing reaches the
                    // caller.
                    if (ex.HResult == -2146233088)
                    {
                        AidedBase.LogProt?.Info($"Get http GetBuyShowCount: Exception:{ex.Message},errorCode:{ex.HResult}，outTime or Network error");
                    }
                    else
                    {
                        AidedBase.LogProt?.Info($" http error GetBuyShowCount:Exception:{ex.Message},errorCode:{ex.HResult}");
                    }
                }
            });
        }
    }
}
