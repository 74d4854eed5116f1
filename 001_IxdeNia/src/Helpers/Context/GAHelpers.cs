using System;

namespace IxdeNia.Helpers.Context
{
    /// <summary>
    /// Analytics events of the purchase dialogs; each is handed to the host's IGABase port.
    /// </summary>
    internal static class GAHelpers
    {
        private const string Category = "Purchase";

        /// <summary>
        /// True until the dialog is first opened for the current product.
        /// </summary>
        internal static bool _isFirstStrat = true;

        private static void Send(string action, string label = "")
        {
            try
            {
                AidedBase.GABasePort?.SendEvent(Category, action, label);
            }
            catch (Exception ex)
            {
                AidedBase.LogProt?.Error("GAHelpers " + action + ":", ex);
            }
        }

        private static string SecondsSince(DateTime start) => ((int)(DateTime.Now - start).TotalSeconds).ToString();

        internal static void GAOpenBuyDialog()
        {
            Send("OpenBuyDialog", _isFirstStrat ? "First" : "Again");
            _isFirstStrat = false;
        }
        internal static void GACloseBuyDialog(string page) => Send("CloseBuyDialog", page);
        internal static void GAGoodsDataLoadTime(DateTime start) => Send("GoodsDataLoadTime", SecondsSince(start));
        internal static void GAScrollLeftClicks() => Send("ScrollLeftClicks");
        internal static void GAScrollRightClicks() => Send("ScrollRightClicks");
        internal static void GAScrollDotsClicks() => Send("ScrollDotsClicks");
        internal static void GADiscountCodeClicks() => Send("DiscountCodeClicks");
        internal static void GASelectPrivacy() => Send("SelectPrivacy");
        internal static void GADeselectPrivacy() => Send("DeselectPrivacy");
        internal static void GAPrivacyClicks() => Send("PrivacyClicks");
        internal static void GATermsConditionsClicks() => Send("TermsConditionsClicks");
        internal static void GAOnlineServiceClicks() => Send("OnlineServiceClicks");
        internal static void GAWebSiteUrlClicks() => Send("WebSiteUrlClicks");
        internal static void GAWebSiteUrlClicksFromToast() => Send("WebSiteUrlClicks", "Toast");
        internal static void GAHttpSecurityToastTimes() => Send("HttpSecurityToast");
        internal static void GAVerificationCodeClickCount() => Send("VerificationCodeClicks");
        internal static void GAGetVerificationCodeSuc() => Send("GetVerificationCode", "Success");
        internal static void GAGetVerificationCodeFailed() => Send("GetVerificationCode", "Failed");
        internal static void GAReasonOfGetVerifCodeFailed(string reason) => Send("GetVerificationCodeFailedReason", reason);
        internal static void GAPayButtonClicks(string combo) => Send("PayButtonClicks", combo);
        internal static void GAPaySubmitSuc() => Send("PaySubmit", "Success");
        internal static void GAPaySubmitFailed() => Send("PaySubmit", "Failed");
        internal static void GAPaySubmitFailedReason(string reason) => Send("PaySubmitFailedReason", reason);
        internal static void GAPaySubmitTime(DateTime start) => Send("PaySubmitTime", SecondsSince(start));
        internal static void GARefreshQRCode() => Send("RefreshQRCode");
        internal static void GAReloadQRCodeTime(DateTime start) => Send("ReloadQRCodeTime", SecondsSince(start));
        internal static void GAPaymentTimeOut() => Send("PaymentTimeOut");
        internal static void GAReturnButtonClicks(string choice) => Send("ReturnButtonClicks", choice);
        internal static void GAPayFailedReason(string reason) => Send("PayFailedReason", reason);
        internal static void GAPaymentSuccessful() => Send("PaymentSuccessful");
        internal static void GAPayGoodsInfo(string combo) => Send("PayGoodsInfo", combo);
        internal static void GAPaymentMethodOfSuc(string method) => Send("PaymentMethodOfSuc", method);
        internal static void GAPaySucTime(DateTime start) => Send("PaySucTime", SecondsSince(start));
    }
}
