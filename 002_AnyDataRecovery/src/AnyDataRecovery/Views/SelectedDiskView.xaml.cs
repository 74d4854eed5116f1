/*
 * Code-behind for the disk selection page: the user picks either a partition row in one of two
 * grids (local and external) or a fixed place (desktop, documents, downloads, recycle bin, whole
 * computer), and the scan button checks the chosen drives, hands the target to the scan manager
 * and moves to the scan page. The choice lives in two fields, _adrPartiDataInfo for a partition
 * and _SelectedPositionType for a place; both are set in disk_partition_of_which_Click, which the
 * grid SelectionChanged handlers also call. When the disk list changes (refresh button, mount and
 * removal events), a Task reloads the disk manager and the view model. A follow-up passed to
 * Execute.UIThreadBeginInvoke then re-checks the selected row through
 * SelectedDiskPartitionRadioButtonReCheck. Four expand/fold toggles show or collapse each section
 * and rotate its arrow button.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using AnyDataRecovery.Controls;
using AnyDataRecovery.Manager;
using AnyDataRecovery.Service;
using AnyDataRecovery.ViewModels;
using AnyDataRecovery.Views;
using AppService.Core;
using AppService.Helper;
using DataRecoveryDLL;
using log4net;
using TS.UI.UIBase;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;



namespace AnyDataRecovery.Views
{
    /// <summary>
    /// SelectedDiskView.xaml 的交互逻辑
    /// </summary>
    public partial class SelectedDiskView : TS.UI.UIBase.ViewBase
    {
        /// <summary>
        /// Sentinel outside the named ScanPlaceType values, meaning "no fixed place chosen; a
        /// partition is the target". DiskPartitionMountedHandler compares against it to tell
        /// that no place is chosen.
        /// </summary>
        private const ScanPlaceType UnselectedPosition = (ScanPlaceType)(-1);

        /// <summary>
        /// Source of the row lists and counts (LocalDiskParInfos, ExternalDiskParInfos,
        /// LocalDiskCount, ExternalDiskCount). Each entry's Index is used as the row index in the
        /// matching grid. It is also the object GetViewModel returns.
        /// </summary>
        private SelectedDiskViewModel selectedDiskViewModel = null;
        private ILanguageService _languageService = null;
        private ILinkerService linkService = null;
        private IScanManager _scanManager = null;
        /// <summary>
        /// Reads "VersionName" from App.config, which becomes the first argument when the link for
        /// the UltData button is built.
        /// </summary>
        private AppConfigHelper helper = new AppConfigHelper("App.config");

        private static ILog logger = LogManager.GetLogger("SelectedDiskView");
        /// <summary>
        /// Currently selected partition row, or null when a place radio is chosen.
        /// SelectedDiskPartitionRadioButtonReCheck swaps it for the matching fresh entry from the
        /// view model, and the refresh and removal paths clear it when its drive letter is no
        /// longer listed.
        /// </summary>
        private adrPartitionDataInfo _adrPartiDataInfo = null;

        /// <summary>
        /// All four sections start expanded. Each flag is flipped only by its own toggle handler,
        /// which reads it to choose between folding and expanding.
        /// </summary>
        private ui_disk_partition_status hardDiskDriveStatus = ui_disk_partition_status.disk_partition_Extend;
        private ui_disk_partition_status externalEquipStatus = ui_disk_partition_status.disk_partition_Extend;
        private ui_disk_partition_status commonPosStatus = ui_disk_partition_status.disk_partition_Extend;
        private ui_disk_partition_status wholeComputerStatus = ui_disk_partition_status.disk_partition_Extend;

        /// <summary>
        /// Holds the chosen place, or the sentinel while a partition is the target. Only
        /// DiskPartitionMountedHandler reads it; btn_scan_Click reads the radio buttons directly
        /// instead.
        /// </summary>
        private ScanPlaceType _SelectedPositionType = UnselectedPosition;

        /// <summary>
        /// Services are taken from IoC before InitializeComponent. After that, LanguageChanged is
        /// hooked so that unnamed partitions are relabelled when the language changes.
        /// </summary>
        public SelectedDiskView()
        {
            selectedDiskViewModel = new SelectedDiskViewModel();
            _languageService = IoC.Get<ILanguageService>();
            linkService = IoC.Get<ILinkerService>();

            _scanManager = IoC.Get<IScanManager>();

            InitializeComponent();
            _languageService.LanguageChanged += _languageService_LanguageChanged;
        }

        public override ViewModelBase GetViewModel()
        {
            return selectedDiskViewModel;
        }

        private void ModernWindow_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Reports the click through GAManager, then opens the UltData link. The link is built from
        /// the configured version name and the current culture name, so it follows the active UI
        /// language.
        /// </summary>
        private void visit_UltData_linker(object sender, RoutedEventArgs e)
        {
            GAManager.GetInstance().SendGAReport(GACategory.UserOperation, GAction.UserOperation_Ultdata, "");
            UtilFunc.OpenWebSite(linkService.GetLinkString(helper.ReadConfig("VersionName"), _languageService.CurrentCulture.Name, LinkType.UltData));
        }

        #region UI CODE  
        /// <summary>
        /// Only this section has a notifying property. btn_hard_disk_drive writes the backing field
        /// directly, so toggles made by that button raise no PropertyChanged.
        /// </summary>
        public ui_disk_partition_status HardDiskDriveStatus
        {
            get
            {
                return hardDiskDriveStatus;
            }
            set
            {
                hardDiskDriveStatus = value;
                OnNotifyPropertyChanged("HardDiskDriveStatus");
            }
        }

        /// <summary>
        /// A new RotateTransform replaces any earlier one on each call, so the animation always
        /// starts at fStartAngle rather than at the arrow's current angle. It runs for 0.2 seconds.
        /// </summary>
        private void AnimateArrowRotation(float fStartAngle, float fEndAngle, Button button)
        {
            RotateTransform rotateTransform = new RotateTransform();
            button.RenderTransform = rotateTransform;
            DoubleAnimation doubleAnimation = new DoubleAnimation(fStartAngle, fEndAngle, new Duration(TimeSpan.FromSeconds(0.2)));
            rotateTransform.BeginAnimation(RotateTransform.AngleProperty, doubleAnimation);
        }

        /// <summary>
        /// Folding collapses the grid and turns the arrow from 360 to 270 degrees; expanding shows
        /// the grid and turns it back from 270 to 360. If the flag held neither value, both angles
        /// stay 0 and the arrow would be animated from 0 to 0.
        /// </summary>
        private void btn_hard_disk_drive(object sender, RoutedEventArgs e)
        {
            float fAngleStart = 0;
            float fAngleEnd = 0;
            if (hardDiskDriveStatus == ui_disk_partition_status.disk_partition_Extend)
            {
                gd_hard_disk_drive.Visibility = Visibility.Collapsed;
                hardDiskDriveStatus = ui_disk_partition_status.disk_partition_Fold;
                fAngleStart = 360;
                fAngleEnd = 270;
            }
            else if (hardDiskDriveStatus == ui_disk_partition_status.disk_partition_Fold)
            {
                gd_hard_disk_drive.Visibility = Visibility.Visible;
                hardDiskDriveStatus = ui_disk_partition_status.disk_partition_Extend;
                fAngleStart = 270;
                fAngleEnd = 360;
            }
            AnimateArrowRotation(fAngleStart, fAngleEnd, hard_disk_drive);
        }

        /// <summary>
        /// Same toggle pattern as the hard disk section, with one added rule: the list cannot be
        /// expanded while no external disk exists.
        /// </summary>
        private void btn_external_equipment_Clicked(object sender, RoutedEventArgs e)
        {
            float fAngleStart = 0;
            float fAngleEnd = 0;

            if (externalEquipStatus == ui_disk_partition_status.disk_partition_Extend)
            {
                gd_external_equipment.Visibility = Visibility.Collapsed;
                externalEquipStatus = ui_disk_partition_status.disk_partition_Fold;
                fAngleStart = 360;
                fAngleEnd = 270;
            }
            else if (externalEquipStatus == ui_disk_partition_status.disk_partition_Fold)
            {
                // With ExternalDiskCount at 0 a folded list stays folded and no animation runs.
                // Other code calls this handler with null arguments whenever the count drops below
                // 1: an expanded list then folds, and a folded one is left as is.
                if (selectedDiskViewModel.ExternalDiskCount < 1)
                {
                    return;
                }

                gd_external_equipment.Visibility = Visibility.Visible;
                externalEquipStatus = ui_disk_partition_status.disk_partition_Extend;
                fAngleStart = 270;
                fAngleEnd = 360;
            }
            AnimateArrowRotation(fAngleStart, fAngleEnd, external_equipment);
        }

        private void btn_common_position_Clicked(object sender, RoutedEventArgs e)
        {
            float fAngleStart = 0;
            float fAngleEnd = 0;

            if (commonPosStatus == ui_disk_partition_status.disk_partition_Extend)
            {
                sp_common_position.Visibility = Visibility.Collapsed;
                commonPosStatus = ui_disk_partition_status.disk_partition_Fold;
                fAngleStart = 360;
                fAngleEnd = 270;
            }
            else if (commonPosStatus == ui_disk_partition_status.disk_partition_Fold)
            {
                sp_common_position.Visibility = Visibility.Visible;
                commonPosStatus = ui_disk_partition_status.disk_partition_Extend;
                fAngleStart = 270;
                fAngleEnd = 360;
            }
            AnimateArrowRotation(fAngleStart, fAngleEnd, common_position);
        }

        /// <summary>
        /// Same pattern for the whole-computer panel; its arrow button is Scan_whole_computer
        /// rather than a name matching the panel.
        /// </summary>
        private void btn_whole_computer_Clicked(object sender, RoutedEventArgs e)
        {
            float fAngleStart = 0;
            float fAngleEnd = 0;

            if (wholeComputerStatus == ui_disk_partition_status.disk_partition_Extend)
            {
                sp_whole_computer.Visibility = Visibility.Collapsed;
                wholeComputerStatus = ui_disk_partition_status.disk_partition_Fold;
                fAngleStart = 360;
                fAngleEnd = 270;
            }
            else if (wholeComputerStatus == ui_disk_partition_status.disk_partition_Fold)
            {
                sp_whole_computer.Visibility = Visibility.Visible;
                wholeComputerStatus = ui_disk_partition_status.disk_partition_Extend;
                fAngleStart = 270;
                fAngleEnd = 360;
            }
            AnimateArrowRotation(fAngleStart, fAngleEnd, Scan_whole_computer);
        }

        /// <summary>
        /// Refresh button: reports the click, raises Btn_External_Equipment_Rotate, and does the
        /// reload work in a Task. The flag is cleared at the end of the UI follow-up, so it stays
        /// set for the whole refresh.
        /// </summary>
        private void btn_external_equipment_rotate_Clicked(object sender, RoutedEventArgs e)
        {
            GAManager.GetInstance().SendGAReport(GACategory.UserOperation, GAction.UserOperation_Refresh, "");

            // Runs off the UI thread: refresh the disk manager's partition data, reload the view
            // model, pause 100 ms, then queue the control updates.
            Task task = new Task(() =>
            {
                if (adrDiskManager.GetInstance() != null)
                {
                    adrDiskManager.GetInstance().reflashDiskInfo();
                }

                selectedDiskViewModel.OnActive();   //reload the view info

                Thread.Sleep(100);

                Execute.UIThreadBeginInvoke(() =>
                {
                    // Folds the external list if the refresh left no external disk; see
                    // btn_external_equipment_Clicked for why this only ever folds.
                    if (selectedDiskViewModel.ExternalDiskCount < 1)
                    {
                        btn_external_equipment_Clicked(null, null);
                    }

                    // The check only runs when a partition row was selected. A chosen place is
                    // left alone here, so its radio button stays checked.
                    if (_adrPartiDataInfo != null)
                    {
                        adrDiskManager diskMgr = adrDiskManager.GetInstance();

                        // isDriveGone stays true when the selected drive letter is no longer listed.
                        // The selection is then dropped, and the re-check falls back to the first
                        // local row.
                        bool isDriveGone = true;
                        for (int i = 0; i < diskMgr.TotalPartitionDataInfos.Count; ++i)
                        {
                            if (diskMgr.TotalPartitionDataInfos[i].DriveLetter == _adrPartiDataInfo.DriveLetter)
                            {
                                isDriveGone = false;
                                break;
                            }
                        }

                        if (isDriveGone == true)
                        {
                            _adrPartiDataInfo = null;
                        }
                       
                        SelectedDiskPartitionRadioButtonReCheck();
                    }

                    // Cleared inside the UI callback and not after task.Start, so it stays true
                    // until the follow-up has actually run.
                    selectedDiskViewModel.Btn_External_Equipment_Rotate = false;
                });
            });

            // Set before the Task starts so the flag is already up when the background work
            // begins.
            selectedDiskViewModel.Btn_External_Equipment_Rotate = true;

            task.Start();
        }
       
        /// <summary>
        /// Raised only by OnNotifyPropertyChanged, which in this file only the HardDiskDriveStatus
        /// setter calls.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnNotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        /// <summary>
        /// Runs on each load. It subscribes to the disk events, then decides from the scan state
        /// what to do with the selection, marks this page as the one shown, and folds the external
        /// list when there are no external disks.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The only removal of these handlers shown here is in btn_scan_Click, after the page
            // has been left for the scan page.
            adrDiskManager.GetInstance().DiskPartitionRemovedChanged += this.DiskPartitionRemovedHandler;
            adrDiskManager.GetInstance().DiskPartitionMountedChanged += this.DiskPartitionMountedHandler;
            if (selectedDiskViewModel != null)
            {
                // Partitions the scan library reports as being scanned. A non-empty list means a
                // scan is in progress or left over.
                List<DataRecoveryDLL.PartitionDataInfo> scanningPartInfos = DataRecoveryWrapper.Instance().GetScanningPartitions();
                if (scanningPartInfos != null
                    && scanningPartInfos.Count > 0)
                {
                    // Only the single-partition case is handled: a missing drive calls
                    // USBDetechPartitionRemovedEvent with nulls, and a present drive re-checks the
                    // selected row. With two or more partitions nothing in this branch runs.
                    if (scanningPartInfos.Count == 1)
                    {
                        if (!DataRecoveryLib.Instance().CheckPartitionIsExist(scanningPartInfos[0].DriveLetter))
                        {
                            adrDiskManager.GetInstance().USBDetechPartitionRemovedEvent(null, null);
                        }
                        else
                        {
                            SelectedDiskPartitionRadioButtonReCheck();
                        }
                    }
                }
                else if (selectedDiskViewModel.Current_Show_Work_Page == ui_current_show_work_page.ui_current_show_work_page_ScanningView)
                {
                    adrDiskManager.GetInstance().USBDetechPartitionRemovedEvent(null, null);
                }
                else
                {
                    SelectedDiskPartitionRadioButtonReCheck();
                }
                // Set after the checks above, because they read the previous value to tell a
                // return from the scan page apart from a first visit.
                selectedDiskViewModel.Current_Show_Work_Page = ui_current_show_work_page.ui_current_show_work_page_SelectedDiskView;

                if (selectedDiskViewModel.ExternalDiskCount < 1)
                {
                    btn_external_equipment_Clicked(null, null);
                }
            }
        }

        /// <summary>
        /// Shared selection handler for both the grid radios and the place radios. A grid radio's
        /// DataContext becomes the selected partition, and the place is reset to the sentinel. A
        /// place radio then clears the partition and records whichever place is checked, so at most
        /// one of the two fields carries a choice.
        /// </summary>
        private void disk_partition_of_which_Click(object sender, RoutedEventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;
            if (radioButton != null)
            {
                // The "as" cast gives null when the DataContext is not an adrPartitionDataInfo, as
                // happens for the place radios; the branch below clears the partition for those
                // anyway.
                _adrPartiDataInfo = radioButton.DataContext as adrPartitionDataInfo;
                _SelectedPositionType = UnselectedPosition;
            }
            // When sender is null, radioButton is null and none of these comparisons match, so a
            // call with null does nothing.
            if (rb_desktop == radioButton || rb_File == radioButton
                || rb_Download == radioButton || rb_Trash == radioButton
                || rb_whole_computer == radioButton)
            {
                _adrPartiDataInfo = null;
                // Radios are tested in this fixed order and the first checked one wins. If none is
                // checked, the place stays at the sentinel set above.
                if (rb_desktop.IsChecked == true)
                {
                    _SelectedPositionType = ScanPlaceType.Position_Of_Desktop;
                }
                else if (rb_File.IsChecked == true)
                {
                    _SelectedPositionType = ScanPlaceType.Position_Of_My_Documents;
                }
                else if (rb_Download.IsChecked == true)
                {
                    _SelectedPositionType = ScanPlaceType.Position_Of_Download;
                }
                else if (rb_Trash.IsChecked == true)
                {
                    _SelectedPositionType = ScanPlaceType.Position_Of_Recycle_Bin;
                }
                else if (rb_whole_computer.IsChecked == true)
                {
                    _SelectedPositionType = ScanPlaceType.Status_Of_Scanning_Whole_Computer;
                }
               
                // Clearing both grid selections keeps a highlighted row from suggesting a
                // partition target. The SelectionChanged events this raises carry no added item,
                // so those handlers return at once.
                if (dg_hard_disk_drive.SelectedIndex >= 0)
                {
                    dg_hard_disk_drive.SelectedIndex = -1;
                }
                if (dg_external_equipment.SelectedIndex >= 0)
                {
                    dg_external_equipment.SelectedIndex = -1;
                }
                
                
            }
        } 
        #endregion

        /// <summary>
        /// Builds the list of drive letters for the chosen target and stops with a dialog if none
        /// is usable. Otherwise it moves to the scan page, detaches the disk handlers, and passes
        /// either the place or the partition to the scan manager. Any exception is caught and
        /// logged, so a failure leaves the user on whichever page was reached.
        /// </summary>
        private void btn_scan_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                logger.Info("Start scan...");
                adrDiskManager diskmanger = adrDiskManager.GetInstance();
                ScanManager manager = DataRecoveryWrapper.Instance();
                List<string> driveLetters = null;
                PartitionDataInfo partitionInfo = null;

                // Starts at the sentinel and is only replaced in the place branches.
                // bScanPlaceType later picks which SetScanTarget overload is used.
                ScanPlaceType scanType = UnselectedPosition;
                bool bScanPlaceType = true;
                if (rb_desktop.IsChecked == true)
                {
                    GAManager.GetInstance().SendGAReport(GACategory.UserOperation, GAction.UserOperation_DiskType, "Desktop");
                    scanType = ScanPlaceType.Position_Of_Desktop;
                    // A place can span several drives; GetDriveLetterWithPlace returns the letters
                    // it lives on, and each is checked below.
                    driveLetters = manager.GetDriveLetterWithPlace(scanType);
                }
                else if (rb_File.IsChecked == true)
                {
                    GAManager.GetInstance().SendGAReport(GACategory.UserOperation, GAction.UserOperation_DiskType, "Documents");
                    scanType = ScanPlaceType.Position_Of_My_Documents;
                    driveLetters = manager.GetDriveLetterWithPlace(scanType);
                }
                else if (rb_Download.IsChecked == true)
                {
                    GAManager.GetInstance().SendGAReport(GACategory.UserOperation, GAction.UserOperation_DiskType, "Downloads");
                    scanType = ScanPlaceType.Position_Of_Download;
                    driveLetters = manager.GetDriveLetterWithPlace(scanType);
                }
                else if (rb_Trash.IsChecked == true)
                {
                    GAManager.GetInstance().SendGAReport(GACategory.UserOperation, GAction.UserOperation_DiskType, "Recycle Bin");
                    scanType = ScanPlaceType.Position_Of_Recycle_Bin;
                    driveLetters = manager.GetDriveLetterWithPlace(scanType);
                }
                else if (rb_whole_computer.IsChecked == true)
                {
                    GAManager.GetInstance().SendGAReport(GACategory.UserOperation, GAction.UserOperation_DiskType, "Scan the Computer");
                    scanType = ScanPlaceType.Status_Of_Scanning_Whole_Computer;
                    driveLetters = manager.GetDriveLetterWithPlace(scanType);
                }
                else
                {
                    // Partition target: the list holds just its drive letter. The matching
                    // PartitionDataInfo is looked up by letter so it can be passed to
                    // SetScanTarget, and it decides whether "Local" or "External" is reported.
                    if (_adrPartiDataInfo != null)
                    {
                        driveLetters = new List<string>();
                        driveLetters.Add(_adrPartiDataInfo.DriveLetter);

                        // Matching is by DriveLetter only, and the first match wins. If no entry
                        // matches, partitionInfo stays null and the target step further down
                        // reaches the branch that throws.
                        for (int i = 0; i < diskmanger.TotalPartitionDataInfos.Count; ++i)
                        {
                            if (diskmanger.TotalPartitionDataInfos[i].DriveLetter == _adrPartiDataInfo.DriveLetter)
                            {
                                partitionInfo = diskmanger.TotalPartitionDataInfos[i];
                                if (partitionInfo.IsSystemPartition)
                                {
                                    GAManager.GetInstance().SendGAReport(GACategory.UserOperation, GAction.UserOperation_DiskType, "Local");
                                }
                                else
                                {
                                    GAManager.GetInstance().SendGAReport(GACategory.UserOperation, GAction.UserOperation_DiskType, "External");
                                }
                                break;
                            }
                        }
                    }
                    bScanPlaceType = false;
                }

                // An empty list, for example a place whose drives are all gone, is treated like a
                // disconnected disk.
                if (driveLetters.Count < 1)
                {
                    OkMessageDialogExtend.FailedShowMessage(_languageService.GetString("selected_dis_view_disconnected_disk"), "", _languageService.GetString("button_disk_disconnect_ok"));
                    return;
                }

                // supportedDiskCount counts letters that exist and are not of an unsupported type.
                // bAllCouldNotSupport is set by any unsupported type, despite its name, and
                // bDiscon by any missing drive.
                int supportedDiskCount = 0;
                bool bAllCouldNotSupport = false;
                bool bDiscon = false;
                for (int i = 0; i < driveLetters.Count; ++i)
                {
                    // A drive letter that no longer exists is only flagged; it neither counts as
                    // supported nor marks the list unsupported.
                    if (!DataRecoveryLib.Instance().CheckPartitionIsExist(driveLetters[i]))
                    {
                        bDiscon = true;
                        continue;
                    }

                    bool bUnsupportedFS = false;
                    // A letter that exists but has no entry in TotalPartitionDataInfos leaves
                    // bUnsupportedFS false and so counts as supported.
                    for (int j = 0; j < diskmanger.TotalPartitionDataInfos.Count; ++j)
                    {
                        if (driveLetters[i] == diskmanger.TotalPartitionDataInfos[j].DriveLetter)
                        {
                            FileSystemType fstype = diskmanger.TotalPartitionDataInfos[j].Type;
                            // Every known type is reported first, including the types that are
                            // rejected next (HFS, APFS, ReFS). Types outside this chain are
                            // rejected without a report.
                            if (fstype == FileSystemType.Ntfs)
                            {
                                GAManager.GetInstance().SendGAReport(GACategory.Scan, GAction.Scan_FileSystemTypeScan, "NTFS");
                            }
                            else if (fstype == FileSystemType.Fat16)
                            {
                                GAManager.GetInstance().SendGAReport(GACategory.Scan, GAction.Scan_FileSystemTypeScan, "FAT16");
                            }
                            else if (fstype == FileSystemType.Fat32)
                            {
                                GAManager.GetInstance().SendGAReport(GACategory.Scan, GAction.Scan_FileSystemTypeScan, "FAT32");
                            }
                            else if (fstype == FileSystemType.Exfat)
                            {
                                GAManager.GetInstance().SendGAReport(GACategory.Scan, GAction.Scan_FileSystemTypeScan, "EXFAT");
                            }
                            else if (fstype == FileSystemType.HFS)
                            {
                                GAManager.GetInstance().SendGAReport(GACategory.Scan, GAction.Scan_FileSystemTypeScan, "HFS");
                            }
                            else if (fstype == FileSystemType.Apfs)
                            {
                                GAManager.GetInstance().SendGAReport(GACategory.Scan, GAction.Scan_FileSystemTypeScan, "APFS");
                            }
                            else if (fstype == FileSystemType.ReFS)
                            {
                                GAManager.GetInstance().SendGAReport(GACategory.Scan, GAction.Scan_FileSystemTypeScan, "REFS");
                            }

                            // Only NTFS, FAT16, FAT32 and exFAT can be scanned.
                            if (fstype != FileSystemType.Ntfs && fstype != FileSystemType.Fat16 && fstype != FileSystemType.Fat32 && fstype != FileSystemType.Exfat)
                            {
                                bAllCouldNotSupport = true;
                                bUnsupportedFS = true;
                                break;
                            }
                        }
                    }
                    if (!bUnsupportedFS)
                    {
                        ++supportedDiskCount;
                    }
                }
                // The scan goes ahead if at least one drive passed. Example: letters C (NTFS) and
                // D (HFS) give a count of 1 and the scan starts. If D is HFS and C is missing, the
                // count is 0 and both flags are set; the unsupported message wins because it is
                // tested first.
                if (supportedDiskCount == 0)
                {
                    if (bAllCouldNotSupport)
                    {
                        // tell disk unsupported for scanning.
                        OkMessageDialogExtend.FailedShowMessage(_languageService.GetString("selected_disk_view_no_supported_disk"), "", _languageService.GetString("button_disk_support_ok"));

                        return;
                    }
                    else if (bDiscon)
                    {
                        OkMessageDialogExtend.FailedShowMessage(_languageService.GetString("selected_dis_view_disconnected_disk"), "", _languageService.GetString("button_disk_disconnect_ok"));
                        return;
                    }
                }
               
                // Navigation comes first. The handler removal and the target assignment follow, so
                // an exception from SetScanTarget's branch happens after the page has already
                // changed.
                GoToPage("/AnyDataRecovery;component/Views/ScanView.xaml");

                // Detached so that disk changes during the scan no longer re-check rows on this
                // page; UserControl_Loaded attaches them again.
                adrDiskManager.GetInstance().DiskPartitionRemovedChanged -= this.DiskPartitionRemovedHandler;
                adrDiskManager.GetInstance().DiskPartitionMountedChanged -= this.DiskPartitionMountedHandler;

                // CHURN RATE GA
                GAManager.GetInstance().SendGAReport(GACategory.ChurnRate, GAction.ChurnRate_StartScan, "");

                // A place target uses the ScanPlaceType overload; a partition target uses the
                // PartitionDataInfo found earlier.
                if (bScanPlaceType)
                {
                    _scanManager.SetScanTarget(scanType);
                    logger.InfoFormat("Set scan position {0}", scanType.ToString());
                }
                else if(partitionInfo != null)
                {
                    _scanManager.SetScanTarget(partitionInfo);
                    logger.InfoFormat("Set scan position {0}", partitionInfo.DriveLetter);
                }
                else
                {
                    throw new Exception("SelectedDiskPartitionDataInfo is null");
                }

                // btn_scan_Click is the only place shown that sets ScanningView, and
                // UserControl_Loaded reads it on return to decide how to restore the selection.
                if (selectedDiskViewModel != null)
                {
                    selectedDiskViewModel.Current_Show_Work_Page = ui_current_show_work_page.ui_current_show_work_page_ScanningView;
                }
               
            }
            catch (System.Exception ex)
            {
                logger.Error("Start Scan:" + ex);
            }
        }

        /// <summary>
        /// Same reload sequence as the refresh button. The follow-up only re-checks the row, and
        /// only when no fixed place is chosen, so a selected place keeps its radio. The external
        /// list is not folded here.
        /// </summary>
        public void DiskPartitionMountedHandler(object sender, string diskLetter)
        {
            Task task = new Task(() =>
            {
                if (adrDiskManager.GetInstance() != null)
                {
                    adrDiskManager.GetInstance().reflashDiskInfo();
                }

                selectedDiskViewModel.OnActive();   //reload the view info

                Thread.Sleep(100);

                Execute.UIThreadBeginInvoke(() =>
                {
                    // The sentinel means a partition, or nothing, is the target. Re-checking then
                    // either re-selects that partition or defaults to the first local row.
                    if (_SelectedPositionType == UnselectedPosition)
                    {
                        SelectedDiskPartitionRadioButtonReCheck();
                    }

                });

            });

            task.Start();

        }

        /// <summary>
        /// Same reload sequence as the refresh button, including folding an emptied external list
        /// and dropping a selection whose drive letter disappeared, before re-checking the row.
        /// </summary>
        public void DiskPartitionRemovedHandler(object sender, string diskLetter)
        {
            Task task = new Task(() =>
            {
                if (adrDiskManager.GetInstance() != null)
                {
                    adrDiskManager.GetInstance().reflashDiskInfo();
                }

                selectedDiskViewModel.OnActive();   //reload the view info

                Thread.Sleep(100);

                Execute.UIThreadBeginInvoke(() =>
                {
                    if (selectedDiskViewModel.ExternalDiskCount < 1)
                    {
                        btn_external_equipment_Clicked(null, null);
                    }

                    if (_adrPartiDataInfo != null)
                    {
                        adrDiskManager diskMgr = adrDiskManager.GetInstance();

                        // Stays true unless some listed partition has the same drive letter as the
                        // selection. Example: with E selected and only C and D left, it stays true
                        // and the re-check falls back to the first local row.
                        bool isDriveGone = true;
                        for (int i = 0; i < diskMgr.TotalPartitionDataInfos.Count; ++i)
                        {
                            if (diskMgr.TotalPartitionDataInfos[i].DriveLetter == _adrPartiDataInfo.DriveLetter)
                            {
                                isDriveGone = false;
                                break;
                            }
                        }

                        if (isDriveGone == true)
                        {
                            _adrPartiDataInfo = null;
                        }

                        SelectedDiskPartitionRadioButtonReCheck();
                    }

                });

            });

            task.Start();
        }
        
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// A row click in the local grid also checks the radio in that row. Then it clears the
        /// external grid's selection and runs the shared click handler, so a row click and a radio
        /// click select the same target.
        /// </summary>
        private void HardDiskDrive_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //最后可以选中一个是对的，不选中或者多个选中是错的
            if (e.AddedItems.Count != 1)
            {
                return;
            }

            //获取被点击的行
            DataGridColumn dgColumn = dg_hard_disk_drive.Columns[0];
            DataGridTemplateColumn dgTempColumn = dgColumn as DataGridTemplateColumn;
            if (dgTempColumn == null)
            {
                return;
            }
            FrameworkElement objectValue = dgTempColumn.GetCellContent(e.AddedItems[0]);
            if (objectValue == null)
            {
                return;
            }
            //从界面转到前台程序来
            RadioButton element = null;
            // The radio is found by its name inside the first column's cell template. The local
            // grid uses "rb_disk_pritition" and the external grid "sp_disk_pritition", and these
            // must match the templates.
            element = dgTempColumn.CellTemplate.FindName("rb_disk_pritition", objectValue) as RadioButton;
            if (element == null)
            {
                return;
            }

            element.IsChecked = true;

            if (dg_external_equipment.SelectedIndex >= 0)
            {
                dg_external_equipment.SelectedIndex = -1;
            }

            // The radio is passed as sender so the shared handler reads the row's DataContext as
            // the new selection.
            disk_partition_of_which_Click(element, e);
        }

        /// <summary>
        /// Mirror of HardDiskDrive_SelectionChanged for the external grid: it clears the local
        /// grid's selection instead and looks up the "sp_disk_pritition" radio.
        /// </summary>
        private void ExternalEquipment_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //最后可以选中一个是对的，不选中或者多个选中是错的
            if (e.AddedItems.Count != 1)
            {
                return;
            }

            //获取被点击的行
            DataGridColumn dgColumn = dg_external_equipment.Columns[0];
            DataGridTemplateColumn dgTempColumn = dgColumn as DataGridTemplateColumn;
            if (dgTempColumn == null)
            {
                return;
            }
            FrameworkElement objectValue = dgTempColumn.GetCellContent(e.AddedItems[0]);
            if (objectValue == null)
            {
                return;
            }
            //从界面转到前台程序来
            RadioButton element = null;
            element = dgTempColumn.CellTemplate.FindName("sp_disk_pritition", objectValue) as RadioButton;
            if (element == null)
            {
                return;
            }

            element.IsChecked=true;

            if (dg_hard_disk_drive.SelectedIndex >= 0)
            {
                dg_hard_disk_drive.SelectedIndex = -1;
            }

            disk_partition_of_which_Click(element, e);
        }
        //Selected Disk Partition RadioButton ReCheck.
        private void SelectedDiskPartitionRadioButtonReCheck()
        {
            // Restores the visible selection after the lists were rebuilt. The current partition
            // is first looked for by drive letter among the local rows, then among the external
            // rows; the matching row's radio is checked, scrolled into view, selected and focused.
            // With no selection, the first local row is chosen.
            if (_adrPartiDataInfo != null)
            {
                bool bInLocalDisk = false;
                // Each view-model entry's Index doubles as its row position in the grid, so
                // Items[Index] is assumed to be that entry's row.
                for (int i = 0; i < selectedDiskViewModel.LocalDiskCount; ++i)
                {
                    if (_adrPartiDataInfo.DriveLetter == selectedDiskViewModel.LocalDiskParInfos[i].DriveLetter)
                    {
                        // Setting SelectedIndex raises SelectionChanged, which checks the row's
                        // radio through the handler above. It is only done here when nothing was
                        // selected; the assignment further down sets it again either way.
                        if (dg_hard_disk_drive.SelectedIndex == -1)
                        {
                            dg_hard_disk_drive.SelectedIndex = selectedDiskViewModel.LocalDiskParInfos[i].Index;
                        }

                        DataGridColumn dgColumn = dg_hard_disk_drive.Columns[0];
                        DataGridTemplateColumn dgTempColumn = dgColumn as DataGridTemplateColumn;
                        FrameworkElement objectValue = null;
                        RadioButton el = null;
                        if (dg_hard_disk_drive.Items.Count > 0)
                        {
                            // Swaps the old object for the freshly loaded view-model entry, so
                            // later reads (Index, DriveLetter) use current data.
                            _adrPartiDataInfo = selectedDiskViewModel.LocalDiskParInfos[i];
                            objectValue = dgTempColumn.GetCellContent(dg_hard_disk_drive.Items[_adrPartiDataInfo.Index]);
                            // When no cell element is available for that row, the method stops
                            // without checking a radio or focusing the grid.
                            if (objectValue == null)
                            {
                                return;
                            }

                            el = null;
                            el = dgTempColumn.CellTemplate.FindName("rb_disk_pritition", objectValue) as RadioButton;
                            if (el == null)
                            {
                                return;
                            }
                            el.IsChecked = true;
                            dg_hard_disk_drive.ScrollIntoView(dg_hard_disk_drive.Items[_adrPartiDataInfo.Index]);
                            dg_hard_disk_drive.SelectedIndex = _adrPartiDataInfo.Index;
                            dg_hard_disk_drive.Focus();
                            bInLocalDisk = true;
                        }
                        break;
                    }
                }
                // A local match ends the search; otherwise the same steps run against the external
                // list.
                if (bInLocalDisk)
                {
                    return;
                }

                for (int i = 0; i < selectedDiskViewModel.ExternalDiskCount; ++i)
                {
                    if (_adrPartiDataInfo.DriveLetter == selectedDiskViewModel.ExternalDiskParInfos[i].DriveLetter)
                    {
                        if (dg_external_equipment.SelectedIndex == -1)
                        {
                            dg_external_equipment.SelectedIndex = selectedDiskViewModel.ExternalDiskParInfos[i].Index;
                        }

                        DataGridColumn dgColumn = dg_external_equipment.Columns[0];
                        DataGridTemplateColumn dgTempColumn = dgColumn as DataGridTemplateColumn;
                        FrameworkElement objectValue = null;
                        RadioButton el = null;
                        if (dg_external_equipment.Items.Count > 0)
                        {
                            // Unlike the local branch, the index is taken from the view-model
                            // entry, and _adrPartiDataInfo is only replaced after the radio has
                            // been checked.
                            objectValue = dgTempColumn.GetCellContent(dg_external_equipment.Items[selectedDiskViewModel.ExternalDiskParInfos[i].Index]);
                            if (objectValue == null)
                            {
                                return;
                            }

                            el = null;
                            el = dgTempColumn.CellTemplate.FindName("sp_disk_pritition", objectValue) as RadioButton;
                            if (el == null)
                            {
                                return;
                            }
                            el.IsChecked = true;
                            dg_external_equipment.ScrollIntoView(dg_external_equipment.Items[selectedDiskViewModel.ExternalDiskParInfos[i].Index]);
                            _adrPartiDataInfo = selectedDiskViewModel.ExternalDiskParInfos[i];
                            dg_external_equipment.SelectedIndex = _adrPartiDataInfo.Index;
                            dg_external_equipment.Focus();
                        }
                        break;
                    }
                }
            }
            else
            {
                //default check first task.
                if (dg_hard_disk_drive.SelectedIndex == -1)
                {
                    // No partition is selected, so the first local row becomes the default target;
                    // this assumes LocalDiskParInfos holds at least one entry.
                    dg_hard_disk_drive.SelectedIndex = selectedDiskViewModel.LocalDiskParInfos[0].Index;
                }
                DataGridColumn dgColumn = dg_hard_disk_drive.Columns[0];
                DataGridTemplateColumn dgTempColumn = dgColumn as DataGridTemplateColumn;
                FrameworkElement objectValue = null;
                RadioButton el = null;
                if (dg_hard_disk_drive.Items.Count > 0)
                {
                    objectValue = dgTempColumn.GetCellContent(dg_hard_disk_drive.Items[0]);
                    if (objectValue == null)
                    {
                        return;
                    }

                    el = null;
                    el = dgTempColumn.CellTemplate.FindName("rb_disk_pritition", objectValue) as RadioButton;
                    if (el == null)
                    {
                        return;
                    }
                    el.IsChecked = true;
                    // The default selection is taken from adrDiskManager's
                    // LocalDiskPartitionDataInfos rather than from the view model's list, while
                    // the row used is grid item 0.
                    _adrPartiDataInfo = adrDiskManager.GetInstance().LocalDiskPartitionDataInfos[0];
                    dg_hard_disk_drive.ScrollIntoView(dg_hard_disk_drive.Items[0]);
                    dg_hard_disk_drive.SelectedIndex = 0;
                    dg_hard_disk_drive.Focus();
                }
            }
        } 

        /// <summary>
        /// Partitions without a name get a localized default label. It is applied to every row with
        /// the same drive letter: "localDisk" for local rows and "usb_Disk" for external ones.
        /// Named partitions keep their names.
        /// </summary>
        private void _languageService_LanguageChanged(object sender, EventArgs e)
        {
            int partitionCount = adrDiskManager.GetInstance().TotalPartitionDataInfos.Count;

            for (int i = 0; i < partitionCount; ++i)
            {
                PartitionDataInfo partition = adrDiskManager.GetInstance().TotalPartitionDataInfos[i];
                if (partition != null)
                {
                    // An empty Name marks a partition that has no label of its own; only these are
                    // relabelled.
                    if (partition.Name.Length < 1)
                    {
                        for (int j = 0; j < selectedDiskViewModel.LocalDiskCount; ++j)
                        {
                            if (partition.DriveLetter == selectedDiskViewModel.LocalDiskParInfos[j].DriveLetter)
                            {
                                selectedDiskViewModel.LocalDiskParInfos[j].Name = _languageService.GetString("localDisk");
                            }
                        }
                        for (int j = 0; j < selectedDiskViewModel.ExternalDiskCount; ++j)
                        {
                            if (partition.DriveLetter == selectedDiskViewModel.ExternalDiskParInfos[j].DriveLetter)
                            {
                                selectedDiskViewModel.ExternalDiskParInfos[j].Name = _languageService.GetString("usb_Disk");
                            }
                        }
                    }
                }

            }
        }
    }
}
