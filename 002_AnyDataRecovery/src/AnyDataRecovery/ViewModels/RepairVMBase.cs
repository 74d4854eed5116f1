using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using AnyDataRecovery.Converters;
using AnyDataRecovery.Helper;
using AnyDataRecovery.Models;
using AnyDataRecovery.Views;
using DataRecoveryParser.Models;
using Microsoft.Win32;
using TS.MvvmLight.Command;

namespace AnyDataRecovery.ViewModels
{
    /// <summary>
    /// A repair page: the user adds damaged files, repairs them through the engine, previews each result (where an
    /// advanced repair with a sample from the same device is offered) and exports the repaired copies.
    /// </summary>
    public abstract class RepairVMBase : PageVMBase
    {
        private static int _fileId;

        private bool _isRepairing;
        private int _progress;
        private int _passedCount;
        private int _failedCount;

        protected RepairVMBase()
        {
            ExecuteAddFiles = new DelegateCommand(OnAddFiles);
            ExecuteRepair = new DelegateCommand(OnRepair);
            ExecuteExport = new DelegateCommand(OnExport);
            ExecuteReturn = new DelegateCommand(OnReturn);
            ExecuteRemove = new DelegateCommand<PreviewRepairFile>(OnRemove);
            ExecutePreview = new DelegateCommand<PreviewRepairFile>(OnPreview);
        }

        #region Command

        public DelegateCommand ExecuteAddFiles { get; }

        public DelegateCommand ExecuteRepair { get; }

        public DelegateCommand ExecuteExport { get; }

        public DelegateCommand ExecuteReturn { get; }

        public DelegateCommand<PreviewRepairFile> ExecuteRemove { get; }

        public DelegateCommand<PreviewRepairFile> ExecutePreview { get; }

        #endregion Command

        #region Property

        /// <summary>
        /// The added files with their repair state; File.RepairPath is the repaired copy.
        /// </summary>
        public ObservableCollection<PreviewRepairFile> RepairFiles { get; } = new ObservableCollection<PreviewRepairFile>();

        public bool IsRepairing
        {
            get { return _isRepairing; }
            set { SetProperty(ref _isRepairing, value); }
        }

        /// <summary>
        /// Percent of the current run's files done.
        /// </summary>
        public int Progress
        {
            get { return _progress; }
            set { SetProperty(ref _progress, value); }
        }

        public int PassedCount
        {
            get { return _passedCount; }
            set { SetProperty(ref _passedCount, value); }
        }

        public int FailedCount
        {
            get { return _failedCount; }
            set { SetProperty(ref _failedCount, value); }
        }

        /// <summary>
        /// The open-file dialog's filter of the page.
        /// </summary>
        protected abstract string FileFilter { get; }

        #endregion

        private void OnAddFiles()
        {
            var dialog = new OpenFileDialog { Multiselect = true, Filter = FileFilter };
            if (dialog.ShowDialog() != true)
                return;
            foreach (var path in dialog.FileNames.Where(p => !RepairFiles.Any(f => f.File.FilePath == p)))
                RepairFiles.Add(new PreviewRepairFile { File = new FileRepair { Id = ++_fileId, FilePath = path, FileSize = new FileInfo(path).Length } });
        }

        private void OnRemove(PreviewRepairFile file)
        {
            if (file != null && !IsRepairing)
                RepairFiles.Remove(file);
        }

        private async void OnRepair()
        {
            var files = RepairFiles.Where(f => f.Status != RepairStatus.Passed).ToList();
            if (IsRepairing || files.Count == 0)
                return;
            IsRepairing = true;
            Progress = 0;
            for (int i = 0; i < files.Count; i++)
            {
                await RepairAsync(files[i]);
                Progress = (i + 1) * 100 / files.Count;
            }
            IsRepairing = false;
        }

        private async Task RepairAsync(PreviewRepairFile file)
        {
            file.Status = RepairStatus.Repairing;
            var passed = await Task.Run(() => Repair(file.File));
            file.Status = passed ? RepairStatus.Passed : RepairStatus.Failed;
            file.File.FileDecode = passed && file.File.IsJpg ? FileDecode.Normal : FileDecode.Fail;
            // The thumbnail (ImageRepairConverter) is made again: the repaired photo, else the icon of the file's type.
            file.RaisePropertyChanged(nameof(PreviewRepairFile.File));
            PassedCount = RepairFiles.Count(f => f.Status == RepairStatus.Passed);
            FailedCount = RepairFiles.Count(f => f.Status == RepairStatus.Failed);
        }

