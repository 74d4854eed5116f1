// Stand-in for the maker's WPFAssets.Helpers.WinHelper: resource look-ups in the application resources.
using System.Windows;

namespace WPFAssets.Helpers
{
    public static class WinHelper
    {
        /// <summary>The application resource under the key, or null when there is none.</summary>
        public static object GetResource(string key)
        {
            return Application.Current?.TryFindResource(key);
        }

        /// <summary>The application resource under the key as text, or null when there is none.</summary>
        public static string GetResourceStr(string key)
        {
            return GetResource(key) as string;
        }
    }
}
