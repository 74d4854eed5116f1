using System;
using System.Collections.Generic;
using System.Threading;
using AnyDataRecovery.Models;
using TS.MvvmLight.Command;

namespace AnyDataRecovery.ViewModels
{
   
    /// <summary>
    /// View model for the recovery-media writing page: the three step results, write status and
    /// progress, the drive list and the guide state.
    /// </summary>
    public class PEBurnPageVM : PageVMBase
    {
        /// <summary>
        /// Each read of a command property builds a new DelegateCommand instance, since these are
        /// expression-bodied getters.
        /// </summary>
        public DelegateCommand ExecuteHelp => new DelegateCommand((obj) =>
        {
        });

        public DelegateCommand ExecuteBackHome => new DelegateCommand((obj) =>
        {
        });

        public DelegateCommand ExecuteRefreshDisk => new DelegateCommand((obj) =>
        {
        });

        public DelegateCommand ExecuteBurnStep => new DelegateCommand((obj) =>
        {
        });


        /// <summary>
        /// Enabled only while IsOpenBIOSGuide is true.
        /// </summary>
        public DelegateCommand ExecuteOpenBIOSGuide => new DelegateCommand((obj) =>
        {
        }, obj => IsOpenBIOSGuide);

        public DelegateCommand ExecuteOpenVideoGuide => new DelegateCommand((obj) =>
        {
        }, obj => IsOpenBIOSGuide);

        public DelegateCommand ExecuteContactus => new DelegateCommand((obj) =>
        {
        });

        public DelegateCommand ExecuteHideGuide => new DelegateCommand((obj) =>
        {
        });

        public DelegateCommand ExecuteSkipGuide => new DelegateCommand((obj) =>
        {
        });

        public bool IsOpenBIOSGuide { get; set; }

        private Nullable<bool> _stepOneStatus;

        /// <summary>
        /// Null, true and false are three distinct states. This setter, like the others here,
        /// raises PropertyChanged on every set, even when the value is unchanged.
        /// </summary>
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

        /// <summary>
        /// A List raises no change events, so bound views see new drives only when a whole new list
        /// is assigned here.
        /// </summary>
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

        /// <summary>
        /// Starts as true, so the guide is shown until something sets this to false.
        /// </summary>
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
        /// Built with collection-initializer Add calls, so a duplicate key would throw when the
        /// view model is constructed.
        /// </summary>
        private readonly Dictionary<string, string> MediaCopyCommandDictionary = new Dictionary<string, string>()
        {
            {"refreshDisk", "refreshDisk"},
            {"bootCdOpen", "bootCdOpen"},
            {@"E:\system\vscrcap", "vscrcap"},
            {"bootCdClose", "bootCdClose"},
            {@"D:\system\system\bootinfs.exe","format U disk"}
            
        };

        private Thread _burnThread;

        private System.Timers.Timer aTimer;

        private double _targetProgress;

        private int _progressStep;

        protected override void OnPageLoaded()
        {
         
        }

        protected override void OnPageUnLoaded()
        {
        }
    }
}
