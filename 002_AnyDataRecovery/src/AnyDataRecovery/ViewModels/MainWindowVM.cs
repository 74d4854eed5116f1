using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using AnyDataRecovery.Helper;
using AnyDataRecovery.Models;
using AnyDataRecovery.Views;
using CommonRegister;
using CommonRegister.Helpers;
using CommonRegister.ViewModels;
using DataRecoveryParser;
using DataRecoveryParser.Helper;
using DataRecoveryParser.Models;
using DllWrapper.Register;
using CYSAREX.Language;
using TS.MvvmLight.Command;
using TS.MvvmLight.Messaging;
using TSCommon;
using IxdeNia.Helpers;
using UpdateCom.Helpers;
using Microsoft.Win32;
using CommonRegister.Models;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;

namespace AnyDataRecovery.ViewModels
{
    // The settings class, not the namespace AnyDataRecovery.Config of the recovery parameters.
    using Config = AnyDataRecovery.Helper.Config;

    public partial class MainWindowVM : VMBase
    {
        #region Commands

        /// <summary>
        /// Every command in this region follows one pattern: the getter builds the DelegateCommand
        /// on its first read, stores it in the backing field and returns that same instance on
        /// later reads. Several bindings to one property therefore share one command. A command
        /// typed with a parameter passes the binding's CommandParameter to its handler unchanged.
        /// </summary>
        private DelegateCommand _ExecuteWindowLoaded;
        /// <summary>
        /// 加载主窗口的命令
        /// </summary>
        public DelegateCommand ExecuteWindowLoaded
        {
            get
            {
                if (_ExecuteWindowLoaded == null)
                {
                    _ExecuteWindowLoaded = new DelegateCommand(ImplWindowLoaded);
                }
                return _ExecuteWindowLoaded;
            }
        }

        /// <summary>
        /// The handler receives the window's own CancelEventArgs. Setting Cancel on it keeps the
        /// window open, and ImplWindowClosing does this only when the user picks minimize in the
        /// closing dialog.
        /// </summary>
        private DelegateCommand<CancelEventArgs> _ExecuteWindowClosing;
        /// <summary>
        /// 关闭主窗口的命令
        /// </summary>
        public DelegateCommand<CancelEventArgs> ExecuteWindowClosing
        {
            get
            {
                if (_ExecuteWindowClosing == null)
                {
                    _ExecuteWindowClosing = new DelegateCommand<CancelEventArgs>(ImplWindowClosing);
                }
                return _ExecuteWindowClosing;
            }
        }

        /// <summary>
        /// The parameter must be a LanguageItem taken from LanguageItems. A null or any other
        /// object type makes the handler return without switching language.
        /// </summary>
        private DelegateCommand<object> _ExecuteLanguageChanged;
        /// <summary>
        /// 执行切换语言的命令
        /// </summary>
        public DelegateCommand<object> ExecuteLanguageChanged 
        {
            get
            {
                if (_ExecuteLanguageChanged == null)
                {
                    _ExecuteLanguageChanged = new DelegateCommand<object>(ImplLanguageChanged);
                }
                return _ExecuteLanguageChanged;
            }
        }

        /// <summary>
        /// ImplBuy ignores its parameter and opens the purchase dialog. AddPurchaseHotkeys binds
        /// one hotkey to the same method, passing null.
        /// </summary>
        private DelegateCommand<object> _ExecuteBuy;
        /// <summary>
        /// 执行购买的命令
        /// </summary>
        public DelegateCommand<object> ExecuteBuy 
        {
            get
            {
                if (_ExecuteBuy == null)
                {
                    _ExecuteBuy = new DelegateCommand<object>(ImplBuy);
                }
                return _ExecuteBuy;
            }
        }

        private DelegateCommand _ExecuteOpenDiscountCode;
        /// <summary>
        /// 执行输入折扣码的命令
        /// </summary>
        public DelegateCommand ExecuteOpenDiscountCode 
        {
            get
            {
                if (_ExecuteOpenDiscountCode == null)
                {
                    _ExecuteOpenDiscountCode = new DelegateCommand(ImplOpenDiscountCode);
                }
                return _ExecuteOpenDiscountCode;
            }
        }

        /// <summary>
        /// Opens the history window only while the search prompt is showing. The first opening also
        /// reads the scan history from DiskManager.
        /// </summary>
        private DelegateCommand _ExecuteOpenHistory;
        /// <summary>
        /// 打开历史记录的命令
        /// </summary>
        public DelegateCommand ExecuteOpenHistory
        {
            get
            {
                if (_ExecuteOpenHistory == null)
                {
                    _ExecuteOpenHistory = new DelegateCommand(ImplOpenHistory);
                }
                return _ExecuteOpenHistory;
            }
        }

        /// <summary>
        /// Export and import share this one command. A three-button message box inside the handler
        /// decides which direction runs.
        /// </summary>
        private DelegateCommand _ExecuteImportExportHistory;
        /// <summary>
        /// 执行导出|导入历史的命令
        /// </summary>
        public DelegateCommand ExecuteImportExportHistory
        {
            get
            {
                if (_ExecuteImportExportHistory == null)
                {
                    _ExecuteImportExportHistory = new DelegateCommand(OnImportExportHistory);
                }
                return _ExecuteImportExportHistory;
            }
        }

        /// <summary>
        /// Expects a HistoryClickType value. LastScan filters the list and any other click type
        /// shows the full history; a parameter of another type leaves ScanHistorys as it is.
        /// </summary>
        private DelegateCommand<object> _ExecuteHistoryChanged;
        /// <summary>
        /// 切换Last/All Deep扫描的历史
        /// </summary>
        public DelegateCommand<object> ExecuteHistoryChanged
        {
            get
            {
                if (_ExecuteHistoryChanged == null)
                {
                    _ExecuteHistoryChanged = new DelegateCommand<object>(ImplHistoryChanged);
                }
                return _ExecuteHistoryChanged;
            }
        }

        /// <summary>
        /// The parameter is not used. The registration dialog opens in the current culture with the
        /// main window as owner.
        /// </summary>
        private DelegateCommand<object> _ExecuteRegister;
        /// <summary>
        /// 执行注册的命令
        /// </summary>
        public DelegateCommand<object> ExecuteRegister 
        {
            get
            {
                if (_ExecuteRegister == null)
                {
                    _ExecuteRegister = new DelegateCommand<object>(ImplRegister);
                }
                return _ExecuteRegister;
            }
        }

        private DelegateCommand _ExecuteHelp;
        /// <summary>
        /// 执行帮助的命令
        /// </summary>
        public DelegateCommand ExecuteHelp 
        {
            get
            {
                if (_ExecuteHelp == null)
                {
                    _ExecuteHelp = new DelegateCommand(ImplHelp);
                }
                return _ExecuteHelp;
            }
        }

        private DelegateCommand _ExecuteHelpCenter;
        /// <summary>
        /// 执行打开帮助中心的命令
        /// </summary>
        public DelegateCommand ExecuteHelpCenter
        {
            get
            {
                if (_ExecuteHelpCenter == null)
                {
                    _ExecuteHelpCenter = new DelegateCommand(ImplHelpCenter);
                }
                return _ExecuteHelpCenter;
            }
        }

        private DelegateCommand _ExecuteFeedback;
        /// <summary>
        /// 执行反馈的命令
        /// </summary>
        public DelegateCommand ExecuteFeedback 
        {
            get
            {
                if (_ExecuteFeedback == null)
                {
                    _ExecuteFeedback = new DelegateCommand(ImplFeedback);
                }
                return _ExecuteFeedback;
            }
        }

        /// <summary>
        /// Opens the log folder in Explorer and creates the folder first, so the command works even
        /// before any log has been written.
        /// </summary>
        private DelegateCommand _ExecuteLookLog;
        /// <summary>
        /// 执行查看日志的命令
        /// </summary>
        public DelegateCommand ExecuteLookLog 
        {
            get
            {
                if (_ExecuteLookLog == null)
                {
                    _ExecuteLookLog = new DelegateCommand(ImplLookLog);
                }
                return _ExecuteLookLog;
            }
        }

        private DelegateCommand _ExecuteCheckUpdate;
        /// <summary>
        /// 执行检查更新的命令
        /// </summary>
        public DelegateCommand ExecuteCheckUpdate 
        {
            get
            {
                if (_ExecuteCheckUpdate == null)
                {
                    _ExecuteCheckUpdate = new DelegateCommand(ImplCheckUpdate);
                }
                return _ExecuteCheckUpdate;
            }
        }

        private DelegateCommand _ExecuteAbout;
        /// <summary>
        /// 执行关于的命令
        /// </summary>
        public DelegateCommand ExecuteAbout 
        {
            get
            {
                if (_ExecuteAbout == null)
                {
                    _ExecuteAbout = new DelegateCommand(ImplAbout);
                }
                return _ExecuteAbout;
            }
        }

        private DelegateCommand _ExecuteDisplayFailGuide;
        /// <summary>
        /// 打开指南步骤图
        /// </summary>
        public DelegateCommand ExecuteDisplayFailGuide
        {
            get
            {
                if (_ExecuteDisplayFailGuide == null)
                {
                    _ExecuteDisplayFailGuide = new DelegateCommand(ImplDisplayGuideSteps);
                }
                return _ExecuteDisplayFailGuide;
            }
        }

        /// <summary>
        /// The three cancel commands each reset one prompt family to None: top tips, modal tips and
        /// guide tips. Cancelling the modal tip may also run the pending free-recovery cleanup
        /// first.
        /// </summary>
        private DelegateCommand _ExecuteCancelTopTips;
        /// <summary>
        /// 取消顶部提示
        /// </summary>
        public DelegateCommand ExecuteCancelTopTips 
        {
            get
            {
                if (_ExecuteCancelTopTips == null)
                {
                    _ExecuteCancelTopTips = new DelegateCommand(ImplCancelTopTips);
                }
                return _ExecuteCancelTopTips;
            }
        }

        private DelegateCommand _ExecuteCancelTips;
        /// <summary>
        /// 取消提示
        /// </summary>
        public DelegateCommand ExecuteCancelTips 
        {
            get
            {
                if (_ExecuteCancelTips == null)
                {
                    _ExecuteCancelTips = new DelegateCommand(ImplCancelTips);
                }
                return _ExecuteCancelTips;
            }
        }

        private DelegateCommand _ExecuteCancelGuideTips;
        /// <summary>
        /// 取消指南提示步骤
        /// </summary>
        public DelegateCommand ExecuteCancelGuideTips
        {
            get
            {
                if (_ExecuteCancelGuideTips == null)
                {
                    _ExecuteCancelGuideTips = new DelegateCommand(ImplCancelGuideTips);
                }
                return _ExecuteCancelGuideTips;
            }
        }

        /// <summary>
        /// Stop asks CancelTasks for a hard stop and shows the stop guide only when that cancel
        /// succeeds. Retry only clears the guide tip.
        /// </summary>
        private DelegateCommand _ExecuteDeviceStop;
        /// <summary>
        /// 设备扫描停止
        /// </summary>
        public DelegateCommand ExecuteDeviceStop 
        {
            get
            {
                if (_ExecuteDeviceStop == null)
                {
                    _ExecuteDeviceStop = new DelegateCommand(ImplDeviceStop);
                }
                return _ExecuteDeviceStop;
            }
        }

        private DelegateCommand _ExecuteDeviceRetry;
        /// <summary>
        /// 设备扫描重试
        /// </summary>
        public DelegateCommand ExecuteDeviceRetry 
        {
            get
            {
                if (_ExecuteDeviceRetry == null)
                {
                    _ExecuteDeviceRetry = new DelegateCommand(ImplDeviceRetry);
                }
                return _ExecuteDeviceRetry;
            }
        }

        /// <summary>
        /// The disk-management command starts the system console through the shell. The connection
        /// command opens a non-modal DiskScanning window.
        /// </summary>
        private DelegateCommand _ExecuteOpenDiskManagement;
        /// <summary>
        /// 执行打开磁盘管理工具的命令
        /// </summary>
        public DelegateCommand ExecuteOpenDiskManagement
        {
            get
            {
                if (_ExecuteOpenDiskManagement == null)
                {
                    _ExecuteOpenDiskManagement = new DelegateCommand(ImplOpenDiskManagement);
                }
                return _ExecuteOpenDiskManagement;
            }
        }

        private DelegateCommand _ExecuteOpenDiskConnection;
        /// <summary>
        /// 执行打开磁盘连接向导窗口的命令
        /// </summary>
        public DelegateCommand ExecuteOpenDiskConnection
        {
            get
            {
                if (_ExecuteOpenDiskConnection == null)
                {
                    _ExecuteOpenDiskConnection = new DelegateCommand(ImplOpenDiskConnection);
                }
                return _ExecuteOpenDiskConnection;
            }
        }

        private DelegateCommand _ExecuteOpenDiskSolution;
        /// <summary>
        /// 执行打开磁盘连接解决方案的命令
        /// </summary>
        public DelegateCommand ExecuteOpenDiskSolution 
        {
            get
            {
                if (_ExecuteOpenDiskSolution == null)
                {
                    _ExecuteOpenDiskSolution = new DelegateCommand(ImplOpenDiskSolution);
                }
                return _ExecuteOpenDiskSolution;
            }
        }

        private DelegateCommand _ExecuteUltDataLink;
        /// <summary>
        /// UltData磁盘修复工具链接
        /// </summary>
        public DelegateCommand ExecuteUltDataLink 
        {
            get
            {
                if (_ExecuteUltDataLink == null)
                {
                    _ExecuteUltDataLink = new DelegateCommand(ImplUltDataLink);
                }
                return _ExecuteUltDataLink;
            }
        }

