/*
 * Backs the disk search page by collecting a file format, names, a size range and an optional
 * folder, checking them and opening the scan page for one partition. Format and name text are
 * mirrored into the app's shared CommonDisk object as they change, and names added to NameItems
 * are joined into NameText. OnPageLoaded picks the partition. The start command validates input
 * through OnLostKeyboardFocus and then calls OnStartScan, which builds the search parameters and
 * navigates with them. The page stays put when the format is invalid or the joined names exceed 35
 * characters.
 */
using AnyDataRecovery.Helper;
using AnyDataRecovery.Models;
using DataRecoveryParser.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Threading;
using TS.MvvmLight.Command;

namespace AnyDataRecovery.ViewModels
{
    public class DiskSearchPageVM : PageVMBase
    {
        #region Private Members

        private string _formatText;
        private string _nameText;
        private bool _isFormatOutOfRange;
        private InputFormatStatus _formatStatus;
        private bool _isNameOutOfRange;
        private string _minSize;
        private string _maxSize;
        /// <summary>
        /// _formatItems holds each accepted format text once, and _nameItems is the user's name
        /// list, whose joined form becomes NameText.
        /// </summary>
        private ObservableCollection<string> _formatItems;
        private ObservableCollection<string> _nameItems;
        private List<TextInputFormat> _commonImages;
        private List<TextInputFormat> _commonVideos;
        private List<TextInputFormat> _commonAudios;
        private List<TextInputFormat> _commonDocs;
        /// <summary>
        /// Localized folder names are mapped to the folders of this machine. If two AppStrings values were equal,
        /// the initializer would throw when the page model is constructed.
        /// </summary>
        private readonly Dictionary<string, string> _searchFolderPaths = new Dictionary<string, string>
        {
                            { AppStrings.FileSystem_RootDirectory, Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) },
                            { AppStrings.FileSystem_UsersDirectory,Path.GetDirectoryName(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile)) },
                            { AppStrings.FileSystem_ProgramFilesDirectory,Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) },
                            { AppStrings.FileSystem_WindowsDirectory,Environment.GetFolderPath(Environment.SpecialFolder.Windows) },
                            { AppStrings.FileSystem_UserDirectory,Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) },
                        };
        private DiskPartition _searchPartition;
        #endregion

        #region Public Properties

        /// <summary>
        /// ExecuteStartSearch takes a folder name from SearchFolders, and ExecuteFormatSelected
        /// takes the chosen format item.
        /// </summary>
        public DelegateCommand ExecuteBackHome
        {
            get;
        }

        public DelegateCommand<object> ExecuteFormatSelected
        {
            get;
        }

        public DelegateCommand ExecuteLostKeyboardFocus
        {
            get;
        }

        public DelegateCommand<object> ExecuteStartSearch
        {
            get;
        }

        public string FormatText
        {
            get => _formatText;
            set
            {
                // SetProperty returns false when the value is unchanged, so the shared search
                // format is rewritten only on a real change.
                if (SetProperty(ref _formatText, value))
                {
                    App._GlobalInstance.CommonDisk.SearchFormat = value;
                }
            }
        }

        public string NameText
        {
            get => _nameText;
            set
            {
                if (SetProperty(ref _nameText, value))
                {
                    App._GlobalInstance.CommonDisk.SearchName = value;
                    // The limit is checked on the value read back from CommonDisk: 35 characters
                    // pass, while 36 set the flag, and OnStartSearch then refuses to scan.
                    this.IsNameOutOfRange = (App._GlobalInstance.CommonDisk.SearchName.Length > 35);
                }
            }
        }

        public bool IsFormatOutOfRange
        {
            get => _isFormatOutOfRange;
            set
            {
                SetProperty(ref _isFormatOutOfRange, value);
            }
        }

        public InputFormatStatus FormatStatus
        {
            get => _formatStatus;
            set
            {
                SetProperty(ref _formatStatus, value);
            }
        }

        public bool IsNameOutOfRange
        {
            get => _isNameOutOfRange;
            set
            {
                SetProperty(ref _isNameOutOfRange, value);
            }
        }

        /// <summary>
        /// Kept as typed text and handed unparsed to SearchTextMatcher.GetSearchParam, together
        /// with MaxSize, when the scan starts.
        /// </summary>
        public string MinSize
        {
            get => _minSize;
            set
            {
                SetProperty(ref _minSize, value);
            }
        }

        public string MaxSize
        {
            get => _maxSize;
            set
            {
                SetProperty(ref _maxSize, value);
            }
        }

        /// <summary>
        /// Search Item Source
        /// </summary>
        public ObservableCollection<string> FormatItems
        {
            get => _formatItems;
            set
            {
                SetProperty(ref _formatItems, value);
            }
        }

        /// <summary>
        /// Search Item Source
        /// </summary>

        public ObservableCollection<string> NameItems
        {
            get => _nameItems;
            set
            {
                SetProperty(ref _nameItems, value);
            }
        }

        public List<TextInputFormat> CommonImages
        {
            get => _commonImages;
            set
            {
                SetProperty(ref _commonImages, value);
            }
        }

        public List<TextInputFormat> CommonVideos
        {
            get => _commonVideos;
            set
            {
                SetProperty(ref _commonVideos, value);
            }
        }

        public List<TextInputFormat> CommonAudios
        {
            get => _commonAudios;
            set
            {
                SetProperty(ref _commonAudios, value);
            }
        }

        public List<TextInputFormat> CommonDocs
        {
            get => _commonDocs;
            set
            {
                SetProperty(ref _commonDocs, value);
            }
        }

        /// <summary>
        /// The folders the search can be narrowed to (keys of the folder map).
        /// </summary>
        public IEnumerable<string> SearchFolders => _searchFolderPaths.Keys;

        /// <summary>
        /// The partition searched: the one the page is opened with, else the system partition.
        /// </summary>
        public DiskPartition SearchPartition
        {
            get => _searchPartition;
            set
            {
                SetProperty(ref _searchPartition, value);
            }
        }

        #endregion Public Properties

        #region Initialize Functions

        public DiskSearchPageVM()
        {
            this.ExecuteStartSearch = new DelegateCommand<object>(OnStartSearch);
            this.ExecuteBackHome = new DelegateCommand(OnBackHome);
            this.ExecuteLostKeyboardFocus = new DelegateCommand(OnLostKeyboardFocus);
            this.ExecuteFormatSelected = new DelegateCommand<object>(OnFormatSelected);
            // The four common format lists are read once from SearchTextMatcher when the page
            // model is built.
            CommonImages = SearchTextMatcher.Images_Formats;
            CommonVideos = SearchTextMatcher.Videos_Formats;
            CommonAudios = SearchTextMatcher.Audios_Formats;
            CommonDocs = SearchTextMatcher.Docs_Formats;
            FormatItems = new ObservableCollection<string>();
            NameItems = new ObservableCollection<string>();
            // Subscribing here makes every add, remove or reset of the name list rewrite NameText,
            // and with it the shared search name.
            NameItems.CollectionChanged += OnNameItemsChanged;
        }

        #endregion Initialize Functions

        #region Override Functions

        protected override void OnPageLoaded()
        {
            // A partition handed over by navigation always replaces the current one; otherwise an
            // earlier choice survives a reload of the page.
            if (Navigate.CurrentParameter is DiskPartition partition)
            {
                SearchPartition = partition;
                return;
            }
            if (SearchPartition != null)
                return;
            // The partition list is filled on demand, only when it has not been loaded yet.
            if (DiskManager.Instance.AllPartitons == null)
                DiskManager.Instance.UpdateDiskPartition();
            // The root key maps to the path root of the system folder, so C:\Windows\System32
            // gives C:\. The partition mounted there is matched ignoring case; if none matches,
            // the first partition is used, and with no partitions SearchPartition stays null.
            var systemRoot = _searchFolderPaths[AppStrings.FileSystem_RootDirectory];
            SearchPartition = DiskManager.Instance.AllPartitons?.FirstOrDefault(p => string.Equals(p.MountPoint, systemRoot, StringComparison.OrdinalIgnoreCase))
                ?? DiskManager.Instance.AllPartitons?.FirstOrDefault();
        }

        /// <summary>
        /// Nothing is cleared on unload; the fields keep their values for as long as this page
        /// model lives.
        /// </summary>
        protected override void OnPageUnLoaded()
        {

        }

        #endregion Override Functions

        #region Private Functions

        /// <summary>
        /// The names kept in the list are the ones searched.
        /// </summary>
        private void OnNameItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Names are joined with commas, and the 35-character limit applies to the joined text.
            // Two names of 17 characters give exactly 35 and pass, but any third name pushes the
            // total to at least 37.
            NameText = string.Join(",", NameItems);
        }

        private void OnBackHome()
        {
            // Returns to the home page without clearing the search fields.
            OnSwitchPage(PageToken.Home);
        }

        /// <summary>
        /// The parameter is a folder name of SearchFolders (or none, the whole partition).
        /// </summary>
        private void OnStartSearch(object parameter)
        {
            // Unknown names and non-string parameters fall back to an empty folder instead of
            // being rejected.
            string folder = null;
            if (parameter is string name && _searchFolderPaths.TryGetValue(name, out folder))
                SearchTextMatcher.SearchFolder(folder, null);
            else
                SearchTextMatcher.SearchFolder(string.Empty, null);
            // The format check runs here as well, so a format typed without leaving the box is
            // validated before its status is tested below.
            OnLostKeyboardFocus();
            if (FormatStatus == InputFormatStatus.Invalid || IsNameOutOfRange)
                return;
            OnStartScan();
        }

        /// <summary>
        /// The typed formats are checked and kept in the format list.
        /// </summary>
        private void OnLostKeyboardFocus()
        {
            FormatStatus = SearchTextMatcher.IsValidFormat(FormatText) ? InputFormatStatus.Normal : InputFormatStatus.Invalid;
            // Only a valid, non-blank text is stored. Contains uses ordinal string equality, so
            // "jpg" and "JPG" are both kept, while a second "jpg" is not.
            if (FormatStatus == InputFormatStatus.Normal && !string.IsNullOrWhiteSpace(FormatText) && !FormatItems.Contains(FormatText))
                FormatItems.Add(FormatText);
        }

        private void OnFormatSelected(object obj)
        {
            // The selected item goes straight to the shared search format without passing through
            // FormatText, so the box text and its validity status stay as they were.
            App._GlobalInstance.CommonDisk.SearchFormat = obj.ToString();
        }

        /// <summary>
        /// Scans the partition (or the chosen folder of it) for the files of the typed formats, names and sizes.
        /// </summary>
        private void OnStartScan()
        {
            var common = App._GlobalInstance.CommonDisk;
            // Without a partition, for example when none were found on load, the scan is not
            // started.
            if (SearchPartition == null)
                return;
            var partition = SearchPartition;
            // With a folder chosen, a new partition object describes it. Its id, device id, name
            // and scan folder are the folder path, while the mount point, disk and partition
            // indices and file system come from the selected partition, and its type marks it as a
            // disk search.
            if (!string.IsNullOrEmpty(common.SearchFolder))
            {
                partition = new DiskPartition
                {
                    Uuid = common.SearchFolder,
                    DeviceId = common.SearchFolder,
                    Name = common.SearchFolder,
                    ScanFolder = common.SearchFolder,
                    MountPoint = SearchPartition.MountPoint,
                    DiskIndex = SearchPartition.DiskIndex,
                    PartitionIndex = SearchPartition.PartitionIndex,
                    SystemType = SearchPartition.SystemType,
                    PartitionType = DiskPartitionType.DiskSearch
                };
            }
            // Format and name are read from CommonDisk, which the setters and OnFormatSelected
            // keep current, while the size bounds are the raw text fields.
            var search = SearchTextMatcher.GetSearchParam(common.SearchFormat, common.SearchName, MinSize, MaxSize);
            // No scan-type choice comes before this scan: every type, not the last scan's choice.
            DiskManager.ScanFileTypes = null;
            // The scan page receives a one-item partition list paired with the search parameters
            // as its navigation parameter.
            NavigationTo(PageToken.Scan, Tuple.Create(new List<DiskPartition> { partition }, search));
        }

        private void OnMessageReceived(SearchMessage msg)
        {
            switch (msg.Title)
            {
                // A search path message sets the folder with an empty string as the second
                // argument, where OnStartSearch passes null.
                case Constants._SearchPath:
                    {
                        string searchPath = msg.Body.ToString();
                        SearchTextMatcher.SearchFolder(searchPath, "");
                        break;
                    }
                // This message opens the purchase dialog; the body is read as a string first.
                case Constants._Download200MbFile:
                    {
                        string header = (string)msg.Body;
                        IxdeNia.Helpers.RalvoTraPurchaseBaseHelper.ShowPurchaseDialog();
                        break;
                    }
            }
        }
        #endregion
    }
}
