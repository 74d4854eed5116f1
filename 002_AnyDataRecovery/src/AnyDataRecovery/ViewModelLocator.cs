using TS.MvvmLight;
using AnyDataRecovery.ViewModels;

namespace AnyDataRecovery
{
    /// <summary>
    /// Exposes one page model property per screen. Every accessor here returns null, so a binding
    /// to any of these properties gets no data context.
    /// </summary>
    public class ViewModelLocator : BindBase
    {
        private HomePageVM _home;
        private ScanPageVM _scan;
        private ScanSearchPageVM _scanSearch;
        private PhotoRepairPageVM _photoRepair;
        private VideoRepairPageVM _videoRepair;
        private PEBurnPageVM _peBurn;
        private PEGuidePageVM _peGuide;
        private NASConnectPageVM _nasConnect;
        private NASScanPageVM _nasScan;
        private DiskSearchPageVM _diskSearch;

        /// <summary>
        /// Runs once per app domain, before the first instance or static member is used. In the
        /// XAML designer, registration is skipped, so design-time views never depend on registered
        /// services.
        /// </summary>
        static ViewModelLocator()
        {
            if (!ViewModelBase.IsInDesignModeStatic)
            {
                RegisterServices();
            }
        }

        private static void RegisterServices()
        {
        }

        public ViewModelLocator()
        {
        }

        #region 主窗口
        /// <summary>
        /// 主窗口
        /// </summary>
        public MainWindowVM Main {
            get {
                // Always null, so callers must handle a missing main window model.
                return null;
            }
        }

        /// <summary>
        /// 最近一次启动制作光盘VM
        /// </summary>
        public PEBurnPageVM LastPEBurn
        {
            get {
                return null;
            }
        }

        #endregion

        #region 第一级界面

        /// <summary>
        /// 主页
        /// </summary>
        public HomePageVM Home {
            get {
                return null;
            }
        }

        /// <summary>
        /// 扫描前页面
        /// </summary>
        public ScanPageVM Scan {
            get {
                return null;
            }
        }

        public ScanSearchPageVM ScanSearch {
            get {
                return null;
            }
        }

        public PhotoRepairPageVM PhotoRepair {
            get {
                return null;
            }
        }

        public VideoRepairPageVM VideoRepair
        {
            get {
                return null;
            }
        }

        public PEBurnPageVM PEBurn {
            get {
                return null;
            }
        }

        public PEGuidePageVM PEGuide {
            get {
                return null;
            }
        }

        public NASConnectPageVM NASConnect {
            get {
                return null;
            }
        }

        public NASScanPageVM NASScan {
            get {
                return null;
            }
        }

        public DiskSearchPageVM DiskSearch {
            get {
                return null;
            }
        }
        #endregion

        public void Clear() {
        }
    }
}
