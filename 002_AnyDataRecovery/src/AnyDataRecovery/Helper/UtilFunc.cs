using AnyDataRecovery.Helper;

namespace AnyDataRecovery
{
    /// <summary>
    /// The older screens' link opener: the program's one URL opener.
    /// </summary>
    public static class UtilFunc
    {
        public static void OpenWebSite(string url)
        {
            BrowserHelper.OpenHyperlink(url);
        }
    }
}
