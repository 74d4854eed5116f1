/*
 * Sends analytics reports through the weblog wrapper, attaching the Pid, Dimension and Mail values
 * held as static state on this class. The async and sync senders build identical arguments: the
 * action name is sent without its category prefix, and exceptions are logged rather than passed to
 * the caller. A register-check handler refreshes Dimension from the current language name before
 * logging the result.
 */
using System;
using Microsoft.Win32;
using DllWrapper.Weblog;
using RegisterAndLog;
using NLog;
using Parser.Helper;
using System.Windows;
using System.Runtime.ExceptionServices;
using System.Security;

namespace AnyDataRecovery.Helper
{
    public static partial class GAHelper
    {
        /// <summary>
        /// Holds 8 on a 64-bit OS and 4 otherwise; this value is inserted into AppName before the
        /// "bit" suffix.
        /// </summary>
        private static readonly int _sysBit = Environment.Is64BitOperatingSystem ? 8 : 4;
        public static readonly string AppId = "UA-00000000-0";
        public static readonly string AppName = string.Format("{0}({1}bit)", App.CombineSiteAppSuffix(), _sysBit);
        public static readonly string Version = Utility.ApplicationDisplayVersion;
        public static readonly string SiteInfo = RegisterInformationHelper.Instance.SiteInfo;
        public static readonly string Channel = RegisterInformationHelper.Instance.Channel;
        public static bool IsRegisterd { get; private set; } = false;

        public static string Dimension { get; private set; }
        public static string Mail { get; private set; }
        public static int Pid { get; private set; }

        /// <summary>
        /// Refreshes Dimension through UpdateDimension so that later reports carry the current
        /// language.
        /// </summary>
        private static void OnCheckRegisterValidEvent(object sender, DllWrapper.Register.RegisterResult state)
        {
            UpdateDimension(LanguageHelper.Instance.LanguageName);
            LoggerHelper.Log.Info($"register email:{Mail},register result:{state}");
        }

        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        public static void SendGAReport(GACategory category, GAction action, string label = "Null")
        {
            try
            {
                // Removes the category prefix from the action name, so an action named Scan_Start
                // under category Scan is sent as "Start".
                WeblogWrapper.Instance().GAReportAsyn(Pid, category.ToString(), action.ToString().Replace($"{category}_", ""), label, Dimension, Mail);
            }
            catch (Exception ex)
            {
                // The failure is logged and swallowed. HandleProcessCorruptedStateExceptions lets
                // this catch receive corrupted-state exceptions as well.
                LogManager.GetCurrentClassLogger().Error<Exception>(ex);
            }
        }

        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        public static void SendGAReportSync(GACategory category, GAction action, string label = "Null")
        {
            try
            {
                // Waits for the report call to return. The arguments are the same as in
                // SendGAReport.
                WeblogWrapper.Instance().GAReport(Pid, category.ToString(), action.ToString().Replace($"{category}_", ""), label, Dimension, Mail);
            }
            catch (Exception ex)
            {
                LogManager.GetCurrentClassLogger().Error<Exception>(ex);
            }
        }
    }
}