        /// <summary>
        /// Skip and decrypt both act on LockPartition, the partition whose lock held up a scan.
        /// Skip makes it the scan partition and resumes the waiting scan without unlocking it,
        /// while decrypt first tries the password in LockPassword.
        /// </summary>
        private DelegateCommand _ExecuteSkipLockParttion;
        /// <summary>
        /// 执行跳过加密分区的命令
        /// </summary>
        public DelegateCommand ExecuteSkipLockParttion 
        {
            get
            {
                if (_ExecuteSkipLockParttion == null)
                {
                    _ExecuteSkipLockParttion = new DelegateCommand(ImplSkipLockPartition);
                }
                return _ExecuteSkipLockParttion;
            }
        }

        private DelegateCommand _ExecuteDecryptParttion;
        /// <summary>
        /// 执行解密分区的命令
        /// </summary>
        public DelegateCommand ExecuteDecryptParttion 
        {
            get
            {
                if (_ExecuteDecryptParttion == null)
                {
                    _ExecuteDecryptParttion = new DelegateCommand(ImplDecryptPartition);
                }
                return _ExecuteDecryptParttion;
            }
        }

        /// <summary>
        /// The handler writes the paths of all checked entries in DataParseHelper.FileDic to a text
        /// file that the user chooses.
        /// </summary>
        private DelegateCommand _ExecuteSelectedMatchFile;
        /// <summary>
        /// 执行导出FsFile信息
        /// </summary>
        public DelegateCommand ExecuteSelectedMatchFile 
        {
            get
            {
                if (_ExecuteSelectedMatchFile == null)
                {
                    _ExecuteSelectedMatchFile = new DelegateCommand(ImplRunMatchFsFile);
                }
                return _ExecuteSelectedMatchFile;
            }
        }

        /// <summary>
        /// Only navigates to the AdvancedRepair page. ValueChanged reaches the same handler after
        /// the user confirms a message box.
        /// </summary>
        private DelegateCommand _ExecuteAdvancedRepair;
        /// <summary>
        /// 执行高级扫描的命令
        /// </summary>
        public DelegateCommand ExecuteAdvancedRepair 
        {
            get
            {
                if (_ExecuteAdvancedRepair == null)
                {
                    _ExecuteAdvancedRepair = new DelegateCommand(ImplAdvancedRepair);
                }
                return _ExecuteAdvancedRepair;
            }
        }

        /// <summary>
        /// Both guide commands ignore their parameter and open a fixed link looked up by name
        /// through BrowserHelper.
        /// </summary>
        private DelegateCommand<object> _ExecuteUseGuide;
        /// <summary>
        /// 使用向导教程
        /// </summary>
        public DelegateCommand<object> ExecuteUseGuide 
        {
            get
            {
                if (_ExecuteUseGuide == null)
                {
                    _ExecuteUseGuide = new DelegateCommand<object>(ImplOpenUseGuide);
                }
                return _ExecuteUseGuide;
            }
        }

        private DelegateCommand<object> _ExecuteOpenVideoGuide;
        /// <summary>
        /// 执行打开视频扫描教程
        /// </summary>
        public DelegateCommand<object> ExecuteOpenVideoGuide 
        {
            get
            {
                if (_ExecuteOpenVideoGuide == null)
                {
                    _ExecuteOpenVideoGuide = new DelegateCommand<object>(ImplOpenVideoGuide);
                }
                return _ExecuteOpenVideoGuide;
            }
        }


        /// <summary>
        /// The free-share command resets the sharing flags and opens the modal FreeWindow. The link
        /// command marks sharing as opened and sends its string parameter to the browser.
        /// </summary>
        private DelegateCommand _ExecuteOpenFreeShare;
        /// <summary>
        /// 执行打开免费分享
        /// </summary>
        public DelegateCommand ExecuteOpenFreeShare 
        {
            get
            {
                if (_ExecuteOpenFreeShare == null)
                {
                    _ExecuteOpenFreeShare = new DelegateCommand(ImplOpenFreeShare);
                }
                return _ExecuteOpenFreeShare;
            }
        }

        private DelegateCommand<object> _ExecuteOpenFreeShareLink;
        /// <summary>
        /// 打开免费分享链接
        /// </summary>
        public DelegateCommand<object> ExecuteOpenFreeShareLink 
        {
            get
            {
                if (_ExecuteOpenFreeShareLink == null)
                {
                    _ExecuteOpenFreeShareLink = new DelegateCommand<object>(ImplOpenFreeShareLink);
                }
                return _ExecuteOpenFreeShareLink;
            }
        }

        /// <summary>
        /// The handler cancels all running tasks before it navigates to the disk page. It does
        /// nothing while another page switch is already in progress.
        /// </summary>
        private DelegateCommand _ExecuteNavigateToDiskSearch;
        /// <summary>
        /// 跳转到驱动器搜索界面
        /// </summary>
        public DelegateCommand ExecuteNavigateToDiskSearch 
        {
            get
            {
                if (_ExecuteNavigateToDiskSearch == null)
                {
                    _ExecuteNavigateToDiskSearch = new DelegateCommand(ImplRetrunToDiskSearch);
                }
                return _ExecuteNavigateToDiskSearch;
            }
        }

        /// <summary>
        /// Takes a ScanHistory item to reload. Any other parameter only refreshes the current page,
        /// and requests are ignored while a reload is pending or a scan is running.
        /// </summary>
        private DelegateCommand<object> _ExecuteLastResultScan;
        /// <summary>
        /// 执行扫描恢复分区的命令
        /// </summary>
        public DelegateCommand<object> ExecuteLastResultScan 
        {
            get
            {
                if (_ExecuteLastResultScan == null)
                {
                    _ExecuteLastResultScan = new DelegateCommand<object>(ImplLastResultScan);
                }
                return _ExecuteLastResultScan;
            }
        }

        /// <summary>
        /// Clears the loaded history and the progress bar. No file or history record is touched.
        /// </summary>
        private DelegateCommand _ExecuteCloseLastScan;
        /// <summary>
        /// 关闭本次扫描
        /// </summary>
        public DelegateCommand ExecuteCloseLastScan
        {
            get
            {
                if (_ExecuteCloseLastScan == null)
                {
                    _ExecuteCloseLastScan = new DelegateCommand(ImplCloseCurScan);
                }
                return _ExecuteCloseLastScan;
            }
        }
        #endregion

        #region 属性
        /// <summary>
        /// Every property in this region raises PropertyChanged only when the new value differs
        /// from the stored one, so assigning the same value twice notifies once. Side effects
        /// written inside a setter, such as AsyncCancelTopTips or AsyncCloseTips, follow the same
        /// rule.
        /// </summary>
        private bool _IsBackGray = true;
        /// <summary>
        /// 是否灰化状态
        /// </summary>
        public bool IsBackGray
        {
            get { return _IsBackGray; }
            set
            {
                if (_IsBackGray != value)
                {
                    _IsBackGray = value;
                    OnPropertyChanged(nameof(IsBackGray));
                }
            }
        }

        private bool _EnableMain = true;
        /// <summary>
        /// 是否开启主界面可用
        /// </summary>
        public bool EnableMain
        {
            get { return _EnableMain; }
            set
            {
                if (_EnableMain != value)
                {
                    _EnableMain = value;
                    OnPropertyChanged(nameof(EnableMain));
                }
            }
        }

        /// <summary>
        /// Set once in InitializeComponent from DiskManager.IsSupportHistory, so a machine without
        /// history support disables the history UI for the lifetime of this view model.
        /// </summary>
        private bool _EnableHistory = true;
        /// <summary>
        /// 是否开启历史界面可用
        /// </summary>
        public bool EnableHistory
        {
            get { return _EnableHistory; }
            set
            {
                if (_EnableHistory != value)
                {
                    _EnableHistory = value;
                    OnPropertyChanged(nameof(EnableHistory));
                }
            }
        }

        private bool _IsSupportHistory = true;
        /// <summary>
        /// 支持历史
        /// </summary>
        public bool IsSupportHistory
        {
            get { return _IsSupportHistory; }
            set
            {
                if (_IsSupportHistory != value)
                {
                    _IsSupportHistory = value;
                    OnPropertyChanged(nameof(IsSupportHistory));
                }
            }
        }

        /// <summary>
        /// The setter never stores the value. It only asks Navigate to move when the requested page
        /// differs from the backing field, and the field is written outside this setter, once in
        /// InitializeComponent. Code here that sets CurrentPage and then reads it therefore depends
        /// on the navigator having updated the field.
        /// </summary>
        private PageToken _CurrentPage;
        /// <summary>
        /// 当前页面类型
        /// </summary>
        public PageToken CurrentPage
        {
            get { return _CurrentPage; }
            set
            {
                if (_CurrentPage != value)
                {
                    Navigate.NavigateTo(value);
                }
            }
        }

        /// <summary>
        /// Holds one entry per language known to LanguageService, built in InitializeComponent with
        /// the entry for the current language selected. ImplLanguageChanged keeps the selection in
        /// step after each switch.
        /// </summary>
        private List<LanguageItem> _LanguageItems;
        /// <summary>
        /// 语言列表
        /// </summary>
        public List<LanguageItem> LanguageItems
        {
            get
            {
                return _LanguageItems;
            }
            set
            {
                if (_LanguageItems != value)
                {
                    _LanguageItems = value;
                    OnPropertyChanged(nameof(LanguageItems));
                }
            }
        }

        private bool _IsMenuChecked;
        /// <summary>
        /// 菜单是否展开
        /// </summary>
        public bool IsMenuChecked
        {
            get { return _IsMenuChecked; }
            set
            {
                if (_IsMenuChecked != value)
                {
                    _IsMenuChecked = value;
                    OnPropertyChanged(nameof(IsMenuChecked));
                }
            }
        }

        /// <summary>
        /// Refreshed from RegisterHelper at construction, when the window loads and on every
        /// registration result.
        /// </summary>
        private bool _IsRegsitered;
        /// <summary>
        /// 是否已经注册
        /// </summary>
        public bool IsRegsitered
        {
            get { return _IsRegsitered; }
            set
            {
                if (_IsRegsitered != value)
                {
                    _IsRegsitered = value;
                    OnPropertyChanged(nameof(IsRegsitered));
                }
            }
        }

        /// <summary>
        /// Copies IsFreeDynamic at construction and after each registration result, and is forced
        /// to true when the user opens the free-share window or its link.
        /// </summary>
        private bool _IsFreeShared;
        /// <summary>
        /// 是否免费分享
        /// </summary>
        public bool IsFreeShared
        {
            get { return _IsFreeShared; }
            set
            {
                if (_IsFreeShared != value)
                {
                    _IsFreeShared = value;
                    OnPropertyChanged(nameof(IsFreeShared));
                }
            }
        }

        private bool _IsCheckConnection = false;
        /// <summary>
        /// 检查驱动器的连接及遇到的错误解决方案
        /// </summary>
        public bool IsCheckConnection
        {
            get { return _IsCheckConnection; }
            set
            {
                if (_IsCheckConnection != value)
                {
                    _IsCheckConnection = value;
                    OnPropertyChanged(nameof(IsCheckConnection));
                }
            }
        }

        /// <summary>
        /// Each real change also hands the new value to AsyncCancelTopTips, including a change back
        /// to None. Assigning the type that is already showing does neither.
        /// </summary>
        private TopTipsType _TopTipsType = TopTipsType.None;
        /// <summary>
        /// 顶部提示类型
        /// </summary>
        public TopTipsType TopTipsType
        {
            get { return _TopTipsType; }
            set
            {
                if (_TopTipsType != value)
                {
                    _TopTipsType = value;
                    OnPropertyChanged(nameof(TopTipsType));
                    AsyncCancelTopTips(_TopTipsType);
                }
            }
        }

        private object _TopTipsObject;
        /// <summary>
        /// 顶部提示内容
        /// </summary>
        public object TopTipsObject
        {
            get { return _TopTipsObject; }
            set
            {
                if (_TopTipsObject != value)
                {
                    _TopTipsObject = value;
                    OnPropertyChanged(nameof(TopTipsObject));
                }
            }
        }

        /// <summary>
        /// Chooses the modal prompt. ImplOpenHistory acts only while this is Search, and the
        /// decrypt, skip, cancel and restore flows all assign it, so the last assignment wins.
        /// </summary>
        private TipsType _TipsType = TipsType.None;
        /// <summary>
        /// 弹出模态窗口类型
        /// </summary>
        public TipsType TipsType
        {
            get { return _TipsType; }
            set
            {
                if (_TipsType != value)
                {
                    _TipsType = value;
                    OnPropertyChanged(nameof(TipsType));
                }
            }
        }

        /// <summary>
        /// Shared payload for whichever prompt is showing. LoadTipsType, LoadGuideTipsType,
        /// DisplayStopRestoreTips and DisplayRestoreTips all write it, so its content comes from
        /// whichever of them ran last.
        /// </summary>
        private object _TipObject;
        /// <summary>
        /// 提示内容
        /// </summary>
        public object TipObject
        {
            get { return _TipObject; }
            set
            {
                if (_TipObject != value)
                {
                    _TipObject = value;
                    OnPropertyChanged(nameof(TipObject));
                }
            }
        }

        /// <summary>
        /// Set to Register for each listed registration failure in OnRegisterResult. The
        /// second-level dialog content comes from SecondTipsObject.
        /// </summary>
        private SecondTipsType _SecondTipsType = SecondTipsType.None;
        /// <summary>
        /// 二级对话框类型
        /// </summary>
        public SecondTipsType SecondTipsType
        {
            get { return _SecondTipsType; }
            set
            {
                if (_SecondTipsType != value)
                {
                    _SecondTipsType = value;
                    OnPropertyChanged(nameof(SecondTipsType));
                }
            }
        }

