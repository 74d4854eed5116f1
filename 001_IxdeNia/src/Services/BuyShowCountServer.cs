/*
 * Sends one request to a count URL built from a product id and the running executable's product
 * version. All members are static. BuyCountuRL must be set before InitServer is called. If the
 * base URL is empty or the version cannot be read, GetServerUrl returns an empty string and no
 * request is sent.
 */
using System;
using System.Diagnostics;
using System.IO;
using IxdeNia.Helpers.Context;

namespace IxdeNia.Services
{
    public class BuyShowCountServer
    {
        internal static string ProducterNmae { get; set; }
        internal static string BuyCountuRL { get; set; }

        internal static void InitServer(int pid)
        {
            try
            {
                string serverurlstring = GetServerUrl(pid);
                if (!string.IsNullOrEmpty(serverurlstring))
                {
                    HttpHelperBase httpclint = new HttpHelperBase();
                    httpclint.GetBuyShowCount(serverurlstring);
                }
            }
            catch (Exception ex)
            {
                AidedBase.LogProt?.Error($"BuyShowCountServer:", ex);
            }
        }

        private static string GetServerUrl(int pid)
        {
            string serverurlstring = string.Empty;
            try
            {
                string version = GetAppVersion();
                if (!string.IsNullOrEmpty(version) && !string.IsNullOrEmpty(BuyCountuRL))
                {
                    // For pid 7, the URL is BuyCountuRL followed by /go?pid=7&a=db&v= and then the
                    // version.
                    serverurlstring = BuyCountuRL + "/go?pid=" + pid + "&a=db&v=" + version;
                }

                // This is logged on every call, including when no URL could be built.
                AidedBase.LogProt?.Info(string.Format("GetServerUrl:Version:{0},url:{1},pid:{2}", version, BuyCountuRL, pid));
            }
            catch (Exception ex)
            {
                AidedBase.LogProt?.Error($"GetServerUrl:", ex);
            }
            return serverurlstring;
        }


        private static string GetAppVersion()
        {
            // This line runs outside the try block, so a failure here is caught by GetServerUrl's
            // handler instead.
            string appRoot = Process.GetCurrentProcess().MainModule.FileName;
            string version = string.Empty;
            try
            {
                if (File.Exists(appRoot))
                {
                    version = FileVersionInfo.GetVersionInfo(appRoot)?.ProductVersion;
                }
            }
            catch (Exception ex)
            {
                AidedBase.LogProt?.Error($"GetAppVersion:", ex);
            }
            return version;
        }


    }
}
