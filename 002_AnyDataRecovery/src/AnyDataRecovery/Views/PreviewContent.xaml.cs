/*
 * Recovers the file behind the bound scan-result node into a temporary folder and opens it for
 * preview, choosing the viewer by registration state and file type. Btn_Preview_Click writes the
 * file to the temp path under a lock and then handles the result through Execute.OnUIThread.
 * Unregistered users get built-in text or image dialogs, or a registration prompt for any other
 * type. Registered users get an external process. The path of the recovered copy is kept in
 * pathSave, and OnViewerProcessExited deletes that copy when the external viewer closes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using AnyDataRecovery.Controls;
using AnyDataRecovery.Dialogs;
using AnyDataRecovery.Helper;
using AnyDataRecovery.Manager;
using GACategory = AnyDataRecovery.Manager.GACategory;
using GAction = AnyDataRecovery.Manager.GAction;
using AnyDataRecovery.Service;
using AppService.Core;
using AppService.Helper;
using DataRecoveryDLL;
using log4net;
using TS.UI.Controls;

namespace AnyDataRecovery.Views
{
    /// <summary>
    /// Interaction logic for PreviewContent.xaml
    /// </summary>
    public partial class PreviewContent : UserControl
    {
        readonly ILog logger = LogManager.GetLogger("PreviewContent");
        /// <summary>
        /// Full path of the most recently recovered temp copy. The click handler writes it, and the
        /// dialogs and the exit handler read it.
        /// </summary>
        string pathSave;
        /// <summary>
        /// A single Process instance, created once in the constructor and started again for each
        /// registered preview.
        /// </summary>
        Process viewerProcess;
        /// <summary>
        /// Supplies the "VersionName" setting used to build the purchase link in the registration
        /// prompt.
        /// </summary>
        private AppService.Helper.AppConfigHelper helper = new AppService.Helper.AppConfigHelper("App.config");
        private ILanguageService lanService;
        private ILinkerService linkService;

        //设置一个locker的对象
        static readonly object recoveryLock = new object();

        /// <summary>
        /// The language and link services are resolved once here because the registration prompt
        /// needs the current culture and the purchase link.
        /// </summary>
        public PreviewContent()
        {
            InitializeComponent();
            viewerProcess = new Process();
            lanService = IoC.Get<ILanguageService>();
            linkService = IoC.Get<ILinkerService>();
        }

        private void Btn_Preview_Click(object sender, RoutedEventArgs e)
        {
            // When the DataContext is not a NodeBase, fileSize stays 0 and the rest of the handler
            // is skipped.
            NodeBase currentNode = this.DataContext as NodeBase;
            ulong fileSize = currentNode == null ? 0 : currentNode.Source.Size;
            // The cap is 8,388,608 bytes (8 MiB), compared against the source size. For example, a
            // 10,485,760-byte .jpg exceeds it and gets the too-big message instead of a preview.
            ulong maxSize = 8388608;
            // The lock object is static, so across every instance of this control only one preview
            // recovery into the temp folder runs at a time.
            lock (recoveryLock)
            {
                try
                {
                    if (currentNode != null)
                    {
                        // This starts as a failure code so that a result always exists, and
                        // RecoveryFile overwrites it.
                        int result = (int)RECOVERY_RESULT.ERROR_RECOVERY_FAILED;
                        FileDataInfo fileInfo = currentNode.Source as FileDataInfo;
                        if (fileInfo != null)
                        {
                            // Get path of AnyDataRecoveryTemp
                            string tempPath = Path.Combine(Environment.GetEnvironmentVariable("TEMP"), "AnyDataRecoveryTemp");
                            // Only the file name is kept, not its source folder, so two files with
                            // the same name map to the same temp path.
                            string fileName = fileInfo.FullPath.TSGetFileName();
                            pathSave = Path.Combine(tempPath, fileName);

                            string extension = fileInfo.FullPath.TSGetExtension();
                            if (!Directory.Exists(tempPath))
                            {
                                Directory.CreateDirectory(tempPath);
                            }
                            // The whole file is recovered before any size or type check, so an
                            // oversized file is still written to the temp folder before the
                            // too-big message appears.
                            result = DataRecovery.Instance().RecoveryFile(fileInfo, pathSave);
                            Execute.OnUIThread(() =>
                            {
                                // Any result other than success and the two specific error codes
                                // falls through to the generic failure message at the end.
                                if (result == (int)RECOVERY_RESULT.RESULT_SUCCESS)
                                {
                                    // Unregistered users may preview only plain text and a fixed
                                    // set of image types inside the application; other types lead
                                    // to the registration prompt.
                                    if (!IoC.Get<IRegisterService>().IsRegisted())
                                    {
                                        // The extension is compared in lower case, so ".TXT" and
                                        // ".txt" both take this branch.
                                        if ((extension != null) && (extension.ToLower() == ".txt"))
                                        {
                                            if (fileSize > maxSize)
                                            {
                                                GAManager.GetInstance().SendGAReport(GACategory.FilesType, GAction.FilesType_ViewFiles, "SizeTooBig");
                                                OkMessageDialogExtend.FailedShowMessage(IoC.Get<ILanguageService>().GetString("scan_file_data_files_is_too_big"), "", IoC.Get<ILanguageService>().GetString("button_anticrack_ok"));
                                                return;
                                            }
                                            // The text dialog reads the recovered temp copy, and
                                            // it opens modally over the main window.
                                            Window txtPreview = new TxtPreviewDialog(this.pathSave);
                                            txtPreview.Owner = Application.Current.MainWindow;
                                            txtPreview.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                                            txtPreview.ShowDialog();
                                            return;
                                        }
                                        else if ((extension != null) && (extension.ToLower() == ".bmp" || extension.ToLower() == ".gif" || extension.ToLower() == ".jpeg" || extension.ToLower() == ".jpg" || extension.ToLower() == ".png"))
                                        {
                                            if (fileSize > maxSize)
                                            {
                                                GAManager.GetInstance().SendGAReport(GACategory.FilesType, GAction.FilesType_ViewFiles, "SizeTooBig");
                                                OkMessageDialogExtend.FailedShowMessage(IoC.Get<ILanguageService>().GetString("scan_file_data_files_is_too_big"), "", IoC.Get<ILanguageService>().GetString("button_anticrack_ok"));
                                                return;
                                            }
                                            Window photoPreview = new PhotoPreviewDialog(this.pathSave);
                                            photoPreview.Owner = Application.Current.MainWindow;
                                            photoPreview.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                                            photoPreview.ShowDialog();
                                            return;
                                        }
                                        else
                                        {
                                            // Any other type needs registration. The prompt's Left
                                            // button opens the purchase page, Right starts
                                            // registration, and any other result deletes the temp
                                            // copy.
                                            GAManager.GetInstance().SendGAReport(GACategory.FilesType, GAction.FilesType_ViewFiles, "PreviewReg");
                                            TS.UI.Controls.MessageBoxResult msgResult = RegPreviewMessageDialog.ShowMessage(IoC.Get<ILanguageService>().GetString("register_need_txt"), "",
                                                                                      IoC.Get<ILanguageService>().GetString("btn_buy"),
                                                                                      IoC.Get<ILanguageService>().GetString("btn_register_later"),
                                                                                      IoC.Get<ILanguageService>().GetString("btn_register"));
                                            if (msgResult == TS.UI.Controls.MessageBoxResult.Left)
                                            {
                                                // The purchase link is built from the configured
                                                // version name and the current UI culture.
                                                UtilFunc.OpenWebSite(linkService.GetLinkString(helper.ReadConfig("VersionName"), lanService.CurrentCulture.Name, LinkType.Purchase));
                                            }
                                            else if (msgResult == TS.UI.Controls.MessageBoxResult.Right)
                                            {
                                                // After the purchase or register choice, control is
                                                // not returned and falls through to the registration
                                                // check below. The external viewer opens only if
                                                // IsRegisted now returns true.
                                                RegisterManager.GetInstance().Register();
                                            }
                                            else
                                            {
                                                if (msgResult == TS.UI.Controls.MessageBoxResult.Middle)
                                                {
                                                    GAManager.GetInstance().SendGAReport(GACategory.Register, GAction.Register_RegisterClickLater, "");
                                                }

                                                // Declining removes the recovered copy at once,
                                                // because no viewer will open it and no exit handler
                                                // will run.
                                                if (File.Exists(this.pathSave))
                                                {
                                                    File.Delete(this.pathSave);
                                                }
                                                return;
                                            }
                                        }
                                    }

                                    // The registration state is checked again, not reused from the
                                    // check above, so a registration completed in the prompt takes
                                    // effect on this same click.
                                    if (IoC.Get<IRegisterService>().IsRegisted())
                                    {
                                        try
                                        {
                                            // Registered users face the same 8 MiB cap, checked
                                            // before the external viewer is launched.
                                            if (fileSize > maxSize)
                                            {
                                                GAManager.GetInstance().SendGAReport(GACategory.FilesType, GAction.FilesType_ViewFiles, "SizeTooBig");
                                                OkMessageDialogExtend.FailedShowMessage(IoC.Get<ILanguageService>().GetString("scan_file_data_files_is_too_big"), "", IoC.Get<ILanguageService>().GetString("button_anticrack_ok"));
                                                return;
                                            }
                                            viewerProcess.StartInfo.FileName = pathSave;
                                            // Raising events must be enabled for Exited to fire,
                                            // and that event is what triggers deletion of the temp
                                            // copy.
                                            viewerProcess.EnableRaisingEvents = true;
                                            viewerProcess.Exited += new EventHandler(OnViewerProcessExited);
                                            // The recovered file's path is the program to start,
                                            // so the system decides which application opens it.
                                            viewerProcess.Start();
                                        }
                                        catch
                                        {
                                            // If starting the file directly throws, rundll32 is
                                            // run with shell32's OpenAs_RunDLL entry and the file
                                            // path, letting the user pick an application.
                                            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "shell32.dll");
                                            path += ",OpenAs_RunDLL " + pathSave;
                                            viewerProcess.StartInfo.FileName = "rundll32.exe";
                                            viewerProcess.StartInfo.Arguments = path;
                                            viewerProcess.Start();
                                        }
                                    }
                                }
                                else if (result == (int)RECOVERY_RESULT.ERROR_INVALID_PARAMETER)
                                {
                                    // Shown when recovery reports an invalid parameter.
                                    OkMessageDialogExtend.ShowMessage("参数错误！", "", IoC.Get<ILanguageService>().GetString("button_disk_delete_ok"));
                                }
                                else if (result == (int)RECOVERY_RESULT.DISK_NOT_FOUND)
                                {
                                    // Shown when the disk holding the source file can no longer be
                                    // found.
                                    OkMessageDialogExtend.ShowMessage(IoC.Get<ILanguageService>().GetString("recovery_file_disk_has_disconnected"), "", IoC.Get<ILanguageService>().GetString("button_disk_delete_ok"));
                                }
                                else
                                {
                                    OkMessageDialogExtend.ShowMessage(IoC.Get<ILanguageService>().GetString("recovery_file_save_disk_delete"), "", IoC.Get<ILanguageService>().GetString("button_disk_delete_ok"));
                                }
                            });
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from creating the folder, recovering the file or the UI work
                    // is logged here and is not shown to the user.
                    logger.Error("Priview Error:" + ex.ToString());
                }
            }
        }

        
        /// <summary>
        /// deletes the temporary preview file when the viewer process exits
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnViewerProcessExited(object sender, EventArgs e)
        {
            try
            {
                // This deletes whatever path pathSave holds when the viewer exits. A missing file
                // is skipped.
                if (File.Exists(this.pathSave))
                {
                    File.Delete(this.pathSave);
                }
            }
            catch
            {
                // A failed deletion, for example because the file is still open elsewhere, is only
                // logged, and the copy stays in the temp folder.
                logger.Error("system exited :delete failed!");
            }
        }
    }
}
