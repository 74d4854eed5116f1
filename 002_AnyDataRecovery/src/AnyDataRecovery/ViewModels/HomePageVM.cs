using AnyDataRecovery.Helper;
using AnyDataRecovery.Models;
using DataRecoveryParser.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using TS.MvvmLight.Command;

namespace AnyDataRecovery.ViewModels
{
    /// <summary>
    /// The first page: this machine's partitions to scan, a folder, the desktop or the recycle bin to scan,
    /// and the program's other functions (precise scan, photo and video repair, NAS scan, PE burn, scan history).
    /// </summary>
    public class HomePageVM : PageVMBase
    {
        private List<DiskPartition> _partitions;

        public HomePageVM()
        {
            ExecuteRefreshDisks = new DelegateCommand(OnRefreshDisks);
            ExecuteDiskScan = new DelegateCommand<object>(OnDiskScan);
            ExecuteFolderScan = new DelegateCommand(OnFolderScan);
            ExecuteDesktopScan = new DelegateCommand(() => ScanFolder(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), DiskPartitionType.Desktop));
            ExecuteTrashScan = new DelegateCommand(OnTrashScan);
            ExecutePreciseScan = new DelegateCommand(() => OnSwitchPage(PageToken.DiskSearch));
            ExecutePhotoRepair = new DelegateCommand(() => OnSwitchPage(PageToken.PhotoRepair));
            ExecuteVideoRepair = new DelegateCommand(() => OnSwitchPage(PageToken.VideoRepair));
            ExecuteNASScan = new DelegateCommand(() => OnSwitchPage(PageToken.NASConnect));
            ExecutePEBurn = new DelegateCommand(() => OnSwitchPage(PageToken.PEBurn));
            ExecuteScanHistory = new DelegateCommand(() => LocatorHelper.Locator.Main.ExecuteOpenHistory.Execute(null));
            // A drive that arrives or goes refreshes DiskManager's list (the main window's device hook); the page follows it.
            DiskManager.Instance.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(DiskManager.AllPartitons))
                    System.Windows.Application.Current?.Dispatcher.BeginInvoke(new Action(() => Partitions = DiskManager.Instance.AllPartitons?.ToList()));
            };
        }

        #region Commands
        public DelegateCommand ExecuteRefreshDisks { get; }
        public DelegateCommand<object> ExecuteDiskScan { get; }
        public DelegateCommand ExecuteFolderScan { get; }
        public DelegateCommand ExecuteDesktopScan { get; }
        public DelegateCommand ExecuteTrashScan { get; }
        public DelegateCommand ExecutePreciseScan { get; }
        public DelegateCommand ExecutePhotoRepair { get; }
        public DelegateCommand ExecuteVideoRepair { get; }
        public DelegateCommand ExecuteNASScan { get; }
        public DelegateCommand ExecutePEBurn { get; }
        public DelegateCommand ExecuteScanHistory { get; }
        #endregion

        /// <summary>
        /// This machine's partitions, as the engine lists them.
        /// </summary>
        public List<DiskPartition> Partitions
        {
            get { return _partitions; }
            set { SetProperty(ref _partitions, value); }
        }

        protected override void OnPageLoaded()
        {
            if (Partitions == null)
                OnRefreshDisks();
        }

        private async void OnRefreshDisks()
        {
            IsLoading = true;
            var loaded = await Task.Run(() => DiskManager.Instance.UpdateDiskPartition());
            Partitions = loaded ? DiskManager.Instance.AllPartitons?.ToList() : new List<DiskPartition>();
            IsLoading = false;
        }

        private void OnDiskScan(object obj)
        {
            if (obj is DiskPartition partition)
                ChooseScanTypes(new List<DiskPartition> { partition });
        }

        private void OnFolderScan()
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    ScanFolder(dialog.SelectedPath, DiskPartitionType.Document);
            }
        }

        /// <summary>
        /// The recycle bin of the system partition.
        /// </summary>
        private void OnTrashScan()
        {
            var root = Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System));
            ScanFolder(Path.Combine(string.IsNullOrEmpty(root) ? Path.GetPathRoot(Path.GetTempPath()) : root, "$Recycle.Bin"), DiskPartitionType.ReycleBin);
        }

        /// <summary>
        /// Scans a folder as a partition of its own: the partition that holds it, with the folder to read.
        /// </summary>
        private void ScanFolder(string folder, DiskPartitionType type)
        {
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                return;
            if (DiskManager.Instance.AllPartitons == null)
                DiskManager.Instance.UpdateDiskPartition();
            var partition = DiskManager.GetFolderPartition(folder, type, DiskManager.Instance.AllPartitons);
            ChooseScanTypes(new List<DiskPartition> { partition });
        }

        /// <summary>
        /// The scan-type choice; its start opens the scan page on the partitions.
        /// </summary>
        private void ChooseScanTypes(List<DiskPartition> partitions)
        {
            var choice = new ScanFileTypeVM { Partitions = partitions };
            var window = new Views.ScanFileTypeWindow { DataContext = choice };
            var owner = System.Windows.Application.Current?.MainWindow;
            if (owner != null && owner.IsLoaded)
                window.Owner = owner;
            choice.Closed += window.Close;
            window.ShowDialog();
        }
    }
}
