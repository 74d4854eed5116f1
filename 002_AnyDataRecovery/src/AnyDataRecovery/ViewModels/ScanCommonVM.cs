/*
 * Holds the state and commands shared by the scan screens. The constructor binds each command to a
 * handler. Most handlers are protected virtual and do nothing in this class, so a derived view
 * model supplies their behaviour by overriding them. Properties raise PropertyChanged by a string
 * name, which must match the property name for bindings to update. Flags that other threads may
 * touch are stored as long and read and written through Interlocked. The locks, timer, start time
 * and selected-folder fields are protected state for derived classes to coordinate scanning and
 * tree updates.
 */
using AnyDataRecovery.Models;
using DataRecoveryParser.Helper;
using DataRecoveryParser.Models;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Threading;
using System.Timers;
using System.Windows;
using TS.MvvmLight.Command;

namespace AnyDataRecovery.ViewModels
{
    /// <summary>
    /// 扫描的公共ViewModel
    /// </summary>
    public class ScanCommonVM : ScanBaseVM
    {
        /// <summary>
        /// 发出返回主页面的信号
        /// </summary>
        public DelegateCommand ExecuteBackHome
        {
            // Assigned once in the constructor. The private setter keeps the instance fixed, so a
            // view bound to this command never needs to rebind.
            get;
            private set;
        }
        /// <summary>
        /// 发出开始深度扫描的信号
        /// </summary>
        public DelegateCommand ExecuteDeepScan
        {
            get;
            private set;
        }

        /// <summary>
        /// 发出开始扫描的信号
        /// </summary>
        public DelegateCommand ExecuteScanStart
        {
            get;
            private set;
        }

        /// <summary>
        /// 发出停止扫描的信号
        /// </summary>
        public DelegateCommand ExecuteScanStop
        {
            get;
            private set;
        }

        /// <summary>
        /// 发出查看结果的信号
        /// </summary>
        public DelegateCommand ExecuteLookScanResult
        {
            get;
            private set;
        }

        /// <summary>
        /// 文件夹展开的信号
        /// </summary>
        public DelegateCommand<object> ExecuteFolderExpanded
        {
            get;
            private set;
        }

        /// <summary>
        /// 文件夹双击的信号
        /// </summary>
        public DelegateCommand<object> ExecuteDoubleClickFolderExpanded
        {
            get;
            private set;
        }

        /// <summary>
        /// treeview selectItem改变的命令
        /// </summary>
        public DelegateCommand<object> ExecuteSelectedFolderChanged
        {
            get;
            private set;
        }

        /// <summary>
        /// 帮助命令
        /// </summary>
        public DelegateCommand ExecuteHelp
        {
            get;
            private set;
        }

        /// <summary>
        /// Bound to OnUseGuide, which is not virtual, so unlike most commands here its behaviour
        /// cannot be replaced by overriding.
        /// </summary>
        public DelegateCommand ExecuteUseGuide
        {
            get;
            private set;
        }

        #region views

        /// <summary>
        /// 当前列表显示的类型
        /// </summary>
        TreeViewType _currTreeType = TreeViewType.FileType;
        /// <summary>
        /// Starts as TreeViewType.FileType through the field initializer.
        /// </summary>
        public TreeViewType CurrTreeType
        {
            get
            {
                return _currTreeType;
            }
            set
            {
                // Assigns and notifies only when the value actually differs. For example, setting
                // FileType while it is already FileType raises no PropertyChanged, which avoids
                // redundant view refreshes.
                if (_currTreeType != value)
                {
                    _currTreeType = value;
                    base.RaisePropertyChanged("CurrTreeType");
                }
            }
        }

        private bool _isOpenSearch;
        /// <summary>
        /// 是否开启搜索功能
        /// </summary>
        public bool IsOpenSearch
        {
            get { return _isOpenSearch; }
            // Unlike CurrTreeType, this setter raises PropertyChanged on every assignment, even
            // when the value is unchanged.
            set
            {
                _isOpenSearch = value;
                base.RaisePropertyChanged("IsOpenSearch");
            }
        }

        private bool _enableSmallMemory;
        /// <summary>
        /// 当前是否打开小内存分页功能
        /// </summary>
        public bool EnableSmallMemory
        {
            get { return _enableSmallMemory; }
            set
            {
                _enableSmallMemory = value;
                base.RaisePropertyChanged("EnableSmallMemory");
            }
        }

