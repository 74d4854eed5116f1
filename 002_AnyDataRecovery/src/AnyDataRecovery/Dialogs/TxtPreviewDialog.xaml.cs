using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;

using AnyDataRecovery.Service;
using AnyDataRecovery.Manager;
using AnyDataRecovery.Controls;
namespace AnyDataRecovery.Dialogs
{
    /// <summary>
    /// TxtPreviewDialog.xaml 的交互逻辑
    /// </summary>
    public partial class TxtPreviewDialog : TS.UI.Controls.ModernWindow
    {
        log4net.ILog logger = log4net.LogManager.GetLogger("TxtPreviewDialog");
        ILanguageService lanService;
        IRegisterService regSer;
        AppService.Helper.AppConfigHelper helper = new AppService.Helper.AppConfigHelper("App.config");
        #region  //Folder Manager
        adrDiskManager _adrDiskManager;
        private IScanManager _scanManager;
        #endregion
        private string txtPath;
        /// <summary>
        /// The path points to a temporary copy of the file, which the Closed handler deletes.
        /// </summary>
        public TxtPreviewDialog(string path)
        {
            this.InitializeComponent();
            lanService = AppService.Core.IoC.Get<ILanguageService>();
            linkService = AppService.Core.IoC.Get<ILinkerService>();
            regSer = AppService.Core.IoC.Get<IRegisterService>();
            _scanManager = AppService.Core.IoC.Get<IScanManager>();
            _adrDiskManager = adrDiskManager.GetInstance();
            txtPath = path;
        }
        private void ModernWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Only the exact culture name "ar-AE" switches to right-to-left; other Arabic cultures
            // stay left-to-right.
            if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ar-AE")
            {
                this.PART_txtshow.FlowDirection = FlowDirection.RightToLeft;
            }
            else
            {
                this.PART_txtshow.FlowDirection = FlowDirection.LeftToRight;
            }
            //添加监听如果磁盘盘符移除就执行的操作
            _adrDiskManager.DiskPartitionRemovedChanged += DiskPartitionRemovedHandler;
            ShowTxt();
        }
        private void Btn_Preview_Click(object sender, RoutedEventArgs e)
        {
            if (!regSer.IsRegisted())
            {
                var result = RegPreviewMessageDialog.ShowMessage(lanService.GetString("register_need_txt"), "", lanService.GetString("btn_buy"), lanService.GetString("btn_register_later"), lanService.GetString("btn_register"));
                // Ignore opens the purchase page, Cancel starts registration and OK means "later".
                // Any other result leaves without saving.
                if (result == TS.UI.Controls.MessageBoxResult.Ignore)
                {
                    UtilFunc.OpenWebSite(linkService.GetLinkString(helper.ReadConfig("VersionName"), lanService.CurrentCulture.Name, LinkType.Purchase));
                }
                else if (result == TS.UI.Controls.MessageBoxResult.Cancel)
                {
                    RegisterManager.GetInstance().Register();
                }
                else if (result == TS.UI.Controls.MessageBoxResult.OK)
                {
                    GAManager.GetInstance().SendGAReport(GACategory.Register, GAction.Register_RegisterClickLater, "");
                    return;
                }
                else
                {
                    return;
                }
            }
            // Registration is checked again, so a registration completed in the prompt goes
            // straight on to saving.
            if (regSer.IsRegisted())
            {
                System.Windows.Forms.FolderBrowserDialog FBD = new System.Windows.Forms.FolderBrowserDialog();
                if (System.Windows.Forms.DialogResult.OK == FBD.ShowDialog())
                {
                    // The original file name is kept, so "D:\Out" and "a.txt" give "D:\Out\a.txt".
                    // An existing file there is overwritten.
                    string path = System.IO.Path.Combine(FBD.SelectedPath, System.IO.Path.GetFileName(txtPath));
                    System.IO.File.Copy(txtPath, path, true);
                }
                // The window also closes when the folder choice is cancelled, which deletes the
                // temporary file.
                this.Close();
            }
        }
        private void ModernWindow_Closed(object sender, EventArgs e)
        {
            try
            {
                // Failures here are only logged, and closing goes on regardless.
                if (System.IO.File.Exists(txtPath))
                {
                    System.IO.File.Delete(txtPath);
                }
            }
            catch (Exception ex)
            {
                logger.Error("Delete Error:" + ex);
            }
        }
        private void ShowTxt()
        {
            try
            {
                GAManager.GetInstance().SendGAReport(GACategory.FilesType, GAction.FilesType_ViewFiles, "TXT");
                // Encoding.Default is the system ANSI code page. It is used unless the file starts
                // with a byte order mark.
                System.IO.StreamReader sr = new System.IO.StreamReader(txtPath, System.Text.Encoding.Default);
                String str = sr.ReadToEnd();
                this.text_preview.Text += str + "\n";
                sr.Dispose();
            }
            catch(Exception ex)
            {
                GAManager.GetInstance().SendGAReport(GACategory.FilesType, GAction.FilesType_ViewFiles, "Damage");
                this.text_preview.Text = AppService.Core.IoC.Get<ILanguageService>().GetString("recovery_file_preview_file_damaged");
                this.btn_Preview.IsEnabled = false;
                // This is deferred so the Loaded handler that called ShowTxt finishes before the
                // window closes and the message appears.
                AppService.Core.Execute.UIThreadBeginInvoke(new Action(()=>{
                    // Any failure message already open is closed first.
                    if(dialog != null)
                    {
                        dialog.Close();
                        dialog = null;
                    }
                    this.Close(); 
                    OkMessageDialogExtend.FailedShowMessage(AppService.Core.IoC.Get<ILanguageService>().GetString("recovery_file_preview_file_damaged"),"",AppService.Core.IoC.Get<ILanguageService>().GetString("button_anticrack_ok"),out dialog);
                    dialog = null;
                }));
                logger.Error("Open txt File Error:" + ex);
            }
        }
        private OkMessageDialogExtend dialog;
        /// <summary>
        /// 禁止执行复制、剪切、粘贴命令
        /// </summary>
        private void CommandBinding_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
            // Handled stops the command from routing on, so the TextBox's built-in copy, cut and
            // paste stay disabled.
            e.Handled = true;
        }
        ILinkerService linkService;

        /// <summary>
        ///  Disk self-loading -> if disk is removed then close this window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="diskLetter"></param>
        public void DiskPartitionRemovedHandler(object sender, string diskLetter)
        {
            // The event may be raised off the UI thread. The window closes whichever partition
            // letter is removed.
            AppService.Core.Execute.OnUIThread(() =>
            {
                this.Close();
            });
        }
    }
}
