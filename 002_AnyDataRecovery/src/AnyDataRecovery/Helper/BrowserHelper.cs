using System.Diagnostics;

namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// The program's one URL opener; the addresses are app settings of the program's .config.
    /// </summary>
    public static class BrowserHelper
    {
        /// <summary>
        /// The address stored under the app setting <paramref name="key"/>, "" when none is set.
        /// </summary>
        public static string GetLink(string key)
        {
            return AppConfigHelper.Instance.GetAppSettingValue(key, string.Empty);
        }

        /// <summary>
        /// Opens the address in the default browser; an empty address opens nothing.
        /// </summary>
        public static void OpenHyperlink(string url)
        {
            if (!string.IsNullOrWhiteSpace(url))
            {
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
            }
        }
    }
}
