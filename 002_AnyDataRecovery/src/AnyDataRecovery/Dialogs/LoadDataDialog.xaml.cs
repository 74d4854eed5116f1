using System;
using System.Threading.Tasks;
using System.Windows;
using AnyDataRecovery.Helper;
using DataRecoveryParser.Models;

namespace AnyDataRecovery.Dialogs
{
    /// <summary>
    /// LoadDataDialog.xaml 的交互逻辑
    /// </summary>
    public partial class LoadDataDialog : Window
    {
        /// <summary>
        /// The spinner starts from the XAML Loaded trigger; the dialog sits over the main window.
        /// </summary>
        public LoadDataDialog()
        {
            this.InitializeComponent();
            this.Owner = Application.Current.MainWindow;
        }

        /// <summary>
        /// Reloads a saved scan of the current scan partition: a new result tree is made, and the
        /// dialog shows while ScanHistoryHepler.Read fills it. Gives back the tree (by folder, by type).
        /// </summary>
        public static Tuple<DiskFolder, DiskFolder> LoadHistory(string filePath, bool isBaseFilter)
        {
            var roots = DiskManager.Instance.CreateScanRootFolder();
            var dialog = new LoadDataDialog();
            // The close is queued on the dialog's dispatcher, so it runs once the dialog is shown
            // even when the read ends first.
            Task.Run(() => ScanHistoryHepler.Read(filePath, isBaseFilter, null, () => dialog.Dispatcher.BeginInvoke(new Action(dialog.Close))));
            dialog.ShowDialog();
            return roots;
        }
    }
}
