/*
 * Hooks the main window's message loop to react to device arrival, suppress the system context
 * menu, and track whether the partitions chosen for a scan are still present. Once the window is
 * loaded, WndProc receives raw messages; device-change messages start background tasks that
 * refresh the partition list through DiskManager and raise change notifications for its lists.
 * DeviceMsgCode is shared state: Ctrl with key code 67 records the current status from
 * CheckDeviceMsg, and a later Enter shows a removal alert on a background task if that status was
 * Invalid, then resets it to Normal.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using TS.MvvmLight.Interactivity;
using AnyDataRecovery.Ext.Enum;
using AnyDataRecovery.Helper;
using System.Diagnostics;
using CYSAREX.Language;
using System.Threading.Tasks;

namespace AnyDataRecovery.Behaviors
{
    public class MainWinHookBehavior : Behavior<Window>
    {
        /// <summary>
        /// Set by CheckDeviceExist from the refresh tasks; the volume-arrival loop waits on it for
        /// up to 100 ms per drive letter.
        /// </summary>
        private readonly ManualResetEvent _resetEvent = new ManualResetEvent(false);
        private long _tickCountPrommt;

        /// <summary>
        /// Written from the UI thread in WndProc and read and written from background tasks, with
        /// no locking.
        /// </summary>
        public DeviceStatus DeviceMsgCode { get; set; }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct DEV_BROADCAST_DEVICEINTERFACE
        {
            public int dbcc_size;
            public int dbcc_devicetype;
            public int dbcc_reserved;
            public Guid dbcc_classguid;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
            public string dbcc_name;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct DEV_BROADCAST_HDR
        {
            public int dbch_size;
            public int dbch_devicetype;
            public int dbch_reserved;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct DEV_BROADCAST_VOLUME
        {
            public int dbcv_size;
            public int dbcv_devicetype;
            public int dbcv_reserved;
            public int dbcv_unitmask;
            public short dbcv_flags;
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            // The source is looked up on Loaded, when the window is shown and connected to a
            // presentation source; a source that is not an HwndSource is skipped and no hook is
            // added.
            base.AssociatedObject.Loaded += (sender, e) =>
            {
                if (PresentationSource.FromVisual(this.AssociatedObject) is System.Windows.Interop.HwndSource source)
                {
                    source.AddHook(WndProc);
                    Debug.WriteLine($"{source.CompositionTarget.TransformToDevice.M11}");
                    Debug.WriteLine($"{source.CompositionTarget.TransformToDevice.M22}");
                    // TransformToDevice holds the DPI scale on each axis; any value other than
                    // exactly 1.25 on either axis shows the screen-ratio prompt, e.g. 1.0 at 100%
                    // scaling.
                    if (source.CompositionTarget.TransformToDevice.M11 != 1.25 || source.CompositionTarget.TransformToDevice.M22 != 1.25)
                        MessageBox.Show(LanguageService.Instance.GetString("MainWin_ScreenRatioTip"), "Prompt", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            };
            base.AssociatedObject.KeyDown += (sender, e) =>
            {
                if (e.Key == Key.Enter)
                    NotifyDeviceStatus();
            };
        }

        /// <summary>
        /// Runs on a pool thread, so the alert does not block the UI thread that raised KeyDown;
        /// the status is reset to Normal whether or not the alert was shown.
        /// </summary>
        private void NotifyDeviceStatus() => Task.Factory.StartNew(() =>
        {
            var deviceMsg = DeviceMsgCode;
            if (deviceMsg == DeviceStatus.Invalid)
                MessageBox.Show(LanguageService.Instance.GetString("AlertMessageBox_DeviceRemoved"), LanguageService.Instance.GetString("MsgBox_MsgTitle"), MessageBoxButton.OK, MessageBoxImage.Information);
            DeviceMsgCode = DeviceStatus.Normal;
        });

        /// <summary>
        /// WDM回调
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SuppressUnmanagedCodeSecurity]
        [SecurityCritical]
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch ((WindowsMessage)msg)
            {
                case WindowsMessage.CONTEXTMENU:
                    handled = true;
                    break;
                case WindowsMessage.DEVICECHANGE:
                    // Only device-change messages carrying a broadcast header are parsed; the
                    // device type is the second int of DEV_BROADCAST_HDR, at byte offset 4.
                    if (Environment.OSVersion.Version.Major >= 6 && lParam != IntPtr.Zero)
                    {
                        var deviceType = Marshal.ReadInt32(lParam, 4);
                        switch ((DeviceType)deviceType)
                        {
                            case DeviceType.DBT_DEVTYP_DEVICEINTERFACE:  //无卷标USB设备
                                {
                                    var interfaceInfo =
                                        (DEV_BROADCAST_DEVICEINTERFACE)Marshal.PtrToStructure(lParam,
                                            typeof(DEV_BROADCAST_DEVICEINTERFACE));
                                    Debug.WriteLine(interfaceInfo.dbcc_name);
                                    // Continues only for an arrival message whose device name is
                                    // non-empty and does not begin with \\?\USB; all other
                                    // interface notifications are ignored.
                                    if (!((int)wParam == (int)WinParam.DBT_DEVICEARRIVAL_0X8000) || string.IsNullOrEmpty(interfaceInfo.dbcc_name) ||
                                        interfaceInfo.dbcc_name.StartsWith(@"\\?\USB")) break;

                                    // ReSharper disable once InconsistentNaming
                                    var USBDiskInfo = (DEV_BROADCAST_DEVICEINTERFACE)Marshal.PtrToStructure(lParam,
                                        typeof(DEV_BROADCAST_DEVICEINTERFACE));

                                    // The structure is copied into unmanaged memory that the
                                    // background task destroys and frees after its refresh
                                    // finishes.
                                    int size = Marshal.SizeOf(USBDiskInfo);
                                    IntPtr buffer = Marshal.AllocHGlobal(size);
                                    Marshal.StructureToPtr(USBDiskInfo, buffer, true);
                                    Task.Factory.StartNew(() =>
                                    {
                                        CheckDeviceExist();
                                        var listRefreshed = DiskManager.Instance.UpdateDiskPartition();
                                        if (listRefreshed)
                                            NotifyDiskListChanged();
                                        Marshal.DestroyStructure(buffer, USBDiskInfo.GetType());
                                        Marshal.FreeHGlobal(buffer);
                                    }, TaskCreationOptions.LongRunning);
                                }
                                break;
#pragma warning disable 0612,618
                            case DeviceType.DBT_DEVTYP_VOLUME: //有卷标USB设备
                                {
                                    var volume = (DEV_BROADCAST_VOLUME)Marshal.PtrToStructure(lParam, typeof(DEV_BROADCAST_VOLUME));
                                    // Volumes with flag bit 0x0002 set are skipped entirely.
                                    if ((volume.dbcv_flags & 0x0002) == 0x0002) break;
                                    var mask = volume.dbcv_unitmask;
                                    var driveLetters = new string(new[] { 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I',
                                        'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V','W', 'X', 'Y', 'Z' });
                                    // dbcv_unitmask has one bit per drive letter, bit 0 for A;
                                    // e.g. mask 0b10100 (20) has bits 2 and 4 set, giving C and E,
                                    // so two refresh tasks start.
                                    for (var i = 0; i < 26; i++)
                                    {
                                        if ((mask & 0x01) == 1)
                                        {
                                            var disk = driveLetters[i].ToString() + ":/";
                                            Task.Factory.StartNew(() =>
                                            {
                                                CheckDeviceExist();
                                                var listRefreshed = DiskManager.Instance.UpdateDiskPartition();

                                                if (listRefreshed)
                                                    NotifyDiskListChanged();
                                            }, TaskCreationOptions.LongRunning);

                                            // After each task starts, the message loop blocks for
                                            // up to 100 ms or until CheckDeviceExist sets the
                                            // event.
                                            _resetEvent.WaitOne(100);
                                        }
                                        mask = mask >> 1;
                                    }
                                }
                                break;
                        }
                    }
                    break;
                case WindowsMessage.KEYDOWN:
                    if (Environment.OSVersion.Version.Major >= 6)
                    {
                        // Acts only when Control is the sole modifier, the message key code is 67
                        // and Keyboard reports no state for Key.C.
                        if (Equals(Keyboard.PrimaryDevice.Modifiers, ModifierKeys.Control) && (int)wParam == 67 && Keyboard.GetKeyStates(Key.C) == KeyStates.None)
                        {
                            // The main window's content must expose an IsBusy property, read here
                            // by reflection; the status is recorded only when it is false.
                            if (Equals(App.Current.MainWindow.Content.GetType().GetProperty("IsBusy").GetValue(App.Current.MainWindow.Content, null), false))
                            {
                                DeviceMsgCode = CheckDeviceMsg();
                            }
                        }
                    }
                    break;
            }
            // Zero is returned for every message; only the handled flag marks the context-menu
            // case.
            return IntPtr.Zero;

        }

        private void CheckDeviceExist()
        {
            // Returns without setting the event when the status is neither Normal nor SomeValid,
            // so a volume-arrival wait then runs its full 100 ms.
            var deviceMsg = DeviceMsgCode;
            if (deviceMsg != DeviceStatus.Normal && deviceMsg != DeviceStatus.SomeValid)
                return;
            if (deviceMsg == DeviceStatus.Invalid)
            {
                DeviceMsgCode = CheckDeviceMsg();
            }
            _resetEvent.Set();
        }

        /// <summary>
        /// The disk lists bound to DiskManager read the refreshed device list.
        /// </summary>
        private static void NotifyDiskListChanged()
        {
            DiskManager.Instance.RaisePropertyChanged(nameof(DiskManager.AllDisks));
            DiskManager.Instance.RaisePropertyChanged(nameof(DiskManager.AllPartitons));
            DiskManager.Instance.RaisePropertyChanged(nameof(DiskManager.LocalPartitons));
            DiskManager.Instance.RaisePropertyChanged(nameof(DiskManager.ExternalPartitons));
        }

        /// <summary>
        /// Whether the partitions chosen for the scan are still on this machine: all of them
        /// (Normal, also when none is chosen), some (SomeValid) or none (Invalid).
        /// </summary>
        private static DeviceStatus CheckDeviceMsg()
        {
            var chosen = DiskManager.Instance.ScanPartitions;
            // An empty or missing selection, or an UpdateDiskPartition call that returns false,
            // counts as Normal without checking each partition.
            if (chosen == null || chosen.Count == 0 || !DiskManager.Instance.UpdateDiskPartition())
                return DeviceStatus.Normal;
            // A chosen partition with no mount point counts as found; e.g. 3 chosen with 2 found
            // gives SomeValid, and 0 found gives Invalid.
            var found = chosen.Count(p => string.IsNullOrEmpty(p.MountPoint) || DiskManager.Instance.GetDiskPartitionByRoot(p.MountPoint) != null);
            return found == chosen.Count ? DeviceStatus.Normal : found == 0 ? DeviceStatus.Invalid : DeviceStatus.SomeValid;
        }
    }
}
