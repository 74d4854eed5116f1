// Stand-in for the maker's TS.Utils file helper: only the members the project calls.
using System;
using System.IO;

namespace TS.Utils
{
    public static class FileHelper
    {
        /// <summary>A path relative to the program's folder made absolute; an absolute path is kept.</summary>
        public static string GetFullPath(string path)
        {
            return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path));
        }
    }
}
