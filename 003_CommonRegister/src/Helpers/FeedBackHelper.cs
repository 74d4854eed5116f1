/*
 * Opens a modal feedback window and zips log directories with SharpZipLib. ShowFeedBackWin checks
 * that the CompressLog event is subscribed and picks the culture and product id, falling back to
 * the shared resource settings when none is given. It then builds the window on the application
 * dispatcher. CreateZipFile can copy matching files into a temporary logFile subfolder through
 * CopyFile, then writes each top-level file to a zip archive with FileZipEntry, and deletes the
 * temporary folder afterwards.
 */
using System;
using System.IO;
using System.Windows;
using System.Globalization;
using CommonRegister.ViewModels;
using CommonRegister.Views;
using ICSharpCode.SharpZipLib.Zip;
using CommonRegister.Helpers;

namespace CommonRegister.Helpers
{
    public class FeedBackHelper
    {
        /// <summary>
        /// Loads the shared resource dictionaries before any member runs, so that CurrentCulture
        /// and ProductInfo are available to the fallbacks below.
        /// </summary>
        static FeedBackHelper()
        {
            ResourceDictionaryHelper.Init();
        }

        internal static void WriteLog(string log)
        {
            LogHelper.WriteLog("FeedBackHelper Log:" + log);
        }

        /// <summary>
        /// Starts the feedback Window
        /// </summary> 
        [Obsolete("此方法已无效，请使用FeedbackCommon公共库",false)]
        public static void ShowFeedBackWin(CultureInfo culture = null, int pid = 0, string info = "",System.Windows.Window owner=null)
        {	    
			// The helper refuses to open the window unless a CompressLog handler is attached,
			// throwing instead of showing a window without log compression.
			if (CommonUrlAction.CompressLog == null)
            {
                throw new Exception("Must subscribe CommonUrlAction.CompressLog event!");
			}
            // An explicit culture also reloads the language resources. Without one, the already
            // loaded culture is reused, so culture is never null past this point.
            if (culture != null)
            {
                Helpers.ResourceDictionaryHelper.InitLanguageResource(culture);
            }
            else
            {
                culture = ResourceDictionaryHelper.CurrentCulture;
            }

            // Zero means the caller gave no product id, so the id of the loaded product is used.
            if (pid == 0)
            {
                pid = ResourceDictionaryHelper.ProductInfo.ProductID;
            }
            // Invoke is synchronous, and ShowDialog blocks inside it, so this method returns only
            // after the feedback window closes.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    FeedBackView view = new FeedBackView(culture, pid, info);
                    view.DataContext = MainViewModel.Instance;
                    MainViewModel.Instance.CurrentLanguage = culture;
                    MainViewModel.Instance.InitImages();
                    // Arabic, detected by its two-letter code "ar", is the only culture given a
                    // right-to-left layout here.
                    if (culture.TwoLetterISOLanguageName =="ar")
                    {
                        view.FlowDirection = FlowDirection.RightToLeft;
                    }
                    if(null!=owner)
                    {
                        view.Owner = owner;
                    }
                    // Any exception from building or showing the window is caught and discarded,
                    // so the caller gets no error.
                    view.ShowDialog();
                }
                catch (Exception)
                {

                }
            }));
        }

        /// <summary>
        /// 压缩指定目录下的文件
        /// </summary>
        /// <param name="filesPath">需要压缩的文件路径</param>
        /// <param name="copy">是否拷贝到另外一个地址后再进行压缩(true:源文件将被保留,false:直接压缩源文件，结束后将被删除)</param>
        /// <param name="targetPath">压缩文件存放路径(默认存放在被压缩文件目录中)</param>
        /// <param name="fileZipName">压缩文件名(默认名称为fileZip.zip)</param>
        [Obsolete("此方法已无效，请使用FeedbackCommon公共库", false)]
        public static void CreateZipFile(string filesPath, bool copy, string targetPath = "", string fileZipName = "", string fileType = "*")
        {
            // A missing source directory only prints a message and returns, so no zip is created
            // and nothing is thrown.
            if (!Directory.Exists(filesPath))
            {
                Console.WriteLine("Cannot find directory '{0}'", filesPath);
                return;
            }
            // targetPath is resolved before the copy branch reassigns filesPath, so by default the
            // zip lands in the original directory, not in the logFile copy.
            if (string.IsNullOrEmpty(targetPath))
            {
                targetPath = filesPath;
            }
            // The name is prefixed with a backslash for the concatenation below. For example, a
            // targetPath of C:\logs with no name gives C:\logs\fileZip.zip.
            if (string.IsNullOrEmpty(fileZipName))
            {
                fileZipName = "\\fileZip.zip";
            }
            else
            {
                fileZipName = "\\" + fileZipName;
            }

            string createZipPath = targetPath + fileZipName;
            // Deleting an old archive first keeps it from being added to the new one when the zip
            // sits in the folder being compressed.
            if (File.Exists(createZipPath))
            {
                File.Delete(createZipPath);
            }

            // In copy mode the files are zipped from a logFile subfolder, and the originals stay
            // untouched.
            if (copy)
            {
                DirectoryInfo fatherDir = new DirectoryInfo(filesPath);
                fatherDir.CreateSubdirectory("logFile");
                string saveFilePath = Path.Combine(filesPath, "logFile");
                CopyFile(filesPath, saveFilePath, fileType);
                filesPath = saveFilePath;
            }
            try
            {
                // The file list is taken before File.Create, so the new zip never appears as its
                // own entry. Only top-level files are listed, and subfolders are skipped.
                string[] filenames = Directory.GetFiles(filesPath);
                using (ZipOutputStream zipStream = new ZipOutputStream(File.Create(createZipPath)))
                {
                    // Level 9 is the top of SharpZipLib's 0 to 9 range, which favours a smaller
                    // size over speed.
                    zipStream.SetLevel(9); // 压缩质量和压缩速度的平衡点
                    byte[] buffer = new byte[51200];
                    foreach (string file in filenames)
                    {
                        // The filter is a substring test on the lowercased extension, dot
                        // included. For example, fileType "log" matches ".log" and also ".logx".
                        if (fileType != "*")
                        {
                            if (Path.GetExtension(file).ToLower().Contains(fileType))
                            {
                                FileZipEntry(file, zipStream, buffer);
                            }
                        }
                        else
                        {
                            FileZipEntry(file, zipStream, buffer);
                        }
                    }
                    zipStream.Finish();
                    zipStream.Close();
                }
                // Only the temporary logFile copy is removed. When copy is false, the source files
                // stay in place.
                if (copy)
                {
                    Directory.Delete(filesPath, true);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception during processing {0}", ex);
                // No need to rethrow the exception as for our purposes its handled.
            }
        }


        /// <summary>
        /// Adds one file to the archive under its bare file name, so folder structure is flattened.
        /// The entry time is the moment of zipping, not the file's own timestamp.
        /// </summary>
        private static void FileZipEntry(string file, ZipOutputStream zipStream, byte[] buffer)
        {

            ZipEntry entry = new ZipEntry(Path.GetFileName(file));
            entry.DateTime = DateTime.Now;
            zipStream.PutNextEntry(entry);

            using (FileStream fs = File.OpenRead(file))
            {
                int sourceBytes;
                // The final read returns 0, which writes an empty chunk and ends the loop. The
                // shared 50 KB buffer is reused across all files.
                do
                {
                    sourceBytes = fs.Read(buffer, 0, buffer.Length);
                    zipStream.Write(buffer, 0, sourceBytes);
                } while (sourceBytes > 0);
            }
        }

        /// <summary>
        /// 复制指定目录文件到另外一个目录中(目前仅支持一层文件目录)
        /// </summary>
        /// <param name="src"></param>
        /// <param name="saveFilePath"></param>
        /// <param name="fileType"></param>
        [Obsolete("此方法已无效，请使用FeedbackCommon公共库", false)]
        public static void CopyFile(string src, string saveFilePath, string fileType = "*")
        {
            // Only files directly under src are copied, with the same extension substring filter
            // as CreateZipFile.
            string[] files = Directory.GetFiles(src);
            foreach (string file in files)
            {
                if (fileType != "*")
                {
                    if (Path.GetExtension(file).ToLower().Contains(fileType))
                    {
                        string dest = saveFilePath + "\\" + Path.GetFileName(file);
                        // An existing destination file is left as it is, so the overwrite flag of
                        // File.Copy never takes effect here.
                        if (!File.Exists(dest))
                        {
                            File.Copy(file, dest, true);
                        }
                    }
                }
                else
                {
                    string dest = saveFilePath + "\\" + Path.GetFileName(file);
                    if (!File.Exists(dest))
                    {
                        File.Copy(file, dest, true);
                    }
                }
            }
        }
    }
}
