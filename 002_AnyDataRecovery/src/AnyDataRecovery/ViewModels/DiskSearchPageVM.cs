using AnyDataRecovery.Language;
using AnyDataRecovery.Managers;
using AnyDataRecovery.Models;
using AnyDataRecovery.Utils;
using AnyDataRecovery.ViewModels.DataViewing;
using AnyDataRecovery.ViewModels.Dialogs;
using DataRecoveryParser.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Threading;
using TS.MvvmLight.Command;

namespace AnyDataRecovery.ViewModels
{
    /// <summary>
    /// This is the page model for searching a scanned disk by format, name and size. It pushes the
    /// search text into the shared CommonDisk state.
    /// </summary>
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
        private ObservableCollection<string> _formatItems;
        private ObservableCollection<string> _nameItems;
        private List<TextInputFormat> _commonImages;
        private List<TextInputFormat> _commonVideos;
        private List<TextInputFormat> _commonAudios;
        private List<TextInputFormat> _commonDocs;
        /// <summary>
        /// Localized folder names are mapped to folder types. If two AppStrings values were equal,
        /// the initializer would throw when the page model is constructed.
        /// </summary>
        private readonly Dictionary<string, FolderType> _folderTypes = new Dictionary<string, FolderType>
        {
                            { AppStrings.FileSystem_RootDirectory, FolderType.Root },
                            { AppStrings.FileSystem_UsersDirectory,FolderType.User },
                            { AppStrings.FileSystem_ProgramFilesDirectory,FolderType.Program },
                            { AppStrings.FileSystem_WindowsDirectory,FolderType.Windows },
                            { AppStrings.FileSystem_UserDirectory,FolderType.UserD },
                        };
        #endregion

        #region Public Properties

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
                // The shared search format is written only when the value actually changes,
                // because SetProperty returns false for an equal value.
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
                // As with FormatText, the shared name and the length check are updated only when
                // the value changes.
                if (SetProperty(ref _nameText, value))
                {
                    App._GlobalInstance.CommonDisk.SearchName = value;
                    // The flag is computed from the stored SearchName rather than from value. A
                    // 35-character name is still in range, and a 36-character name sets
                    // IsNameOutOfRange.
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

        #endregion Public Properties

        #region Initialize Functions

        public DiskSearchPageVM()
        {
            // The command properties are get-only, so they can be assigned only here in the
            // constructor.
            this.ExecuteStartSearch = new DelegateCommand<object>(OnStartSearch);
            this.ExecuteBackHome = new DelegateCommand(OnBackHome);
            this.ExecuteLostKeyboardFocus = new DelegateCommand(OnLostKeyboardFocus);
            this.ExecuteFormatSelected = new DelegateCommand<object>(OnFormatSelected);
            // The format lists come from SearchTextMatcher and are assigned once, when the page
            // model is built.
            CommonImages = SearchTextMatcher.Images_Formats;
            CommonVideos = SearchTextMatcher.Videos_Formats;
            CommonAudios = SearchTextMatcher.Audios_Formats;
            CommonDocs = SearchTextMatcher.Docs_Formats;
        }

        #endregion Initialize Functions

        #region Override Functions

        protected override void OnPageLoaded()
        {
        }

        protected override void OnPageUnLoaded()
        {

        }

        #endregion Override Functions

        #region Private Functions

        private void OnNameItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        private void OnBackHome()
        {
        }

        private void OnStartSearch(object parameter)
        {
        }

        private void OnLostKeyboardFocus()
        {
        }

        private void OnFormatSelected(object obj)
        {
            // This writes the shared format directly and does not go through FormatText, so the
            // bound text is not updated here. A null parameter throws on ToString.
            App._GlobalInstance.CommonDisk.SearchFormat = obj.ToString();
        }

        private void OnStartScan()
        {
        }

        /// <summary>
        /// Only the search path and purchase prompt titles are handled. Any other title is ignored.
        /// </summary>
        private void OnMessageReceived(MsgType msg)
        {
            switch (msg.Title)
            {
                case Constants._SearchPath:
                    {
                        // ToString accepts a body of any type, but a null body throws.
                        string text2 = msg.Body.ToString();
                        SearchTextMatcher.SearchFolder(text2, "");
                        break;
                    }
                case Constants._Download200MbFile:
                    {
                        // The direct cast requires Body to be a string, and any other type throws.
                        // Unlike the search path case, a null body passes through as a null
                        // header.
                        string header = (string)msg.Body;
                        PurchaseVM.ShowPurchaseDialog(header, DialogType.BuyLicense, false, DialogType.BuyLicense);
                        break;
                    }
            }
        }
        #endregion
    }
}
