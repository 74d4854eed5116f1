/*
 * Resolves the API base URLs once, on first use of PurchaseApi. It starts from the production
 * values in Settings and replaces them with the test values when ContextHelper.IsTestEnv returns
 * true, and it also stores that result in AidedBase.ApiIsTest.
 */
using IxdeNia.Properties;

namespace IxdeNia.Helpers.Context
{
    internal class PurchaseApi
    {
        internal static readonly string HttpUrl;

        internal static readonly string HttpUrlCommon;

        static PurchaseApi()
        {
            HttpUrl = Settings.Default.HttpUrl;
            HttpUrlCommon= Settings.Default.HttpUrlCommon;     
            bool icheck = ContextHelper.IsTestEnv();
            AidedBase.ApiIsTest = icheck;
            if (icheck)
            {                                            
                HttpUrl = Settings.Default.TestHttpUrl;
                HttpUrlCommon = Settings.Default.TestHttpUrlCommon;
            }
        }
    }
}
