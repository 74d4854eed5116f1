/*
 * Builds and splits file-system paths. GetValidFilePath and GetValidFolderPath check their inputs
 * and share GetValidPath, which finds a name not yet taken by appending _1, _2 and so on, and can
 * create the directory. The other helpers split a path at its last slash or backslash, some
 * replacing invalid characters with '_'. Several wrap System.IO.Path calls with a fallback that
 * returns a string rather than throwing. The only shared state is the two read-only
 * invalid-character arrays, built once when the type loads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace DataRecoveryParser.Helper
{
    public static class PathHelper
    {
        /// <summary>
        /// The program's folder, without a trailing separator; the engine process keeps its work files there.
        /// </summary>
        public static string RunTimeDirectory => AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');

        /// <summary>
        /// Characters not allowed in a file name; GetFileName filters with it and
        /// IsContainInvalidChar tests against it.
        /// </summary>
        private static readonly char[] _invalidFileNameChars = System.IO.Path.GetInvalidFileNameChars();
        /// <summary>
        /// Invalid path characters plus the wildcards '*' and '?' added here; GetDirectoryName
        /// turns each of them into '_'.
        /// </summary>
        private static readonly char[] _invalidPathChars = new List<char>(Path.GetInvalidPathChars()) { '*', '?' }.ToArray();

        /// <summary>
        /// Returns a path in dir for fileName that no existing file occupies. It throws
        /// ArgumentException on null or empty input; otherwise it defers to GetValidPath in file
        /// mode.
        /// </summary>
        public static string GetValidFilePath(string dir, string fileName, bool needCreateDir = false)
        {
            if (string.IsNullOrEmpty(dir) || string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("PathHelper.GetValidFilePath: 无效的参数!");
            }

            return GetValidPath(dir, fileName, needCreateDir);
        }

        /// <summary>
        /// Same as GetValidFilePath but in folder mode: the name is checked against existing
        /// directories, and with needCreateDir the chosen folder itself is created.
        /// </summary>
        public static string GetValidFolderPath(string dir, string folderName, bool needCreateDir = false)
        {
            if (string.IsNullOrEmpty(dir) || string.IsNullOrEmpty(folderName))
            {
                throw new ArgumentException("PathHelper.GetValidFolderPath: 无效的参数!");
            }

            return GetValidPath(dir, folderName, needCreateDir, false);
        }

        /// <summary>
        /// 获取有效的路径名 避免重复
        /// </summary>
        private static string GetValidPath(string dir, string name, bool needCreateDir = false, bool isFilePath = true)
        {
            try
            {
                var desPath = Path.Combine(dir, name);
                // targetExists is true when the target file or folder is already there.
                var targetExists = isFilePath ? File.Exists(desPath) : Directory.Exists(desPath);
                // For a file only its parent dir has to exist, while for a folder the target path
                // itself is the directory to create.
                var checkPath = isFilePath ? dir : desPath;

                if (!targetExists)
                {
                    if (needCreateDir && !Directory.Exists(checkPath))
                    {
                        Directory.CreateDirectory(checkPath);
                    }

                    return desPath;
                }

                // Files keep their extension after the counter, while folders take the whole name.
                // For example, report.txt becomes report_1.txt, then report_2.txt, and folder
                // Photos becomes Photos_1.
                var fileName = isFilePath ? System.IO.Path.GetFileNameWithoutExtension(name) : name;
                var fileExt = isFilePath ? System.IO.Path.GetExtension(name) : "";
                fileExt = fileExt ?? "";
                var ext = fileExt;
                var candidateName = "";
                int i = 1;
                // Counts up from 1 with no upper bound and stops at the first candidate that does
                // not exist.
                while (true)
                {
                    candidateName = string.Format("{0}_{1}{2}", fileName, i, ext);
                    desPath = Path.Combine(dir, candidateName);

                    bool reduplicative = isFilePath ? File.Exists(desPath) : Directory.Exists(desPath);
                    if (!reduplicative)
                    {
                        break;
                    }
                    i++;
                }

                // Recomputed because, for folders, the free candidate rather than the original
                // name is what gets created.
                checkPath = isFilePath ? dir : desPath;
                if (needCreateDir && !Directory.Exists(checkPath))
                {
                    Directory.CreateDirectory(checkPath);
                }

                return desPath;
            }
            catch { }
            // Reached if anything above throws. It joins dir and name with one backslash, with no
            // uniqueness check and no directory creation.
            return dir + (dir.EndsWith("\\") ? "" : "\\") + name;
        }

        /// <summary>
        /// True only when a file exists at filePath with exactly fileSize bytes; a missing file or
        /// any IO error gives false. A fileSize above long.MaxValue turns negative in the cast, so
        /// it never matches.
        /// </summary>
        public static bool CheckFileRepeat(string filePath, ulong fileSize)
        {
            try
            {
                if (!File.Exists(filePath))
                {
                    return false;
                }
                var fileInfoSys = new FileInfo(filePath);
                return fileInfoSys.Length == (long)fileSize;
            }
            catch { }
            return false;
        }

        public static bool CheckFileRepeat(string dir, string fileName, ulong fileSize)
        {
            try
            {
                return CheckFileRepeat(Path.Combine(dir, fileName), fileSize);
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Upper-cases the extension and adds a leading dot if missing: "jpg" gives ".JPG" and
        /// ".png" gives ".PNG"; blank input gives an empty string.
        /// </summary>
        public static string GetFullExt(string ext)
        {
            if (string.IsNullOrWhiteSpace(ext))
            {
                return string.Empty;
            }

            string fullExt = ext.ToUpper();
            if (!ext.StartsWith("."))
            {
                fullExt = "." + fullExt;
            }

            return fullExt;
        }

        // 获取盘符
        public static string GetPathRoot(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return string.Empty;
            }

            try
            {
                // Path.GetPathRoot gives C:\ for C:\data\a.txt and an empty string for a relative
                // path. If it throws, the catch keeps the first three characters, but only when
                // the path is longer than three characters; otherwise the result is empty.
                return System.IO.Path.GetPathRoot(path);
            }
            catch
            {
                if(path.Length > 3)
                {
                    return path.Substring(0, 3);
                }
            }

            return string.Empty;
        }

        public static string GetDirectoryName(this string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return string.Empty;
            }

            try
            {
                // Splits at the last separator of either kind: "D:/a/b.txt" gives "D:/a". With no
                // separator, or with one as the last character, the whole path is kept, so "D:/a/"
                // stays "D:/a/".
                var index = path.LastIndexOfAny(new[] { '\\', '/' });
                string dirName = string.Empty;
                if (-1 == index || index + 1 >= path.Length)
                {
                    dirName = path;
                }
                else
                {
                    dirName = path.Substring(0, index);
                }

                // 过滤非法字符
                if (dirName.IndexOfAny(_invalidPathChars) != -1)
                {
                    foreach (var c in _invalidPathChars)
                    {
                        dirName = dirName.Replace(c.ToString(), "_");
                    }
                }

                return dirName;
            }
            catch { return path; }
        }

        public static string GetFileName(this string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return string.Empty;
            }

            try
            {
                var index = path.LastIndexOfAny(new[] { '\\', '/' });
                // With no separator or a trailing one, the path is returned as is, without the
                // character filtering applied below.
                if (-1 == index || index + 1 >= path.Length)
                {
                    return path;
                }
                string fileName = path.Substring(index + 1);

                // 过滤非法字符
                if (fileName.IndexOfAny(_invalidFileNameChars) != -1)
                {
                    foreach (var c in _invalidFileNameChars)
                    {
                        fileName = fileName.Replace(c.ToString(), "_");
                    }
                }

                return fileName;
            }
            catch { return path; }
        }

        public static string GetExtension(this string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName))
            {
                return string.Empty;
            }

            try
            {
                // Path.GetExtension gives ".txt" for "a.txt". If it throws, the fallback returns
                // everything from the last dot, and a name with no dot gives an empty string.
                return System.IO.Path.GetExtension(fileName);
            }
            catch
            {
                try
                {
                    var index = fileName.LastIndexOf(".");
                    if (index != -1)
                    {
                        return fileName.Substring(index);
                    }
                }
                catch { }
                return string.Empty;
            }
        }

        public static string GetSourceDirectoryName(this string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return string.Empty;
            }

            // Same split as GetDirectoryName but with no character filtering, so the source path
            // keeps its original characters.
            var index = path.LastIndexOfAny(new char[] { '\\', '/' });
            if (-1 != index && index + 1 < path.Length)
            {
                return path.Substring(0, index);
            }

            return path;
        }

        public static string GetSourceFileName(this string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return string.Empty;
            }

            // Same split as GetFileName but unfiltered, for naming the original file as it was
            // found.
            var index = path.LastIndexOfAny(new char[] { '\\', '/' });
            if (-1 != index && index + 1 < path.Length)
            {
                return path.Substring(index + 1);
            }

            return path;
        }

        public static string Combine(params string[] paths)
        {
            string combinePath = string.Empty;
            if (paths == null || paths.Length == 0)
            {
                return "";
            }

            try
            {
                // Path.Combine drops earlier parts when a later part is rooted; the fallback below
                // joins every part regardless.
                combinePath = Path.Combine(paths);
            }
            catch
            {
                StringBuilder strBuilder = new StringBuilder();
                if (paths.Length != 0)
                {
                    strBuilder.Append(paths[0]);
                    // Adds a backslash only when the text so far does not already end in a
                    // separator, so ("C:\a", "b", "c.txt") gives C:\a\b\c.txt.
                    for (int i = 1; i < paths.Length; i++)
                    {
                        if(strBuilder[strBuilder.Length -1] != '\\' && strBuilder[strBuilder.Length - 1] != '/')
                        {
                            strBuilder.Append("\\");
                        }
                        strBuilder.Append(paths[i]);
                    }
                }
                combinePath = strBuilder.ToString();
            }
            return combinePath;
        }

        public static bool IsContainInvalidChar(string str)
        {
            if (string.IsNullOrWhiteSpace(str))
            {
                return false;
            }

            // The file-name set includes the directory separator, so any full path counts as
            // containing an invalid character here.
            return str.IndexOfAny(_invalidFileNameChars) >= 0 || str.IndexOfAny(_invalidPathChars) >= 0;
        }
    }
}
