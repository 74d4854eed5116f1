using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;

using TS.MvvmLight;
using TS.MvvmLight.Command;

using DataRecoveryParser;
using DataRecoveryParser.Models;

using TS.Common.Extensions;

using AnyDataRecovery.Helper;
using AnyDataRecovery.Config;

namespace AnyDataRecovery.ViewModels
{
    public class RecoveryProgressVM : ViewModelBase
    {

        public DelegateCommand ExecuteLoaded { get; }

        public DelegateCommand ExecuteStop { get; }

        public DelegateCommand ExecuteViewResult { get; }

        public DelegateCommand ExecuteClose { get; }

        private double progress;
        public double Progress
        {
            get { return progress; }
            set { Set(() => Progress, ref progress, value); }
        }

        private string fileName;
        public string FileName
        {
            get { return fileName; }
            set { Set(() => FileName, ref fileName, value); }
        }

        private bool isCompleted = false;
        public bool IsCompleted
        {
            get { return isCompleted; }
            set { Set(() => IsCompleted, ref isCompleted, value); }
        }

        private string completeText = "0%";
        public string CompleteText
        {
            get { return completeText; }
            set { Set(() => CompleteText, ref completeText, value); }
        }


        private RecoveredFilesResult RecoveredFilesResult { get; set; }
        private List<DiskFile> recoveryFiles = new List<DiskFile>();

        public Action<int> CompletedAction { get; set; }

        private bool hasRepaired = false;
        public bool HasRepaired
        {
            get { return hasRepaired; }
            set { Set(() => HasRepaired, ref hasRepaired, value); }
        }


        /// <summary>
        /// These properties pass GlobalParameters fields by ref, so a change here alters the shared
        /// global setting directly.
        /// </summary>
        public bool IsHasRename
        {
            get { return GlobalParameters.IS_HAS_RENAME; }
            set { Set(() => IsHasRename, ref GlobalParameters.IS_HAS_RENAME, value); }
        }

        public bool IsIncludeFolder
        {
            get { return GlobalParameters.IS_INCLUDE_FOLDER; }
            set { Set(() => IsIncludeFolder, ref GlobalParameters.IS_INCLUDE_FOLDER, value); }
        }

        public bool EnableRepair
        {
            get { return GlobalParameters.ENABLE_REPAIR; }
            set { Set(() => EnableRepair, ref GlobalParameters.ENABLE_REPAIR, value); }
        }

        public List<DiskFile> RecoveryFiles
        {
            get { return recoveryFiles; }
            set { Set(() => RecoveryFiles, ref recoveryFiles, value); }
        }

        public string SaveFolderPath
        {
            get { return GlobalParameters.SaveFolder; }
            set { Set(() => SaveFolderPath, ref GlobalParameters.SaveFolder, value); }
        }

        public RecoveryProgressVM()
        {
            RecoveredFilesResult = new RecoveredFilesResult();
            ExecuteClose = new DelegateCommand(CloseExecute);
            ExecuteViewResult = new DelegateCommand(ViewResultExecute);
            ExecuteStop = new DelegateCommand(StopExecute);
            ExecuteLoaded = new DelegateCommand(RecoverLoadedExecute);

        }

        /// <summary>
        /// The parser is told to stop only while recovery is still running.
        /// </summary>
        void CloseExecute()
        {
            if (IsCompleted == false)
            {
                // A run closed before its end reports nothing afterwards.
                DetachParser();
                DataParser.StopRecovery();
            }
            this.BroadcastClose();
        }

        void ViewResultExecute()
        {
            if (Common.IsShown(Consts.MW_NAME))
            {
                if (CompletedAction != null)
                    CompletedAction(1);
                CloseExecute();
            }
        }

        /// <summary>
        /// Setting IsCompleted makes the later completion and progress handlers return early. At
        /// 10% or above the window stays open so the partial result can be viewed.
        /// </summary>
        void StopExecute()
        {
            DetachParser();
            DataParser.StopRecovery();

            if (Progress < 10)
            {
                if (CompletedAction != null)
                    CompletedAction(0);
                CloseExecute();
                return;
            }
        }

