using System.IO;

namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// Path parts of the older screens' file paths, which may hold characters Path rejects.
    /// </summary>
    public static class CommonHelper
    {
        /// <summary>The extension with its dot (".txt"); "" when the name has none.</summary>
        public static string TSGetExtension(this string path)
        {
            string name = TSGetFileName(path);
            int dot = name.LastIndexOf('.');
            return dot < 0 ? string.Empty : name.Substring(dot);
        }

        /// <summary>The last part of the path ("a.txt" of @"C:\docs\a.txt").</summary>
        public static string TSGetFileName(this string path)
        {
            if (string.IsNullOrEmpty(path))
                return string.Empty;
            return path.Substring(path.LastIndexOfAny(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar, '\\' }) + 1);
        }
    }
}
