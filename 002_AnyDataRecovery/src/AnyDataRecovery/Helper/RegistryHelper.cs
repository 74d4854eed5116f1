using Microsoft.Win32;

namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// Reads and writes one string value under a registry root.
    /// </summary>
    public static class RegistryHelper
    {
        /// <summary>Whether the key holds a subkey of that name.</summary>
        public static bool IsRegistryExist(RegistryKey root, string key, string subKeyName)
        {
            using (var parent = root.OpenSubKey(key))
            {
                if (parent == null)
                    return false;
                using (var sub = parent.OpenSubKey(subKeyName))
                    return sub != null;
            }
        }

        /// <summary>The value's text; null when the key or the value is missing.</summary>
        public static string GetRegistryData(RegistryKey root, string key, string name)
        {
            using (var sub = root.OpenSubKey(key))
                return sub?.GetValue(name)?.ToString();
        }

        /// <summary>Writes the value, making the key when it is missing (needs write access to the root).</summary>
        public static void SetRegistryData(RegistryKey root, string key, string name, string value)
        {
            using (var sub = root.CreateSubKey(key))
                sub?.SetValue(name, value);
        }
    }
}
