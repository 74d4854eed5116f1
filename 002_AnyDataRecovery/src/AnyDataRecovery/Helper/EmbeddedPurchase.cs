using CommonRegister.Helpers;
using IxdeNia.Helpers;

namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// The purchase offered inside a function: an unregistered copy meets 001's purchase dialog.
    /// </summary>
    public static class EmbeddedPurchase
    {
        /// <summary>
        /// Where the dialog is opened from.
        /// </summary>
        public enum PageRole
        {
            Advance_Repair_default,
            Advance_Repair_FREE
        }

        /// <summary>
        /// Opens the purchase dialog when the copy is not registered; true when the copy is registered afterwards.
        /// 001's dialog offers the same products for every function and page.
        /// </summary>
        public static bool PurchaseDialog(MethodType method, PageRole role)
        {
            if (!RegisterHelper.IsRegsitered())
                RalvoTraPurchaseBaseHelper.ShowPurchaseDialog();
            return RegisterHelper.IsRegsitered();
        }
    }
}
