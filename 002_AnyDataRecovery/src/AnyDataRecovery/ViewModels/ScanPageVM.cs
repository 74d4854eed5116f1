using AnyDataRecovery.Helper;
using AnyDataRecovery.Models;
using DataRecoveryParser.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace AnyDataRecovery.ViewModels
{
    /// <summary>
    /// The scan page: scans the partitions (or folder) the page is opened with, through DiskManager, and shows
    /// the result tree by path and by type as it grows; start/pause/resume, stop, deep scan, and the result page.
    /// </summary>
    public class ScanPageVM : ScanCommonVM
    {
        private object _scanParameter;
        private List<DiskPartition> _scanPartitions;
        private ScanSearchParam _scanSearch;
        private bool _isPaused;
        private List<DiskPartition> _nextPartitions;
        private readonly object _nextLock = new object();

        /// <summary>
        /// Whether the running scan is paused.
        /// </summary>
        public bool IsPaused
        {
            get { return _isPaused; }
            set { SetProperty(ref _isPaused, value); }
        }

        public ScanPageVM()
        {
            NamedPipeDiskScan.Instance.ScanProgressChanged += progress => ScanProgress = progress;
            NamedPipeDiskScan.Instance.ScanSmallMemoryInfoChanged += (count, size) => ScanItemSize = count;
            NASScanPageVM.ScanEnded = OnScanEnded;
        }

        /// <summary>
        /// Opened with partitions (a list, or one, or a list with the precise scan's search) the page scans them;
        /// opened with a result tree (by path, by type: a scan started elsewhere, a loaded history) it shows it;
        /// opened again without, it keeps its result.
        /// </summary>
        protected override void OnPageLoaded()
        {
            var parameter = Navigate.CurrentParameter;
            if (parameter == null || parameter == _scanParameter)
                return;
            _scanParameter = parameter;
            if (parameter is Tuple<DiskFolder, DiskFolder> roots)
            {
                _scanPartitions = null;
                ShowRoots(roots);
                ScanStatus = DiskManager.Instance.IsScaning ? ScanStatus.Start : DiskManager.Instance.ScanStatus;
                EnableLoadResult = true;
                return;
            }
            var precise = parameter as Tuple<List<DiskPartition>, ScanSearchParam>;
            _scanSearch = precise?.Item2;
            var partitions = precise?.Item1 ?? parameter as List<DiskPartition> ?? (parameter is DiskPartition partition ? new List<DiskPartition> { partition } : null);
            if (partitions != null && partitions.Count > 0)
                StartScan(partitions, false);
        }

        void StartScan(List<DiskPartition> partitions, bool isDeepScan)
        {
            var disk = DiskManager.Instance;
            lock (_nextLock)
            {
                // A scan asked to stop (back home) answers later; the new choice starts when it has ended.
                if (disk.IsScaning)
                {
                    _nextPartitions = partitions;
                    return;
                }
            }
            // A partition that BitLocker keeps locked waits for the main window's BitLocker tip: decrypted or skipped, it is scanned.
            if (partitions != _scanPartitions && partitions[0].BitLockerStatus == BitLockerStatus.ENCRYPTION_LOCK)
            {
                LocatorHelper.Locator.Main.WaitForUnlock(partitions[0], () =>
                {
                    _scanPartitions = partitions;
                    StartScan(partitions, isDeepScan);
                });
                return;
            }
            _scanPartitions = partitions;
            disk.IsDeepScan = isDeepScan;
            disk.SetScanPartition(partitions, _scanSearch);
            ShowRoots(disk.CreateScanRootFolder(ScanHistoryHepler.Instance.Add));
            _startScanTime = DateTime.Now;
            ScanProgress = 0;
            ScanItemSize = 0;
            IsPaused = false;
            IsHasDeepScan = isDeepScan;
            EnableLoadResult = false;
            ScanStatus = ScanStatus.Start;
            disk.StartScan(OnScanEnded, started => { if (!started) ScanStatus = disk.ScanStatus; }, partitions[0].ScanFolder != null ? ScanType.NoPartition : ScanType.All);
        }

        /// <summary>
        /// The trees show the result tree, and take the folders a scan adds to it from here on.
        /// </summary>
        void ShowRoots(Tuple<DiskFolder, DiskFolder> roots)
        {
            OnFolderExpanded(roots.Item1);
            OnFolderExpanded(roots.Item2);
            RootFolder = roots.Item1;
            RootTypeFolder = roots.Item2;
            DiskFolders = new List<DiskFolder> { roots.Item1 };
            DiskTypeFolders = new List<DiskFolder> { roots.Item2 };
            SetRoot(CurrTreeType == TreeViewType.FileType ? roots.Item2 : roots.Item1);
        }

        void OnScanEnded(int code)
        {
            List<DiskPartition> next;
            lock (_nextLock)
            {
                next = _nextPartitions;
                _nextPartitions = null;
            }
            if (next != null)
            {
                Application.Current?.Dispatcher.BeginInvoke(new Action(() => StartScan(next, false)));
                return;
            }
            ScanStatus = DiskManager.Instance.ScanStatus;
            if (ScanStatus == ScanStatus.Successful)
                ScanProgress = 100;
            IsPaused = false;
            EnableLoadResult = true;
            Application.Current?.Dispatcher.BeginInvoke(new Action(() => LoadFolderData(CurrentFolder)));
        }

        protected override void OnBackHome()
        {
            DiskManager.Instance.StopScan();
            OnSwitchPage(PageToken.Home);
        }

        /// <summary>
        /// Starts the scan again when none runs, else pauses or resumes it.
        /// </summary>
        protected override void OnScanStartUICommand()
        {
            var disk = DiskManager.Instance;
            if (!disk.IsScaning)
            {
                if (_scanPartitions != null)
                    StartScan(_scanPartitions, disk.IsDeepScan);
            }
            else if (IsPaused)
            {
                disk.ResumeScan();
                IsPaused = false;
            }
            else
            {
                disk.PauseScan();
                IsPaused = true;
            }
        }

        protected override void OnScanStop()
        {
            DiskManager.Instance.StopScan();
        }

        protected override void OnDeepScanCommand()
        {
            if (_scanPartitions != null && !DiskManager.Instance.IsScaning)
                StartScan(_scanPartitions, true);
        }

        /// <summary>
        /// The result page, over the tree the page shows.
        /// </summary>
        protected override void OnLookScanResult()
        {
            var root = CurrTreeType == TreeViewType.FileType ? RootTypeFolder : RootFolder;
            if (root != null)
                NavigationTo(PageToken.ScanSearch, root);
        }

        /// <summary>
        /// Hands the folder's child folders to the tree, each with its own list, so the next level can open too.
        /// </summary>
        protected override void OnFolderExpanded(object obj)
        {
            if (!(obj is DiskFolder folder))
                return;
            folder.CreateChilds();
            foreach (var child in folder.ChildFolderDic.Values.OrderBy(f => f.FileName, StringComparer.OrdinalIgnoreCase))
            {
                // Left out when the scan's reader has added it already.
                folder.AddChild(child);
                if (child.Children == null)
                {
                    child.CreateChilds();
                    child.AddChild(child.ChildFolderDic.Values.OrderBy(f => f.FileName, StringComparer.OrdinalIgnoreCase).ToList());
                }
            }
        }

        protected override void OnDoubleClickFolderExpanded(object obj)
        {
            if (obj is DiskFolder folder)
            {
                OnFolderExpanded(folder);
                folder.IsExpanded = !folder.IsExpanded;
            }
        }

        /// <summary>
        /// Lists the chosen folder of either tree; the tree it belongs to becomes the page's tree.
        /// </summary>
        protected override void OnSelectedFolderChanged(object obj)
        {
            if (!(obj is DiskFolder folder))
                return;
            CurrTreeType = folder.IsTypeFolder ? TreeViewType.FileType : TreeViewType.FilePath;
            var root = folder.IsTypeFolder ? RootTypeFolder : RootFolder;
            if (root != null && FolderTreeSource.FirstOrDefault() != root)
                SetRoot(root);
            OnFolderExpanded(folder);
            LoadFolderData(folder);
        }
    }
}
