/*
 * Keeps one shared, lazily created object that opens the running executable's configuration file
 * once and reads and writes its appSettings entries through that handle. Reads convert the stored
 * text to the caller's type and fall back to a default. Writes update or add an entry and then
 * save the file, so later reads through the same handle see the new value.
 */
using System;
using System.Configuration;
using TS.MvvmLight;

namespace AnyDataRecovery.Helper
{
    public sealed class AppConfigHelper : BindBase
    {
        public const string AppName = "4ddig win";
        public const string Database = "4ddig_Win";

        private static readonly object lockObj = new object();

        private static AppConfigHelper _instance;

        private Configuration config;

        /// <summary>
        /// Private, so Instance is the only way to get an object; the configuration opened here is
        /// reused by every read and write.
        /// </summary>
        private AppConfigHelper()
        {
            config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
        }

        public double DeviceTimeOut { get; private set; }

        public string ComputerVersion { get; set; }

        public byte IsRegister { get; set; }

        public string DownloadConfigUrl { get; private set; }

        /// <summary>
        /// 只显示正常数据
        /// </summary>
        public bool OnlyScanExistData { get; private set; }

        public bool EnableSmallMemory { get; set; }

        public bool DisplaySmallMemory { get; set; }

        public string NASIP { get; set; }
        public string NASPort { get; set; }
        public string NASUserName { get; set; }
        public string NASPassword { get; set; }

        public static AppConfigHelper Instance
        {
            get
            {
                // The unlocked check avoids locking once the instance exists; the second check
                // inside the lock stops a thread that waited on it from creating a second
                // instance.
                if (_instance == null)
                {
                    lock (lockObj)
                    {
                        if (_instance == null)
                        {
                            _instance = new AppConfigHelper();
                        }
                    }
                }
                return _instance;
            }
        }

        public T GetAppSettingValue<T>(string key, T defaultValue)
        {
            // The default is turned into text so both paths go through Convert.ChangeType. For
            // example, a missing key with default 30 yields "30", then 30. Stored text that cannot
            // convert to T makes ChangeType throw.
            string value = Convert.ToString(defaultValue);
            if (config != null)
            {
                AppSettingsSection settings = (AppSettingsSection)config.GetSection("appSettings");
                KeyValueConfigurationElement element = settings.Settings[key];
                if (element != null)
                {
                    value = element.Value;
                }
            }
            return (T)Convert.ChangeType(value, typeof(T));
        }

        public void SetAppSettingValue(string key, string value)
        {
            if (config != null)
            {
                AppSettingsSection settings = (AppSettingsSection)config.GetSection("appSettings");
                if (settings.Settings[key] != null)
                {
                    settings.Settings[key].Value = value;
                }
                else
                {
                    settings.Settings.Add(key, value);
                }
                // Modified mode writes only the changed settings back to the file.
                config.Save(ConfigurationSaveMode.Modified);
            }
        }
    }
}
