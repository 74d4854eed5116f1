using System.Collections.ObjectModel;
using AnyDataRecovery.Manager;
using TS.UI.UIBase;

namespace AnyDataRecovery.ViewModels
{
    /// <summary>
    /// The older home screen's model: the local and external partitions of adrDiskManager, the refresh indicator and which
    /// work page was shown last.
    /// </summary>
    public class SelectedDiskViewModel : ViewModelBase
    {
        private bool btn_External_Equipment_Rotate;

        public ObservableCollection<adrPartitionDataInfo> LocalDiskParInfos { get; } = new ObservableCollection<adrPartitionDataInfo>();

        public ObservableCollection<adrPartitionDataInfo> ExternalDiskParInfos { get; } = new ObservableCollection<adrPartitionDataInfo>();

        public int LocalDiskCount => LocalDiskParInfos.Count;

        public int ExternalDiskCount => ExternalDiskParInfos.Count;

        public ui_current_show_work_page Current_Show_Work_Page { get; set; }

        public bool Btn_External_Equipment_Rotate
        {
            get { return btn_External_Equipment_Rotate; }
            set
            {
                btn_External_Equipment_Rotate = value;
                OnPropertyChanged(nameof(Btn_External_Equipment_Rotate));
            }
        }

        /// <summary>
        /// Reloads both lists from the disk manager (on the UI thread, where the grids read them).
        /// </summary>
        public override void OnActive()
        {
            var manager = adrDiskManager.GetInstance();
            AppService.Core.Execute.OnUIThread(() =>
            {
                LocalDiskParInfos.Clear();
                foreach (var item in manager.LocalDiskPartitionDataInfos)
                    LocalDiskParInfos.Add(item);
                ExternalDiskParInfos.Clear();
                foreach (var item in manager.ExternalDiskPartitionDataInfos)
                    ExternalDiskParInfos.Add(item);
                OnPropertyChanged(nameof(LocalDiskCount));
                OnPropertyChanged(nameof(ExternalDiskCount));
            });
        }
    }
}
