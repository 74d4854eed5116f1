/*
 * Keeps data-collection settings in one lazily created shared instance, with per-type settings
 * held as CollectData objects whose properties each take a lock on that object. Building an
 * instance checks one application setting; when it is present a download of the cloud config is
 * started into a temp subfolder, otherwise collection is marked unsupported and the static client
 * is cleared. GetCollectData and UpdateConfig copy dictionaries and CollectData entries field by
 * field, so callers and the stored state do not share mutable objects. The support flag and
 * download client are static, so every constructor call overwrites them for all instances.
 */
using System;
using System.Runtime.Serialization.Json;
using System.IO;
using System.Collections.Generic;
using System.Windows;
using CommonRegister;
using System.Xml;
using System.Diagnostics;
using TS.Downloader;
using System.ComponentModel;

namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// Settings for one collection type. Each accessor locks separately, so reading several
    /// properties in a row is not one atomic snapshot.
    /// </summary>
    public class CollectData
    {
        private bool m_Switch = false;
        public bool Switch
        {
            get { lock (this) { return m_Switch; } }
            set { lock (this) { m_Switch = value; } }
        }

        /// <summary>
        /// The lock covers only reading or replacing the dictionary reference. Changes made to the
        /// dictionary after it is returned are not guarded.
        /// </summary>
        private Dictionary<string, byte> m_SupportFormat;
        public Dictionary<string, byte> SupportFormat
        {
            get { lock (this) { return m_SupportFormat; } }
            set { lock (this) { m_SupportFormat = value; } }
        }
        private double m_MinSize = 0;
        public double MinSize
        {
            get { lock (this) { return m_MinSize; } }
            set { lock (this) { m_MinSize = value; } }
        }

        private double m_MaxSize = 0;
        public double MaxSize
        {
            get { lock (this) { return m_MaxSize; } }
            set { lock (this) { m_MaxSize = value; } }
        }

        private int m_Num = 0;
        public int Num
        {
            get { lock (this) { return m_Num; } }
            set { lock (this) { m_Num = value; } }
        }

        private int m_Result = 0;
        public int Result
        {
            get { lock (this) { return m_Result; } }
            set { lock (this) { m_Result = value; } }
        }

        public CollectData()
        {
        }
    }

    /// <summary>
    /// Besides the shared instance, the constructor is public, so separate instances can be built
    /// and then copied into the shared one with UpdateConfig.
    /// </summary>
    public class DataCollectConfig
    {
        static readonly object m_lockObj = new object();
        private static DataCollectConfig m_instance = null;

        private Dictionary<string, byte> m_collectChannel;
        private string m_collectVersion;
        private Dictionary<string, byte> m_Lanauage;

        /// <summary>
        /// Stays null until UpdateConfig copies a non-null map from another instance. Until then
        /// GetCollectData returns false for every type.
        /// </summary>
        private Dictionary<CollectType, CollectData> m_collectTypes;

        private ulong m_MinScanSize = 0;
        private ulong m_MaxScanSize = 0;
        private ulong m_ThumbnailMaxSize = 0;

        private static bool m_IsSupportCollect = true;

        private static MultiDownloadClient m_Client = null;

        /// <summary>
        /// Double-checked creation. The outer null test skips the lock once the instance exists.
        /// The inner test stops two threads that both saw null from creating two instances.
        /// </summary>
        public static DataCollectConfig Instance
        {
            get
            {
                if (null == m_instance)
                {
                    lock (m_lockObj)
                    {
                        if (null == m_instance)
                            m_instance = new DataCollectConfig();
                    }
                }
                return m_instance;
            }
        }
        public DataCollectConfig()
        {
            // Only whether the lookup returns null matters here. The setting's value is not used.
            if (null != CommonHelper.GetAppSetting("ArmConfigJsonFile"))
            {
                m_IsSupportCollect = true;
            }
            else
            {
                m_IsSupportCollect = false;
            }

            if (m_IsSupportCollect)
            {
                DownloadConfig();
            }
            else
            {
                m_Client = null;
            }
        }

        public static Boolean IsSupportCollect
        {
            get { return m_IsSupportCollect; }
            private set { m_IsSupportCollect = value; }
        } 
        public Dictionary<string, byte> Lanauage
        {
            get { return m_Lanauage; }
            private set { m_Lanauage = value; }
        }
        public string CollectVersion
        {
            get { return m_collectVersion; }
            private set { m_collectVersion = value; }
        }
        public Dictionary<string, byte> CollectChannel
        {
            get { return m_collectChannel; }
            private set { m_collectChannel = value; }
        }
        public Dictionary<CollectType, CollectData> CollectTypes
        {
            get { return m_collectTypes; }
            private set { m_collectTypes = value; }
        }
        private void LoadDataFromCfgFile()
        {
        }

        /// <summary>
        /// The out parameter always gets a fresh CollectData, even on failure. On a false return
        /// the caller sees defaults: Switch false, sizes and counts 0, and a null SupportFormat.
        /// </summary>
        public bool GetCollectData(CollectType type, out CollectData data)
        {
            data = new CollectData();
            CollectData tmp = null;
            bool ret = false;
            // Returns false if m_collectTypes was never set, since nothing in the constructor fills it.
            if (m_collectTypes != null && m_collectTypes.ContainsKey(type))
            {
                tmp = m_collectTypes[type];
                // A key that maps to a null entry counts as not found, so false is returned with
                // the default data.
                if (null == tmp)
                    return false;
                data.Switch = tmp.Switch;
                // On success SupportFormat is always non-null. It is an empty dictionary when the
                // stored entry had none, so callers can enumerate it without a null check.
                data.SupportFormat = new Dictionary<string, byte>();
                if (tmp.SupportFormat != null)
                {
                    foreach (var item in tmp.SupportFormat)
                    {
                        data.SupportFormat.Add(item.Key, item.Value);
                    }
                }
                data.MinSize = tmp.MinSize;
                data.MaxSize = tmp.MaxSize;
                data.Num = tmp.Num;
                data.Result = tmp.Result;

                ret = true;
            }

            return ret;
        }

        public ulong GetThumbnailPreviewMaxSize()
        {
            return m_ThumbnailMaxSize;
        }

        public ulong GetVisualMemoryMinSize()
        {
            return m_MinScanSize;
        }

        /// <summary>
        /// The stored maximum scan size is not consulted. The result is a fixed 4096 × 1024 × 1024
        /// = 4,294,967,296 bytes, and the UL suffix makes the product a ulong.
        /// </summary>
        public ulong GetVisualMemoryMaxSize()
        {
            return 4096UL * 1024 * 1024;
        }

        /// <summary>
        /// Replaces this instance's dictionaries wholesale rather than merging. A null dictionary
        /// in the source leaves the current one untouched. A null config throws
        /// NullReferenceException on the first field access.
        /// </summary>
        public void UpdateConfig(DataCollectConfig config)
        {
            if (config.m_collectChannel != null)
            {
                this.m_collectChannel = new Dictionary<string, byte>();
                foreach (var item in config.m_collectChannel)
                {
                    this.m_collectChannel.Add(item.Key, item.Value);
                }
            }

            if (config.m_Lanauage != null)
            {
                this.m_Lanauage = new Dictionary<string, byte>();
                foreach (var item in config.m_Lanauage)
                {
                    this.m_Lanauage.Add(item.Key, item.Value);
                }
            }

            // Unlike the dictionaries, the version is copied without a null check, so a null
            // version in the source clears this one.
            this.m_collectVersion = config.m_collectVersion;

            if (config.m_collectTypes != null)
            {
                this.m_collectTypes = new Dictionary<CollectType, CollectData>();

                foreach (var item in config.m_collectTypes)
                {
                    // Entries whose value is null are dropped. For example, a source map with two
                    // types, one mapped to null, yields a one-entry copy.
                    if (item.Value != null)
                    {
                        CollectData data = new CollectData();
                        data.Switch = item.Value.Switch;

                        data.SupportFormat = new Dictionary<string, byte>();
                        if (item.Value.SupportFormat != null)
                        {
                            foreach (var item2 in item.Value.SupportFormat)
                            {
                                data.SupportFormat.Add(item2.Key, item2.Value);
                            }
                        }
                        data.MinSize = item.Value.MinSize;
                        data.MaxSize = item.Value.MaxSize;
                        data.Num = item.Value.Num;
                        data.Result = item.Value.Result;

                        this.m_collectTypes.Add(item.Key, data);
                    }
                }
            }
        }

        public static void WriteJson()
        {
        }

        /// <summary>
        /// On any exception the error is logged and m_Client keeps its previous value, which is
        /// null on the unsupported path.
        /// </summary>
        public static void DownloadConfig()
        {
            try
            {
                TS.Downloader.MultiDownloadClient multiDownloadClient = new TS.Downloader.MultiDownloadClient(DownloadFile.DownloadedFile.ARM_CLOUD_CONFIG);
                // The completion handler is attached before Downloading starts, so a fast
                // completion still reaches it.
                multiDownloadClient.DownloadCompletedEvent += new TS.Downloader.MultiDownloadClient.AsyncCompletedEventHandler(clientDownload_DownloadFileCompleted);
                multiDownloadClient.Getfilename(out string FilePath);
                // The value returned through Getfilename is overwritten here. The destination is
                // the temp folder plus the DataCollect\Update\ subfolder.
                FilePath = CommonHelper.GetTempFolder() + "DataCollect\\Update\\";
                multiDownloadClient.Downloading(FilePath);
                // Stored statically so the client and its event subscription stay referenced after
                // this method returns.
                m_Client = multiDownloadClient;
            }
            catch (Exception ex)
            {
                ExceptionLog.Error("DataCollectConfig DownloadConfig exception:", ex);
            }
        }
        private static void clientDownload_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
        }
        /// <summary>
        /// Reads an XML stream with root ArmSetting and walks its Language/item nodes, skipping
        /// items whose name attribute is empty. A null stream returns at once. Malformed XML, a
        /// missing root or a missing name attribute throws inside the try, and the exception is
        /// logged rather than propagated.
        /// </summary>
        private static void clientDownload_DownloadFileCompletedError(Stream newfilestream)
        {
            try
            {
                if (newfilestream == null)
                {
                    return;
                }

                XmlReader reader = XmlReader.Create(newfilestream);
                XmlDocument xd = new XmlDocument();
                xd.Load(reader);
                XmlNode xmlNode = xd.SelectSingleNode("ArmSetting");

                XmlNodeList xdlLanaguage = xmlNode.SelectNodes("Language/item");
                if (null != xdlLanaguage && xdlLanaguage.Count > 0)
                {
                    foreach (XmlNode xdlNode in xdlLanaguage)
                    {
                        string strLan = xdlNode.Attributes["name"].Value;
                        if (strLan == null || strLan == "")
                        {
                            continue;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLog.Error("DataCollectConfig DownloadConfig error:", ex);
            }
        }
    }
}
