using AnyDataRecovery.Helper;
using AnyDataRecovery.Models;
using CYSAREX.Language;
using DataRecoveryParser.Helper;
using DataRecoveryParser.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TS.MvvmLight.Command;

namespace AnyDataRecovery.ViewModels
{
    /// <summary>
    /// Base of the result pages (scan page and search page): the open folder and its list, the folder path,
    /// the search and the filter choices, and the commands of the list.
    /// </summary>
    public class ScanBaseVM : PageVMBase
    {
        /// <summary>
        /// Set by the preview screens: shows a found file among the listed files (double-click on a file of the list).
        /// </summary>
        public static Action<IEnumerable<DiskFile>, DiskFile> PreviewFile;

        /// <summary>
        /// Set by the recovery screens: recovers the checked files (ExecuteRecover).
        /// </summary>
        public static Action<IEnumerable<DiskFile>> RecoverFiles;

        private DiskFolder _root;
        private DiskFolder _searchBase;
        private DiskFolder _currentFolder;
        private DiskFolder _currentFolderSearch;
        private ScanFolderType _currentType;
        private string _searchKey;
        private bool _isSearching;
        private int _searchingNum;
        private int _dataSelectedCount;
        private bool? _isAllChecked = false;
        private int _dataCount;

        public ScanBaseVM()
        {
            Data = new ScanDataSource();
            File = new ScanFileBrowser(this);
            Navigation = new WindowNavigation(this);
            FileTypes = Enum.GetValues(typeof(FolderType)).Cast<FolderType>().Where(t => t != FolderType.AllType).Select(t => new FileTypeFilter { Name = t }).ToList();
            FileSizes = Enum.GetValues(typeof(FileSizeType)).Cast<FileSizeType>().Select(s => new FileSizeFilter { Name = s }).ToList();
            ModifyTimes = Enum.GetValues(typeof(DateTimeType)).Cast<DateTimeType>().Select(d => new DateTimeFilter { Name = d, StartTime = DateTime.Today.AddDays(-30), EndTime = DateTime.Today }).ToList();
            FilterHelper.ResetFilter(this);
            ExecuteBackUpFolder = new DelegateCommand(OnBackUpFolder);
            ExecuteClearSearch = new DelegateCommand(OnClearSearch);
            ExecuteDataAllCheckChanged = new DelegateCommand(OnDataAllCheckChanged);
            ExecuteDataCheckChanged = new DelegateCommand<object>(OnDataCheckChanged);
            ExecuteDataDoubleClickChanged = new DelegateCommand<object>(OnDataDoubleClickChanged);
            ExecuteDataGridSelectionChanged = new DelegateCommand<SelectionChangedEventArgs>(OnDataGridSelectionChanged);
            ExecuteEnterSearch = new DelegateCommand<KeyEventArgs>(OnEnterSearch);
            ExecuteFilter = new DelegateCommand(OnFilter);
            ExecuteFolderPathChanged = new DelegateCommand<object>(OnFolderPathChanged);
            ExecuteOpenFilter = new DelegateCommand(OnOpenFilter);
            ExecuteResetFilter = new DelegateCommand(OnResetFilter);
            ExecuteSearch = new DelegateCommand(OnSearch);
            ExecuteRecover = new DelegateCommand(OnRecover);
        }

        #region Commands
        public DelegateCommand ExecuteBackUpFolder { get; }
        public DelegateCommand ExecuteClearSearch { get; }
        public DelegateCommand ExecuteDataAllCheckChanged { get; }
        public DelegateCommand<object> ExecuteDataCheckChanged { get; }
        public DelegateCommand<object> ExecuteDataDoubleClickChanged { get; }
        public DelegateCommand<SelectionChangedEventArgs> ExecuteDataGridSelectionChanged { get; }
        public DelegateCommand<KeyEventArgs> ExecuteEnterSearch { get; }
        public DelegateCommand ExecuteFilter { get; }
        public DelegateCommand<object> ExecuteFolderPathChanged { get; }
        public DelegateCommand ExecuteOpenFilter { get; }
        public DelegateCommand ExecuteResetFilter { get; }
        public DelegateCommand ExecuteSearch { get; }
        public DelegateCommand ExecuteRecover { get; }
        #endregion

        #region Props
        public ScanDataSource Data { get; }

        public ScanFileBrowser File { get; }

        public WindowNavigation Navigation { get; }

        /// <summary>
        /// The folder path from the tree root to the open folder (or the search result).
        /// </summary>
        public ObservableCollection<DiskFolder> FolderTreeSource { get; } = new ObservableCollection<DiskFolder>();

        public List<FileTypeFilter> FileTypes { get; }

        public List<FileSizeFilter> FileSizes { get; }

        public List<DateTimeFilter> ModifyTimes { get; }

        public Action<bool?> CheckStateChanged { get; set; }

        /// <summary>
        /// Found files by storage key; no index is built here, so the storage search finds nothing more.
        /// </summary>
        public Dictionary<int, List<int>> SearchIndex { get; set; }

        public DiskFolder CurrentFolder
        {
            get => _currentFolder;
            set => SetProperty(ref _currentFolder, value);
        }

