/*
 * Backs a file preview window over a list of scanned disk files. It keeps its own copy of the
 * list, the selected file, and running totals of how many files are checked and their combined
 * size, all exposed to the view through bindable commands. The constructor wires each command to a
 * handler, picks the first selection, calls InitializePreview and then runs PreviewWork on a
 * thread-pool task. The check-box handlers recompute the totals and the header's three-state check
 * value from the list. The selection handler records which file is being previewed, so picking the
 * same file again is ignored.
 */
using AnyDataRecovery.Models;
using DataRecoveryParser.Models;
using System;
using System.Linq;
using System.Windows;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using TS.MvvmLight.Command;

namespace AnyDataRecovery.ViewModels
{
    public partial class ScanPreviewVM : TS.MvvmLight.ViewModelBase
    {
        private List<DiskFile> _diskFiles;
        private DiskFile _selectedItem;
        private PreviewDiskFile _previewFile;
        /// <summary>
        /// Three-state header value: false when no file is checked, true when every file is, and
        /// null for a partial selection.
        /// </summary>
        private bool? _isAllChecked = false;
        private int _checkedItemCount = 0;
        private double _checkedItemSize = 0;
        private int _selectItemIndex = 0;
        private int _totalFileCount = 0;
        private System.Windows.Threading.DispatcherTimer _timer;
        private DiskFile _previewingFile;
        private Task _previewTask;

        public DelegateCommand<object> ExecuteLoaded { get; }
        public DelegateCommand ExecuteClose { get; }
        public DelegateCommand ExecuteFilesRecovery { get; }
        public DelegateCommand ExecuteFileRecovery { get; }
        public DelegateCommand ExecuteBuy { get; }
        public DelegateCommand<object> ExecuteMediaOpened { get; }
        public DelegateCommand ExecuteDataAllCheckChanged { get; }
        public DelegateCommand<object> ExecuteDataCheckChanged { get; }
        public DelegateCommand ExecuteFileSelectChanged { get; }

        /// <summary>
        /// Unlike the counters below, these three setters raise no change notification: the list and
        /// the selection are set before the view binds, and the preview work raises PreviewFile's change.
        /// </summary>
        public List<DiskFile> DiskFiles
        {
            get => _diskFiles;
            set => _diskFiles = value;
        }
        public DiskFile SelectedItem
        {
            get => _selectedItem;
            set => _selectedItem = value;
        }
        public PreviewDiskFile PreviewFile
        {
            get => _previewFile;
            set => _previewFile = value;
        }
        public bool? IsAllChecked
        {
            get => _isAllChecked;
            set { _isAllChecked = value; NotifyPropertyChanged(nameof(IsAllChecked)); }
        }
        public int CheckedItemCount
        {
            get => _checkedItemCount;
            set { _checkedItemCount = value; NotifyPropertyChanged(nameof(CheckedItemCount)); }
        }
        public double CheckedItemSize
        {
            get => _checkedItemSize;
            set { _checkedItemSize = value; NotifyPropertyChanged(nameof(CheckedItemSize)); }
        }
        public int SelectItemIndex
        {
            get => _selectItemIndex;
            set { _selectItemIndex = value; NotifyPropertyChanged(nameof(SelectItemIndex)); }
        }
        public int TotalFileCount
        {
            get => _totalFileCount;
            set { _totalFileCount = value; NotifyPropertyChanged(nameof(TotalFileCount)); }
        }
        public ScanPreviewVM(List<DiskFile> files, DiskFile selectedItem)
        {
            ExecuteLoaded = new DelegateCommand<object>(OnLoaded);
            ExecuteClose = new DelegateCommand(OnClose);
            ExecuteFilesRecovery = new DelegateCommand(OnFilesRecovery);
            ExecuteFileRecovery = new DelegateCommand(OnFileRecovery);
            ExecuteBuy = new DelegateCommand(OnBuy);
            ExecuteMediaOpened = new DelegateCommand<object>(OnMediaOpened);
            ExecuteDataAllCheckChanged = new DelegateCommand(OnDataAllCheckChanged);
            ExecuteDataCheckChanged = new DelegateCommand<object>(OnDataCheckChanged);
            ExecuteFileSelectChanged = new DelegateCommand(OnFileSelectChanged);
            // ToList copies the list, so later changes to the caller's list do not change this
            // window's rows. When selectedItem is null the list must not be empty, or reading its
            // first element throws.
            DiskFiles = files.ToList();
            SelectedItem = selectedItem ?? DiskFiles[0];
            TotalFileCount = files.Count;
            InitializePreview();
            // PreviewWork runs off the UI thread after InitializePreview, so the constructor
            // returns without waiting for it.
            Task.Factory.StartNew(() =>
            {
                PreviewWork();
            });
        }

        private void OnMediaOpened(object obj)
        {
        }

        #region 数据表头事件
        /// <summary>
        /// 数据区文件全选事件
        /// </summary>
        private void OnDataAllCheckChanged()
        {
            // Recounts from the list instead of relying on the running counter, so the totals
            // always match the rows' actual IsChecked values. Files with no Size count as 0 bytes,
            // and the long sum is stored as a double.
            int checkedCount = DiskFiles.Count(d => d.IsChecked == true);
            CheckedItemCount = checkedCount;
            long checkedSize = DiskFiles.Where(d => d.IsChecked == true).Sum(d => (long)(d.Size ?? 0));
            CheckedItemSize = checkedSize;
            // Example: with 5 files, 0 checked gives false, 5 checked gives true, and 3 checked
            // gives null, which shows the header box as indeterminate.
            if (checkedCount == 0)
                IsAllChecked = false;
            else if (checkedCount == DiskFiles.Count)
                IsAllChecked = true;
            else
                IsAllChecked = null;
        }

        /// <summary>
        /// 数据区文件解选事件
        /// </summary>
        /// <param name="parameter"></param>
        private void OnDataCheckChanged(object parameter)
        {
            if (parameter is DiskFile file && file.IsChecked == true)
            {
                // Interlocked writes the field directly and skips the property's change
                // notification. The recount below then sets CheckedItemCount through the property,
                // and that raises the notification. A parameter that is not a DiskFile goes to the
                // decrement branch.
                Interlocked.Increment(ref this._checkedItemCount);
            }
            else
            {
                Interlocked.Decrement(ref this._checkedItemCount);
            }
            OnDataAllCheckChanged();
        }

        #endregion

        #region 数据区事件
        /// <summary>
        /// 主动预览文件
        /// </summary>
        private void OnFileSelectChanged()
        {
            // The first selection always passes this check, because a null previewing file makes
            // IsSameFile return false. Whether two files count as the same follows
            // DiskFile.Equals.
            if (IsSameFile())
                return;
            SetPreviewingFile();
        }

        /// <summary>
        /// 相同文件判定
        /// </summary>
        /// <returns></returns>
        private bool IsSameFile() => this._previewingFile?.Equals(this._selectedItem) ?? false;

        /// <summary>
        /// 设置正在预览的文件
        /// 避免切换预览多次调用界面控件导致控件多次预览数据，通常来说用户会来回切预览相同文件。
        /// </summary>
        private void SetPreviewingFile()
        {
            this._previewingFile = this._selectedItem;
        }

        #endregion
    }
}