        /// <summary>
        /// Stored as a long rather than a bool so that Interlocked can operate on it. 1 means true
        /// and 0 means false.
        /// </summary>
        private long _isDataLoading;
        public bool IsDataLoading
        {
            // Interlocked.Read gives an atomic 64-bit read even in a 32-bit process, where a plain
            // long read could be torn. Only the exact value 1 counts as true.
            get { return Interlocked.Read(ref _isDataLoading) == 1L; }
            set
            {
                // The flag is written atomically before notification. PropertyChanged is raised on
                // whichever thread calls the setter, and it is raised unconditionally.
                Interlocked.Exchange(ref _isDataLoading, value ? 1L : 0L);
                base.RaisePropertyChanged("IsDataLoading");
            }
        }

        private double _scanProgress;
        public double ScanProgress
        {
            get { return _scanProgress; }
            // No change check here, so repeated progress updates with the same value still notify
            // the view each time.
            set
            {
                _scanProgress = value;
                base.RaisePropertyChanged("ScanProgress");
            }
        }

        private double _scanItemSize;
        public double ScanItemSize
        {
            get { return _scanItemSize; }
            set
            {
                _scanItemSize = value;
                base.RaisePropertyChanged("ScanItemSize");
            }
        }

        /// <summary>
        /// Volatile makes each read see the latest write from any thread without taking a lock. C#
        /// permits volatile on an enum only when its underlying type is 32 bits or smaller.
        /// </summary>
        private volatile ScanStatus _scanStatus;
        public ScanStatus ScanStatus
        {
            get { return _scanStatus; }
            // The volatile write is not combined with the notification atomically. Another thread
            // may change the value again before listeners read it.
            set
            {
                _scanStatus = value;
                base.RaisePropertyChanged("ScanStatus");
            }
        }

        private bool _isHasDeepScan;
        public bool IsHasDeepScan
        {
            get { return _isHasDeepScan; }
            set
            {
                _isHasDeepScan = value;
                base.RaisePropertyChanged("IsHasDeepScan");
            }
        }
        #endregion

        #region TreeView

        /// <summary>
        /// Assigning a new list notifies the view. Adding to or removing from the existing List
        /// does not notify, because List raises no change events.
        /// </summary>
        private List<DiskFolder> _diskFolders;
        /// <summary>
        /// 文件类型
        /// </summary>
        public List<DiskFolder> DiskFolders
        {
            get
            {
                return _diskFolders;
            }
            set
            {
                _diskFolders = value;
                base.RaisePropertyChanged("DiskFolders");
            }
        }

        private List<DiskFolder> _diskTypeFolders;
        /// <summary>
        /// 文件路径
        /// </summary>
        public List<DiskFolder> DiskTypeFolders
        {
            get
            {
                return _diskTypeFolders;
            }
            set
            {
                _diskTypeFolders = value;
                base.RaisePropertyChanged("DiskTypeFolders");
            }
        }

        /// <summary>
        /// Index used to pick which root node is displayed. It is not range-checked here, so
        /// callers must keep it valid for the list it indexes.
        /// </summary>
        private int _folderRootId;
        /// <summary>
        /// 用于选定要显示的根节点index
        /// </summary>
        public int FolderRootId
        {
            get
            {
                return _folderRootId;
            }
            set
            {
                // Notifies even when the same index is assigned again.
                _folderRootId = value;
                base.RaisePropertyChanged("FolderRootId");
            }
        }

        private DiskFolder _rootFolder;
        /// <summary>
        /// 根节点
        /// </summary>
        public DiskFolder RootFolder
        {
            get
            {
                return _rootFolder;
            }
            set
            {
                // Replaces the root reference and notifies. The previous DiskFolder is simply
                // dropped from this property.
                _rootFolder = value;
                base.RaisePropertyChanged("RootFolder");
            }
        }

        private DiskFolder _rootTypeFolder;
        /// <summary>
        /// 跟节点
        /// </summary>
        public DiskFolder RootTypeFolder
        {
            get
            {
                return _rootTypeFolder;
            }
            set
            {
                _rootTypeFolder = value;
                base.RaisePropertyChanged("RootTypeFolder");
            }
        }