        /// <summary>
        /// Repairs the file through the engine client of its kind into the repair folder (with its sample,
        /// RepairMatchFile, when one is given). True when the engine reports it repaired and the copy is there;
        /// RepairPath is then the copy, else null.
        /// </summary>
        private static bool Repair(FileRepair file)
        {
            var save = Path.Combine(RepairConsts.RepairFilePath, file.Id.ToString(), file.FileName);
            if (file.IsMkv)
                save = Path.ChangeExtension(save, ".mp4");
            try
            {
                if (File.Exists(save))
                    File.Delete(save);
                var sample = file.RepairMatchFile;
                int code;
                if (file.IsJpg)
                    code = string.IsNullOrEmpty(sample) ? NamedPipeImageRepair.Instance.RepairJpg(file.FilePath, save) : NamedPipeImageRepair.Instance.AdvancedRepairJpg(sample, file.FilePath, save);
                else if (file.IsMkv)
                    code = NamedPipeVideoRepair.Instance.RepairMkv(file.FilePath, save);
                else if (file.Extension == "MP4" || file.FilePath.IsSupportVideoRepair())
                    code = string.IsNullOrEmpty(sample) ? NamedPipeVideoRepair.Instance.RepairMp4(file.FilePath, save) : NamedPipeVideoRepair.Instance.AdvancedRepairMp4(sample, file.FilePath, save);
                else if (file.Extension == "DOCX" || file.Extension == "XLSX" || file.Extension == "PPTX")
                    code = NamedPipeDocRepair.Instance.RepairDoc(file.FilePath, save);
                else if (file.Extension == "PDF")
                    code = NamedPipeDocRepair.Instance.RepairPdf(file.FilePath, save);
                else
                    code = -1;
                file.RepairPath = code == 0 && File.Exists(save) ? save : null;
                if (file.RepairPath != null)
                    file.RepairImageSize = RepairedSize(file);
            }
            catch (Exception ex)
            {
                TS.Utils.LogHelper.WriteLog(ex);
                file.RepairPath = null;
            }
            return file.IsHasRepaired;
        }

        /// <summary>
        /// The picture size of the repaired photo or video, as the engine reads it; 0 x 0 when it can't.
        /// </summary>
        private static Size RepairedSize(FileRepair file)
        {
            if (file.IsJpg)
            {
                var info = NamedPipeImageRepair.Instance.GetJpegInfo(file.RepairPath).Split('x');
                return info.Length == 2 && int.TryParse(info[0], out var width) && int.TryParse(info[1], out var height) ? new Size(width, height) : new Size();
            }
            var video = file.IsMkv || file.Extension == "MP4" ? NamedPipeVideoRepair.Instance.GetVideoInfo(file.RepairPath) : null;
            return video != null ? new Size(video.Width, video.Height) : new Size();
        }

        /// <summary>
        /// Opens the preview of a repaired (or not repaired) file.
        /// </summary>
        private void OnPreview(PreviewRepairFile file)
        {
            if (file == null || (file.Status != RepairStatus.Passed && file.Status != RepairStatus.Failed))
                return;
            var action = new RepairAction
            {
                HandleStuffStatus = new HandleStuffStatus { RepairFiles = new List<PreviewRepairFile> { file } },
                SingleImage = PreviewImage(file.File),
                AdvancedRepair = OnAdvancedRepair,
            };
            var window = new RepairPreviewWindow
            {
                DataContext = new RepairPreviewVM { SourceFile = file.File, RepairAction = action, IsTryOurDemo = false },
                Owner = Application.Current.MainWindow,
            };
            action.Win = window;
            window.ShowDialog();
        }

        private static System.Windows.Media.ImageSource PreviewImage(FileRepair file)
        {
            var path = file.RepairPath ?? file.FilePath;
            return file.IsJpg && File.Exists(path) ? ImageRepairConverter.GetImageFromBytes(File.ReadAllBytes(path), 0) : null;
        }

        /// <summary>
        /// The preview's advanced repair (past the purchase check): the user picks a sample from the same device and
        /// the file is repaired again with it.
        /// </summary>
        private async void OnAdvancedRepair(PreviewRepairFile file)
        {
            if (IsRepairing)
                return;
            var dialog = new OpenFileDialog { Filter = FileFilter };
            if (dialog.ShowDialog() != true)
                return;
            file.File.RepairMatchFile = dialog.FileName;
            IsRepairing = true;
            await RepairAsync(file);
            IsRepairing = false;
            file.PreviewedImage = PreviewImage(file.File);
        }

        private void OnExport()
        {
            FileExportHelper.ExportFiles(0, RepairFiles.Where(f => f.Status == RepairStatus.Passed).ToList(), null);
        }
    }
}
