using System.IO;
using AnyDataRecovery.Helper;
using CommonRegister.Helpers;
using CYSAREX.Language;
using IxdeNia.Helpers;
using TS.Base;
using UpdateCom.Helpers;

namespace AnyDataRecovery
{
    /// <summary>
    /// What the libraries ask of their host at start: 001 its log, analytics and registration ports and its link events,
    /// 003 its browser, log and link actions, 008 its log.
    /// </summary>
    public partial class App : LifeApplication
    {
        public LifeApplication.ApplicationExitType ExitType { get; set; }

        internal static void InitHost()
        {
            // 001: purchase
            RalvoTraPurchaseInitHelper.InitLogger(new NLogBase("IxdeNia"));
            RalvoTraPurchaseInitHelper.InitGABase(new HostGA());
            RalvoTraPurchaseInitHelper.InitRegisters(new RegistersPort());
            RalvoTraPurchaseInitHelper.FeedBackFunc += () => FeedBackHelper.ShowFeedBackWin(LanguageService.Instance.CurrentLanguage.Culture, GaHelper.Pid, string.Empty, Current.MainWindow);
            RalvoTraPurchaseInitHelper.JumpWebBuyFunc += () => BrowserHelper.OpenHyperlink(BrowserHelper.GetLink("PurchaseUri"));
            RalvoTraPurchaseInitHelper.PrivacyPolicyFunc += () => BrowserHelper.OpenHyperlink(BrowserHelper.GetLink("PrivacyPolicyUri"));
            RalvoTraPurchaseInitHelper.UserAgreementFunc += () => BrowserHelper.OpenHyperlink(BrowserHelper.GetLink("UserAgreementUri"));

            // 003: registration
            ResourceDictionaryHelper.InitLogger(new NLogBase("CommonRegister"));
            CommonUrlAction.OpenBrowserAction = BrowserHelper.OpenHyperlink;
            CommonUrlAction.CompressLog = CompressLog;
            CommonUrlAction.CustomerCenterAction += () => BrowserHelper.OpenHyperlink(BrowserHelper.GetLink("CustomerCenterUri"));
            CommonUrlAction.SupportAction += () => BrowserHelper.OpenHyperlink(BrowserHelper.GetLink("SupportUri"));
            CommonUrlAction.OrderFAQAction += () => BrowserHelper.OpenHyperlink(BrowserHelper.GetLink("OrderFAQUri"));
            CommonUrlAction.GACollectAction = (category, action, label) => GaHelper.SendGA(GaHelper.Site, category, action, label, GaHelper.Dimension);

            // 008: update
            UpdateCom.Helpers.LogHelper.InitLogger(new NLogBase("UpdateCom"));
        }

        /// <summary>
        /// The folder of the program's log files, for the feedback mail: 003 copies its log files and zips them beside them.
        /// </summary>
        private static string CompressLog()
        {
            Directory.CreateDirectory(ExceptionLog.LogFolder);
            return ExceptionLog.LogFolder;
        }

        /// <summary>
        /// 001's analytics port over the program's analytics.
        /// </summary>
        private class HostGA : IGABase
        {
            public void SendEvent(string category, string action, string label)
            {
                GaHelper.SendGA(GaHelper.Site, category, action, label, GaHelper.Dimension);
            }
        }
    }
}
