/*
 * Builds analytics event records and sends them to MsgSupportClient wrapped in GAPipeMsg messages.
 * The static constructor sets AppVersion to the built-in version, Pid to the current process id,
 * and SiteConfig to a fresh dictionary. UpdateGAInfo builds the Dimension string from the app
 * name, AppConfigHelper's IsRegister and AppVersion, so events sent before it carry a null
 * Dimension. Both SendGA overloads go through NewInfo, which stamps Pid, category, the trimmed
 * action and the current Dimension onto a new GAInfo.
 */
using System;
using System.Collections.Generic;
using TS.MsgSupport;
using MsgSupportService;
using System.Net.NetworkInformation;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace preuninstall.Helper
{
    public static partial class GaHelper
    {
        private static readonly int AppVersionIntDoNotUse = HasInternetAccess() ? 64 : 32;
        private static string _author = "";
        private static string _campaignName = "";
        private static int _campaignId = 0;
        private static string _pageWidth;
        private static Version _builtInAppVersion = new Version(9, 7, 2, 0);
        public static string Dimension { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }
        public static int Pid { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }
        public static Version AppVersion { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }
        public static bool DiplayDiscountCode { [MethodImpl(MethodImplOptions.NoInlining)] get; }

        private static Dictionary<string, bool> _siteConfigMapToIsSupport;
        public static Dictionary<string, bool> SiteConfig { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        private static readonly Dictionary<string, string> _tabNoAndCampaignMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            {"1","1" },
            {"10","10" },
            {"4","4" },
            {"6","5" },
            {"2","2" },
            {"8","8" },
            {"3","3" },
            {"16","11" },
            {"7","7" },
            {"9","9" },
        };

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async void UpdateGAInfo(string appName)
        {
            Dimension = string.Format("App={0}$IsRegistered={1}$Version={2}", appName, AppConfigHelper.Instance.IsRegister, AppVersion);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SendGA(GACategory category, GAction action, string label = "Null", bool isExit = false)
        {
            // Dimension is copied into the GAInfo when it is built, so a later UpdateGAInfo does
            // not change events already created.
            GAInfo info = NewInfo(category, action);
            info.Label = label;
            // Without a label argument the literal text "Null" is sent; isExit is passed through
            // unchanged in the message.
            MsgSupportClient.Send(new GAPipeMsg { Info = info, IsExit = isExit });
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SendGA(GACoreFuncName funcName, GACoreEventType eventType, GACategory category, GAction action)
        {
            GAInfo info = NewInfo(category, action);
            info.CoreFuncName = funcName.ToString();
            info.EventType = eventType.ToString();
            // Only core-function events set GAType explicitly; the other overload leaves it at the
            // message's default and sets a label instead.
            MsgSupportClient.Send(new GAPipeMsg { GAType = GAType.CoreFunc, Info = info });
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GenerateSiteConfig()
        {
            // The values are copied into a new dictionary, so changes to SiteConfig do not reach
            // _siteConfigMapToIsSupport, and a null source yields an empty dictionary.
            SiteConfig = new Dictionary<string, bool>(_siteConfigMapToIsSupport ?? new Dictionary<string, bool>());
        }
        /// <summary>
        /// The action goes without its "{category}_" prefix.
        /// </summary>
        private static GAInfo NewInfo(GACategory category, GAction action)
        {
            // For category Foo and action Foo_Click the action sent is "Click"; Replace removes
            // "Foo_" wherever it occurs in the name, not only at the start.
            return new GAInfo { Pid = Pid, Category = category.ToString(), Action = action.ToString().Replace($"{category}_", ""), Dimension = Dimension };
        }
        #region 静态构造函数
        [MethodImpl(MethodImplOptions.NoInlining)]
        static GaHelper()
        {
            // AppVersion starts at the built-in version, and Pid is read once for the life of the
            // process.
            AppVersion = _builtInAppVersion;
            Pid = Process.GetCurrentProcess().Id;
            GenerateSiteConfig();
        }
        #endregion
        #region 释放资源
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Dispose()
        {
            // This closes the shared client that both SendGA overloads send through.
            MsgSupportClient.Close();
        }
        #endregion
    }
}
