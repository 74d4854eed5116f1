/*
 * Drives a three-step page that writes a PE image file, named by the PEImageFile app setting, onto
 * a USB drive or a disc writer. Loading the page creates a one-second progress timer and, unless a
 * burn is running, refreshes the device list on a pool thread. ExecuteBurnStep checks the chosen
 * device and the image file, sets PEStep to Burning and runs Burn on a background thread, which
 * ends in OnBurnFinished. Meanwhile OnTimerElapsed moves BurnProgress towards 99. PEStep gates the
 * commands: while it is Burning, going home, refreshing and starting again do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using AnyDataRecovery.Helper;
using AnyDataRecovery.Models;
using TS.MvvmLight.Command;
using TS.Utils;

namespace AnyDataRecovery.ViewModels
{
   
    public class PEBurnPageVM : PageVMBase
    {
        /// <summary>
        /// Each command is an expression-bodied property, so every read builds a new
        /// DelegateCommand.
        /// </summary>
        public DelegateCommand ExecuteHelp => new DelegateCommand((obj) =>
        {
            GaHelper.SendGA(GACategory.PECreate, GAction.PECreate_PEHelp);
            BrowserHelper.OpenHyperlink(BrowserHelper.GetLink("PEHelpLink"));
        });

        /// <summary>
        /// Not while a burn runs: the page stays until it ends.
        /// </summary>
        public DelegateCommand ExecuteBackHome => new DelegateCommand((obj) =>
        {
            if (PEStep == PEStep.Burning)
            {
                return;
            }
            // Stopping is harmless when the timer is already stopped, and the null check covers
            // leaving before the first page load.
            _progressTimer?.Stop();
            OnSwitchPage(PageToken.Home);
        });

        /// <summary>
        /// Lists the removable drives and disc writers again, off the UI thread, and chooses the
        /// first.
        /// </summary>
        public DelegateCommand ExecuteRefreshDisk => new DelegateCommand((obj) =>
        {
            // IsRefreshing keeps a second refresh from being queued while one runs; the work item
            // clears it when it ends.
            if (IsRefreshing || PEStep == PEStep.Burning)
            {
                return;
            }
            IsRefreshing = true;
            ThreadPool.QueueUserWorkItem(state =>
            {
                LogStep("refreshDisk");
                PEDeviceManager.RefreshDevices();
                Devices = PEDeviceManager.Devices;
                // With no devices found, SelectedDevice becomes null, which ExecuteBurnStep then
                // reports as NoMedia.
                SelectedDevice = Devices.FirstOrDefault();
                IsRefreshing = false;
            });
        });

        /// <summary>
        /// Choose a drive (step one) with the PE image beside the program (step two), then burn it
        /// on _burnThread (step three); after a burn, starts over at the choice.
        /// </summary>
        public DelegateCommand ExecuteBurnStep => new DelegateCommand((obj) =>
        {
            if (PEStep == PEStep.Burning)
            {
                return;
            }
            // From Finished, a click only clears the step marks, status and progress and returns
            // to device selection; it doesn't burn.
            if (PEStep == PEStep.Finished)
            {
                StepOneStatus = StepTwoStatus = StepThreeStatus = null;
                BurnStatus = BurnStatus.None;
                BurnProgress = 0;
                PEStep = PEStep.SelectDevice;
                return;
            }
            DeviceInfo device = SelectedDevice;
            // With the setting missing, an empty string goes to FileHelper.GetFullPath.
            string isoPath = FileHelper.GetFullPath(AppConfigHelper.Instance.GetAppSettingValue("PEImageFile", string.Empty));
            StepOneStatus = device != null;
            // StepTwoStatus stays null when no device is chosen, so the file counts as unchecked
            // rather than missing. No device gives false, null and NoMedia; a device without the
            // file gives true, false and FileNotFound.
            StepTwoStatus = device != null ? System.IO.File.Exists(isoPath) : null;
            if (device == null || StepTwoStatus == false)
            {
                // Passing -1 with a specific code makes OnBurnFinished record a failure and reach
                // Finished without starting a thread.
                OnBurnFinished(-1, device == null ? BurnErrorCode.NoMedia : BurnErrorCode.FileNotFound);
                return;
            }
            GaHelper.SendGA(GACategory.PECreate, GAction.PECreate_SelectDrive, device.IsUSB ? "USB" : "DVD");
            GaHelper.SendGA(GACategory.PECreate, GAction.PECreate_StartBurn);
            StepThreeStatus = null;
            BurnStatus = BurnStatus.Burning;
            BurnProgress = 0;
            // The cap of 99 keeps the timer from showing 100; only a successful OnBurnFinished
            // sets that. At one point per second from 0, the bar reaches 99 after 99 ticks and
            // then holds.
            _targetProgress = 99;
            PEStep = PEStep.Burning;
            _progressTimer?.Start();
            // device and isoPath are captured locals, so changing SelectedDevice later doesn't
            // affect the running burn. As a background thread, it doesn't keep the process alive
            // on exit.
            _burnThread = new Thread(() => Burn(device, isoPath)) { IsBackground = true };
            _burnThread.Start();
        });


        /// <summary>
        /// Can-execute is IsOpenBIOSGuide, which OnBurnFinished sets from the burn result.
        /// </summary>
        public DelegateCommand ExecuteOpenBIOSGuide => new DelegateCommand((obj) =>
        {
            OnSwitchPage(PageToken.PEGuide);
        }, obj => IsOpenBIOSGuide);

        /// <summary>
        /// Shares the IsOpenBIOSGuide check with the BIOS guide command.
        /// </summary>
        public DelegateCommand ExecuteOpenVideoGuide => new DelegateCommand((obj) =>
        {
            BrowserHelper.OpenHyperlink(BrowserHelper.GetLink("PEVideoGuideLink"));
        }, obj => IsOpenBIOSGuide);

        public DelegateCommand ExecuteContactus => new DelegateCommand((obj) =>
        {
            BrowserHelper.OpenHyperlink(BrowserHelper.GetLink("PEContactUsLink"));
        });

        public DelegateCommand ExecuteHideGuide => new DelegateCommand((obj) =>
        {
            DisplayGuide = false;
        });

        /// <summary>
        /// Hides the guide and goes on to choosing the drive.
        /// </summary>
        public DelegateCommand ExecuteSkipGuide => new DelegateCommand((obj) =>
        {
            DisplayGuide = false;
            // During a burn, skipping only hides the guide and leaves PEStep at Burning.
            if (PEStep != PEStep.Burning)
            {
                PEStep = PEStep.SelectDevice;
            }
        });

        /// <summary>
        /// OnBurnFinished sets this true on success and false on failure. The setter raises no
        /// change, so OnBurnFinished raises change for the two guide commands instead.
        /// </summary>
        public bool IsOpenBIOSGuide { get; set; }

        /// <summary>
        /// Each step mark uses null for not checked, true for passed and false for failed.
        /// </summary>
        private Nullable<bool> _stepOneStatus;

        public Nullable<bool> StepOneStatus
        {
            get => _stepOneStatus;
            set
            {
                _stepOneStatus = value;
                RaisePropertyChanged(() => StepOneStatus);
            }
        }
        private Nullable<bool> _stepTwoStatus;

        public Nullable<bool> StepTwoStatus
        {
            get => _stepTwoStatus;
            set
            {
                _stepTwoStatus = value;
                RaisePropertyChanged(() => StepTwoStatus);
            }
        }

        private Nullable<bool> _stepThreeStatus;

        public Nullable<bool> StepThreeStatus
        {
            get => _stepThreeStatus;
            set
            {
                _stepThreeStatus = value;
                RaisePropertyChanged(() => StepThreeStatus);
            }
        }

        private PEStep _step;

        public PEStep PEStep
        {
            get
            {
                return _step;
            }
            set
            {
                _step = value;
               
                RaisePropertyChanged(() => PEStep);
            }
        }

        private BurnStatus _burnStatus;

        public BurnStatus BurnStatus
        {
            get => _burnStatus;
            set
            {
                _burnStatus = value;
                RaisePropertyChanged(() => BurnStatus);
            }
        }

        private double burnProgress;

        public double BurnProgress
        {
            get => burnProgress;
            set
            {
                burnProgress = value;
                RaisePropertyChanged(() => BurnProgress);
            }
        }

        private bool _isRefreshing;

        public bool IsRefreshing
        {
            get => _isRefreshing;
            set
            {
                _isRefreshing = value;
                RaisePropertyChanged(() => IsRefreshing);
            }
        }

        private List<DeviceInfo> devices;

        public List<DeviceInfo> Devices
        {
            get => devices;
            set
            {
                devices = value;
                RaisePropertyChanged(() => Devices);
            }
        }

        private DeviceInfo _selectedDevice;
        
        public DeviceInfo SelectedDevice
        {
            get => _selectedDevice;
            set
            {
                _selectedDevice = value; 
                RaisePropertyChanged(()=>SelectedDevice);
                
            }
        }

        private bool _displayGuide = true;
        public bool DisplayGuide
        {
            get => _displayGuide;
            set
            {
                _displayGuide = value;
                RaisePropertyChanged(() => DisplayGuide);
            }
        }

        /// <summary>
        /// Maps each command passed to LogStep to the text written to the log. A key not in this
        /// table makes the dictionary indexer in LogStep throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<string, string> _stepLogLabels = new Dictionary<string, string>()
        {
            {"refreshDisk", "refreshDisk"},
            {"bootCdOpen", "bootCdOpen"},
            {@"E:\system\vscrcap", "vscrcap"},
            {"bootCdClose", "bootCdClose"},
            {@"D:\system\system\bootinfs.exe","format U disk"}
            
        };

        /// <summary>
        /// Each burn replaces this with a new thread.
        /// </summary>
        private Thread _burnThread;

        /// <summary>
        /// Null until the first OnPageLoaded, hence the null-conditional calls elsewhere.
        /// </summary>
        private System.Timers.Timer _progressTimer;

        private double _targetProgress;

        /// <summary>
        /// Percentage points added on each timer tick.
        /// </summary>
        private int _progressStep = 1;

        private BurnErrorCode _errorCode;

        /// <summary>
        /// Why the last burn failed; Burnsuccess after a successful one.
        /// </summary>
        public BurnErrorCode ErrorCode
        {
            get => _errorCode;
            set
            {
                _errorCode = value;
                RaisePropertyChanged(() => ErrorCode);
            }
        }

        /// <summary>
        /// Runs on _burnThread: a USB drive through BurnUSB, a disc through BurnDVD with the tray
        /// closed before and opened after.
        /// </summary>
        private void Burn(DeviceInfo device, string isoPath)
        {
            int result;
            BurnErrorCode errorCode;
            try
            {
                if (device.IsUSB)
                {
                    // BurnUSB and BurnDVD return 0 for success and pass details out through
                    // errorCode.
                    result = PEDeviceManager.BurnUSB(device, isoPath, out errorCode);
                }
                else
                {
                    LogStep("bootCdClose");
                    PEDeviceManager.CloseDVDRW();
                    LogStep(@"E:\system\vscrcap");
                    result = PEDeviceManager.BurnDVD(device.RootDirectory, isoPath, out errorCode);
                    // The tray is opened only after a successful disc burn; after a failure it
                    // stays closed.
                    if (result == 0)
                    {
                        LogStep("bootCdOpen");
                        PEDeviceManager.OpenDVDRW();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception becomes result -1 with UnspecifiedError, so OnBurnFinished is
                // still reached and the page leaves Burning.
                LogHelper.WriteLog(ex);
                result = -1;
                errorCode = BurnErrorCode.UnspecifiedError;
            }
            // This runs on _burnThread, so the property changes raised from here come from that
            // thread.
            OnBurnFinished(result, errorCode);
        }

        /// <summary>
        /// Logs a step of the media copy under its _stepLogLabels label.
        /// </summary>
        private void LogStep(string command)
        {
            LogHelper.WriteLog("PE burn: " + _stepLogLabels[command]);
        }

        private void OnBurnFinished(int result, BurnErrorCode errorCode)
        {
            _progressTimer?.Stop();
            // Success needs both a result of 0 and errorCode None.
            bool success = result == 0 && errorCode == BurnErrorCode.None;
            if (success)
            {
                BurnProgress = 100;
            }
            // A nonzero result that carries no code is reported as UnspecifiedError; otherwise the
            // given code is kept. For example, (-1, None) gives UnspecifiedError, (0, None) gives
            // None and (-1, NoMedia) gives NoMedia.
            ErrorCode = result != 0 && errorCode == BurnErrorCode.None ? BurnErrorCode.UnspecifiedError : errorCode;
            StepThreeStatus = success;
            BurnStatus = success ? BurnStatus.Success : BurnStatus.Failed;
            IsOpenBIOSGuide = success;
            PEStep = PEStep.Finished;
            // The guide commands re-evaluate can-execute only when the view reads them again, so
            // their property names are raised here.
            RaisePropertyChanged(() => ExecuteOpenBIOSGuide);
            RaisePropertyChanged(() => ExecuteOpenVideoGuide);
            GaHelper.SendGA(GACategory.PECreate, GAction.PECreate_BurnStatus, success ? "Success" : "Fail");
            if (!success)
            {
                GaHelper.SendGA(GACategory.PECreate, GAction.PECreate_ErrorType, ErrorCode.ToString());
            }
        }

        /// <summary>
        /// The burn reports no progress, so the timer moves it a step at a time towards
        /// _targetProgress; the end of the burn sets 100.
        /// </summary>
        private void OnTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (BurnProgress < _targetProgress)
            {
                // For example, 98.5 plus a step of 1 gives min(99.5, 99) = 99, and after that the
                // ticks change nothing.
                BurnProgress = Math.Min(BurnProgress + _progressStep, _targetProgress);
            }
        }

        protected override void OnPageLoaded()
        {
            // The timer is built once and reused across loads, so Elapsed is subscribed only once.
            if (_progressTimer == null)
            {
                _progressTimer = new System.Timers.Timer(1000);
                _progressTimer.Elapsed += OnTimerElapsed;
            }
            // Coming back during a burn resumes the progress ticks instead of refreshing, which
            // ExecuteRefreshDisk would refuse anyway.
            if (PEStep == PEStep.Burning)
            {
                _progressTimer.Start();
                return;
            }
            ExecuteRefreshDisk.Execute(null);
        }

        protected override void OnPageUnLoaded()
        {
            // This only pauses progress while the page is hidden; the burn thread keeps running.
            _progressTimer?.Stop();
        }
    }
}
