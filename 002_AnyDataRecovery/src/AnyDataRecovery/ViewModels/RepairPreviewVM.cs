/*
 * A view model for a repair preview window. It shows the first repaired file with the action's
 * single image and plays media previews while tracking their progress. Close, advanced repair and
 * export requests go back through the shared RepairAction. RepairAction must be set before any
 * command runs; only OnLoaded catches the exception a null one would cause.
 */
using System;
using System.Linq;
using AnyDataRecovery.Models;
using TS.MvvmLight;
using TS.MvvmLight.Command;
using AnyDataRecovery.Helper;
using System.Windows.Threading;
using TS.Utils;
using CommonRegister.Helpers;
using System.Windows;
using System.Windows.Controls;

namespace AnyDataRecovery.ViewModels
{
    public class RepairPreviewVM : ViewModelBase
    {
        private FileRepair _sourceFile;
        private RepairAction _repairAction;

        /// <summary>
        /// Starts true and only chooses which page role the purchase dialog opens with in
        /// OnAdvRepair.
        /// </summary>
        private bool _isTryOurDemo = true;
        private PreviewRepairFile _currentFile;

        #region Command

        /// <summary>
        /// Each read of these expression-bodied properties builds a new command object.
        /// </summary>
        public DelegateCommand ExecuteLoaded => new DelegateCommand(OnLoaded);

        public DelegateCommand ExecuteClose => new DelegateCommand(OnClose);

        public DelegateCommand ExecuteAdnvancedRepair => new DelegateCommand(OnAdvRepair);

        public DelegateCommand ExecuteFileExport => new DelegateCommand(OnFileExport);

        public DelegateCommand<object> ExecuteMediaOpened => new DelegateCommand<object>(OnMediaOpened);

        #endregion Command

        #region Property

        public FileRepair SourceFile
        {
            get { return _sourceFile; }
            set { _sourceFile = value; }
        }

        public RepairAction RepairAction
        {
            get
            {
                return _repairAction;
            }
            set { _repairAction = value; }
        }

        public bool IsTryOurDemo
        {
            get { return _isTryOurDemo; }
            set { _isTryOurDemo = value; }
        }

        public PreviewRepairFile CurrentFile
        {
            get
            {
                return _currentFile;
            }
            set
            {
                // Unlike the other properties, this setter raises change notification, so the view
                // refreshes when the previewed file changes.
                _currentFile = value;
                RaisePropertyChanged();
            }
        }
        #endregion

        #region Event

        private void OnLoaded()
        {
            try
            {
                var files = RepairAction.HandleStuffStatus?.RepairFiles;
                if (files == null || files.Count == 0) return;
                // First cannot throw here because the empty and null cases returned above; the
                // single image is attached to this first file only.
                CurrentFile = files.First();
                CurrentFile.PreviewedImage = RepairAction.SingleImage;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(nameof(OnLoaded) + ":" + ex);
            }
        }

        private void OnPreviewImage(PreviewRepairFile repairFile)
        {
            // With no image the file is marked NonPreview at once; otherwise the switch to this
            // file and the Done status are queued on the UI dispatcher at Render priority and
            // happen after this method returns.
            var frame = repairFile.PreviewedImage;
            if (frame == null)
            {
                repairFile.PreviewStatus = PreviewStatus.NonPreview;
                return;
            }
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(() =>
            {
                CurrentFile = repairFile;
                repairFile.PreviewStatus = PreviewStatus.Done;
            }));
        }

        private void OnClose()
        {
            RepairAction.Win?.Close();
        }

        private void OnAdvRepair()
        {
            // The purchase dialog opens in both branches; only the page role differs.
            if (!IsTryOurDemo)
            {
                EmbeddedPurchase.PurchaseDialog(MethodType.AdvanceRepair,EmbeddedPurchase.PageRole.Advance_Repair_FREE);
            }
            else
            {
                EmbeddedPurchase. PurchaseDialog(MethodType.AdvanceRepair, EmbeddedPurchase.PageRole.Advance_Repair_default);
            }
            // Only a registered copy goes on to the advanced repair.
            if (RegisterHelper.IsRegsitered())
            {
                // CurrentFile may still be null if OnLoaded found no files, and nothing is invoked
                // when no handler is set.
                RepairAction.AdvancedRepair?.Invoke(CurrentFile);
            }
        }

        private void OnFileExport()
        {
            // Only files with Passed status are exported; if HandleStuffStatus or RepairFiles is
            // null, null is passed as the list.
            FileExportHelper.ExportFiles(SourceFile.Id, RepairAction.HandleStuffStatus?.RepairFiles?.Where(x => x.Status == RepairStatus.Passed).ToList(), RepairAction);
        }

        private void OnMediaOpened(object obj)
        {
            // A non-MediaElement argument gives null here, and the next line's
            // NullReferenceException is caught below; each run of the command attaches another set
            // of handlers.
            var mediaElement = obj as MediaElement;
            try
            {
                mediaElement.MediaOpened += ((sender, e) =>
                {
                    mediaElement.Play();
                    var timer = new DispatcherTimer();
                    // Progress is polled every 100 ms.
                    timer.Interval = TimeSpan.FromMilliseconds(100);
                    timer.Tick += (_, __) =>
                    {
                        // For example, 9.9 s played of 10 s gives 0.99 and ends playback; with no
                        // known duration the division by 0.0 gives infinity once position is
                        // positive, which also ends it, or NaN at zero, which does not.
                        var progress = mediaElement.Position.TotalSeconds / (mediaElement.NaturalDuration.HasTimeSpan ? mediaElement.NaturalDuration.TimeSpan.TotalSeconds : 0.0);
                        if (CurrentFile != null)
                        {
                            // Status is set to Running on every tick until the end condition is
                            // met.
                            CurrentFile.PreviewStatus = PreviewStatus.Running;
                        }
                        if (progress >= 0.99)
                        {
                            if (CurrentFile != null)
                            {
                                CurrentFile.PreviewStatus = PreviewStatus.Stop;
                            }
                            timer.Stop();
                            mediaElement.Stop();
                        }
                    };
                    timer.Start();
                });
                mediaElement.SourceUpdated += ((sender, e) =>
                {
                    mediaElement.Play();
                });
                mediaElement.MediaFailed += ((sender, e) =>
                {
                    // On failure, playback stops, the file is marked Failed and the exception is
                    // logged.
                    mediaElement.Stop();
                    if (CurrentFile != null)
                    {
                        CurrentFile.PreviewStatus = PreviewStatus.Failed;
                    }
                    LogHelper.WriteLog("MediaError:" + e.ErrorException.ToString());
                });
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        #endregion
    }
}
