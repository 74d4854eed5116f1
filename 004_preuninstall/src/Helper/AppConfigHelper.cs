/*
 * Keeps one shared Configuration opened from an executable's config file and reads or writes its
 * appSettings under one static lock. Init must run first: it opens the file and caches the
 * IsRegister flag, and until then _configuration is null for both GetAppSettingValue and
 * SetAppSettingValue. Reads fall back to a caller-supplied default, while writes add or update a
 * key and save the file straight away.
 */
using System;
using System.Configuration;
using System.Runtime.CompilerServices;

namespace preuninstall.Helper
{
    public sealed class AppConfigHelper
    {
        /// <summary>
        /// The lock is static, so Init, reads and writes are serialized and a read cannot run while
        /// Init is swapping the configuration.
        /// </summary>
        private static readonly object locker = new object();
        private Configuration _configuration = null;
        public static AppConfigHelper Instance { [MethodImpl(MethodImplOptions.NoInlining)] get; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static AppConfigHelper()
        {
            Instance = new AppConfigHelper();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private AppConfigHelper()
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Init(string exePath)
        {
            lock (locker)
            {
                _filePate = exePath;
                // Calling Init again replaces the open configuration and refreshes IsRegister from
                // the new file.
                _configuration = ConfigurationManager.OpenExeConfiguration(exePath);
                // IsRegister is read only here, so SetAppSettingValue("IsRegister", ...) changes
                // the file but not this property until Init runs again.
                IsRegister = GetAppSettingValue("IsRegister", false);
            }
        }
        private static AppConfigHelper _instance = null;
        // 下载配置的url
        public string DownloadConfigUrl { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }
        private string _filePate;
        public bool IsRegister { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; } = false;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public T GetAppSettingValue<T>(string key, T defaultValue)
        {
            lock (locker)
            {
                KeyValueConfigurationElement element = _configuration.AppSettings.Settings[key];
                // A missing key (element null) and an empty value both return the default.
                if (string.IsNullOrEmpty(element?.Value))
                {
                    return defaultValue;
                }
                try
                {
                    // Convert.ChangeType uses the current culture: "true" becomes bool true, while
                    // "abc" for bool throws FormatException and gives the default; an
                    // OverflowException or InvalidCastException is not caught and reaches the
                    // caller.
                    return (T)Convert.ChangeType(element.Value, typeof(T));
                }
                catch (FormatException)
                {
                    return defaultValue;
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetAppSettingValue(string key, string value)
        {
            lock (locker)
            {
                KeyValueConfigurationCollection settings = _configuration.AppSettings.Settings;
                // The indexer returns null for an absent key, which picks Add over an in-place
                // update.
                if (settings[key] == null)
                {
                    settings.Add(key, value);
                }
                else
                {
                    settings[key].Value = value;
                }
                // Each call writes the changed sections back to disk.
                _configuration.Save(ConfigurationSaveMode.Modified);
            }
        }
    }
}