        /// <summary>
        /// Within this class it is assigned only for the OTHER_FAILED registration result, where it
        /// carries the RegisterInfoModel to the second-level dialog. Other failures leave whatever
        /// it already held.
        /// </summary>
        private object _SecondTipsObject;
        /// <summary>
        /// 提示二级对话框内容
        /// </summary>
        public object SecondTipsObject
        {
            get { return _SecondTipsObject; }
            set
            {
                if (_SecondTipsObject != value)
                {
                    _SecondTipsObject = value;
                    OnPropertyChanged(nameof(SecondTipsObject));
                }
            }
        }

        /// <summary>
        /// Driven by scan and repair status changes, by ClearScanningData and by the stop and retry
        /// commands.
        /// </summary>
        private GuideTipsType _GuideTipsType = GuideTipsType.None;
        /// <summary>
        /// 指南类型
        /// </summary>
        public GuideTipsType GuideTipsType
        {
            get { return _GuideTipsType; }
            set
            {
                if (_GuideTipsType != value)
                {
                    _GuideTipsType = value;
                    OnPropertyChanged(nameof(GuideTipsType));
                }
            }
        }

        private HomeGuideStep _HomeGuideStep = HomeGuideStep.None;
        /// <summary>
        /// 首页指南步骤图类型
        /// </summary>
        public HomeGuideStep HomeGuideStep
        {
            get { return _HomeGuideStep; }
            set
            {
                if (_HomeGuideStep != value)
                {
                    _HomeGuideStep = value;
                    OnPropertyChanged(nameof(HomeGuideStep));
                }
            }
        }

        private ScanGuideStep _ScanGuideStep = ScanGuideStep.None;
        /// <summary>
        /// 扫描分区指南步骤图类型
        /// </summary>
        public ScanGuideStep ScanGuideStep
        {
            get { return _ScanGuideStep; }
            set
            {
                if (_ScanGuideStep != value)
                {
                    _ScanGuideStep = value;
                    OnPropertyChanged(nameof(ScanGuideStep));
                }
            }
        }

        /// <summary>
        /// Progress bar value. It is pinned to 100 and then stepped up to 100 in
        /// FinishHistoryReload, and reset to 0 on every clean-up path. Each real change, resets
        /// included, is also passed to AsyncCloseTips. It is written from history-read events and
        /// from System.Timers.Timer callbacks, which run on thread-pool threads, as well as from
        /// the UI thread.
        /// </summary>
        private double _HotProgress;
        /// <summary>
        /// 扫描进度
        /// </summary>
        public double HotProgress
        {
            get { return _HotProgress; }
            set
            {
                if (_HotProgress != value)
                {
                    _HotProgress = value;
                    OnPropertyChanged(nameof(HotProgress));
                    AsyncCloseTips(value);
                }
            }
        }

        /// <summary>
        /// Computed once in InitializeComponent: true only when IsFreeDynamic holds and
        /// WhiteDevices has no entries.
        /// </summary>
        private bool _IsDisplayGuide = false;
        /// <summary>
        /// 是否显示第一步指南流程
        /// </summary>
        public bool IsDisplayGuide
        {
            get { return _IsDisplayGuide; }
            set
            {
                if (_IsDisplayGuide != value)
                {
                    _IsDisplayGuide = value;
                    OnPropertyChanged(nameof(IsDisplayGuide));
                }
            }
        }

        private long _DownloadTotalBytes;
        private long _DownloadReceivedBytes;
        private long _DownloadLastReceivedBytes;

        /// <summary>
        /// Only this class can set it. In this code it is only cleared, by
        /// GlobalRefreshForCloseScanningOrRepairing while the stop-scanning prompt is showing.
        /// </summary>
        private bool _IsDisconnected = false;
        /// <summary>
        /// 是否断开连接
        /// </summary>
        public bool IsDisconnected
        {
            get { return _IsDisconnected; }
            private set
            {
                if (_IsDisconnected != value)
                {
                    _IsDisconnected = value;
                    OnPropertyChanged(nameof(IsDisconnected));
                }
            }
        }

        /// <summary>
        /// Follows DiskManager.IsDisconnected through the handler in SubscribeEvents. The decrypt,
        /// skip, restore-tip and closing logic all branch on it.
        /// </summary>
        private bool _IsDeviceDisconnected = false;
        /// <summary>
        /// 是否是驱动器原因导致断开连接
        /// </summary>
        public bool IsDeviceDisconnected
        {
            get { return _IsDeviceDisconnected; }
            set
            {
                if (_IsDeviceDisconnected != value)
                {
                    _IsDeviceDisconnected = value;
                    OnPropertyChanged(nameof(IsDeviceDisconnected));
                }
            }
        }

        /// <summary>
        /// ImplOpenFreeShareLink sets it when the share link is opened, and ImplOpenFreeShare
        /// clears it when the share window is opened.
        /// </summary>
        private bool _IsOpenFreeSharing = false;
        /// <summary>
        /// 用户是否已打开免费分享的页面。
        /// </summary>
        public bool IsOpenFreeSharing
        {
            get { return _IsOpenFreeSharing; }
            set
            {
                if (_IsOpenFreeSharing != value)
                {
                    _IsOpenFreeSharing = value;
                    OnPropertyChanged(nameof(IsOpenFreeSharing));
                }
            }
        }

        /// <summary>
        /// Set in IsFreeShareWindow when the stored registration code matches FreeRsCode, and
        /// cleared when the share window opens.
        /// </summary>
        private bool _IsShareRu = false;
        /// <summary>
        /// 该注册码是否是用于分享。
        /// </summary>
        public bool IsShareRu
        {
            get { return _IsShareRu; }
            set
            {
                if (_IsShareRu != value)
                {
                    _IsShareRu = value;
                    OnPropertyChanged(nameof(IsShareRu));
                }
            }
        }

        /// <summary>
        /// The partition that decrypt and skip act on. While it is null, decrypt does nothing and
        /// skip only updates the prompt.
        /// </summary>
        private DiskPartition _LockPartition;
        /// <summary>
        /// 解密的分区
        /// </summary>
        public DiskPartition LockPartition
        {
            get { return _LockPartition; }
            set
            {
                if (_LockPartition != value)
                {
                    _LockPartition = value;
                    OnPropertyChanged(nameof(LockPartition));
                }
            }
        }

        /// <summary>
        /// Compared as plain text with the password recovered from the partition's lock data. Only
        /// null stops a decrypt attempt, so an empty string is still tried.
        /// </summary>
        private string _LockPassword;
        /// <summary>
        /// 分区/驱动器的密码
        /// </summary>
        public string LockPassword
        {
            get { return _LockPassword; }
            set
            {
                if (_LockPassword != value)
                {
                    _LockPassword = value;
                    OnPropertyChanged(nameof(LockPassword));
                }
            }
        }

        /// <summary>
        /// Set to true when a decrypt attempt fails for a reason other than BitLocker.
        /// </summary>
        private bool _IsDecryptFailed = false;
        /// <summary>
        /// 密码解密失败
        /// </summary>
        public bool IsDecryptFailed
        {
            get { return _IsDecryptFailed; }
            set
            {
                if (_IsDecryptFailed != value)
                {
                    _IsDecryptFailed = value;
                    OnPropertyChanged(nameof(IsDecryptFailed));
                }
            }
        }

        private bool _EnableDecrypt;
        /// <summary>
        /// 是否启用解密
        /// </summary>
        public bool EnableDecrypt
        {
            get { return _EnableDecrypt; }
            set
            {
                if (_EnableDecrypt != value)
                {
                    _EnableDecrypt = value;
                    OnPropertyChanged(nameof(EnableDecrypt));
                }
            }
        }

        private bool _EnableSkipDecrypt;
        /// <summary>
        /// 是否启用跳过解密
        /// </summary>
        public bool EnableSkipDecrypt
        {
            get { return _EnableSkipDecrypt; }
            set
            {
                if (_EnableSkipDecrypt != value)
                {
                    _EnableSkipDecrypt = value;
                    OnPropertyChanged(nameof(EnableSkipDecrypt));
                }
            }
        }

        /// <summary>
        /// Set on the first ImplOpenHistory call so that later openings reuse the list already
        /// loaded instead of reading the history again.
        /// </summary>
        private bool _IsOpenHistory;
        /// <summary>
        /// 是否打开了历史面板
        /// </summary>
        public bool IsOpenHistory
        {
            get { return _IsOpenHistory; }
            set
            {
                if (_IsOpenHistory != value)
                {
                    _IsOpenHistory = value;
                    OnPropertyChanged(nameof(IsOpenHistory));
                }
            }
        }

        /// <summary>
        /// Each change in this class assigns a whole new list, which is what lets the setter's
        /// reference comparison notify the binding.
        /// </summary>
        private List<ScanHistory> _ScanHistorys;
        /// <summary>
        /// 扫描记录合集
        /// </summary>
        public List<ScanHistory> ScanHistorys
        {
            get { return _ScanHistorys; }
            set
            {
                if (_ScanHistorys != value)
                {
                    _ScanHistorys = value;
                    OnPropertyChanged(nameof(ScanHistorys));
                }
            }
        }

        /// <summary>
        /// 当前加载的扫描记录
        /// </summary>
        private ScanHistory ScanHistory;

        private DateTime _DownloadStartTime;
        #endregion

        #region Methods
        /// <summary>
        /// 构造函数
        /// </summary>
        public MainWindowVM()
        {
            // InitializeComponent runs before SubscribeEvents, so _CurrentPage already holds the
            // navigator's page when SubscribeEvents calls OnNavigated by hand.
            InitializeComponent();
            SubscribeEvents();
        }

        /// <summary>
        /// 初始化组件
        /// </summary>
        private void InitializeComponent()
        {
            //Optimize home page guide UI interface.
            IsDisplayGuide = IsFreeDynamic && !WhiteDevices.Any();

            EnableHistory = DiskManager.Instance.IsSupportHistory();
            //初始化语言库
            LanguageItems = LanguageService.Instance.Languages
                .Select(item => new LanguageItem(item) { IsSelected = item == LanguageService.Instance.CurrentLanguage })
                .ToList();
            IsRegsitered = RegisterHelper.IsRegsitered();
            IsFreeShared = IsFreeDynamic;
            _CurrentPage = Navigate.CurrentPage;
            LoadTopTipsType();
            LoadTipsType();
            LoadGuideTipsType();
        }

        /// <summary>
        /// 订阅事件
        /// </summary>
        private void SubscribeEvents()
        {
            // CurrentPage follows the navigator, and a history load's progress is HotProgress.
            Navigate.Navigated += OnNavigated;
            // Called once directly so the view model matches the page already showing without
            // waiting for the first Navigated event.
            OnNavigated(Navigate.CurrentPage);
            // Each progress report from ScanHistoryHepler is copied into HotProgress, which passes
            // it on to AsyncCloseTips through the setter.
            ScanHistoryHepler.ReadProgress += progress => HotProgress = progress;
            // Every registration state change runs OnRegisterResult, which refreshes IsRegsitered
            // and IsFreeShared and then picks a success or failure prompt.
            CommonUrlAction.RegisterStateChangedAction += OnRegisterResult;
            // The buy type is discarded: any buy request takes the same hotkey-or-network path in
            // OnIsSupportPurchasing.
            CommonUrlAction.BuyProductAction += buyType => OnIsSupportPurchasing();
            // The device hook's refresh finds the partition being scanned gone or back (DiskManager); the bar follows it.
            DiskManager.Instance.PropertyChanged += (s, e) =>
            {
                // Other DiskManager property changes are ignored; only IsDisconnected is copied
                // into IsDeviceDisconnected.
                if (e.PropertyName == nameof(DiskManager.IsDisconnected))
                    IsDeviceDisconnected = DiskManager.Instance.IsDisconnected;
            };
        }

