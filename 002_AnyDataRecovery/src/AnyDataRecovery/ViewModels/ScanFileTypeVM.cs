/*
 * Lets the user pick which file types to scan before a scan starts. The constructor builds one
 * checked filter per FolderType except AllType and fills ScanTypes with them. The commands recount
 * the checked types or the selected NAS volumes whenever a box changes. Starting a scan stores the
 * checked type names in DiskManager.ScanFileTypes, logs the selected volumes, raises Closed and
 * then navigates to the scan page with Partitions; cancelling only raises Closed.
 */
using System.Collections.Generic;
using TS.MvvmLight;
using System.Linq;
using AnyDataRecovery.Helper;
using AnyDataRecovery.Models;
using TS.Utils;
using TS.MvvmLight.Command;
using DataRecoveryParser.Models;

namespace AnyDataRecovery.ViewModels
{
    public class ScanFileTypeVM : ViewModelBase
    {
        /// <summary>
        /// Built once in the constructor; ScanTypes is filled from this list, and the first entry
        /// gives the default SelectedType.
        /// </summary>
        readonly List<FileTypeFilter> _allFileTypes;
        int _scanTypeCount;
        FileTypeFilter _selectedType;
        /// <summary>
        /// Not assigned anywhere in this class, so it stays null until a caller sets it.
        /// </summary>
        List<NASVoume> _nasVoumes;
        int _nasSelectCount;
        #region Commands
        public DelegateCommand ExecuteNASVoumeChanged { get; }
        public DelegateCommand ExecuteFileTypeChanged { get; }
        public DelegateCommand ExecuteStartScan { get; }
        public DelegateCommand ExecuteCancelStartScan { get; }
        public DelegateCommand ExecuteOpenSmallMemory { get; }
        public DelegateCommand ExecuteSmallMemoryGuide { get; }
        #endregion
        #region Props
        public List<FileTypeFilter> ScanTypes { get; } = new List<FileTypeFilter>();

        public int ScanTypeCount
        {
            get { return _scanTypeCount; }
            set { Set(ref _scanTypeCount, value); }
        }

        public FileTypeFilter SelectedType
        {
            get { return _selectedType; }
            set { Set(ref _selectedType, value); }
        }

        public List<NASVoume> NASVoumes
        {
            get { return _nasVoumes; }
            set { Set(ref _nasVoumes, value); }
        }

        public int NASSelectCount
        {
            get { return _nasSelectCount; }
            set { Set(ref _nasSelectCount, value); }
        }

        #endregion
        void NASVoumeChanged()
        {
            // Counts only volumes whose IsSelected is true; with three volumes and two ticked,
            // NASSelectCount becomes 2.
            NASSelectCount = NASVoumes.Where(i => i.IsSelected == true)?.Count() ?? 0;
        }

        /// <summary>
        /// The partitions the choice is for; the scan starts on them with the checked types.
        /// </summary>
        public List<DiskPartition> Partitions { get; set; }

        /// <summary>
        /// Raised when the choice ends, started or cancelled, so its window closes.
        /// </summary>
        public event System.Action Closed;

        void OnStartScan()
        {
            // Only checked types are scanned; none checked scans nothing, so the start waits.
            if (ScanTypes.Count(i => i.IsSelected) == 0)
                return;
            // The names are written to the shared DiskManager before Closed fires and before
            // navigation, so they are in place when the scan page is opened.
            DiskManager.ScanFileTypes = ScanTypes.Where(i => i.IsSelected).Select(i => i.Name).ToList();
            // With no volumes set, logging is skipped and the scan still starts.
            if (NASVoumes != null)
            {
                // Unselected volumes add no tip. The volume's folder is scanned as a partition.
                foreach (var item in NASVoumes)
                {
                    if(item.IsSelected)
                    {
                        LogHelper.WriteLog($"NAS Volume:{item.MountPath}");
                    }
                }
            }
            // Closed fires before navigation, so the choice window is closed first.
            Closed?.Invoke();
            VMBase.Navigator.NavigateTo(PageToken.Scan, Partitions);
        }

        void OnFileTypeChanged()
        {
            // The number of checked types.
            ScanTypeCount = ScanTypes.Where(i => i.IsSelected == true)?.Count() ?? 0;
        }
        
        void OnOpenSmallMemory()
        {
            // Only recounts the checked types, the same work as the file type command.
            OnFileTypeChanged();
        }
        void OnSmallMemoryGuide()
        {
            // Also only recounts the checked types.
            OnFileTypeChanged();
        }
        void OnCancelStartScan()
        {
            Closed?.Invoke();
        }

        #region
        public ScanFileTypeVM()
        {
            ExecuteNASVoumeChanged = new DelegateCommand(NASVoumeChanged);
            ExecuteFileTypeChanged = new DelegateCommand(OnFileTypeChanged);
            ExecuteStartScan = new DelegateCommand(OnStartScan);
            ExecuteCancelStartScan = new DelegateCommand(OnCancelStartScan);
            ExecuteOpenSmallMemory = new DelegateCommand(OnOpenSmallMemory);
            ExecuteSmallMemoryGuide = new DelegateCommand(OnSmallMemoryGuide);

            // One choice per file type, all checked.
            _allFileTypes = System.Enum.GetValues(typeof(FolderType)).Cast<FolderType>().Where(t => t != FolderType.AllType).Select(t => new FileTypeFilter { Name = t, IsSelected = true }).ToList();
            ScanTypes.AddRange(_allFileTypes);
            // Gives the starting count; with every type checked it equals the number of FolderType
            // values minus AllType.
            OnFileTypeChanged();
            // The first type becomes the default selection.
            SelectedType = _allFileTypes.First();
        }
        #endregion

    }
}
