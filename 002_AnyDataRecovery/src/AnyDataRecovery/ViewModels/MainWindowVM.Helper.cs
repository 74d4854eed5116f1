using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Windows;
using AnyDataRecovery.Helper;
using AnyDataRecovery.Models;
using CYSAREX.Language;
using DataRecoveryParser.Models;
using NLog;

namespace AnyDataRecovery.ViewModels
{
    /// <summary>
    /// The main window model's other half: its log, the guarded calls, its one way to the navigator, and the state its
    /// blocks read. State that lives elsewhere in the program (disks, scan, scan history) is read there; the rest is held
    /// here and stays empty until something fills it.
    /// </summary>
    public partial class MainWindowVM
    {
        private static readonly Logger _log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 导出/导入历史对话框的左右按钮
        /// </summary>
        private const MessageBoxResult MessageBoxDialogLeft = MessageBoxResult.Yes;
        private const MessageBoxResult MessageBoxDialogRight = MessageBoxResult.No;

        /// <summary>
        /// 分区路径的默认长度 (a drive root such as C:\)
        /// </summary>
        private const int DefaultPathLen = 3;

        #region State held by the main window
        private bool IsFreeDynamic;
        private bool IsFreeDynamicNoAction;
        private bool IsHotkey;
        private readonly Dictionary<string, Action> Hotkeys = new Dictionary<string, Action>();
        private readonly List<string> OptimizeWrongVersionPurchaseHotkeys = new List<string>();
        private int TemplateEnvironmentRCharString;
        private string FreeRsCode;
        private bool IsInputPassword;
        private bool IsScanAndShared;
        private object _PendingScanCleanup;
        private bool IsCloseApp;
        private bool IsSwitchingPage;
        private bool _IsHistoryLoading;
        private bool _IsHistoryReloadPending;
        private ScanMode? CurrentScanMode;
        private int _LockedPartitionMatch;
        private bool FileResultsRefresh;
        private bool IsExportResults;
        private bool _IsScanResultsExported;
        private int _MatchFilesProgress;
        private MatchStage _MatchStage;
        private SoftInterruptData _DisconnectReason;
        private bool IsConnectionFailedOfRepair;
        private RegisterType? RegisterVariant;
        private EnumRegRet RegisterResponseMessage_PD;
        private EnumRegRet RegisterResponseMessage_IR;
        private EnumRegRet RegisterResponseMessage_DawMsi;
        private EnumRegRet RegisterResponseMessage_Android;
        private LockRegionData LockedRegion;
        private DiskPartition ModifyPartitionByPassword;
        private static readonly HashSet<string> WhiteDevices = new HashSet<string>();
        private string SavePath;
        private string RecoveryForPath;
        private bool SavePathEqualRecovery;
        private string RestoreFilesSAT;
        private string LimitedLetter;
        private bool _IsSavedToOtherDrive;
        private Process CheckdiskProcess;
        private bool IsDismountFlag;
        #endregion

        /// <summary>
        /// The partition the scan works on: the disk manager's.
        /// </summary>
        private DiskPartition ScanPartition
        {
            get { return DiskManager.Instance.CurrentScanPartition; }
            set { DiskManager.Instance.SetScanPartition(value == null ? null : new List<DiskPartition> { value }); }
        }

        /// <summary>
        /// The state of the scan: the disk manager's.
        /// </summary>
        private ScanStatus ScanStatusType
        {
            get { return DiskManager.Instance.ScanStatus; }
            set { DiskManager.Instance.ScanStatus = value; }
        }

        #region Navigation
        /// <summary>
        /// CurrentPage follows the one navigator.
        /// </summary>
        private void OnNavigated(PageToken page)
        {
            IsSwitchingPage = false;
            _CurrentPage = page;
            OnPropertyChanged(nameof(CurrentPage));
            // The home page, where the disks to scan are searched, shows the Search tip, under which the history opens.
            if (page == PageToken.Home && TipsType == TipsType.None)
            {
                TipsType = TipsType.Search;
            }
            else if (page != PageToken.Home && TipsType == TipsType.Search)
            {
                TipsType = TipsType.None;
            }
        }

