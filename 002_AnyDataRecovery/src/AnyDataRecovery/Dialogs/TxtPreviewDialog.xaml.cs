/*
 * Shows a text file read-only in a dialog over the main window, and offers to save a copy of it to
 * a chosen folder. The Loaded handler sets the text direction and then reads the whole file into
 * the text box. If the read fails, the export button is disabled and the dialog closes with a
 * "damaged" message instead. The file at txtPath is deleted when the window closes, so an export
 * must happen while the dialog is open.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;

using AnyDataRecovery.Helper;
using CYSAREX.Language;
using TS.Utils;
namespace AnyDataRecovery.Dialogs
{
    /// <summary>
    /// TxtPreviewDialog.xaml 的交互逻辑
    /// </summary>
    public partial class TxtPreviewDialog : Window
    {
        LanguageService lanService = LanguageService.Instance;
        private string txtPath;
        public TxtPreviewDialog(string path)
        {
            this.InitializeComponent();
            this.Owner = Application.Current.MainWindow;
            txtPath = path;
        }
        private void ModernWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Under the Arabic UI culture the text is laid out right-to-left; every other culture
            // gets left-to-right.
            if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ar-AE")
            {
                this.PART_txtshow.FlowDirection = FlowDirection.RightToLeft;
            }
            else
            {
                this.PART_txtshow.FlowDirection = FlowDirection.LeftToRight;
            }
            ShowTxt();
        }
        private void Btn_Preview_Click(object sender, RoutedEventArgs e)
        {
            // The free limit of recovery holds for the export too: an unregistered copy is offered
            // the purchase, and registration is checked again, so a registration completed there
            // goes straight on to saving.
            if (RecoveryHelper.CanRecover())
            {
                string folder = FolderExportDialog.ChooseFolder();
                if (folder != null)
                {
                    // The copy keeps the file's own name, and passing true overwrites any file of
                    // that name already in the folder.
                    string path = System.IO.Path.Combine(folder, System.IO.Path.GetFileName(txtPath));
                    System.IO.File.Copy(txtPath, path, true);
                }
                // The window closes even when the folder choice is cancelled (folder is null),
                // which also deletes the previewed file.
                this.Close();
            }
        }
        private void ModernWindow_Closed(object sender, EventArgs e)
        {
            try
            {
                if (System.IO.File.Exists(txtPath))
                {
                    System.IO.File.Delete(txtPath);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
            }
        }
        private void ShowTxt()
        {
            try
            {
                GaHelper.SendGA(GACategory.FilesType, GAction.FilesType_DocView, "TXT");
                System.IO.StreamReader sr = new System.IO.StreamReader(txtPath, System.Text.Encoding.Default);
                String str = sr.ReadToEnd();
                // The text is decoded with Encoding.Default and appended with a trailing newline.
                this.text_preview.Text += str + "\n";
                sr.Dispose();
            }
            catch(Exception ex)
            {
                GaHelper.SendGA(GACategory.FilesType, GAction.FilesType_DocView, "Damage");
                this.text_preview.Text = lanService.GetString("recovery_file_preview_file_damaged");
                this.btn_Preview.IsEnabled = false;
                // Queued through BeginInvoke so the close and the message run after the Loaded
                // handler that called ShowTxt has returned.
                this.Dispatcher.BeginInvoke(new Action(()=>{
                    this.Close(); 
                    MessageDialog.Show(lanService.GetString("recovery_file_preview_file_damaged"), lanService.GetString("button_anticrack_ok"), lanService.GetString("DialogClose"), null);
                }));
                LogHelper.WriteLog(ex);
            }
        }
        /// <summary>
        /// 禁止执行复制、剪切、粘贴命令
        /// </summary>
        private void CommandBinding_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
            e.Handled = true;
        }

        /// <summary>
        ///  Disk self-loading -> if disk is removed then close this window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="diskLetter"></param>
        public void DiskPartitionRemovedHandler(object sender, string diskLetter)
        {
            // Invoke runs the close on the window's own thread and waits for it, so this handler
            // can be raised from another thread.
            this.Dispatcher.Invoke(() =>
            {
                this.Close();
            });
        }
    }
}
