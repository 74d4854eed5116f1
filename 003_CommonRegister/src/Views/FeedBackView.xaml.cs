/*
 * Runs a feedback window that checks the email and second answer, then sends the answers, an info
 * string, optional logs and up to two images in the background. Submitting disables the button,
 * opens a modal status dialog and starts a task. The task gathers files into a temporary logFile
 * folder beside the compressed logs, zips them to attachement.zip, removes the folder and calls
 * SendMail, then passes the result back to the dialog on the UI thread. The picked image paths
 * live in imgNameFileList. The add and remove handlers edit that list, and RefreshImgName mirrors
 * it into the two name labels and the path fields they remove by.
 */
using CommonRegister.Helpers;
using CommonRegister.HelpersInternal;
using CommonRegister.ViewModels;

using System;
using System.Collections;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CommonRegister.Views
{
    /// <summary>
    /// FeedBackView.xaml 的交互逻辑
    /// </summary>
    public partial class FeedBackView : Window
    {
        /// <summary>
        /// Product id, passed as the first argument of SendMail.
        /// </summary>
        public int _pid;
        /// <summary>
        /// Path shown by the first image label; its click handler removes this entry from
        /// imgNameFileList.
        /// </summary>
        private string imgNameFilePath1;
        /// <summary>
        /// Same for the second label; null when fewer than two images are picked.
        /// </summary>
        private string imgNameFilePath2;
        /// <summary>
        /// Only its two-letter language name is read, to lay the status dialog out right to left
        /// for Arabic.
        /// </summary>
        public System.Globalization.CultureInfo _language;
        /// <summary>
        /// Appended after "/INFO:" in the mail body.
        /// </summary>
        public string _info;
        /// <summary>
        /// Full paths of the picked images in pick order, at most two and without duplicates. The
        /// background send task reads it too.
        /// </summary>
        private ArrayList imgNameFileList = new ArrayList();

        public ScrollViewer ScrollViewer { get; set; }

        /// <summary>
        /// The three arguments are only stored here and are read when Submit is clicked.
        /// </summary>
        public FeedBackView(System.Globalization.CultureInfo culture,int getPid, string info)
        {
            InitializeComponent();
            _pid = getPid;
            _language = culture;
            _info = info;
            
            //自动识别网页语言设置相匹配的字体
            CommonRegister.Helpers.ResourceDictionaryHelper.SetFontFamilyForWindow(this);
        }

        private void Btn_close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void TitleBarGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            {
                // DragMove throws when the left mouse button is not pressed, for example on a
                // right click, so the empty catch ignores that.
                try { this.DragMove(); }
                catch { }
            }
        }

        private static bool IsEmail(string email)
        {
            if (string.IsNullOrEmpty(email))
                return false;

            email = email.Trim();
            var regex = new System.Text.RegularExpressions.Regex(@"^\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            return regex.IsMatch(email);
        }

        //反馈提交按钮
        private void Btn_Submit_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Media.BrushConverter brushConverter = new System.Windows.Media.BrushConverter();
            // Orange border used to mark whichever field fails the check below.
            System.Windows.Media.Brush errorBorderBrush = (System.Windows.Media.Brush)brushConverter.ConvertFromString("#FF841B");
            
            //如果邮箱判断成功且问题的第二行答案为不空
            if (IsEmail(emailTbox.Text) && !String.IsNullOrEmpty(feedBackContentTxt2.Text))
            {
                enterEmailErrorTxt.Visibility = Visibility.Hidden;
                emailTbox.BorderBrush = Brushes.Transparent;
                feedBackContentTxt2.BorderBrush = Brushes.Transparent;

                // Inputs are read here on the UI thread because the background task below cannot
                // touch the controls.
                bool ischeckLog = (bool)logsCheckBox.IsChecked;
                string emailText = emailTbox.Text;
                // Body format is "Q1:<answer 1>/Q2:<answer 2>/INFO:<info>", and answer 1 may be
                // empty.
                string  contentext = "Q1:" + feedBackContentTxt1.Text + "/Q2:" + feedBackContentTxt2.Text + "/INFO:" + _info;
                // Blocks a second submit until the finally block on the UI thread enables the
                // button again.
                btn_Submit.IsEnabled = false;
                
                // The dialog starts in the sending state and is updated with the outcome from the
                // task's finally block.
                var statusDialog = new FeedbackDialogMessageBox(FeedBackState.IsSending)
                { DataContext = MainViewModel.Instance };
                if (_language.TwoLetterISOLanguageName == "ar")
                {
                    statusDialog.FlowDirection = FlowDirection.RightToLeft;
                }
                statusDialog.Owner = this;
                Task.Factory.StartNew(() =>
                {
                    System.Threading.Thread.Sleep(100);

                    bool isresult = false;
                    try
                    {
                        string attchementFilePath;

                        // The result is used as a folder path. If no handler is set, the path is
                        // null, Path.Combine throws, and the catch leaves isresult false so
                        // failure is reported.
                        var logZipPath = CommonUrlAction.CompressLog?.Invoke(); ;
                        var logFile = Path.Combine(logZipPath, "logFile");
                        // A logFile folder left from an earlier send is removed first so its files
                        // are not zipped again.
                        if (Directory.Exists(logFile))
                        {
                            Directory.Delete(logFile, true);
                        }

                        // There are three cases. If logs are checked, logs and images are
                        // collected. If only images are picked, only images are collected. If
                        // neither applies, the mail is sent with no attachment.
                        if (ischeckLog == true)
                        {
                            DirectoryInfo targetDi = new DirectoryInfo(logZipPath);
                            targetDi.CreateSubdirectory("logFile");
                            FeedBackHelper.CopyFile(logZipPath, logFile, "log");

                            //若有 attachement
                            if (imgNameFileList.Count != 0)
                            {
                                int count = 1;
                                foreach (var value in imgNameFileList)
                                {
                                    // Images are renamed by position, so the second picked .png
                                    // becomes attchment2.png, overwriting any file of that name.
                                    System.IO.File.Copy(value.ToString(), string.Format(@"{0}\attchment{1}{2}", logFile, count, Path.GetExtension(value.ToString())), true);
                                    count++;
                                }
                            }

                            FeedBackCreateZipFile(logFile, logZipPath);
                            // Must match the name FeedBackCreateZipFile writes inside targetPath.
                            attchementFilePath = logZipPath + "\\attachement.zip";
                        }
                        else if (imgNameFileList.Count != 0)
                        {
                            DirectoryInfo targetDi = new DirectoryInfo(logZipPath);
                            targetDi.CreateSubdirectory("logFile");
                            int count = 1;
                            foreach (var value in imgNameFileList)
                            {
                                System.IO.File.Copy(value.ToString(), string.Format(@"{0}\attchment{1}{2}", logFile, count, Path.GetExtension(value.ToString())), true);
                                count++;
                            }
                            FeedBackCreateZipFile(logFile, logZipPath);
                            attchementFilePath = logZipPath + "\\attachement.zip";
                        }
                        else
                        {
                            //若无logs打包资料, 则设为空
                            attchementFilePath = null;
                        }

                        // Only the temporary folder is removed, and attachement.zip stays beside
                        // it for SendMail.
                        if (Directory.Exists(logFile))
                        {
                            Directory.Delete(logFile, true);
                        }

                        //传送压缩包档案+此次的文字资讯档
                        isresult = DllWrapper.FeedBack.FeedBack.SendMail(_pid, emailText, contentext, attchementFilePath);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.WriteExceptionLog("Btn_Submit_Click {0}", ex);
                    }
                    finally
                    {
                        // Invoke runs on the UI thread, which owns the dialog, window and button.
                        // It also runs after an exception, so the button is always re-enabled.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            try
                            {
                                //寄送成功
                                if (isresult)
                                {
                                    // On success the feedback window is hidden, not closed, and
                                    // the dialog shows the success message.
                                    this.Hide();
                                    
                                    statusDialog.FeedBackMessageBox(FeedBackState.SendSuccess);
                                }
                                //寄送失败
                                else
                                {
                                    statusDialog.FeedBackMessageBox(FeedBackState.SendFailed);
                                }
                            }
                            catch { }
                            finally
                            {
                                btn_Submit.IsEnabled = true;
                            }
                        });
                    }
                });

                // ShowDialog blocks this handler until the status dialog closes, while the task
                // keeps running and reports to it.
                statusDialog.ShowDialog();
            }
            else
            {
                //邮箱错误
                if (IsEmail(emailTbox.Text))
                {
                    emailTbox.BorderBrush = Brushes.Transparent;
                    enterEmailErrorTxt.Visibility = Visibility.Hidden;
                }
                else
                {
                    // An invalid email is cleared and its error text shown. The two fields are
                    // checked separately so both can be marked at once.
                    emailTbox.BorderBrush = errorBorderBrush;
                    emailTbox.Text = "";
                    enterEmailErrorTxt.Visibility = Visibility.Visible;
                }
                //问题2答案错误
                if (!String.IsNullOrEmpty(feedBackContentTxt2.Text))
                {
                    feedBackContentTxt2.BorderBrush = Brushes.Transparent;
                }
                else
                {
                    feedBackContentTxt2.BorderBrush = errorBorderBrush;
                }
            }
        }

        //打包压缩
        private void FeedBackCreateZipFile(string filesPath, string targetPath)
        {
            // A missing folder is logged and no zip is written.
            if (!Directory.Exists(filesPath))
            {
                LogHelper.WriteLog("FeedBack : Cannot find directory " + filesPath);
                return;
            }

            string zipName = "\\attachement.zip";
            string zipFileName = targetPath + zipName;

            // An older zip is deleted before File.Create writes a new one.
            if (System.IO.File.Exists(zipFileName))
            {
                System.IO.File.Delete(zipFileName);
            }

            try
            {
                //获取文件夹中所有文件列表，不获取文件夹
                string[] filenames = Directory.GetFiles(filesPath);
                // Each file becomes an entry named by its bare file name and stamped with the
                // current time.
                using (ICSharpCode.SharpZipLib.Zip.ZipOutputStream zipStream = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(System.IO.File.Create(zipFileName)))
                {
                    //压缩比设置为 9
                    zipStream.SetLevel(9);
                    byte[] buffer = new byte[1024 * 50];

                    foreach (string file in filenames)
                    {
                        ICSharpCode.SharpZipLib.Zip.ZipEntry entry = new ICSharpCode.SharpZipLib.Zip.ZipEntry(Path.GetFileName(file));
                        entry.DateTime = DateTime.Now;
                        zipStream.PutNextEntry(entry);

                        using (System.IO.FileStream fs = System.IO.File.OpenRead(file))
                        {
                            int sourceBytes;
                            // Copies in 50 KB chunks until Read returns 0; the last Write of 0
                            // bytes adds nothing.
                            do
                            {
                                sourceBytes = fs.Read(buffer, 0, buffer.Length);
                                zipStream.Write(buffer, 0, sourceBytes);
                            } while (sourceBytes > 0);
                        }
                    }
                    zipStream.Finish();
                    zipStream.Close();
                }
            }
            catch (Exception ex)
            {
                // Failures are logged here and not rethrown.
                System.Console.WriteLine("Exception during processing {0}", ex);
                LogHelper.WriteExceptionLog("Compress Exception during processing {0}", ex);
            }
        }

        //-----------Add Photo-------
        private void AddImg_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openDialog = new System.Windows.Forms.OpenFileDialog();
            // One image per pick, limited by extension to jpg, jpeg, gif and png.
            openDialog.Multiselect = false;
            openDialog.Filter = "(*.jpg;*.jpeg;*.gif;*.png)|*.jpg;*.jpeg;*.gif;*.png";
            if (openDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string selectedImagePath = openDialog.FileName;
                //避免重复插入同一个文件
                if (!imgNameFileList.Contains(selectedImagePath))
                {
                    // At two images the oldest is dropped to make room, though RefreshImgName
                    // disables the add button at that count.
                    if (imgNameFileList.Count >= 2)
                    {
                        imgNameFileList.RemoveAt(0);
                    }
                    imgNameFileList.Add(selectedImagePath);
                }

                // Runs even for a duplicate pick, which leaves the labels as they were.
                RefreshImgName();
            }
        }

        private void RefreshImgName()
        {
            // Each count from 0 to 2 rewrites both labels, their tooltips and the two path fields.
            // At 0 the limit hint is shown, and at 2 adding is disabled.
            if (imgNameFileList.Count == 0)
            {
                imgName1Txt.Content = null;
                imgName1Txt.ToolTip = null;
                imgName2Txt.Content = null;
                imgName2Txt.ToolTip = null;
                imgNameFilePath1 = null;
                imgNameFilePath2 = null;
                mostTwoImg.Visibility = Visibility.Visible;
            }
            if (imgNameFileList.Count == 1)
            {
                imgName1Txt.Content = System.IO.Path.GetFileName(imgNameFileList[0].ToString());
                imgName1Txt.ToolTip = System.IO.Path.GetFileName(imgNameFileList[0].ToString());
                imgName2Txt.Content = null;
                imgName2Txt.ToolTip = null;
                imgNameFilePath1 = imgNameFileList[0].ToString();
                imgNameFilePath2 = null;
                addImg.IsEnabled = true;
                mostTwoImg.Visibility = Visibility.Collapsed;
            }
            if (imgNameFileList.Count == 2)
            {

                imgName1Txt.Content = System.IO.Path.GetFileName(imgNameFileList[0].ToString());
                imgName1Txt.ToolTip = System.IO.Path.GetFileName(imgNameFileList[0].ToString());
                imgName2Txt.Content = System.IO.Path.GetFileName(imgNameFileList[1].ToString());
                imgName2Txt.ToolTip = System.IO.Path.GetFileName(imgNameFileList[1].ToString());
                imgNameFilePath1 = imgNameFileList[0].ToString();
                imgNameFilePath2 = imgNameFileList[1].ToString();
                addImg.IsEnabled = false;
                mostTwoImg.Visibility = Visibility.Collapsed;
            }
        }

        //del 1st and refresh
        private void ImgName1Txt_Click(object sender, RoutedEventArgs e)
        {
            // Removes the path behind the first label; the former second image then moves to the
            // first label on refresh.
            if (imgNameFileList.Contains(imgNameFilePath1))
            {
                imgNameFileList.Remove(imgNameFilePath1);
            }
            this.RefreshImgName();
        }

        private void ImgName2Txt_Click(object sender, RoutedEventArgs e)
        {
            // Removes the second label's path. With only one image this field is null and nothing
            // is removed.
            if (imgNameFileList.Contains(imgNameFilePath2))
            {
                imgNameFileList.Remove(imgNameFilePath2);
            }
            this.RefreshImgName();
        }
    }
}
