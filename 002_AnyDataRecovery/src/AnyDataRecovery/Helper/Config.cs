using System;
using AnyDataRecovery.Models;

namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// The main window's settings: app settings of the program's .config (through AppConfigHelper), and where the scan
    /// history table lies.
    /// </summary>
    public static class Config
    {
        /// <summary>
        /// 免费分享窗口出现的次数
        /// </summary>
        public static int SharedWindowAppearTime
        {
            get { return AppConfigHelper.Instance.GetAppSettingValue(nameof(SharedWindowAppearTime), 0); }
            set { AppConfigHelper.Instance.SetAppSettingValue(nameof(SharedWindowAppearTime), value.ToString()); }
        }

        /// <summary>
        /// 关闭窗口时不再提示
        /// </summary>
        public static bool NotShowClosingPrompt
        {
            get { return AppConfigHelper.Instance.GetAppSettingValue(nameof(NotShowClosingPrompt), false); }
            set { AppConfigHelper.Instance.SetAppSettingValue(nameof(NotShowClosingPrompt), value.ToString()); }
        }

        /// <summary>
        /// 下次显示切换A/B盘的提示 (shown once)
        /// </summary>
        public static bool SwitchAB
        {
            get { return AppConfigHelper.Instance.GetAppSettingValue(nameof(SwitchAB), false); }
            set { AppConfigHelper.Instance.SetAppSettingValue(nameof(SwitchAB), value.ToString()); }
        }

        /// <summary>
        /// 测试日志开关
        /// </summary>
        public static bool TestOn
        {
            get { return AppConfigHelper.Instance.GetAppSettingValue(nameof(TestOn), false); }
        }

        /// <summary>
        /// 不继续上次扫描: the last scan's partition is left out of the last-scan history
        /// </summary>
        public static bool IsNotContinueLastScan
        {
            get { return AppConfigHelper.Instance.GetAppSettingValue(nameof(IsNotContinueLastScan), false); }
            set { AppConfigHelper.Instance.SetAppSettingValue(nameof(IsNotContinueLastScan), value.ToString()); }
        }

        /// <summary>
        /// 上次扫描的分区序号
        /// </summary>
        public static int ScanPartitionIndex
        {
            get { return AppConfigHelper.Instance.GetAppSettingValue(nameof(ScanPartitionIndex), -1); }
            set { AppConfigHelper.Instance.SetAppSettingValue(nameof(ScanPartitionIndex), value.ToString()); }
        }

        /// <summary>
        /// 发行版本
        /// </summary>
        public static DiskVersionDistribute VersionDistribute
        {
            get { return (DiskVersionDistribute)Enum.Parse(typeof(DiskVersionDistribute), AppConfigHelper.Instance.GetAppSettingValue(nameof(VersionDistribute), nameof(DiskVersionDistribute.CommonDisk))); }
        }

        /// <summary>
        /// 加密设备文件 ("" when none is kept)
        /// </summary>
        public static string LockDeviceFilePath
        {
            get { return AppConfigHelper.Instance.GetAppSettingValue(nameof(LockDeviceFilePath), string.Empty); }
        }

        /// <summary>
        /// 扫描历史表: the index of the saved scans
        /// </summary>
        public static string HistoryTableDBFilePath
        {
            get { return ScanHistoryHepler.IndexPath; }
        }
    }
}
