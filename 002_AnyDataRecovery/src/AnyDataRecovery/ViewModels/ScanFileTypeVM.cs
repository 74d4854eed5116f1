using System.Collections.Generic;
using TS.MvvmLight;
using CYSAREX.Language;
using System.Linq;
using TS.MvvmLight.Command;
using DataRecoveryParser.Models;
using TS.Common;

namespace AnyDataRecovery.ViewModels
{
    public class ScanFileTypeVM : ViewModelBase
    {
        readonly List<FileTypeFilter> _allPartionType;
        int _scanTypeCount;
        FileTypeFilter _selectedType;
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
            // NASVoumes starts null and must be assigned before this runs, since Where throws on a
            // null source. Only volumes with IsSelected true are counted.
            NASSelectCount = NASVoumes.Where(i => i.IsSelected == true)?.Count() ?? 0;
        }

        void OnStartScan()
        {
            // NASVoumes must also be assigned here. Unselected volumes add no tip.
            foreach (var item in NASVoumes)
            {
                if(item.IsSelected)
                {
                    // Any volume type other than DeviceSdVoume is reported as a NAS volume.
                    if(item.VoumeType == FolderType.DeviceSdVoume)
                    {
                        MessageHepler.AddTipsString($"SD Volume:{item.DevicePath}");
                    }
                    else
                        MessageHepler.AddTipsString($"NAS Volume:{item.DevicePath}");
                }
                
            }
        }

        void OnFileTypeChanged()
        {
            // ScanTypes starts empty, so this count stays 0 until entries are added.
            ScanTypeCount = ScanTypes.Where(i => i.IsChecked == true)?.Count() ?? 0;
        }
        
        void OnOpenSmallMemory()
        {
            // This only recounts the checked types, as the guide command below does.
            OnFileTypeChanged();
        }
        void OnSmallMemoryGuide()
        {
            OnFileTypeChanged();
        }
        void OnCancelStartScan()
        {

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

            _allPartionType = BackStageImage.GetPartionTypeTemplates(DataRecoveryParser.Helpers.ConfigurationHelper.Singleton.CacheImages.BackStageImages);
            // First throws when the template list is empty, so at least one template must load.
            // The first one becomes the default selection.
            SelectedType = _allPartionType.First();
        }
        #endregion

    }
}
