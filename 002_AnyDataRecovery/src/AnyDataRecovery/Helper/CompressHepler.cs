/*
 * Extracts archives into a directory and builds archives from a directory tree with SharpCompress
 * readers and writers. It also copies directory trees after creating a timestamped backup folder
 * under the source. Extraction first empties the target directory, then writes only the file
 * entries whose resolved path stays inside it. Both compress overloads name each entry by removing
 * the source directory from its full path. In the extract and compress methods, exceptions raised
 * inside the try blocks are logged and turned into a false result instead of being thrown.
 */
using System;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Cryptography;
using SharpCompress.Common;
using SharpCompress.Reader;
using SharpCompress.Writer;
using SharpCompress.Archive;

namespace AnyDataRecovery.Helper
{
    public static class CompressHepler
    {
        static CompressHepler()
        {
        }

        /// <summary>
        ///     解压文件
        ///     所有的压缩文件有一个共同的特点，便是文件头，类型如下：
        ///     RAR File Type ID: "RAR"
        ///     7-Zip File Type ID : "7z"
        ///     ZIP File Type ID: "PK"
        ///     Tar File Type ID: Inconsistent
        ///     GZip File Type ID, first two bytes are: 0x1f, 0x8b
        ///     BZip2 File Type ID, first two bytes are: BZ
        /// </summary>
        /// <param name="sourceFile">要解压的文件全路径</param>
        /// <param name="outDir">解压后的压缩文件所存放目录</param>
        /// <returns></returns>
        public static bool DeCompress(string sourceFile, string outDir)
        {
            // The output directory is created if needed and then emptied before the source file is
            // checked, so a missing source still leaves outDir cleared; this step sits outside the
            // try, so nothing it throws is caught here.
            if (!Directory.Exists(outDir))
                Directory.CreateDirectory(outDir);

            /*删除解压缩目录下面的所有文件*/
            DirectoryInfo dirInfo = new DirectoryInfo(outDir);
            FileNDirectoryOperator.DeleteAllFilesAndSubDirs(dirInfo);
            try
            {
                if (!File.Exists(sourceFile))
                    return false;

                using (Stream stream = File.OpenRead(sourceFile))
                {
                    // ReaderFactory picks the reader from the stream's header, so the caller need
                    // not give the archive format; entries are read forward once, in stored order.
                    var reader = ReaderFactory.Open(stream);
                    while (reader.MoveToNextEntry())
                        if (!reader.Entry.IsDirectory)
                        {
                            // Entries whose path would resolve outside outDir, such as "..\x.txt",
                            // are logged and skipped instead of written.
                            if (!IsEntryInsideDirectory(outDir, reader.Entry.FilePath))
                            {
                                Logger.Debug("WinRAR跳过目录外的文件..." + reader.Entry.FilePath);
                                continue;
                            }
                            Logger.Debug("WinRAR解压文件中..." + reader.Entry.FilePath);
                            // ExtractFullPath keeps the entry's folder structure under outDir, and
                            // Overwrite replaces files that already exist there.
                            reader.WriteEntryToDirectory(outDir, ExtractOptions.ExtractFullPath | ExtractOptions.Overwrite);
                        }
                        else
                        {
                            Logger.Debug("WinRAR正在跳过文件夹..." + reader.Entry.FilePath);
                        }
                }
            }
            catch (Exception ex)
            {
                // An ArchiveException is logged twice, first with its own message and then with
                // the generic one; every caught failure returns false.
                if (ex is SharpCompress.Common.ArchiveException)
                {
                    SharpCompress.Common.ArchiveException sharpExp = ex as SharpCompress.Common.ArchiveException;
                    Logger.Debug($"FileNDirectoryOperator.DeCompress, SharpCompressErrorCode: {sharpExp.ToString()}");
                }
                Logger.Debug($"FileNDirectoryOperator.DeCompress, Something wrong happened: {ex.ToString()}");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Both paths are made absolute and the base gets exactly one trailing separator, so
        /// "C:\out" becomes "C:\out\" and "C:\out2\a" does not count as inside. An entry "..\x.txt"
        /// resolves to "C:\x.txt", fails the prefix test and returns false. The comparison ignores
        /// case, and a null entry path resolves to the base itself, which passes.
        /// </summary>
        private static bool IsEntryInsideDirectory(string baseDir, string entryPath)
        {
            string fullBase = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullTarget = Path.GetFullPath(Path.Combine(fullBase, entryPath ?? string.Empty));
            return fullTarget.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        ///     压缩文件
        /// </summary>
        /// <param name="sourceDir">需要压缩的目录</param>
        /// <param name="outFile">压缩之后的文件名，要带压缩文件的后缀名</param>
        /// <param name="compressType">压缩的格式</param>
        /// <param name="archiveType">存档的类型：</param>
        /// <param name="fileSearchFunc">文件搜索委托</param>
        /// <returns></returns>
        public static bool Compress(string sourceDir, string outFile, CompressionType compressType, ArchiveType archiveType,
            Expression<Func<string, bool>> fileSearchFunc = null)
        {
            try
            {
                // Creates the archive's parent folder. For an outFile with no directory part,
                // GetDirectoryName returns an empty string, CreateDirectory rejects it, and the
                // method ends in false.
                Directory.CreateDirectory(Path.GetDirectoryName(outFile));
                if (fileSearchFunc == null)
                {
                    // Entries in this branch are named with sourceDir stripped, as in the
                    // filtered branch.
                    FileInfo[] filesInfo = FileNDirectoryOperator.GetAllFilesInfo(sourceDir);
                    using (Stream stream = File.Create(outFile))
                    using (var writer = WriterFactory.Open(stream, archiveType, compressType))
                    {
                        // Entry names drop sourceDir from the full path, so C:\data\a\b.txt under
                        // C:\data is stored as \a\b.txt.
                        foreach (FileInfo info in filesInfo) writer.Write(info.FullName.Replace(sourceDir, ""), info);
                    }
                }
                else
                {
                    string[] files = Directory.GetFiles(sourceDir, "*.*", SearchOption.AllDirectories);
                    // The expression is compiled once and applied to each full file path found
                    // recursively; only the matching files are archived.
                    string[] filesFilter = files.Where(fileSearchFunc.Compile()).ToArray();
                    using (Stream stream = File.Create(outFile))
                    using (var writer = WriterFactory.Open(stream, archiveType, compressType))
                    {
                        foreach (string file in filesFilter)
                        {
                            // If a listed file is gone at write time, the method returns false at
                            // once. The using blocks still close the writer and the stream, so
                            // whatever was already written stays in outFile.
                            if (!File.Exists(file))
                                return false;
                            writer.Write(file.Replace(sourceDir, ""), new FileInfo(file));
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                if (ex is SharpCompress.Common.ArchiveException)
                {
                    SharpCompress.Common.ArchiveException sharpExp = ex as SharpCompress.Common.ArchiveException;
                    Logger.Debug($"FileNDirectoryOperator.CompressEx, SharpCompressErrorCode: {sharpExp.ToString()}");
                }
                Logger.Debug($"FileNDirectoryOperator.CompressEx, Something wrong happened: {ex.ToString()}");
                return false;
            }
        }


        /// <summary>
        ///     压缩文件
        /// </summary>
        /// <param name="sourceDir">需要压缩的目录</param>
        /// <param name="outFile">压缩之后的文件名，后缀为.zip</param>
        /// <param name="password">压缩包密码</param>
        /// <returns></returns>
        public static bool Compress(string sourceDir, string outFile, string password = "<zip-password>")
        {
            // Writes a Deflate-compressed zip of every file under sourceDir, naming entries the
            // same way as the other overload, and returns false if any listed file has vanished.
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(outFile));
                string[] files = Directory.GetFiles(sourceDir, "*.*", SearchOption.AllDirectories);
                using (Stream stream = File.Create(outFile))
                using (var writer = WriterFactory.Open(stream, ArchiveType.Zip, CompressionType.Deflate))
                {
                    foreach (string file in files)
                        if (File.Exists(file))
                        {
                            writer.Write(file.Replace(sourceDir, ""), new FileInfo(file));
                        }
                        else
                        {
                            return false;
                        }
                }
                return true;
            }
            catch (Exception ex)
            {
                if (ex is SharpCompress.Common.ArchiveException)
                {
                    SharpCompress.Common.ArchiveException sharpExp = ex as SharpCompress.Common.ArchiveException;
                    Logger.Debug($"FileNDirectoryOperator.CompressEx, SharpCompressErrorCode: {sharpExp.ToString()}");
                }
                Logger.Debug($"FileNDirectoryOperator.CompressEx, Something wrong happened: {ex.ToString()}");
                return false;
            }
        }

        /// <summary>
        ///     直接文件拷贝，会将原文夹中存档为.zip的文件进行额外拷贝
        /// </summary>
        /// <param name="sourceDir"></param>
        /// <param name="destDir"></param>
        public static bool CopyDir(string sourceDir, string destDir)
        {
            // The backup folder name is the current local time as two-digit year, month, day,
            // hour, minute and second with the dashes removed, giving twelve digits under
            // sourceDir\backup. The copy to destDir then follows, with "backup" passed in
            // DirCopy's list.
            string saveDir = Path.Combine(sourceDir, "backup", DateTime.Now.ToString("yy-MM-dd-HH-mm-ss").Replace("-", ""));
            if (!Directory.Exists(saveDir))
                Directory.CreateDirectory(saveDir);

            /*文件拷贝*/
            bool copyRet = FileNDirectoryOperator.DirCopy(sourceDir, destDir, new string[] { "backup" });
            return copyRet;
        }
        /// <summary>
        ///     直接文件拷贝，会将原文夹中存档为.zip的文件进行额外拷贝
        /// </summary>
        /// <param name="sourceDir"></param>
        /// <param name="destDir"></param>
        /// <param name="lastWriteTime"></param>
        /// <returns></returns>
        public static bool CopyDir(string sourceDir, string destDir, DateTime lastWriteTime)
        {
            string saveDir = Path.Combine(sourceDir, "backup", DateTime.Now.ToString("yy-MM-dd-HH-mm-ss").Replace("-", ""));
            if (!Directory.Exists(saveDir))
                Directory.CreateDirectory(saveDir);

            // Files are first copied into the new backup folder, with "backup" and lastWriteTime
            // passed on; if that fails, an error is logged and destDir is not touched.
            if (!FileNDirectoryOperator.CopyDirectory(sourceDir, saveDir, new string[] { "backup" }, lastWriteTime))
            {
                Logger.Error($"拷贝： {sourceDir} 出错");
                return false;
            }
            // Only after the backup succeeds is the same source copied to destDir, and DirCopy's
            // result becomes the return value.
            bool copyRet = FileNDirectoryOperator.DirCopy(sourceDir, destDir, new string[] { "backup" }, lastWriteTime);
            return copyRet;
        }

    }
}
