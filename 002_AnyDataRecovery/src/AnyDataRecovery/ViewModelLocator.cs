/*
 * Builds each screen's page model on first request and keeps it for later reads, so navigating
 * back to a screen finds its earlier state. GetPage turns a navigation token into one of these
 * models for the main window to show. Clear drops the per-instance page models, so later reads
 * start over with new ones. The main window model and the file-type choice are held in static
 * fields instead, so every locator instance shares them and Clear leaves them alone. The static
 * constructor calls the service registration step once, except when the designer is running.
 */
using System.Windows;
using TS.MvvmLight;
using TS.MvvmLight.Views;
using AnyDataRecovery.Models;
using AnyDataRecovery.ViewModels;

namespace AnyDataRecovery
{
    /// <summary>
    /// Exposes one page model property per screen; each getter creates its model once and hands out the same one after.
    /// </summary>
    public class ViewModelLocator : BindBase
    {
        /// <summary>
        /// Static, unlike the page fields below, so these two survive Clear and are the same
        /// objects whichever locator instance is asked.
        /// </summary>
        private static MainWindowVM _main;
        private static ScanFileTypeVM _checkFileCategories;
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
        /// A static constructor runs once, before the type is first used; the design-mode check
        /// keeps registration out of the visual designer.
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

        /// <summary>
        /// The program's one navigator.
        /// </summary>
        public NavigationService<PageToken> NavigationService => VMBase.Navigator;

        /// <summary>
        /// The main window, whose messenger the main window's model and the file-type choice listen on.
        /// </summary>
        public MainWindow MainWindowStatic => Application.Current.MainWindow as MainWindow;

        /// <summary>
        /// Writing here replaces the shared model that Main hands out; writing null makes the next
        /// read of Main create a new one.
        /// </summary>
        public MainWindowVM MainStatic
        {
            get { return _main; }
            set { _main = value; }
        }

        /// <summary>
        /// Shares its field with CheckFileCategory, so a model set here is what that getter
        /// returns, and null lets it create a new one.
        /// </summary>
        public ScanFileTypeVM CheckFileCategoriesStatic
        {
            get { return _checkFileCategories; }
            set { _checkFileCategories = value; }
        }

        /// <summary>
        /// 扫描文件类型选择
        /// </summary>
        public ScanFileTypeVM CheckFileCategory => _checkFileCategories ?? (_checkFileCategories = new ScanFileTypeVM());

        #region 主窗口
        /// <summary>
        /// 主窗口
        /// </summary>
        public MainWindowVM Main {
            get {
                // The assignment inside ?? runs only while the field is null and yields the new
                // object, so the first read creates the model and later reads return it.
                return _main ?? (_main = new MainWindowVM());
            }
        }

        /// <summary>
        /// 最近一次启动制作光盘VM
        /// </summary>
        public PEBurnPageVM LastPEBurn
        {
            get {
                // Reads the field without creating anything, so this is null until PEBurn has been
                // read once, and null again after Clear.
                return _peBurn;
            }
        }

        #endregion

        #region 第一级界面

        /// <summary>
        /// 主页
        /// </summary>
        public HomePageVM Home {
            get {
                return _home ?? (_home = new HomePageVM());
            }
        }

        /// <summary>
        /// 扫描前页面
        /// </summary>
        public ScanPageVM Scan {
            get {
                return _scan ?? (_scan = new ScanPageVM());
            }
        }

        public ScanSearchPageVM ScanSearch {
            get {
                return _scanSearch ?? (_scanSearch = new ScanSearchPageVM());
            }
        }

        public PhotoRepairPageVM PhotoRepair {
            get {
                return _photoRepair ?? (_photoRepair = new PhotoRepairPageVM());
            }
        }

        public VideoRepairPageVM VideoRepair
        {
            get {
                return _videoRepair ?? (_videoRepair = new VideoRepairPageVM());
            }
        }

        public PEBurnPageVM PEBurn {
            get {
                return _peBurn ?? (_peBurn = new PEBurnPageVM());
            }
        }

        public PEGuidePageVM PEGuide {
            get {
                return _peGuide ?? (_peGuide = new PEGuidePageVM());
            }
        }

        public NASConnectPageVM NASConnect {
            get {
                return _nasConnect ?? (_nasConnect = new NASConnectPageVM());
            }
        }

        public NASScanPageVM NASScan {
            get {
                return _nasScan ?? (_nasScan = new NASScanPageVM());
            }
        }

        public DiskSearchPageVM DiskSearch {
            get {
                return _diskSearch ?? (_diskSearch = new DiskSearchPageVM());
            }
        }
        #endregion

        /// <summary>
        /// The page model the main window shows for <paramref name="page"/>; null for a page that has no screen.
        /// </summary>
        public object GetPage(PageToken page)
        {
            // AdvancedRepair falls through to the PhotoRepair case, so both tokens return the very
            // same PhotoRepairPageVM instance.
            switch (page)
            {
                case PageToken.Home: return Home;
                case PageToken.Scan: return Scan;
                case PageToken.ScanSearch: return ScanSearch;
                // Advanced repair is offered on the photo repair page, in the preview of a repaired file.
                case PageToken.AdvancedRepair:
                case PageToken.PhotoRepair: return PhotoRepair;
                case PageToken.VideoRepair: return VideoRepair;
                case PageToken.PEBurn: return PEBurn;
                case PageToken.PEGuide: return PEGuide;
                case PageToken.NASConnect: return NASConnect;
                case PageToken.NASScan: return NASScan;
                case PageToken.DiskSearch: return DiskSearch;
                // Any token not listed gets null, including values added to PageToken later
                // without a matching case here.
                default: return null;
            }
        }

        /// <summary>
        /// Only the page fields are reset; references to old models held elsewhere stay valid, but
        /// the next getter read builds a fresh model. The shared main and file-type models are
        /// kept.
        /// </summary>
        public void Clear() {
            _home = null;
            _scan = null;
            _scanSearch = null;
            _photoRepair = null;
            _videoRepair = null;
            _peBurn = null;
            _peGuide = null;
            _nasConnect = null;
            _nasScan = null;
            _diskSearch = null;
        }
    }
}