        public DiskFolder CurrentFolderSearch
        {
            get => _currentFolderSearch;
            set => SetProperty(ref _currentFolderSearch, value);
        }

        public ScanFolderType CurrentType
        {
            get => _currentType;
            set => SetProperty(ref _currentType, value);
        }

        public string SearchKey
        {
            get => _searchKey;
            set => SetProperty(ref _searchKey, value);
        }

        public bool IsSearching
        {
            get => _isSearching;
            set => SetProperty(ref _isSearching, value);
        }

        public int SearchingNum
        {
            get => _searchingNum;
            set => SetProperty(ref _searchingNum, value);
        }

        public int DataSelectedCount
        {
            get => _dataSelectedCount;
            set => SetProperty(ref _dataSelectedCount, value);
        }

        public bool? IsAllChecked
        {
            get => _isAllChecked;
            set => SetProperty(ref _isAllChecked, value);
        }

        public int DataCount
        {
            get => _dataCount;
            set => SetProperty(ref _dataCount, value);
        }
        #endregion

        /// <summary>
        /// A page opened with a tree root (the scan page's result) lists it as it is now.
        /// </summary>
        protected override void OnPageLoaded()
        {
            if (Navigate.CurrentParameter is DiskFolder root)
                SetRoot(root);
        }

        /// <summary>
        /// Lists a new tree root and drops the search.
        /// </summary>
        public void SetRoot(DiskFolder root)
        {
            _root = root;
            _searchBase = null;
            CurrentFolderSearch = null;
            FolderTreeSource.Clear();
            LoadFolderData(root);
        }

        #region Handlers
        public virtual void OnBackUpFolder() { }
        public virtual void OnClearSearch() { }
        public virtual void OnDataAllCheckChanged() { }
        public virtual void OnDataCheckChanged(object obj) { }
        /// <summary>
        /// A double-clicked folder of the list opens, a file is previewed; with nothing chosen nothing happens.
        /// </summary>
        public virtual void OnDataDoubleClickChanged(object obj)
        {
            if (!(obj is DiskBase item))
                return;
            DataDoubleClick(item);
            LoadFolderData(item);
        }
        public virtual void OnDataGridSelectionChanged(SelectionChangedEventArgs e) { }
        public virtual void OnEnterSearch(KeyEventArgs e) { }
        public virtual void OnFilter() { }
        public virtual void OnFolderPathChanged(object obj) { }
        public virtual void OnOpenFilter() { }
        public virtual void OnResetFilter() { }
        public virtual void OnSearch() { }

        /// <summary>
        /// The checked files, those inside checked folders too, go to recovery.
        /// </summary>
        protected virtual void OnRecover()
        {
            RecoverFiles?.Invoke(CheckedFiles());
        }

        /// <summary>
        /// The checked files of the list and the files inside its checked folders: the files that recover.
        /// </summary>
        protected List<DiskFile> CheckedFiles()
        {
            var files = new List<DiskFile>();
            foreach (var item in Data.SourceData.Where(a => a.IsChecked == true))
            {
                if (item is DiskFile file)
                    files.Add(file);
                else if (item is DiskFolder folder)
                    files.AddRange(FilesUnder(folder));
            }
            return files.Distinct().ToList();
        }
        #endregion

        #region Folder list
        /// <summary>
        /// Opens a folder in the list (null: the folder a search started from, else the tree root); a file is left to DataDoubleClick.
        /// </summary>
        public void LoadFolderData(DiskBase item)
        {
            var folder = item as DiskFolder ?? (item == null ? _searchBase ?? _root : null);
            if (folder == null)
                return;
            int index = FolderTreeSource.IndexOf(folder);
            if (index >= 0)
            {
                while (FolderTreeSource.Count > index + 1)
                    FolderTreeSource.RemoveAt(FolderTreeSource.Count - 1);
            }
            else
            {
                FolderTreeSource.Clear();
                foreach (var step in PathTo(_root, folder) ?? new List<DiskFolder> { folder })
                    FolderTreeSource.Add(step);
            }
            CurrentFolder = folder;
            if (folder == CurrentFolderSearch)
            {
                // A search result keeps its list.
                UpdateCurrentType();
                return;
            }
            var items = folder.ChildFolderDic.Values.Cast<DiskBase>().Concat(folder.ChildFileIds.Select(File.GetItem).Where(f => f != null)).ToList();
            Data.ChangeSourceData(items, false);
            UpdateCurrentType();
            UpdateStatus();
        }

        static List<DiskFolder> PathTo(DiskFolder from, DiskFolder target)
        {
            if (from == null)
                return null;
            if (from == target)
                return new List<DiskFolder> { from };
            foreach (var child in from.ChildFolderDic.Values)
            {
                var path = PathTo(child, target);
                if (path != null)
                {
                    path.Insert(0, from);
                    return path;
                }
            }
            return null;
        }

        /// <summary>
        /// Every file in the folder and below it.
        /// </summary>
        public static IEnumerable<DiskFile> FilesUnder(DiskFolder folder)
        {
            foreach (var id in folder.ChildFileIds)
                if (DataParseHelper.FileDic.TryGetValue(id, out var file))
                    yield return file;
            foreach (var child in folder.ChildFolderDic.Values)
                foreach (var file in FilesUnder(child))
                    yield return file;
        }