        private void NavigateAction(PageToken page, object parameter = null)
        {
            Navigate.NavigateTo(page, parameter);
        }
        #endregion

        #region Guarded calls
        private void TryCatchAction(Action action, bool ignore)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                _log.Error(ex);
                if (!ignore)
                {
                    ExceptionLog.ExceptionWrite(ex);
                }
            }
        }

        private void TryCatchOrIgnoreAction(Action action, bool ignore = true)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                if (!ignore)
                {
                    _log.Error(ex);
                }
            }
        }

        private void TryCatchOrIgnoreWithCancelAction(Action action, Action cancelAction)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                _log.Error(ex);
                cancelAction?.Invoke();
            }
        }

        /// <summary>
        /// The handler's answer, or the message when it throws.
        /// </summary>
        private string TryCatchOrReturnHandler(Func<string> handler, string message)
        {
            try
            {
                return handler();
            }
            catch (Exception ex)
            {
                ExceptionLog.ExceptionWrite(ex, message);
                return message;
            }
        }
        #endregion

        #region Tips
        private void AsyncCancelTopTips(TopTipsType type)
        {
            if (type == TopTipsType.None)
            {
                TopTipsObject = null;
                return;
            }
            LoadTopTipsType();
        }

        /// <summary>
        /// A finished history load closes its tip.
        /// </summary>
        private void AsyncCloseTips(double progress)
        {
            if (progress >= 100 && (TipsType == TipsType.HistoryScan || TipsType == TipsType.QuickScan))
            {
                Application.Current?.Dispatcher.InvokeAsync(() => TipsType = TipsType.None);
            }
        }

        private void ImplDisplayGuideSteps()
        {
            IsDisplayGuide = true;
        }

        private static void SendMsgBox(MsgType type)
        {
            MessageBox.Show(LanguageService.Instance.GetString(type.ToString()));
        }

        private static string FormatSize(ulong size, int digits = 2)
        {
            string[] units = { "B", "KB", "MB", "GB", "TB" };
            double value = size;
            int unit = 0;
            while (value >= 1024 && unit < units.Length - 1)
            {
                value /= 1024;
                unit++;
            }
            return Math.Round(value, digits) + " " + units[unit];
        }
        #endregion

        #region Scan and history
        /// <summary>
        /// A scan is running.
        /// </summary>
        private bool IsScanRunning()
        {
            return DiskManager.Instance.IsScaning;
        }

        private static bool IsNetConnect()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }

        /// <summary>
        /// Stops the scan; a history load, which can't be stopped, keeps the tasks from counting as cancelled.
        /// </summary>
        private bool CancelTasks(bool isHandStop, SoftInterruptData data = default)
        {
            DiskManager.Instance.StopScan();
            return !ScanHistoryHepler.IsLoading;
        }

        /// <summary>
        /// The result tree of the last reloaded scan, which the scan page shows.
        /// </summary>
        private Tuple<DiskFolder, DiskFolder> _historyRoots;

        /// <summary>
        /// Reloads a saved scan under the loading dialog into a new result tree of its partition, then afterAction runs.
        /// </summary>
        private void ReloadHistory(ScanMode mode, TipsType tips, ScanHistory history, Action afterAction)
        {
            CurrentScanMode = mode;
            _IsHistoryReloadPending = true;
            TipsType = tips;
            DiskManager.Instance.SetScanPartition(new List<DiskPartition> { history.Partition });
            _historyRoots = Dialogs.LoadDataDialog.LoadHistory(history.SaveFilePath, history.IsBaseFilter);
            afterAction();
        }

        /// <summary>
        /// Deletes the folder the scan made and returns the bytes it held.
        /// </summary>
        private static ulong DeleteFolderAndGetSize(string directory)
        {
            if (string.IsNullOrEmpty(directory) || !Directory.Exists(directory))
            {
                return 0;
            }
            ulong size = (ulong)new DirectoryInfo(directory).EnumerateFiles("*", SearchOption.AllDirectories).Sum(f => f.Length);
            Directory.Delete(directory, true);
            return size;
        }

        private static bool IsPrimaryMbr(DiskPartition partition)
        {
            return DiskManager.Instance.AllDisks?.FirstOrDefault(d => d.Index == partition.DiskIndex)?.DiskPTType == DiskPTType.MBR;
        }
        #endregion

        #region BitLocker
        /// <summary>
        /// The scan that waits for the locked partition; it goes on once the partition is decrypted or skipped.
        /// </summary>
        private Action LockedPartitionScan;

        /// <summary>
        /// A scan asked for a partition that BitLocker keeps locked waits: the BitLocker tip asks its password.
        /// </summary>
        public void WaitForUnlock(DiskPartition partition, Action scan)
        {
            LockedPartitionScan = scan;
            LockPartition = partition;
            TipsType = TipsType.BitLocker;
        }

        /// <summary>
        /// Unlocks the BitLocker volume at the mount point with the password; "" when unlocked, else what failed.
        /// </summary>
        private static string UnlockBitlocker(string mountPoint, string password)
        {
            string drive = (mountPoint ?? string.Empty).TrimEnd('\\');
            using (var volumes = new ManagementClass(@"root\CIMV2\Security\MicrosoftVolumeEncryption", "Win32_EncryptableVolume", null))
            {
                foreach (ManagementObject volume in volumes.GetInstances())
                {
                    if (string.Equals(volume["DriveLetter"] as string, drive, StringComparison.OrdinalIgnoreCase))
                    {
                        ManagementBaseObject inParams = volume.GetMethodParameters("UnlockWithPassphrase");
                        inParams["Passphrase"] = password;
                        uint result = (uint)volume.InvokeMethod("UnlockWithPassphrase", inParams, null)["ReturnValue"];
                        return result == 0 ? string.Empty : $"Bitlocker unlock failed: 0x{result:X8}";
                    }
                }
            }
            return "Bitlocker volume not found: " + drive;
        }
        #endregion

        #region Types of the main window's blocks
        private enum ScanMode
        {
            ModeFull,
            ModeLost,
            ModeRepair,
        }

        private enum SoftInterruptData
        {
            HardStopScan,
            UIStateSwitchFromBackstageInterruptActive,
        }

        private enum MatchStage
        {
            None,
            InitMatchItem,
            DetermineCocation,
            MatchItem,
            TargetCatalog,
            GetMatch,
        }

        private enum RegisterType
        {
            PD,
            MSI,
            Android,
            ContinuedProvision,
        }

        private enum EnumRegRet
        {
            NOT_REG,
            SUCCESS_STR,
            NOMORE,
            DISABLED,
            NOSUPPORT_STR,
            ENABLE_TIME_OUT,
            FROZEN,
            BE_USED,
            OUT_TIME,
            NOTICE_LINK_USER,
            OTHER_FAILED,
        }

        private enum MsgToken
        {
            LanguageChanged,
        }

        private enum CommandErrCode
        {
            WrongPassword = 1,
            PartitionEncryptionStatusUnknown,
        }

        private static class FreeRecoveryToken
        {
            public const bool Depict = true;
            public const bool Undescribed = false;
        }

        private class CommandException : Exception
        {
            public CommandException(int code, string message = null) : base(message ?? ((CommandErrCode)code).ToString())
            {
            }
        }

        /// <summary>
        /// The saved password data of a password-locked region; none is known until a factory finds it.
        /// </summary>
        private class LockRegionData
        {
            public LockRegionInfo Data { get; private set; }

            public LockRegionData DefaultFactory { get; private set; }

            public static LockRegionData CreateDefaultFactory(DiskPartition partition)
            {
                return new LockRegionData();
            }

            public static LockRegionData CreateFactory(DiskPartition partition, string password)
            {
                return new LockRegionData();
            }
        }

        private class LockRegionInfo
        {
            public LockRegionPassword Password { get; set; }

            public FileSystemType PDDeviceMapFsType { get; set; }
        }

        private class LockRegionPassword
        {
            private string plaintext;

            public string GetPlaintext(bool decrypt)
            {
                return plaintext;
            }
        }
        #endregion
    }
}
