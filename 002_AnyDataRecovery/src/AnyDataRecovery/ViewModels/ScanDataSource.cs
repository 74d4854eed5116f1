using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using DataRecoveryParser.Helper;
using DataRecoveryParser.Models;

namespace AnyDataRecovery.ViewModels
{
    /// <summary>
    /// Orders a folder's list: folders first, then by name.
    /// </summary>
    public class FolderFirstNameComparer : IComparer<DiskBase>
    {
        public int Compare(DiskBase x, DiskBase y)
        {
            if (x.IsFolder != y.IsFolder)
                return x.IsFolder ? -1 : 1;
            return string.Compare(x.FileName, y.FileName, System.StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// The list of a result page: the items of the open folder or search, in the comparer's order.
    /// </summary>
    public class ScanDataSource : BindBase
    {
        private IComparer<DiskBase> _comparer;
        private List<DiskBase> _source = new List<DiskBase>();
        private ObservableCollection<DiskBase> _items = new ObservableCollection<DiskBase>();
        private ulong _totalSize;

        public IEnumerable<DiskBase> SourceData => _source;

        public ObservableCollection<DiskBase> Items
        {
            get => _items;
            private set { _items = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// Whether the list holds a search result.
        /// </summary>
        public bool IsSearchData { get; private set; }

        public ulong TotalSize
        {
            get => _totalSize;
            private set { _totalSize = value; RaisePropertyChanged(); }
        }

        public void SetComparer(IComparer<DiskBase> comparer)
        {
            _comparer = comparer;
        }

        public void ChangeSourceData(List<DiskBase> source, bool isSearch)
        {
            _source = _comparer == null ? source.ToList() : source.OrderBy(a => a, _comparer).ToList();
            IsSearchData = isSearch;
            Items = new ObservableCollection<DiskBase>(_source);
            RecalculateTotalSize();
        }

        public void ForEach(System.Action<DiskBase> action)
        {
            _source.ForEach(action);
        }

        /// <summary>
        /// The size of everything listed.
        /// </summary>
        public void RecalculateTotalSize()
        {
            TotalSize = (ulong)_source.Sum(a => (decimal)(a.Size ?? 0));
        }
    }

    /// <summary>
    /// Moves the result page through its folders: up one folder, reload, and the found items by id.
    /// The after-actions run on the caller's synchronization context (the UI thread) when there is one.
    /// </summary>
    public class ScanFileBrowser
    {
        private readonly ScanBaseVM _vm;

        public ScanFileBrowser(ScanBaseVM vm)
        {
            _vm = vm;
        }

        /// <summary>
        /// Opens the parent of the open folder on the folder path.
        /// </summary>
        public void BackUpFolder()
        {
            var path = _vm.FolderTreeSource;
            if (path.Count > 1)
            {
                path.RemoveAt(path.Count - 1);
                _vm.CurrentFolder = path[path.Count - 1];
            }
        }

        public void BackUpFolderAsync(System.Action afterAction, object state)
        {
            Post(() => { BackUpFolder(); afterAction?.Invoke(); }, state);
        }

        public void ReloadAsync(System.Action afterAction)
        {
            Post(() => { _vm.LoadFolderData(_vm.CurrentFolder); afterAction?.Invoke(); }, null);
        }

        public DiskBase GetItem(int id)
        {
            return DataParseHelper.FileDic.TryGetValue(id, out var file) ? file : null;
        }

        static void Post(System.Action action, object state)
        {
            var context = SynchronizationContext.Current;
            if (context == null)
                action();
            else
                context.Post(_ => action(), state);
        }
    }
}
