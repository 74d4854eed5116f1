/*
 * Keeps a process-wide collection configuration that is replaced from JSON text returned by
 * Exchanger.GetConfig, and exposes per-feature limits with fallback defaults. A completed file
 * download starts DownloadConfig on a background task, which waits two seconds, parses the text
 * and, under a shared lock, swaps the static instance only if the parsed result has collection
 * settings. Instance stays null until the first accepted parse. After that, text that is empty,
 * malformed or without settings leaves the previous instance in place.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using TS.Log;

using TS.Resource;
using static TS.Resource.TSResource;
using TS.Downloader;
using System.ComponentModel;

using TS.DataSerialization;

namespace AnyDataRecovery.Helper
{
    public class LogCollectConfig
    {
        public static readonly string All = TsCode.T(30322);
        /// <summary>
        /// Guards replacement of mInstance, but the Instance getter reads the field without taking
        /// this lock.
        /// </summary>
        private static readonly object lockobj = new object();
        private static LogCollectConfig mInstance;

        private string mConfigVersion;
        private CollectSettings mCollectSettings;
        private ConfigSettings mConfigSettings;
        private static MultiDownloadClient sClient;
        private static void client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // Runs the fetch and parse off the thread that raised the completion event.
            Task.Factory.StartNew(DownloadConfig);
        }
        public static async void DownloadConfig()
        {
            var json = Exchanger.GetConfig();
            await Task.Delay(2000);
            if (string.IsNullOrEmpty(json) == false)
            {
                lock (lockobj)
                {
                    LogCollectConfig instance = null;
                    // A parse failure is swallowed and leaves instance null, so the current
                    // configuration is kept.
                    try
                    {
                        instance = JsonConvert.DeserializeObject<LogCollectConfig>(json);
                    }
                    catch (Exception)
                    {
                    }
                    // Parsing alone is not enough: "{}" parses to an object whose CollectSettings
                    // is null, and that object is rejected.
                    if (instance?.CollectSettings != null)
                    {
                        mInstance = instance;
                    }
                }
            }
        }
        public static LogCollectConfig Instance
        {
            get
            {
                return mInstance;
            }
        }

        public string ConfigVersion
        {
            get
            {
                return mConfigVersion;
            }

            set
            {
                mConfigVersion = value;
            }
        }

        public CollectSettings CollectSettings
        {
            get
            {
                return mCollectSettings;
            }

            set
            {
                mCollectSettings = value;
            }
        }

        public ConfigSettings ConfigSettings
        {
            get
            {
                return mConfigSettings;
            }

            set
            {
                mConfigSettings = value;
            }
        }

        public ulong GetThumbnailPreviewMaxSize()
        {
            // Each getter returns its named default when the settings or the section is missing.
            // For example, with no ThumbnailPreview section this returns TwoGB.
            return CollectSettings?.ThumbnailPreview?.MaxSize ?? TwoGB;
        }
        public uint GetThumbnailPreviewTimeOut()
        {
            return CollectSettings?.ThumbnailPreview?.TimeOut ?? ThirtyMinute;
        }
        public ulong GetDocPreviewMaxSize()
        {
            return CollectSettings?.DocPreview?.MaxSize ?? HalfGB;
        }
        public uint GetDocPreviewTimeOut()
        {
            return CollectSettings?.DocPreview?.TimeOut ?? FiveMinute;
        }
        public ulong GetVisualMemoryMinSize()
        {
            return CollectSettings?.VisualMemory?.MinSize ?? HalfGB;
        }

        public ulong GetPhysicalMemoryMinSize()
        {
            return CollectSettings?.PhysicalMemory?.MinSize ?? TenMB;
        }
        public bool CanUpload()
        {
            return true;
        }
        public int GetBuyDialogType()
        {
            return Setting.GetInstance().PrivacyPaymentDialog;
        }
        public static void WriteJson()
        {
            // The new instance has no version or settings assigned, so the written JSON carries
            // only unset values, and File.WriteAllText overwrites any existing file at that path.
            var instance = new LogCollectConfig();
            var json = JsonConvert.SerializeObject(instance);
            if (string.IsNullOrEmpty(json) == false)
            {
                var path = Path.Combine(GlobalInfo.GetSystemDir(), PathConfig.LogCollectConfigFile);
                File.WriteAllText(path, json);
            }
        }
    }
}