        protected void DataDoubleClick(DiskBase item)
        {
            if (item is DiskFile file)
                PreviewFile?.Invoke(Data.SourceData.OfType<DiskFile>().ToList(), file);
        }

        protected void UpdateCurrentType()
        {
            CurrentType = CurrentFolder != null && CurrentFolder == CurrentFolderSearch ? ScanFolderType.SEARCH : CurrentFolder == _root ? ScanFolderType.START : ScanFolderType.NORMAL;
        }

        /// <summary>
        /// The kind of a folder of the path.
        /// </summary>
        protected ScanFolderType GetFolderType(DiskFolder folder)
        {
            return folder != null && folder == CurrentFolderSearch ? ScanFolderType.SEARCH : folder == _root ? ScanFolderType.START : ScanFolderType.NORMAL;
        }

        protected void RefreshFolderTree()
        {
            if (CurrentFolderSearch != null && FolderTreeSource.LastOrDefault() != CurrentFolderSearch)
                FolderTreeSource.Remove(CurrentFolderSearch);
        }

        protected void UpdateStatus()
        {
            DataCount = Data.SourceData.Count();
            DataSelectedCount = CheckedFiles().Count;
        }

        protected bool? GetAllChecked()
        {
            return IsAllChecked;
        }
        #endregion

        #region Search
        protected bool CheckSearchWorking(string searchKey, bool isShowTip)
        {
            return !IsSearching && (CurrentFolder != null || _root != null);
        }

        /// <summary>
        /// Whether the filter window holds a choice other than every type, size and date.
        /// </summary>
        protected bool IsFilter()
        {
            return FileTypes.Any(t => t.IsSelected) || FileSizes.Any(s => s.IsSelected && s.Name != FileSizeType.AllSize) || ModifyTimes.Any(d => d.IsSelected && d.Name != DateTimeType.AllDate);
        }

        /// <summary>
        /// The files below the folder the search runs in that match the text and, when isHasFilter, the filter choices.
        /// </summary>
        protected List<DiskBase> SearchData(string searchText, bool isHasFilter)
        {
            IsSearching = true;
            PrepareSearchFolder();
            var files = FilesUnder(_searchBase ?? _root).Distinct();
            if (!isHasFilter)
                return FilterHelper.Search(files, searchText);
            return FilterHelper.Search(files, searchText, FileTypes.Where(t => t.IsSelected).Select(t => t.Name).ToList(),
                FileSizes.FirstOrDefault(s => s.IsSelected)?.Name ?? FileSizeType.AllSize, ModifyTimes.FirstOrDefault(d => d.IsSelected));
        }

        /// <summary>
        /// A search from a folder remembers it; a search from a search result runs in the same folder again.
        /// </summary>
        protected void PrepareSearchFolder()
        {
            if (CurrentType != ScanFolderType.SEARCH && CurrentFolder != null)
                _searchBase = CurrentFolder;
            if (CurrentFolderSearch == null)
                CurrentFolderSearch = new DiskFolder { IsTypeFolder = true };
        }

        protected void ClearSearchFolders()
        {
            if (CurrentFolderSearch != null)
                FolderTreeSource.Remove(CurrentFolderSearch);
        }

        /// <summary>
        /// The folder path ends at the folder the search runs in.
        /// </summary>
        protected void ClearFolderTree()
        {
            var index = FolderTreeSource.IndexOf(_searchBase);
            while (FolderTreeSource.Count > index + 1)
                FolderTreeSource.RemoveAt(FolderTreeSource.Count - 1);
        }

        public void ClearSearchResult()
        {
            ClearSearchFolders();
            CurrentFolderSearch = null;
            IsSearching = false;
        }

        protected void ResetSearchFolders()
        {
            ClearSearchFolders();
            _searchBase = null;
        }

        protected void UpdateSearchResult(DiskFolder folder)
        {
            Data.ChangeSourceData(FilterHelper.Search(FilesUnder(folder), SearchKey), true);
            UpdateStatus();
        }

        protected void UpdateSearchState()
        {
            IsSearching = false;
        }

        protected void ShowMessage(MsgType type)
        {
            MessageBox.Show(Application.Current?.MainWindow, LanguageService.Instance.GetString("Msg_" + type));
        }
        #endregion
    }

    /// <summary>
    /// Opens a page's windows over the main window, with the page model as their data context when they have none.
    /// </summary>
    public class WindowNavigation
    {
        private readonly ScanBaseVM _vm;

        public WindowNavigation(ScanBaseVM vm)
        {
            _vm = vm;
        }

        public void OpenMiddle(Window window, bool isDialog = true)
        {
            var owner = Application.Current?.MainWindow;
            if (owner != null && owner != window && owner.IsLoaded)
            {
                window.Owner = owner;
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            if (window.DataContext == null)
                window.DataContext = _vm;
            if (isDialog)
                window.ShowDialog();
            else
                window.Show();
        }
    }
}