        /// <summary>
        /// The files go to the chosen save folder, and both handlers are attached before
        /// StartRecoverFiles so that no early progress or completion event is missed.
        /// </summary>
        void RecoverLoadedExecute()
        {
            DataParser.RecoverFolder = SaveFolderPath;
            DataParser.RecoveryCompleted += RecoveryCompleted;
            DataParser.DataRecoveryProgressEvent += DataCoverProgressChanged;
            DataParser.StartRecoverFiles();
        }

        /// <summary>
        /// Both this event and a progress message at 100% or End/SoftEnd can finish the run, so the
        /// IsCompleted check keeps FinishRecovery from running twice.
        /// </summary>
        void RecoveryCompleted(object sender, EventArgs e)
        {
            if (IsCompleted)
                return;
            FinishRecovery();
        }

        /// <summary>
        /// Handlers are detached and IsCompleted is set before anything else, so events that arrive
        /// afterwards are ignored.
        /// </summary>
        void FinishRecovery()
        {
            DetachParser();

            DataParser.SoftEnd();

            // A run that ends below 10% is reported with code 0 and no result. Otherwise code 1 is
            // reported, either here or after the repair.
            if (Progress < 10)
            {
                if (CompletedAction != null)
                    CompletedAction(0);
                CloseExecute();
                return;
            }

            // No document repairer is in this program, so ENABLE_REPAIR is never set and the
            // result is reported at once.
            if (CompletedAction != null)
                CompletedAction(1);
            CloseExecute();
        }

        /// <summary>
        /// The run's handlers leave the parser's static events and the run counts as completed, so events that arrive
        /// afterwards (also those of this run's worker while a later run starts) reach no window.
        /// </summary>
        void DetachParser()
        {
            DataParser.RecoveryCompleted -= RecoveryCompleted;
            DataParser.DataRecoveryProgressEvent -= DataCoverProgressChanged;
            IsCompleted = true;
        }

        void DataCoverProgressChanged(object sender, RecoveryProgressMessageEventArgs e)
        {
            // Everything here, including any dispose and the close it triggers, runs on the UI
            // thread.
            Common.UIInvoke(() =>
            {
                Progress = e.Message.Progress;
                FileName = e.Message.FilePath;

                // Progress events stop coming in from 98% on, so a 100% message may never arrive
                // through this handler; RecoveryCompleted ends the run then.
                if (e.Message.Progress >= 98)
                {
                    DataParser.DataRecoveryProgressEvent -= DataCoverProgressChanged;
                }
                // Progress is cut down to a whole number, so 99.7 shows as 99 and the percentage
                // text matches it.
                Progress = (int)Progress;


                CompleteText = String.Format("{0}%", (int)Progress);

                foreach (DiskFile diskFile in e.Message.Files)
                {
                    // Only files that are not deleted and whose type is known get collected
                    // into recoveryFiles.
                    if (!diskFile.IsExist)
                        continue;
                    if (diskFile.FolderType == FolderType.NoExtension)
                    {
                        continue;
                    }
                    recoveryFiles.Add(diskFile);
                    // Each collected file marks the result as a partition recovery when its
                    // folder is known, and as a scan recovery when the scan lost its place.
                    if (!diskFile.IsLostLocation)
                        GlobalParameters.RecoveredFilesType = GlobalParameters.RecoveredFilesType.AddToFlag(RecoveredType.Partition);
                    else
                        GlobalParameters.RecoveredFilesType = GlobalParameters.RecoveredFilesType.AddToFlag(RecoveredType.Scan);
                }

                // The message of the last file, at 100%, ends the run once its file is collected.
                if (e.Message.Progress >= 100)
                {
                    if (!IsCompleted)
                        FinishRecovery();
                }
            });
        }
    }
}