        /// <summary>
        /// Same Interlocked long-backed flag pattern as _isDataLoading, with 1 meaning true.
        /// </summary>
        private long _isUpdateFoldering;
        public bool IsUpdateFoldering
        {
            get { return Interlocked.Read(ref _isUpdateFoldering) == 1L; }
            // Protected, so only this class or a derived class can toggle the flag, while bindings
            // and other code can still read it.
            protected set
            {
                // Written atomically, so a background update and a UI read cannot see a
                // half-written value. The event is raised on the setter's thread.
                Interlocked.Exchange(ref _isUpdateFoldering, value ? 1L : 0L);
                base.RaisePropertyChanged("IsUpdateFoldering");
            }
        }

        #endregion
        #region 属性

        private long _needUpdateFile;
        public bool NeedUpdateFile
        {
            // Any thread can set or read this flag safely; only the value 1 reads back as true.
            get { return Interlocked.Read(ref _needUpdateFile) == 1L; }
            set
            {
                Interlocked.Exchange(ref _needUpdateFile, value ? 1L : 0L);
                base.RaisePropertyChanged("NeedUpdateFile");
            }
        }

        private long _isExitingApp;
        public bool IsExitingApp
        {
            get { return Interlocked.Read(ref _isExitingApp) == 1L; }
            // Protected like IsUpdateFoldering. Outside code can observe whether the app is
            // exiting but cannot set it.
            protected set
            {
                Interlocked.Exchange(ref _isExitingApp, value ? 1L : 0L);
                base.RaisePropertyChanged("IsExitingApp");
            }
        }

        private bool _isOnlyFastScan;
        public bool IsOnlyFastScan
        {
            get { return _isOnlyFastScan; }
            set
            {
                // A plain bool with no Interlocked access, unlike the long-backed flags, and it
                // notifies on every assignment.
                _isOnlyFastScan = value;
                base.RaisePropertyChanged("IsOnlyFastScan");
            }
        }

        private bool _isOnlyCombineScan;
        /// <summary>
        /// 是否合并扫描
        /// </summary>
        public bool IsOnlyCombineScan
        {
            get { return _isOnlyCombineScan; }
            set
            {
                // Same plain pattern as IsOnlyFastScan. Nothing in this class ties the two flags
                // together, so both can be true at once.
                _isOnlyCombineScan = value;
                base.RaisePropertyChanged("IsOnlyCombineScan");
            }
        }

        private bool _is64BitOperatingSystem;
        public bool Is64BitOperatingSystem
        {
            get { return _is64BitOperatingSystem; }
            set
            {
                // Holds whatever a caller assigns. This class does not detect the operating system
                // itself.
                _is64BitOperatingSystem = value;
                base.RaisePropertyChanged("Is64BitOperatingSystem");
            }
        }

        private bool _isLookFastScan;
        public bool IsLookFastScan
        {
            get { return _isLookFastScan; }
            set
            {
                _isLookFastScan = value;
                base.RaisePropertyChanged("IsLookFastScan");
            }
        }

        private bool _enableLoadResult;
        public bool EnableLoadResult
        {
            get { return _enableLoadResult; }
            set
            {
                // Notifies unconditionally, so setting the same value still triggers a binding
                // refresh.
                _enableLoadResult = value;
                base.RaisePropertyChanged("EnableLoadResult");
            }
        }

        #endregion
        /// <summary>
        /// 更新时间锁
        /// </summary>
        protected readonly object _updateTimeLock = new object();

        /// <summary>
        /// 更新数据源锁
        /// </summary>
        protected readonly object _updateFolderLock = new object();

        /// <summary>
        /// 停止smartFinder的锁
        /// </summary>
        protected readonly object _stopScanLock = new object();

        /// <summary>
        /// 开始扫描的时间
        /// </summary>
        protected DateTime _startScanTime;

        /// <summary>
        /// 更新时间的定时器
        /// </summary>
        protected System.Timers.Timer _updateTimer;

        /// <summary>
        /// 当前选中要显示的根目录folder
        /// </summary>
        protected DiskFolder _currSelectFolder;

        /// <summary>
        /// 当前选中要显示的根目录folder
        /// </summary>
        protected DiskFolder _currSelectTypeFolder;

        /// <summary>
        /// 要展开的列表
        /// </summary>
        protected readonly SafeDictionary<DiskFolder, byte> _expandFolderDic = new SafeDictionary<DiskFolder, byte>();