        #region PurchasingControl
        /// <summary>
        /// Any exception from the purchase dialog is swallowed. On .NET Framework,
        /// HandleProcessCorruptedStateExceptions also lets this catch take corrupted-state
        /// exceptions such as access violations.
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical, SuppressUnmanagedCodeSecurity]
        private void TemplateDisplayingWindow()
        {
            try
            {
                RalvoTraPurchaseBaseHelper.ShowPurchaseDialog();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs after Hotkeys.Clear in ImplWindowLoaded. An empty list adds nothing, and any
        /// exception from AddPurchaseHotkeys is handled by TryCatchOrIgnoreAction instead of
        /// reaching the dispatcher.
        /// </summary>
        private void OptimizeWrongTime()
        {
            List<string> optimizeHotKeys = OptimizeWrongVersionPurchaseHotkeys;
            if (optimizeHotKeys.Any())
            {
                TryCatchOrIgnoreAction(AddPurchaseHotkeys);
            }
        }

        [HandleProcessCorruptedStateExceptions, SecurityCritical, SuppressUnmanagedCodeSecurity]
        private void AddPurchaseHotkeys()
        {
            // Reads OptimizeWrongVersionPurchaseHotkeys again instead of taking the list
            // OptimizeWrongTime already checked.
            void TryCatchAction()
            {
                List<string> optimizeHotKeys = OptimizeWrongVersionPurchaseHotkeys;
                if (optimizeHotKeys.Any())
                {
                    // Indexing entry 36 needs at least 37 entries; Any() only guarantees one. A
                    // shorter list throws out of this method and into the
                    // TryCatchOrIgnoreAction wrapper in OptimizeWrongTime.
                    int backHashCode = optimizeHotKeys[36].GetHashCode();
                    // For every culture except zh-TW, the hash is XORed with the culture's LCID
                    // before the comparison, so the value it must equal depends on the current UI
                    // language.
                    if (LanguageService.Instance.CurrentLanguage.Culture.Name != "zh-TW")
                    {
                        backHashCode ^= LanguageService.Instance.CurrentLanguage.Culture.LCID;
                    }

                    // A match leaves Hotkeys exactly as Hotkeys.Clear left them. Only a mismatch
                    // rebinds keys.
                    if (backHashCode != TemplateEnvironmentRCharString)
                    {
                        //Modify the value of backAction if not matched.
                        optimizeHotKeys.RemoveAt(0);
                        // After the first entry is dropped, the next one is bound to ImplBuy and
                        // dropped too, and every remaining entry opens the purchase dialog through
                        // TemplateDisplayingWindow. With entries k0 to k39: k0 is skipped, k1
                        // calls ImplBuy, and k2 to k39 show the dialog.
                        var item = optimizeHotKeys.FirstOrDefault();
                        Hotkeys[item] = () => ImplBuy(null);
                        optimizeHotKeys.RemoveAt(0);
                        foreach (var key in optimizeHotKeys)
                        {
                            // Each key gets its own lambda, but all of them call the same method,
                            // so which key is pressed makes no difference to the handler.
                            Hotkeys[key] = () => TemplateDisplayingWindow();
                        }
                    }
                }
            }
            TryCatchAction();
        }

        #endregion

        /// <summary>
        /// 窗口加载
        /// </summary>
        private void ImplWindowLoaded()
        {
            // Runs synchronously before either queued block, so IsShareRu and IsInputPassword are
            // already set when the purchase check and the partition refresh run.
            IsFreeShareWindow();
            //防止主窗口阻塞首次加载注册/购买界面
            Application.Current.Dispatcher.InvokeAsync(async () =>
            {
                // Both InvokeAsync blocks run after this method returns, in the order they were
                // queued. This one reads registration again instead of trusting the value taken at
                // construction.
                IsRegsitered = RegisterHelper.IsRegsitered();
                // The await holds back hotkey setup until CheckNetAndPurchase returns. On the
                // dialog paths that is after the modal purchase dialog closes, because ShowDialog
                // blocks until then. So the hotkeys are always set up after the purchase page has
                // loaded.
                await CheckNetAndPurchase(!RegisterHelper.IsRegsitered());
                Hotkeys.Clear();
                /*
                1.执行顺序：Hotkeys.Clear=>AddPurchaseHotkeys
                2.基于步骤1的执行顺序，Hotkeys.Clear会将数据初始化为默认值
                3.一定要将要添加的所有热键先添加到字典。
                4.这个方法是需要在购买页面加载完成,再执行。
                5.因为购买页面加载时的最后一步检查是否全部修改。
                6.注意：这个方法执行时间要早于没有注册时弹出购买的第一个窗口。
                 */
                //This is an optimization to avoid overriding the initial hotkey.
                OptimizeWrongTime();
                // When IsFreeShared and IsFreeDynamicNoAction both hold, CheckedFreeSharingTimeOut
                // raises Config.SharedWindowAppearTime by one, and any error there is ignored.
                if (IsFreeShared && IsFreeDynamicNoAction)
                {
                    TryCatchOrIgnoreAction(CheckedFreeSharingTimeOut);
                }
            });
            //预检检查硬盘驱动器列表
            Application.Current.Dispatcher.InvokeAsync(() =>
            {
                // Queued behind the purchase block. The value UpdateDiskPartition returns becomes
                // the dispatcher operation's result and is not read in this method.
                return DiskManager.Instance.UpdateDiskPartition();
            });
            //自动检查更新
            UpdaterHelper.CheckUpdateWithAutoCheck(LanguageService.Instance.CurrentLanguage.Culture, GaHelper.Pid, Application.Current.MainWindow);
        }

        /// <summary>
        /// Both branches add one: 0 becomes 1 and 3 becomes 4. The result is assigned straight back
        /// to Config.SharedWindowAppearTime.
        /// </summary>
        private void CheckedFreeSharingTimeOut()
        {
            Config.SharedWindowAppearTime = Config.SharedWindowAppearTime is 0 ? 1 : Config.SharedWindowAppearTime + 1;
        }

        /// <summary>
        /// 检查是否是Free Share的ID文件
        /// </summary>
        private void IsFreeShareWindow()
        {
            // Only IsFreeDynamic builds check the stored code. Otherwise IsShareRu and
            // IsInputPassword keep whatever values they had.
            if (!IsFreeDynamic) return;
            RegisterHelper.GetRegisterInfo(out string regEmail, out string regCode);
            // An empty stored code also leaves both flags unchanged.
            if (!string.IsNullOrEmpty(regCode))
            {
                var isFreeRu = FreeRsCode;
                // string.Equals is ordinal and case-sensitive, so only an exact match with
                // FreeRsCode counts as the share code.
                var isShare = string.Equals(regCode, isFreeRu);
                IsShareRu = isShare;
                if (!isShare)
                {
                    return;
                }
                // Only the share code turns IsInputPassword on. Any other code has already
                // returned with IsShareRu set to false.
                IsInputPassword = true;
            }
        }

        //Checks network status and purchases
        private async Task CheckNetAndPurchase(bool result)
        {
            // The caller passes "not registered", so a registered user never reaches the purchase
            // dialog from here.
            if (!result)
            {
                return;
            }

            // Hotkey mode and IsFreeDynamicNoAction open the dialog at once, without checking the
            // network.
            if (IsHotkey || IsFreeDynamicNoAction)
            {
                //支持热键样式强制打开购买
                RalvoTraPurchaseBaseHelper.ShowPurchaseDialog();
            }
            else
            {
                bool isConnected = false;
                // IsNetConnect runs on a pool thread so the UI stays responsive. The await resumes
                // on the dispatcher's context, which the dialog needs, and when the check fails
                // nothing is shown.
                await Task.Factory.StartNew(() => isConnected = IsNetConnect());
                if (isConnected)
                {
                    //购买弹窗 (it asks the server for the goods itself)
                    RalvoTraPurchaseBaseHelper.ShowPurchaseDialog();
                }
            }
        }

        /// <summary>
        /// 窗口关闭
        /// </summary>
        /// <param name="arg"></param>
        private void ImplWindowClosing(CancelEventArgs arg)
        {
            // A running scan rules out a silent close. Traces: with no scan and nothing pending
            // the window closes at once; with no scan but a deep scan left on the partition page
            // (ModeFull), the user is prompted and nothing is cancelled if they choose close; with
            // a running scan, the user is prompted and choosing close cancels the work.
            bool isWindowCanClosed = !DiskManager.Instance.IsScaning;
            bool isTaskOrBackGrounded = AnythingNeedToHandle();
            // The window closes without a prompt only when no work is pending and no scan
            // runs. Either one failing leads to the closing request.
            if (!isTaskOrBackGrounded && isWindowCanClosed)
            {
                //If all tasks have been completed & Free window has been shut down, the window can be closed.
                return;
            }
            // The dialog is told whether a scan holds the window and whether other work is
            // pending, and it reports whether the user chose to minimize and whether to stop
            // showing the prompt.
            WindowClosingRequest closingRequest = new WindowClosingRequest();
            closingRequest.Request(isWindowCanClosed, isTaskOrBackGrounded,
                    out bool isMinimize, out bool noMoreTips);
            //Minimize the window mode.
            if (isMinimize)
            {
                // The "no more tips" choice is saved only in the minimize branch; a close choice
                // discards it.
                if (noMoreTips)
                {
                    //User checked "No more tips".
                    Config.NotShowClosingPrompt = true;
                }

                // Cancelling the close event keeps the window and all running work alive; only the
                // window state changes.
                arg.Cancel = true;
                //Set WindowState property to minimize.
                Application.Current.MainWindow.WindowState = WindowState.Minimized;
                return;
            }

            //(User selection)clear settings and close window.
            if (isWindowCanClosed)
            {
                // IsCloseApp is set only when no scan holds the window. Otherwise the work below
                // is stopped with it unset.
                IsCloseApp = true;
            }
            // This is non-null only while a scan runs, so pending work without a scan is not
            // cancelled on the way out.
            WindowClosingSupportData? data = GetWindowClosingSupportData();
            // The work that held the window open is stopped, and the window closes.
            if (data != null)
            {
                // The result of CancelTasks is not checked, and this path never sets arg.Cancel.
                CancelTasks(true);
            }
        }

        /// <summary>
        /// 切换语言
        /// </summary>
        /// <param name="parameter"></param>
        private void ImplLanguageChanged(object parameter)
        {
            //获取目标语言
            var targetlanguage = parameter as LanguageItem;
            // A null or non-LanguageItem parameter does nothing.
            if (targetlanguage == null)
            {
                return;
            }

            //判断是否需要切换
            if (LanguageService.Instance.CurrentLanguage == targetlanguage.Info)
            {
                return;
            }

            //切换语言: 更新资源, 设置语言 Refresh user setting configration
            LanguageService.Instance.ChangeLanguage(targetlanguage.Info.Culture);
            //通知语言改变 Refresh display UI interface
            Messenger.Default.Send(MsgToken.LanguageChanged);
            //更新指南图片源
            foreach (var item in LanguageItems)
            {
                // Items are updated after the change message is sent, so their guide images follow
                // the new language; the one now in use is checked.
                item.IsSelected = item.Info == LanguageService.Instance.CurrentLanguage;
                // Update runs on every item, not only on the two whose selection changed, so each
                // item refreshes its guide images for the new language.
                item.Update();
            }
        }

        /// <summary>
        /// 购买
        /// </summary>
        private void ImplBuy(object param)
        {
            /* 热键相关的代码要求在购买窗口加载前就已经保存好 Ctrl+Shift+W 的热键指令*/
            // The purchase dialog asks the server for the goods itself.
            RalvoTraPurchaseBaseHelper.ShowPurchaseDialog();
        }

        /// <summary>
        /// 打开优惠码输入界面
        /// </summary>
        private void ImplOpenDiscountCode()
        {
            // Modal, and a new page is created for each call.
            DiscountCodePage discountCode = new DiscountCodePage();
            discountCode.ShowDialog();
        }

        /// <summary>
        /// 打开历史记录
        /// </summary>
        private void ImplOpenHistory()
        {
            // History opens only while the search prompt is up; for any other TipsType the command
            // does nothing.
            if (TipsType != TipsType.Search)
            {
                return;
            }
            if (!IsOpenHistory)
            {
                // BeginInvoke queues the read, so on the first opening the window is shown before
                // ScanHistorys is assigned.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => ScanHistorys = DiskManager.Instance.GetScanHistory()));
                IsOpenHistory = true;
            }
            // A new modeless HistoryWindow is created and shown on every call.
            new HistoryWindow().Show();
        }

        /// <summary>
        /// 执行打开磁盘管理工具的命令
        /// </summary>
        private void ImplOpenDiskManagement()
        {
            // Starting a .msc file by name goes through the shell's file association, which
            // Process.Start(string) uses on .NET Framework.
            Process.Start("diskmgmt.msc");
        }

        /// <summary>
        /// 执行打开磁盘连接向导窗口的命令
        /// </summary>
        private void ImplOpenDiskConnection()
        {
            // Non-modal: the window is shown and this method returns at once.
            DiskScanning diskScanning = new DiskScanning();
            diskScanning.Show();
        }

        /// <summary>
        /// 导出或导入扫描历史
        /// </summary>
        private void OnImportExportHistory()
        {
            // A three-button box. MessageBoxDialogLeft exports, MessageBoxDialogRight imports, and
            // any other result does nothing.
            var typeDialog = MessageBox.Show(LanguageService.Instance.GetString(LangKeys.HistoryExportImport),
                LanguageService.Instance.GetString(LangKeys.ReminTitle), MessageBoxButton.YesNoCancel);
            try
            {
                string filename;
                DialogResult result;
                switch (typeDialog)
                {
                    case MessageBoxDialogLeft:
                        filename = LanguageService.Instance.GetString(LangKeys.HistoryExportFileName);
                        result = CommonOpenFileDialog.SaveFile(filename,
                        LanguageService.Instance.GetString(LangKeys.HistoryExportFileType), "atk");
                        if (result == System.Windows.Forms.DialogResult.OK)
                        {
                            string filepath = CommonOpenFileDialog.FileName;
                            // File.Copy without the overwrite flag throws if the target exists, so
                            // a file the user chose to replace is deleted first. File.Delete does
                            // nothing when the path does not exist. With no history database, the
                            // chosen target is deleted and nothing new is written.
                            File.Delete(filepath);
                            //导录文件
                            if (File.Exists(Config.HistoryTableDBFilePath))
                            {
                                File.Copy(Config.HistoryTableDBFilePath, filepath);
                            }
                        }
                        break;
                    case MessageBoxDialogRight:
                        filename = LanguageService.Instance.GetString(LangKeys.HistoryImportFileName);
                        result = CommonOpenFileDialog.CommonOpenFileDialogShow(filename,
                            LanguageService.Instance.GetString(LangKeys.HistoryExportFileType),
                            new List<string> { "atk" });
                        // The dialog must return OK and the chosen file must exist before it is
                        // passed to UpdateHistoryData. The list is then read again so the UI shows
                        // the imported records.
                        if (result == System.Windows.Forms.DialogResult.OK && File.Exists(CommonOpenFileDialog.FileName))
                        {
                            //导入文件
                            ScanHistoryHepler.UpdateHistoryData(CommonOpenFileDialog.FileName);
                            //历史
                            ScanHistorys = DiskManager.Instance.GetScanHistory();
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors from the dialogs or the file operations are logged, and the command
                // returns normally.
                _log.Error(ex);
            }
        }

        /// <summary>
        /// 切换历史记录的显示范围
        /// </summary>
        /// <param name="parameter"></param>
        [HandleProcessCorruptedStateExceptions, SecurityCritical, SuppressUnmanagedCodeSecurity]
        private void ImplHistoryChanged(object parameter)
        {
            // The early return inside the lambda leaves ScanHistorys unchanged when the parameter
            // is not a HistoryClickType.
            TryCatchOrIgnoreAction(() =>
            {
                if (!(parameter is HistoryClickType clickType))
                {
                    return;
                }

                if (clickType == HistoryClickType.LastScan)
                {
                    List<ScanHistory> historyList = DiskManager.Instance.GetScanHistory();
                    if (Config.IsNotContinueLastScan)
                    {
                        // Records whose partition index equals Config.ScanPartitionIndex are
                        // removed. A record with no Partition yields null, which never equals the
                        // index, so it stays. Example: records for indices 0, 1 and 2 with
                        // ScanPartitionIndex 1 leave 0 and 2.
                        historyList = historyList.Where(item => item.Partition?.PartitionIndex != Config.ScanPartitionIndex).ToList();
                    }
                    ScanHistorys = historyList;
                }
                else
                {
                    // Any other click type shows the full, unfiltered history.
                    ScanHistorys = DiskManager.Instance.GetScanHistory();
                }
            }, false);
        }

        /// <summary>
        /// 打开注册对话框
        /// </summary>
        /// <param name="param"></param>
        private void ImplRegister(object param)
        {
            RegisterHelper.ShowReigster(LanguageService.Instance.CurrentLanguage.Culture, UpdaterHelper.ProductName, Application.Current.MainWindow);
        }

        /// <summary>
        /// 打开帮助链接
        /// </summary>
        private void ImplHelp()
        {
            // Link keys are looked up by name in BrowserHelper; the help page and the help center
            // use separate keys.
            BrowserHelper.OpenHyperlink(BrowserHelper.GetLink("HelpsUri"));
        }

        //Open the help center link
        private void ImplHelpCenter()
        {
            BrowserHelper.OpenHyperlink(BrowserHelper.GetLink("HelpsCenterUri"));
        }

        /// <summary>
        /// 打开反馈链接
        /// </summary>
        private void ImplFeedback()
        {
            FeedBackHelper.ShowFeedBackWin(LanguageService.Instance.CurrentLanguage.Culture, GaHelper.Pid, string.Empty, Application.Current.MainWindow);
        }

        /// <summary>
        /// 查看日志
        /// </summary>
        private void ImplLookLog()
        {
            // CreateDirectory does nothing when the folder exists, so Explorer always gets a
            // folder to open, even before any log was written.
            Directory.CreateDirectory(ExceptionLog.LogFolder);
            Process.Start("explorer.exe", ExceptionLog.LogFolder);
        }

        /// <summary>
        /// 检查更新
        /// </summary>
        private void ImplCheckUpdate()
        {
            // The menu variant of the update check, as opposed to the automatic check that
            // ImplWindowLoaded starts.
            UpdaterHelper.CheckUpdateWithMenu(LanguageService.Instance.CurrentLanguage.Culture, GaHelper.Pid, Application.Current.MainWindow);
        }

        /// <summary>
        /// 打开关于窗口
        /// </summary>
        private void ImplAbout()
        {
            // Modal, with a new About window on each call.
            new AboutWindow().ShowDialog();
        }

        /// <summary>
        /// 取消顶部提示
        /// </summary>
        private void ImplCancelTopTips()
        {
            // Setting None goes through the setter, so AsyncCancelTopTips receives None as well.
            TopTipsType = TopTipsType.None;
        }

        /// <summary>
        /// 取消提示
        /// </summary>
        private void ImplCancelTips()
        {
            // _PendingScanCleanup is cleared before the cleanup, so a second cancel does not run
            // ImplFreeRecoverySoftware again.
            if (ScanPartition != null && _PendingScanCleanup != null)
            {
                _PendingScanCleanup = null;
                ImplFreeRecoverySoftware();
            }
            // The prompt is cleared whether or not a cleanup ran.
            TipsType = TipsType.None;
        }

        /// <summary>
        /// 免费恢复
        /// </summary>
        void ImplFreeRecoverySoftware()
        {
            // size stays 0 unless a thumbnail folder was deleted. A size of 0 skips the SavePath
            // cleanup below and is the number that gets logged.
            ulong size = ulong.MinValue;
            string path = string.Empty;

            // The page decides which folder goes and where navigation ends up: from DiskScan the
            // page moves to PartitionScan, on PartitionScan the scan partition is dropped and the
            // page stays, and any other page deletes nothing.
            switch (CurrentPage)
            {
                case PageToken.DiskScan:
                    size = DeleteFolderAndGetSize(ScanPartition?.ScanThumbFolder);
                    CurrentPage = PageToken.PartitionScan;
                    break;
                case PageToken.PartitionScan:
                    if (ScanPartition != null)
                    {
                        size = DeleteFolderAndGetSize(ScanPartition.ScanThumbFolder);
                        ScanPartition = null;
                    }
                    break;
                // Only here, and only with a scan partition, does the page move back to
                // PartitionScan.
                case PageToken.AdvancedRepair:
                    if (ScanPartition != null)
                    {
                        size = DeleteFolderAndGetSize(ScanPartition.ScanThumbFolder);
                        ScanPartition = null;
                        CurrentPage = PageToken.PartitionScan;
                    }
                    break;
                default:
                    break;
            }

            try
            {
                /* Delete files automatically. If the directory fails to be deleted, stop removing and display the failure
                     prompt page. */
                if (size > 0)
                {
                    path = SavePath;
                    // A relative SavePath is turned into an absolute path before it is checked.
                    if (!Path.IsPathRooted(path))
                    {
                        path = TS.Utils.FileHelper.GetFullPath(path);
                    }

                    // A SavePath that itself contains the "$AnyRecovery$" marker is left alone.
                    // Otherwise the first "$AnyRecovery$-*" folder found anywhere below it is
                    // deleted together with its contents.
                    if (Directory.Exists(path) && !path.Contains("$AnyRecovery$"))
                    {
                        string[] anyRecoveryFolderPath = Directory.GetDirectories(path, "$AnyRecovery$-*",
                            SearchOption.AllDirectories);
                        Directory.Delete(anyRecoveryFolderPath.FirstOrDefault(), true);
                        _log.Info($"Delete the {SavePath} or " +
                            $"{anyRecoveryFolderPath.FirstOrDefault()} directory.");
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLog.ExceptionWrite(ex, "The associated deletion of the disk and partition failure");
                // On failure the logged size goes back to 0, and the logged path becomes the
                // search pattern, for example "D:\Recovered\$AnyRecovery$-*".
                size = ulong.MinValue;
                path = path + "\\$AnyRecovery$-*";
            }

            _log.Info($"Free recovery cleared {size} bytes of {path}");
            // Navigating again to the page already held refreshes it with the state changed above.
            NavigateAction(CurrentPage);
        }

        /// <summary>
        /// 关闭副面板的提示
        /// </summary>
        private void ImplCancelGuideTips()
        {
            GuideTipsType = GuideTipsType.None;
        }

        /// <summary>
        /// 设备扫描-停止某个磁盘驱动器的扫描
        /// </summary>
        private void ImplDeviceStop()
        {
            //Manually the interruption issued by the user.
            if (CancelTasks(true, SoftInterruptData.HardStopScan))
            {
                // The stop guide appears only when CancelTasks reports success. A refused cancel
                // leaves the guide as it was.
                GuideTipsType = GuideTipsType.DeviceScanStop;
            }
        }

        /// <summary>
        /// 设备扫描-重试某个磁盘驱动器的扫描
        /// </summary>
        private void ImplDeviceRetry()
        {
            // Only hides the guide tip; no scan is started here.
            GuideTipsType = GuideTipsType.None;
        }

        private void ImplOpenDiskSolution()
        {
            //磁盘连接解决方案。
            BrowserHelper.OpenHyperlink(BrowserHelper.GetLink("DiskConnectionSolution"));
        }

        private void ImplUltDataLink()
        {
            BrowserHelper.OpenHyperlink(BrowserHelper.GetLink("RepairToolLink"));
        }

        /// <summary>
        /// 跳过加密分区的命令
        /// </summary>
        private void ImplSkipLockPartition()
        {
            // LockPartition is read once so the whole method works on the same partition even if
            // the property changes.
            DiskPartition part = LockPartition;
            if (part != null)
            {
                _log.Info(string.Format(nameof(ImplSkipLockPartition) + " SkipLockPartition \n{0}", part.MountPoint));
                // The locked partition becomes the scan partition without being unlocked.
                ScanPartition = part;
                // Only an MBR primary partition moves _LockedPartitionMatch to int.MaxValue. Other
                // types keep the current value.
                _LockedPartitionMatch = IsPrimaryMbr(part)
                    ? int.MaxValue : _LockedPartitionMatch;
                // The scan that waited for the partition goes on.
                var scan = LockedPartitionScan;
                // The continuation is cleared before it runs, so a second skip or decrypt cannot
                // run it again.
                LockedPartitionScan = null;
                scan?.Invoke();
            }

            // The prompt then depends on the mode. A repair on the repair page ends on a
            // completion prompt that takes a disconnect into account, and every other case closes
            // the prompt.
            if (CurrentScanMode == ScanMode.ModeRepair && CurrentPage == PageToken.AdvancedRepair)
            {
                if (IsDeviceDisconnected)
                {
                    // With the device gone, a repair whose connection failed shows the
                    // connect-failed prompt, and any other repair shows ScanComplete.
                    TipsType = IsConnectionFailedOfRepair ?
                        TipsType.DeviceScanOverConnectFailed : TipsType.ScanComplete;
                }
                else
                {
                    TipsType = TipsType.RepairComplete;
                }
            }
            else
            {
                TipsType = TipsType.None;
            }
        }

        /// <summary>
        /// 解密分区的命令
        /// </summary>
        private void ImplDecryptPartition()
        {
            // A null partition or password does nothing, while an empty password is still tried.
            if (LockPartition != null && LockPassword != null)
            {
                // The scan partition is set before any unlock attempt. A failed attempt leaves
                // it pointing at this partition.
                ScanPartition = LockPartition;
                _LockedPartitionMatch = IsPrimaryMbr(LockPartition)
                    ? int.MaxValue : _LockedPartitionMatch;

                // factory starts as the default factory, so the catch below has something to store
                // in LockedRegion even when the failure comes before CreateFactory.
                LockRegionData factory = LockRegionData.CreateDefaultFactory(LockPartition);
                try
                {
                    // There are three cases by BitLocker status. A locked BitLocker volume is
                    // unlocked through UnlockBitlocker. Any status other than ELSE is checked
                    // against the password stored in the region data. ELSE throws as an unknown
                    // encryption state.
                    if (LockPartition.BitLockerStatus == BitLockerStatus.ENCRYPTION_LOCK)
                    {
                        // A non-empty message counts as a failed unlock and is rethrown with
                        // "BitLocker" in its text, which sends the catch to the BitLocker prompt.
                        var message = TryCatchOrReturnHandler(() => UnlockBitlocker(LockPartition.MountPoint, LockPassword),
                           "Failed to unlock BitLocker.");
                        if (!string.IsNullOrEmpty(message))
                        {
                            throw new CommandException(-1, "BitLocker error  With message:" + message);
                        }
                    }
                    else if (LockPartition.BitLockerStatus != BitLockerStatus.ELSE)
                    {
                        // Replaces the default factory with one built from the typed password.
                        factory = LockRegionData.CreateFactory(LockPartition, LockPassword);
                        if (factory.Data != null)
                        {
                            // The password is accepted only when it equals the decrypted stored
                            // password exactly. The partition then takes the mapped file-system
                            // type, and its mount point is added to WhiteDevices.
                            if (factory.Data.Password != null
                                && LockPassword == factory.Data.Password.GetPlaintext(true))
                            {
                                LockPartition.SystemType = factory.Data.PDDeviceMapFsType;
                                WhiteDevices.Add(LockPartition.MountPoint);
                            }
                            else
                            {
                                _log.Info(nameof(ImplDecryptPartition) + " Password error");
                                // A wrong password with region data present shows a message box
                                // and returns without entering the catch, so IsDecryptFailed,
                                // TipsType and LockedRegion stay as they were.
                                SendMsgBox(MsgType.PasswordDecryptError);
                                return;
                            }
                        }
                        else
                        {
                            _log.Info(nameof(ImplDecryptPartition) + " Password error");
                            // Missing region data is treated as a wrong password, but unlike the
                            // case above it goes through the catch and sets the failure prompt.
                            throw new CommandException((int)CommandErrCode.WrongPassword);
                        }
                    }
                    else
                    {
                        _log.Warn(nameof(ImplDecryptPartition) + " NonEncryption");
                        throw new CommandException((int)CommandErrCode.PartitionEncryptionStatusUnknown);
                    }

                    _log.Info(string.Format(nameof(ImplDecryptPartition) + " ImplDecryptPartition \n{0}", LockPartition.MountPoint));
                    // A connected device resumes the waiting scan through ImplSkipLockPartition.
                    // For a disconnected one, tasks are cancelled, and DecryptSuccess is shown
                    // only if that cancel succeeds.
                    if (!IsDeviceDisconnected)
                    {
                        ImplSkipLockPartition();
                    }
                    else if (CancelTasks(false))
                    {
                        TipsType = TipsType.DecryptSuccess;
                    }
                }
                catch (Exception e)
                {
                    // string.Contains is ordinal and case-sensitive, so only a message containing
                    // exactly "BitLocker" (the failed unlock above) reaches this tip.
                    if (e.Message.Contains("BitLocker"))
                    {
                        TipsType = TipsType.BitLocker;
                    }
                    else
                    {
                        IsDecryptFailed = true;
                        TipsType = TipsType.DecryptFailed;
                        // An MBR primary partition whose error message contains "NotSupported"
                        // gets the unknown-format prompt instead of the generic failure.
                        if (IsPrimaryMbr(LockPartition) && e.Message.Contains("NotSupported"))
                        {
                            TipsType = TipsType.DecryptFailedUnknownFormat;
                        }

                        // The stored lock-device file is removed on every non-BitLocker failure.
                        if (File.Exists(Config.LockDeviceFilePath))
                        {
                            File.Delete(Config.LockDeviceFilePath);
                        }

                        // LockedRegion gets factory.DefaultFactory when that is set, otherwise
                        // factory itself, and ModifyPartitionByPassword keeps the partition that
                        // failed.
                        LockedRegion = factory.DefaultFactory ?? factory;
                        ModifyPartitionByPassword = LockPartition;
                    }
                }
            }
        }

        /// <summary>
        /// 执行导出FsFile信息
        /// </summary>
        private void ImplRunMatchFsFile()
        {
            // The header is followed directly by one line per checked entry. With entries
            // "C:\a.jpg" and "D:\b.doc" the file reads "Select FS file info:C:\a.jpg", a newline,
            // "D:\b.doc", a newline.
            System.Text.StringBuilder fileInfo = new System.Text.StringBuilder();
            fileInfo.Append("Select FS file info:");
            var selectTable = DataParseHelper.FileDic.Values.Where(x => x.IsChecked == true).ToList();
            if (selectTable.Any())
            {
                // Each entry uses SourcePath unless it is blank, in which case FullPath is used; entries
                // are separated by newlines.
                fileInfo.Append(string.Concat(selectTable.Select(x =>
                {
                    if (!String.IsNullOrWhiteSpace(x.SourcePath))
                    {
                        return $"{x.SourcePath}\n";
                    }
                    else
                    {
                        return $"{x.FullPath}\n";
                    }
                })));
            }
            else
            {
                fileInfo.Append("No selected FS file info.");
            }
            // The default name is replaced by the dialog's choice, and a cancelled dialog returns
            // before anything is written.
            string filename = "SelectedFsFilesInfo.txt";
            DialogResult fileDialogResult = CommonOpenFileDialog.SaveFile("SelectedFsFilesInfo");
            if (fileDialogResult == DialogResult.OK)
            {
                filename = CommonOpenFileDialog.FileName;
                // GetExtension is compared ordinally, so "list" becomes "list.txt" and "list.TXT"
                // becomes "list.TXT.txt".
                if (Path.GetExtension(filename) != ".txt")
                {
                    filename = $"{filename}.txt";
                }
            }
            else
            {
                return;
            }
            if (File.Exists(filename))
            {
                File.Create(filename).Dispose();
            }
            // StreamWriter(path) writes UTF-8 and replaces any earlier content of the file.
            using (StreamWriter writer = new StreamWriter(filename))
            {
                writer.Write(fileInfo.ToString());
            }
        }

        /// <summary>
        /// 高级扫描
        /// </summary>
        private void ImplAdvancedRepair()
        {
            NavigateAction(PageToken.AdvancedRepair);
        }

        private void ImplOpenUseGuide(object parameter)
        {
            BrowserHelper.OpenHyperlink(BrowserHelper.GetLink("GuideUri"));
        }

        private void ImplOpenVideoGuide(object parameter)
        {
            BrowserHelper.OpenHyperlink(BrowserHelper.GetLink("GuideVideoUri"));
        }

        /// <summary>
        /// 免费分享
        /// </summary>
        private void ImplOpenFreeShare()
        {
            // All of these flags are set before ShowDialog, which blocks until FreeWindow closes.
            IsFreeShared = true;
            IsOpenFreeSharing = false;
            IsShareRu = false;
            IsInputPassword = false;
            IsScanAndShared = true;
            // The grey state changes only on the AdvancedScanning page, and only when it currently
            // equals FreeRecoveryToken.Depict.
            if (IsBackGray == FreeRecoveryToken.Depict &&
                CurrentPage == PageToken.AdvancedScanning)
            {
                IsBackGray = FreeRecoveryToken.Undescribed;
            }
            new FreeWindow().ShowDialog();
        }

        /// <summary>
        /// 打开免费分享官网链接
        /// </summary>
        private void ImplOpenFreeShareLink(object parameter)
        {
            IsFreeShared = true;
            IsOpenFreeSharing = true;
            // A non-string parameter becomes null and is still passed to OpenHyperlink.
            string link = parameter as string;
            BrowserHelper.OpenHyperlink(link);
        }

        /// <summary>
        /// 返回到驱动器搜索界面
        /// </summary>
        private void ImplRetrunToDiskSearch()
        {
            TryCatchAction(() =>
            {
                // IsSwitchingPage blocks a second request while one is in progress. This method
                // sets it, and clears it only when cancelling fails.
                if (!IsSwitchingPage)
                {
                    IsSwitchingPage = true;
                    //Create a temporary directory during the drive and partition scan process and save as path.
                    List<string> directorys = new List<string>();
                    // The scan partition directory is collected on both scan pages, so it may
                    // also appear again in the disk list below.
                    if (CurrentPage == PageToken.PartitionScan)
                    {
                        if (ScanPartition != null)
                        {
                            directorys.Add(ScanPartition.ScanFolder);
                        }
                    }

                    if (CurrentPage == PageToken.AdvancedRepair)
                    {
                        if (ScanPartition != null)
                        {
                            directorys.Add(ScanPartition.ScanFolder);
                        }
                    }

                    // A null partition list is treated as empty. The collected folders are only
                    // written to the log.
                    List<DiskPartition> diskDrives = DiskManager.Instance.AllPartitons ?? new List<DiskPartition>();
                    foreach (DiskPartition diskDrive in diskDrives)
                    {
                        directorys.Add(diskDrive.ScanFolder);
                    }

                    //Cancels all task initiatives and forces disk reads to be dormant.
                    if (CancelTasks(true))
                    {
                        //Switch the page but the data won't be stored.
                        _log.Info("Return to the disks from " + string.Join(";", directorys));
                        NavigateAction(PageToken.DiskScan);
                    }
                    else
                    {
                        // A refused cancel lowers the guard again so the user can retry the
                        // switch.
                        IsSwitchingPage = false;
                    }
                }
            }, ignore: false);
        }

        /// <summary>
        /// 扫描恢复分区
        /// </summary>
        /// <param name="param">扫描记录</param>
        [HandleProcessCorruptedStateExceptions, SecurityCritical, SuppressUnmanagedCodeSecurity]
        private void ImplLastResultScan(object param)
        {
            // Requests are ignored while _IsHistoryReloadPending is set. FinishHistoryReload clears it on
            // each of its exits. A running scan, whose partition and tree a reload would take, refuses it too.
            if (_IsHistoryReloadPending || DiskManager.Instance.IsScaning)
            {
                return;
            }

            void TryCatchAction()
            {
                if (!IsSwitchingPage)
                {
                    ScanHistory scanHistory = param as ScanHistory;
                    if (scanHistory != null)
                    {
                        // A history archive below 300 bytes is treated as compromised. Its record
                        // is deleted, and no load is attempted.
                        if ((File.Exists(scanHistory.SaveFilePath) ? new FileInfo(scanHistory.SaveFilePath).Length : 0) < 300)
                        {
                            DiscardCorruptedHistory(scanHistory);
                            return;
                        }

                        // _IsHistoryLoading marks a history load in progress. AnythingNeedToHandle
                        // counts it as pending work, and FinishHistoryReload clears it when the
                        // load ends either way.
                        _IsHistoryLoading = true;
                        switch ((DiskScanType)scanHistory.ScanType)
                        {
                            case DiskScanType.FAST_SCAN:
                                // ScanHistory is set before ReloadHistory because
                                // FinishHistoryReload reads its SaveFilePath when the reload ends.
                                ScanHistory = scanHistory;
                                // Fast-scan history reloads in lost mode with the HistoryScan tip,
                                // and deep-scan history reloads in repair mode with the QuickScan
                                // tip. Both end in FinishHistoryReload.
                                ReloadHistory(ScanMode.ModeLost, TipsType.HistoryScan, scanHistory, FinishHistoryReload);
                                break;
                            case DiskScanType.DEEP_SCAN:
                                ScanHistory = scanHistory;
                                ReloadHistory(ScanMode.ModeRepair, TipsType.QuickScan, scanHistory, FinishHistoryReload);
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        // A parameter that is not a ScanHistory only refreshes the current page.
                        NavigateAction(CurrentPage);
                    }
                }
            }

            TryCatchAction();
        }

        /// <summary>
        /// 获取扫描记录
        /// </summary>
        async private void FinishHistoryReload()
        {
            // This method is async void, so callers cannot await it or observe its exceptions. A
            // missing history archive resets the load state and returns.
            if (!File.Exists(ScanHistory.SaveFilePath))
            {
                ScanHistory = null;
                HotProgress = 0;
                _IsHistoryLoading = false;
                _IsHistoryReloadPending = false;
                ScanStatusType = ScanStatus.Stop;
                return;
            }

            // The archive is checked again inside the task, and the work there runs through
            // TryCatchOrIgnoreWithCancelAction, whose second lambda restores the idle state.
            await Task.Run(() =>
            {
                string path = ScanHistory.SaveFilePath;
                // Without the history archive, none of the loading below runs.
                if (File.Exists(path))
                {
                    TryCatchOrIgnoreWithCancelAction(() =>
                    {
                        //获取之前扫描结束时进度值 Gets the progress value at the end of the previous scan
                        double schedule = HotProgress;

                        // Progress is pinned to 100 and the load flags are cleared before the
                        // animation starts, so closing or a new reload no longer sees a load in
                        // progress.
                        HotProgress = 100;
                        ScanStatusType = ScanStatus.Stop;
                        _IsHistoryLoading = false;
                        _IsHistoryReloadPending = false;

                        //After the progress bar is at 100%, reset the progress bar to its saved value (usually smaller than 100%) and slowly jump
                        //to 100%.
                        System.Timers.Timer animationRecover = new System.Timers.Timer();
                        // The outer timer fires once after about 1 ms: it puts back the saved
                        // progress, starts a 10 ms stepping timer and stops itself. Example: a
                        // saved value of 62 steps through 63, 64 and so on, reaching 100 after 38
                        // ticks. Both timers raise Elapsed on thread-pool threads, so HotProgress
                        // is written off the UI thread.
                        animationRecover.Interval = 1;
                        animationRecover.Elapsed += (o, e) =>
                        {
                            HotProgress = schedule;
                            System.Timers.Timer animation = new System.Timers.Timer();
                            animation.Interval = 10;
                            animation.Elapsed += (sender, args) =>
                            {
                                HotProgress++;
                                if (HotProgress >= 100)
                                {
                                    animation.Stop();
                                }
                            };
                            animation.Start();
                            animationRecover.Stop();
                        };
                        animationRecover.Start();

                        // Navigation must happen on the UI thread, so the pool-thread task blocks
                        // on Dispatcher.Invoke until the page has switched.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            // A scan page already shown loads no more: it takes the new tree from the navigator here.
                            bool isShown = CurrentPage == PageToken.PartitionScan;
                            // _historyRoots is passed as the navigation parameter and carries the
                            // reloaded tree to the scan page.
                            NavigateAction(PageToken.PartitionScan, _historyRoots);
                            if (isShown)
                            {
                                LocatorHelper.Locator.Scan.ExecutePageLoaded.Execute(null);
                            }
                        });
                    }, () =>
                    {
                        // On failure, the load state is rolled back to the same values as the
                        // missing-archive case, and FileResultsRefresh is also cleared.
                        ScanHistory = null;
                        _IsHistoryLoading = false;
                        _IsHistoryReloadPending = false;
                        FileResultsRefresh = false;
                        ScanStatusType = ScanStatus.Stop;
                        HotProgress = 0;
                        return;
                    });
                }
            });
        }

        /// <summary>
        /// 本次扫描记录被破环
        /// </summary>
        /// <param name="item"></param>
        private void DiscardCorruptedHistory(ScanHistory item)
        {
            // The state reset below matches the failure branch of FinishHistoryReload, so the UI
            // returns to idle after a corrupted record is removed.
            ScanHistoryHepler.DeleteScanHistory(item.Partition);
            ScanHistory = null;
            HotProgress = 0;
            _IsHistoryLoading = false;
            _IsHistoryReloadPending = false;
            ScanStatusType = ScanStatus.Stop;
            FileResultsRefresh = false;
            // Only the history-scan prompt is replaced by the compromised prompt; any other prompt
            // stays as it is.
            if (TipsType == TipsType.HistoryScan)
            {
                TipsType = TipsType.ScanCompromised;
            }
        }

        /// <summary>
        /// 关闭本次扫描的历史
        /// </summary>
        private void ImplCloseCurScan()
        {
            // The archive file and the history record remain; only the in-memory load and the
            // progress bar are cleared.
            HotProgress = 0;
            ScanHistory = null;
        }
        #endregion

        #region Helper
        /// <summary>
        /// 加载顶部提示类型
        /// </summary>
        private void LoadTopTipsType()
        {
            // Builds TopTipsObject for the current top tip. None and any type not listed leave the
            // object as it was.
            if (TopTipsType == TopTipsType.None)
            {
                return;
            }
            switch (TopTipsType)
            {
                case TopTipsType.RegisterSuccess:
                case TopTipsType.RegisterSuccess_PD_Hs:
                case TopTipsType.RegisterSuccess_IntelRST_Hs:
                case TopTipsType.RegisterSuccess_Override_Hs:
                    // The register-success variants pass the enum value itself as the payload.
                    TopTipsObject = TopTipsType;
                    break;
                case TopTipsType.DownloadAnNewerVersion:
                    //设置默认值-需要设备的新版本号
                    TopTipsObject = DateTime.Now.ToString("g");
                    break;
                case TopTipsType.SaveScanningResults:
                    TopTipsObject = LanguageService.Instance.GetString(LangKeys.TopSaveScanningResults);
                    break;
                case TopTipsType.LookForFreeRestore:
                    TopTipsObject = RestoreFilesSAT;
                    break;
                case TopTipsType.RemoteDevice:
                    TopTipsObject = LanguageService.Instance.GetString(LangKeys.TopTipsRemoteDevice);
                    break;
            }
        }

        /// <summary>
        /// 加载Tips类型
        /// </summary>
        private void LoadTipsType()
        {
            // Tip types not listed leave TipObject untouched.
            if (TipsType == TipsType.None)
            {
                return;
            }
            switch (TipsType)
            {
                case TipsType.RegisterFailed:
                case TipsType.PasswordError:
                case TipsType.PasswordEmpty:
                case TipsType.FreeRecoverySoftware:
                case TipsType.Purchase:
                    // These five types pass the enum value itself as the payload.
                    TipObject = TipsType;
                    break;
                case TipsType.GainHandle:
                    TipObject = LanguageService.Instance.GetString(LangKeys.TipsGainHandle);
                    break;
                case TipsType.GetMatch:
                    // Match stage values not listed keep this default text.
                    string matchStageText = LanguageService.Instance.GetString(LangKeys.StatusGetMatch);
                    // The match stage refines the text. For example MatchStage.TargetCatalog shows
                    // the TargetCatalog string, and a stage not listed keeps StatusGetMatch.
                    switch (_MatchStage)
                    {
                        case MatchStage.InitMatchItem:
                            matchStageText = LanguageService.Instance.GetString(LangKeys.InitMatchItem);
                            break;
                        case MatchStage.DetermineCocation:
                            matchStageText = LanguageService.Instance.GetString(LangKeys.DetermineCocation);
                            break;
                        case MatchStage.MatchItem:
                            matchStageText = LanguageService.Instance.GetString(LangKeys.MatchItem);
                            break;
                        case MatchStage.TargetCatalog:
                            matchStageText = LanguageService.Instance.GetString(LangKeys.TargetCatalog);
                            break;
                        case MatchStage.GetMatch:
                            matchStageText = LanguageService.Instance.GetString(LangKeys.GetMatch);
                            break;
                        default:
                            break;
                    }

                    TipObject = matchStageText;
                    break;
                case TipsType.CorruptedMatchHeader:
                    // Same stage mapping as GetMatch, except that the default and InitMatchItem
                    // both give BreakDamagedHeaders.
                    string headerStageText = LanguageService.Instance.GetString(LangKeys.BreakDamagedHeaders);
                    switch (_MatchStage)
                    {
                        case MatchStage.InitMatchItem:
                            headerStageText = LanguageService.Instance.GetString(LangKeys.BreakDamagedHeaders);
                            break;
                        case MatchStage.DetermineCocation:
                            headerStageText = LanguageService.Instance.GetString(LangKeys.DetermineCocation);
                            break;
                        case MatchStage.MatchItem:
                            headerStageText = LanguageService.Instance.GetString(LangKeys.MatchItem);
                            break;
                        case MatchStage.TargetCatalog:
                            headerStageText = LanguageService.Instance.GetString(LangKeys.TargetCatalog);
                            break;
                        case MatchStage.GetMatch:
                            headerStageText = LanguageService.Instance.GetString(LangKeys.GetMatch);
                            break;
                        default:
                            break;
                    }

                    TipObject = headerStageText;
                    break;
                case TipsType.Search:
                    string scanStageText = LanguageService.Instance.GetString(LangKeys.StatusOverScan);
                    // Stage text is used only when not exporting and IsScanRunning()
                    // holds; otherwise StatusOverScan is shown.
                    if (!IsExportResults && IsScanRunning())
                    {
                        // Traces: not exporting, scan running and status MainFatScan gives
                        // StatusPartScan; the same status while exporting gives StatusOverScan;
                        // Stop or StartSubmit keeps StatusOverScan.
                        switch (ScanStatusType)
                        {
                            case ScanStatus.None:
                            case ScanStatus.Start:
                            case ScanStatus.Loading:
                            case ScanStatus.Stop:
                            case ScanStatus.StartSubmit:
                                break;
                            case ScanStatus.RawTableScan:
                            case ScanStatus.DirTreeTransformDirItems:
                            case ScanStatus.MainFatScan:
                                scanStageText = LanguageService.Instance.GetString(LangKeys.StatusPartScan);
                                break;
                            case ScanStatus.TargetScanProcess:
                            case ScanStatus.RootItemAdd:
                            case ScanStatus.InitMatchItem:
                            case ScanStatus.DetermineCocation:
                            case ScanStatus.MatchItem:
                            case ScanStatus.TargetCatalog:
                            case ScanStatus.GetMatch:
                            case ScanStatus.ScanMftDeviceInfo:
                                scanStageText = LanguageService.Instance.GetString(LangKeys.StatusScanFileIndex);
                                break;
                            case ScanStatus.FileCategoryInit:
                                scanStageText = LanguageService.Instance.GetString(LangKeys.StatusScanFileGenerate);
                                break;
                            case ScanStatus.CompleteScanDirectory:
                                scanStageText = LanguageService.Instance.GetString(LangKeys.StatusScanFiles);
                                break;
                            case ScanStatus.NotFound:
                                scanStageText = LanguageService.Instance.GetString(LangKeys.StatusOverScan);
                                break;
                            default:
                                break;
                        }
                    }

                    TipObject = scanStageText;
                    break;
            }
        }

        /// <summary>
        /// 加载指南提示类型
        /// </summary>
        private void LoadGuideTipsType()
        {
            // Any guide type other than None and the three below leaves TipObject as it was.
            if (GuideTipsType == GuideTipsType.None)
            {
                return;
            }

            switch (GuideTipsType)
            {
                case GuideTipsType.DeviceScanComplete:
                case GuideTipsType.DeviceScanStop:
                case GuideTipsType.DeviceScanConnectFailed:
                    // The three device guide types write into the same TipObject that LoadTipsType
                    // fills.
                    TipObject = GuideTipsType;
                    break;
            }
        }

        /// <summary>
        /// 触发主窗口的扫描状态
        /// </summary>
        /// <param name="status"></param>
        private void OnScanStatusChanged(ScanStatus status)
        {
            // Maps each engine status to a guide tip. Statuses not listed, such as Stop or
            // StartSubmit, leave the current guide tip in place.
            switch (status)
            {
                case ScanStatus.None:
                    GuideTipsType = GuideTipsType.None;
                    break;
                case ScanStatus.Start:
                    GuideTipsType = GuideTipsType.DeviceScanDoing;
                    // A new scan also moves the window to the disk page.
                    NavigateAction(PageToken.DiskScan);
                    break;
                case ScanStatus.Loading:
                    GuideTipsType = GuideTipsType.DeviceScanLoading;
                    break;
                case ScanStatus.NotFound:
                    {
                        // NotFound ends the scan: ClearScanningData sets the not-found guide,
                        // deletes the thumbnail folder and resets the prompts.
                        ClearScanningData(true);
                    }
                    break;
                case ScanStatus.DirTreeTransformDirItems:
                    GuideTipsType = GuideTipsType.DeviceScanBaseDirTreeTransformDirItems;
                    break;
                case ScanStatus.MainFatScan:
                    GuideTipsType = GuideTipsType.DeviceScanBaseMainFatScan;
                    break;
                case ScanStatus.RawTableScan:
                    GuideTipsType = GuideTipsType.DeviceScanBaseRawTableScan;
                    break;
                case ScanStatus.TargetScanProcess:
                    GuideTipsType = GuideTipsType.DeviceScanTargetScanProcess;
                    break;
                case ScanStatus.ScanMftDeviceInfo:
                    // MFT device info uses the same guide as the target scan process.
                    GuideTipsType = GuideTipsType.DeviceScanTargetScanProcess;
                    break;
                case ScanStatus.NTFSRaTable:
                    GuideTipsType = GuideTipsType.NTFSRaTable;
                    break;
                case ScanStatus.NTFSNewRaTable:
                    GuideTipsType = GuideTipsType.NTFSNewRaTable;
                    break;
                case ScanStatus.RootItemAdd:
                case ScanStatus.InitMatchItem:
                case ScanStatus.DetermineCocation:
                case ScanStatus.MatchItem:
                case ScanStatus.TargetCatalog:
                case ScanStatus.GetMatch:
                    // All the file-matching stages share one guide tip.
                    GuideTipsType = GuideTipsType.DeviceScanTargetFileMatchDealData;
                    break;
                case ScanStatus.FileCategoryInit:
                    GuideTipsType = GuideTipsType.DeviceScanFileCategoryInit;
                    break;
                case ScanStatus.CompleteScanDirectory:
                    GuideTipsType = GuideTipsType.DeviceScanCompleteScanDirectory;
                    break;
            }
        }

        /// <summary>
        /// 修复进度状态修改
        /// </summary>
        /// <param name="status"></param>
        private void OnRepairStatusChanged(RepairStatusType status)
        {
            // Repair statuses not listed leave the guide tip unchanged.
            switch (status)
            {
                case RepairStatusType.SectorScan:
                    GuideTipsType = GuideTipsType.DeviceRepairSectorScan;
                    break;
                case RepairStatusType.DirItemOperation:
                    GuideTipsType = GuideTipsType.DeviceRepairDirItemOperation;
                    break;
                case RepairStatusType.RaTable:
                    GuideTipsType = GuideTipsType.DeviceScanRaTable;
                    break;
                case RepairStatusType.DiskClusteringKey:
                    GuideTipsType = GuideTipsType.DeviceClusteringKey;
                    break;
                case RepairStatusType.AnalysisData:
                    GuideTipsType = GuideTipsType.DeviceRepairAnalysDataues;
                    break;
            }
        }

        /// <summary>
        /// 注册的结果修改
        /// </summary>
        /// <param name="result"></param>
        /// <param name="registerInfo"></param>
        private void OnRegisterResult(RegisterResult result, RegisterInfoModel registerInfo)
        {
            // The flags are refreshed first, so they are up to date even on the paths that show no
            // prompt.
            IsRegsitered = RegisterHelper.IsRegsitered();
            IsFreeShared = IsFreeDynamic;
            // No prompt is shown for a missing info model or for the ContinuedProvision variant.
            if (registerInfo == null || RegisterVariant == RegisterType.ContinuedProvision)
            {
                return;
            }
            // For variants other than PD, MSI and Android, responseMessage keeps the enum's
            // default value and reaches the switch below with it.
            EnumRegRet responseMessage = default(EnumRegRet);
            switch (RegisterVariant)
            {
                case RegisterType.PD:
                    // For PD, the common-disk distribution reads RegisterResponseMessage_PD and
                    // any other distribution reads RegisterResponseMessage_IR.
                    responseMessage = Config.VersionDistribute == DiskVersionDistribute.CommonDisk
                        ? RegisterResponseMessage_PD
                        : RegisterResponseMessage_IR;
                    break;
                case RegisterType.MSI:
                    responseMessage = RegisterResponseMessage_DawMsi;
                    break;
                case RegisterType.Android:
                    responseMessage = RegisterResponseMessage_Android;
                    break;
            }

            switch (responseMessage)
            {
                case EnumRegRet.SUCCESS_STR:
                    //无论是什么注册的产品，都切换到PD分支
                    switch ((RegisterType)RegisterVariant)
                    {
                        case RegisterType.PD:
                        default:
                            // Every registered product, PD or not, ends with the plain
                            // RegisterSuccess top tip. Because the setter ignores equal values, a
                            // second success while that tip is showing does not notify again.
                            TopTipsType = TopTipsType.RegisterSuccess;
                            break;
                    }
                    break;
                case EnumRegRet.NOT_REG:
                    SecondTipsType = SecondTipsType.Register;
                    break;
                case EnumRegRet.NOMORE:
                    SecondTipsType = SecondTipsType.Register;
                    break;
                case EnumRegRet.DISABLED:
                    SecondTipsType = SecondTipsType.Register;
                    break;
                case EnumRegRet.NOSUPPORT_STR:
                    SecondTipsType = SecondTipsType.Register;
                    break;
                case EnumRegRet.ENABLE_TIME_OUT:
                    SecondTipsType = SecondTipsType.Register;
                    break;
                case EnumRegRet.FROZEN:
                    SecondTipsType = SecondTipsType.Register;
                    break;
                case EnumRegRet.BE_USED:
                    SecondTipsType = SecondTipsType.Register;
                    break;
                case EnumRegRet.OUT_TIME:
                    SecondTipsType = SecondTipsType.Register;
                    break;
                case EnumRegRet.NOTICE_LINK_USER:
                    SecondTipsType = SecondTipsType.Register;
                    break;
                case EnumRegRet.OTHER_FAILED:
                    // Only OTHER_FAILED hands the info model to the second dialog. The other
                    // failures open it with whatever SecondTipsObject already held.
                    SecondTipsObject = registerInfo;
                    SecondTipsType = SecondTipsType.Register;
                    break;
            }
        }

        /// <summary>
        /// 返回是否可以购买
        /// </summary>
        private async void OnIsSupportPurchasing()
        {
            // Hotkey mode skips the network check. This method is async void, so the
            // BuyProductAction caller continues before any dialog appears.
            bool isHotkey = IsHotkey;
            if (isHotkey)
            {
                RalvoTraPurchaseBaseHelper.ShowPurchaseDialog();
                return;
            }

            bool result = false;
            // continueOnCapturedContext keeps the purchase dialog on the calling context.
            await Task.Factory.StartNew(() => result = IsNetConnect()).ConfigureAwait(continueOnCapturedContext: true);
            // Without a network connection the request ends silently.
            if (result)
            {
                RalvoTraPurchaseBaseHelper.ShowPurchaseDialog();
            }
        }

        /// <summary>
        /// 启用高级扫描
        /// </summary>
        private void ValueChanged(object sender, EventArgs e)
        {
            // An event handler: OK in the advanced-scan message box navigates to the repair page,
            // and Cancel does nothing.
            var tipsMessage = LanguageService.Instance.GetString(LangKeys.AdvancedScanTips);
            var tipsTitle = LanguageService.Instance.GetString(LangKeys.ReminTitle);
            var option = MessageBox.Show(tipsMessage, tipsTitle, MessageBoxButton.OKCancel, MessageBoxImage.Information);
            if (option == MessageBoxResult.OK)
            {
                ImplAdvancedRepair();
            }
        }

        /// <summary>
        /// 判断当前是否有未完成的扫描任务
        /// </summary>
        /// <returns></returns>
        private bool AnythingNeedToHandle()
        {
            var returnValue = false;

            // A running scan counts as pending regardless of the page.
            if (DiskManager.Instance.IsScaning)
            {
                returnValue = true;
            }
            else
            {
                // Pages other than the three scan pages report nothing pending when no scan runs.
                if (CurrentPage == PageToken.DiskScan)
                {
                    // This condition must stay identical to the DiskScan branch of
                    // GetWindowClosingSupportData. ImplWindowClosing asks this method whether to
                    // prompt, then asks that one for the data to act on. The disk page is also the home page, so a
                    // scan's last status left there is no work: only a disk being scanned or a history load is.
                    if ((!IsDeviceDisconnected && IsScanRunning()) || _IsHistoryLoading)
                    {
                        returnValue = true;
                    }
                }
                else if (CurrentPage == PageToken.PartitionScan)
                {
                    // Kept in step with the PartitionScan branch of GetWindowClosingSupportData. A
                    // history load in progress (_IsHistoryLoading) also counts as pending work.
                    if ((!IsDeviceDisconnected && IsScanRunning())
                        || _IsHistoryLoading || CurrentScanMode == ScanMode.ModeFull)
                    {
                        //这里不能区分是完成状态还是扫描状态，因为全扫描为"ModeFull"且没有提供方式判断全扫描是否完成
                        returnValue = true;
                    }
                }
                else if (CurrentPage == PageToken.AdvancedRepair)
                {
                    // On the repair page, ModeLost counts as pending in the same way as ModeFull
                    // on the partition page.
                    if ((!IsDeviceDisconnected && IsScanRunning())
                        || _IsHistoryLoading || CurrentScanMode == ScanMode.ModeLost)
                    {
                        returnValue = true;
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// 获取关闭窗口支持数据
        /// </summary>
        /// <returns></returns>
        private WindowClosingSupportData? GetWindowClosingSupportData()
        {
            // This returns null whenever no scan runs, even with other work pending.
            // ImplWindowClosing then stops nothing after the user picks close.
            if (!DiskManager.Instance.IsScaning)
            {
                return null;
            }
            // While a scan runs the answer is SuspendClosing, whatever page is showing.
            if (DiskManager.Instance.IsScaning)
            {
                return WindowClosingSupportData.SuspendClosing;
            }
            if (CurrentPage == PageToken.DiskScan)
            {
                if ((!IsDeviceDisconnected && IsScanRunning()) || _IsHistoryLoading)
                {
                    return WindowClosingSupportData.DriveClosing;
                }
            }
            else if (CurrentPage == PageToken.PartitionScan)
            {
                if ((!IsDeviceDisconnected && IsScanRunning()) ||
                    _IsHistoryLoading || CurrentScanMode == ScanMode.ModeFull)
                {
                    //这里不能区分是完成状态还是扫描状态，因为全扫描为"ModeFull"且没有提供方式判断全扫描是否完成
                    return WindowClosingSupportData.PartitionClosing;
                }
            }
            else if (CurrentPage == PageToken.AdvancedRepair)
            {
                if ((!IsDeviceDisconnected && IsScanRunning()) ||
                    _IsHistoryLoading || CurrentScanMode == ScanMode.ModeLost)
                {
                    return WindowClosingSupportData.RepairClosing;
                }
            }
            return null;
        }

        /// <summary>
        /// 清空扫描中和扫描中建立的子文件夹信息
        /// </summary>
        /// <param name="fromScanning"></param>
        private void ClearScanningData(bool fromScanning)
        {
            // The not-found guide is set before any deletion, so it shows even when there is no
            // scan partition.
            GuideTipsType = GuideTipsType.DeviceScanTargetNotFound;
            ulong occupySize = ulong.MinValue;
            // Without a scan partition, occupySize stays 0, and the restore tip reports no
            // deletion.
            if (ScanPartition != null)
            {
                occupySize = DeleteFolderAndGetSize(ScanPartition.ScanThumbFolder);
            }
            //重置状态[按钮]
            GlobalRefreshForCloseScanningOrRepairing(fromScanning, occupySize);
        }

        /// <summary>
        /// 重置状态[按钮]
        /// </summary>
        /// <param name="fromScanning"></param>
        /// <param name="occupySize"></param>
        private void GlobalRefreshForCloseScanningOrRepairing(bool fromScanning, ulong occupySize)
        {
            // The logged reason is the disconnect reason when the device dropped, otherwise the
            // UI-switch interruption value.
            _log.Info("Scan closed: " + (IsDeviceDisconnected ?
                _DisconnectReason : SoftInterruptData.UIStateSwitchFromBackstageInterruptActive));
            if (TipsType == TipsType.StopScanning)
            {
                // Only the stop-scanning prompt clears IsDisconnected.
                IsDisconnected = false;
            }

            // fromScanning selects a clean-up that depends on the prompt. Without it, the stop
            // text is shown regardless of the prompt.
            if (fromScanning)
            {
                //Clear the App bottom part content.
                HotProgress = 0;
                if (TipsType == TipsType.StopScanning)
                {
                    DisplayStopRestoreTips();
                }
                else if (TipsType == TipsType.LookForFreeRestore)
                {
                    // ulong.MinValue is 0, so this expression passes occupySize through unchanged;
                    // a size of 0 makes DisplayRestoreTips show the no-files text.
                    DisplayRestoreTips(occupySize == ulong.MinValue ? 0 : occupySize);
                    DeleteScanFilesInBackground();
                }
                else if (TipsType == TipsType.Other ||
                    TipsType == TipsType.UnpredictableSituation)
                {
                    // The Other and UnpredictableSituation prompts get the background deletion
                    // without any change to the tip text.
                    DeleteScanFilesInBackground();
                }
            }
            else
            {
                DisplayStopRestoreTips();
            }
            //终止可能存在的检查修复命令行
            // A running check-disk process is killed and the reference is cleared, so it is not
            // killed a second time.
            if (CheckdiskProcess != default)
            {
                CheckdiskProcess.Kill();
                CheckdiskProcess = default;
            }
            // IsDismountFlag is reset on every path through this method.
            IsDismountFlag = false;
        }

        /// <summary>
        /// 展示停止恢复的文案区域
        /// </summary>
        private void DisplayStopRestoreTips()
        {
            // Builds "<stop text>(<scan kind>)": a normal scan uses StopScanning with UsuallyScan,
            // and ModeFull uses StopDeepScanning with DeepScan.
            const string stopFormat = "{0}({1})";
            int type = (int)TipsType.StopScanning;
            string scanContent = LanguageService.Instance.GetString(LangKeys.UsuallyScan);
            if (CurrentScanMode == ScanMode.ModeFull)
            {
                type = (int)TipsType.StopDeepScanning;
                scanContent = LanguageService.Instance.GetString(LangKeys.DeepScan);
            }
            // The enum name is used directly as the language key, so each TipsType name used here
            // needs an entry in the string table.
            TipObject = string.Format(stopFormat,
                LanguageService.Instance.GetString(((TipsType)type).ToString()), scanContent);
        }

        /// <summary>
        /// 展示恢复文件的文案区域
        /// </summary>
        private void DisplayRestoreTips(ulong size)
        {
            // A disconnected device gets a fixed message by reason: partition mismatch and
            // BitLocker have their own text, and any other reason gives the generic disconnect
            // text.
            if (IsDeviceDisconnected)
            {
                switch ((MsgType)_DisconnectReason)
                {
                    case MsgType.PartitionNotMatched:
                        // A partition mismatch moves _LockedPartitionMatch to int.MinValue, the
                        // opposite end from the MBR skip in ImplSkipLockPartition.
                        _LockedPartitionMatch = int.MinValue;
                        TipObject = LanguageService.Instance.GetString(LangKeys.PartitionMismatchTip);
                        break;
                    case MsgType.BitLocker:
                        TipObject = LanguageService.Instance.GetString(LangKeys.BitLockerLockedTip);
                        break;
                    default:
                        TipObject = LanguageService.Instance.GetString(LangKeys.DriveDisconnectedTip);
                        break;
                }
            }
            else
            {
                var limitedLetter = LimitedLetter;
                // SwitchAB acts once: it is cleared the first time its message is shown.
                if (Config.SwitchAB)
                {
                    Config.SwitchAB = false;
                    TipObject = LanguageService.Instance.GetString(LangKeys.SwitchA_B_Disk);
                }
                else if (limitedLetter == LangKeys.HandbrakeSD || limitedLetter == LangKeys.HandbrakeHD)
                {
                    // The two Handbrake keys are passed through as the payload itself instead of
                    // being looked up as text.
                    TipObject = limitedLetter;
                }
                else
                {
                    //自动删除扫描文件后的弹框敲定
                    bool isDelete = size != ulong.MinValue;
                    //有其他程序导致删除失败信息
                    string info = isDelete ? string.Format(LanguageService.Instance.GetString(LangKeys.TempScanFilesDeleted), FormatSize(size, 0), "<span style='color:red;'>{0}</span>")
                        : LanguageService.Instance.GetString(LangKeys.NoTempScanFilesDeleted);
                    _log.Info(info);
                    // The drive suffix depends on whether the results were saved to another drive.
                    string suffix = _IsSavedToOtherDrive
                         ? LanguageService.Instance.GetString(LangKeys.OnAnotherDrive)
                         : LanguageService.Instance.GetString(LangKeys.OnChosenDrive);
                    string strDrive = LanguageService.Instance.GetString(LangKeys.RecoveredFilesKeptOn) + suffix;
                    string recoveryPath = RecoveryForPath;
                    string saveDrive = LanguageService.Instance.GetString(LangKeys.RecoveredFilesKeptOn) + recoveryPath +
                        LanguageService.Instance.GetString(LangKeys.NoTempScanFilesDeleted);
                    bool savePathEqualRecovery = SavePathEqualRecovery;
                    // The short drive message needs the save path to equal the recovery path and
                    // to have the default length. Otherwise saveDrive is formatted with the size
                    // and RestoreFilesSAT.
                    TipObject = savePathEqualRecovery && SavePath.Length == DefaultPathLen ?
                    string.Format(strDrive, recoveryPath) : String.Format(saveDrive, size,
                    RestoreFilesSAT);
                }
            }
        }

        [HandleProcessCorruptedStateExceptions, SecurityCritical, SuppressUnmanagedCodeSecurity]
        private void DeleteScanFilesInBackground()
        {
            try
            {
                //这里还可以预判一下几种场景：注意时序
                //    _IsScanResultsExported=>MessageBoxResult.No => 不清理
                //    _IsScanResultsExported=>MessageBoxResult.Yes => 清理
                if (!_IsScanResultsExported && ScanStatusType != ScanStatus.NotFound && !IsDeviceDisconnected)
                {
                    return;
                }
                //设置备份路径
                string bakSavePath = SavePath;
                //初始化一个任务对象专用于清理扫描时产生的文件-防止程序异常关闭
                Task.Factory.StartNew(() =>
                {
                    DeleteFolderAndGetSize(bakSavePath);
                    if (Config.TestOn)
                    {
                        _log.Info("Safe Cleaning Finished");
                    }
                }).ContinueWith((prevTask) =>
                {
                    // The continuation runs whether or not the deletion succeeded. It resets the
                    // match progress and refreshes the page on the UI thread.
                    _MatchFilesProgress = 0;
                    //页面刷新
                    Application.Current.Dispatcher.Invoke(() => NavigateAction(CurrentPage));
                });
            }
            catch (Exception ex)
            {
                // Only the checks and the scheduling run inside this try. The deletion runs on
                // another thread after the method returns, so its exceptions never reach this
                // catch.
                ExceptionLog.ExceptionWrite(ex);
            }
        }
        #endregion
    }
}
