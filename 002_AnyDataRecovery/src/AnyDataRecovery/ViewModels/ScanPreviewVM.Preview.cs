using System;
using System.IO;
using System.Threading;
using AnyDataRecovery.Dialogs;
using AnyDataRecovery.Helper;
using AnyDataRecovery.Models;
using DataRecoveryParser.Models;
using IxdeNia.Helpers;

namespace AnyDataRecovery.ViewModels
{
    /// <summary>
    /// The preview work: a worker previews the file in preview whenever it changes, until the
    /// window closes; text opens in the text preview dialog, images and media in this window.
    /// </summary>
    public partial class ScanPreviewVM
    {
        private volatile bool _isClosed;
        private DiskFile _previewedFile;

        /// <summary>
        /// Set by a player that could not start its file: the file is previewed again.
        /// </summary>
        public PreviewDiskFile RetryPreviewFile
        {
            get => null;
            set
            {
                if (value?.DiskFile != null && value.DiskFile == _previewingFile)
                    _previewedFile = null;
            }
        }

        protected void NotifyPropertyChanged(string propertyName)
        {
            RaisePropertyChanged(propertyName);
        }

        private void InitializePreview()
        {
            App.g_PreviewModel = this;
            SelectItemIndex = DiskFiles.IndexOf(SelectedItem);
            OnDataAllCheckChanged();
            SetPreviewingFile();
        }

        private void PreviewWork()
        {
            while (!_isClosed)
            {
                var file = _previewingFile;
                if (file != null && file != _previewedFile)
                {
                    _previewedFile = file;
                    var format = PreviewHelper.GetPreviewFormat(file);
                    PreviewFile = new PreviewDiskFile { DiskFile = file, PreviewFormat = format, PreviewStatus = format == PreviewFormat.None ? PreviewStatus.NonPreview : PreviewStatus.Running };
                    NotifyPropertyChanged(nameof(PreviewFile));
                    if (format == PreviewFormat.None)
                        continue;
                    // The copy of the file shown before goes, unless a player still holds it.
                    PreviewHelper.ClearPreviewFiles();
                    string path;
                    try
                    {
                        path = PreviewHelper.RecoverToTempFile(file);
                    }
                    catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                    {
                        path = null;
                    }
                    if (file != _previewingFile || _isClosed)
                        continue;
                    PreviewFile = new PreviewDiskFile
                    {
                        DiskFile = file,
                        PreviewFormat = format,
                        PreviewStatus = path == null ? PreviewStatus.Failed : PreviewStatus.Completed,
                        PreviewContent = path
                    };
                    NotifyPropertyChanged(nameof(PreviewFile));
                    if (path != null && format == PreviewFormat.Text)
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new System.Action(() => new TxtPreviewDialog(path).ShowDialog()));
                }
                Thread.Sleep(100);
            }
        }

        private void OnLoaded(object obj)
        {
            OnFileSelectChanged();
        }

        private void OnClose()
        {
            _isClosed = true;
            if (App.g_PreviewModel == this)
                App.g_PreviewModel = null;
            this.BroadcastClose();
        }

        private void OnFilesRecovery()
        {
            RecoveryHelper.Recover(DiskFiles.FindAll(d => d.IsChecked == true));
            OnDataAllCheckChanged();
        }

        private void OnFileRecovery()
        {
            RecoveryHelper.Recover(new[] { SelectedItem });
        }

        private void OnBuy()
        {
            RalvoTraPurchaseBaseHelper.ShowPurchaseDialog();
        }
    }
}