        /// <summary>
        /// 是否弹出完成的引导页面
        /// </summary>
        protected bool _isDisplayCompletedGuide;

        /// <summary>
        /// 是否弹出优惠码窗体
        /// </summary>
        protected bool _isDisplayDiscountCode;

        /// <summary>
        /// 是否第一次扫描
        /// </summary>
        protected bool _isFirstScan;

        /// <summary>
        /// 是否第一次查看格式化磁盘
        /// </summary>
        protected bool _isFirstLookFormat;

        protected bool _isAutoPause;

        /// <summary>
        /// 是否打开过过滤器
        /// </summary>
        protected bool _recordOpenFilter = false;

        /// <summary>
        /// 记录扫描前的整体分类下的类型
        /// </summary>
        protected TreeViewType _recordTreeViewType = TreeViewType.FileType;

        /// <summary>
        /// Creates every command before any view can bind to them. A command left null would fail
        /// silently in a binding.
        /// </summary>
        public ScanCommonVM()
        {
            // Each parameterless command forwards to a virtual handler that does nothing here.
            // Because virtual dispatch is used, the derived class's override runs even though the
            // delegate is created in the base constructor.
            ExecuteBackHome = new DelegateCommand(OnBackHome);
            ExecuteDeepScan = new DelegateCommand(OnDeepScanCommand);
            ExecuteScanStart = new DelegateCommand(OnScanStartUICommand);
            ExecuteScanStop = new DelegateCommand(OnScanStop);
            ExecuteLookScanResult = new DelegateCommand(OnLookScanResult);
            // The generic commands pass the view's command parameter through as a raw object. The
            // handler has to cast it, for example to a DiskFolder, and cope with null or other
            // types.
            ExecuteFolderExpanded = new DelegateCommand<object>(OnFolderExpanded);
            ExecuteDoubleClickFolderExpanded = new DelegateCommand<object>(OnDoubleClickFolderExpanded);
            // The same raw-object pattern applies to tree selection changes. The selected item
            // arrives untyped, and the handler decides what it is.
            ExecuteSelectedFolderChanged = new DelegateCommand<object>(OnSelectedFolderChanged);
            // OnHelp and OnUseGuide are non-virtual, so these two commands always run this class's
            // own methods whatever the derived type is.
            ExecuteHelp = new DelegateCommand(OnHelp);
            ExecuteUseGuide = new DelegateCommand(OnUseGuide);
        }

        #region 信号相关

        /// <summary>
        /// 发出返回主页面的信号
        /// </summary>
        protected virtual void OnBackHome()
        {
        }

        /// <summary>
        /// 发出开始深度扫描的信号
        /// </summary>
        protected virtual void OnDeepScanCommand()
        {
        }

        /// <summary>
        /// 发出开始扫描的信号
        /// </summary>
        protected virtual void OnScanStartUICommand()
        {
        }

        /// <summary>
        /// 发出停止扫描的信号
        /// </summary>
        protected virtual void OnScanStop()
        {
        }

        /// <summary>
        /// 发出查看结果的信号
        /// </summary>
        protected virtual void OnLookScanResult()
        {
        }
        /// <summary>
        /// 文件夹展开的信号
        /// </summary>
        protected virtual void OnFolderExpanded(object obj)
        {

        }
        /// <summary>
        /// 文件夹双击的信号
        /// </summary>
        protected virtual void OnDoubleClickFolderExpanded(object obj)
        {
        }

        /// <summary>
        /// 找到某一些具体文件后，更新当前treeview节点
        /// </summary>
        /// <param name="type"></param>
        protected virtual void OnUpdateTreeViewData(TreeViewType type)
        {
        }
        /// <summary>
        /// treeview selectItem改变的命令
        /// </summary>
        protected virtual void OnSelectedFolderChanged(object obj)
        {
        }

        /// <summary>
        /// 打开帮助页面
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical, SuppressUnmanagedCodeSecurity]
        protected void OnHelp()
        {
        }

        /// <summary>
        /// 打开使用教程
        /// </summary>
        protected void OnUseGuide()
        {
        }

        /// <summary>
        /// 打开扫描引导
        /// </summary>
        /// <param name="step"></param>
        protected void OnScanGuide(ScanGuideStep step)
        {
        }

        #endregion
    }
}
