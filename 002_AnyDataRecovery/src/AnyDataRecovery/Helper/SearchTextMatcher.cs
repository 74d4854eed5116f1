using System;
using System.Collections.Generic;
using System.Linq;
using AnyDataRecovery.Models;
using DataRecoveryParser.Models;

namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// The precise scan's texts: the common formats it offers, and the scan search made from the typed formats,
    /// names and sizes (MB).
    /// </summary>
    public static class SearchTextMatcher
    {
        public static List<TextInputFormat> Images_Formats { get; } = Formats("jpg png gif bmp tif heic psd cr2 nef");
        public static List<TextInputFormat> Videos_Formats { get; } = Formats("mp4 mov avi mkv wmv flv mpg 3gp");
        public static List<TextInputFormat> Audios_Formats { get; } = Formats("mp3 wav wma aac flac ogg m4a");
        public static List<TextInputFormat> Docs_Formats { get; } = Formats("doc docx xls xlsx ppt pptx pdf txt");

        static List<TextInputFormat> Formats(string names)
        {
            return names.Split(' ').Select(n => new TextInputFormat { Name = n }).ToList();
        }

        static readonly char[] Separators = { ',', ';', ' ', '|' };

        /// <summary>
        /// The parts of a typed list (formats without their dot).
        /// </summary>
        public static List<string> Split(string text)
        {
            return (text ?? string.Empty).Split(Separators, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim().TrimStart('*').TrimStart('.')).Where(p => p.Length > 0).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
        }

        /// <summary>
        /// Whether every typed format is letters and digits only.
        /// </summary>
        public static bool IsValidFormat(string text)
        {
            return Split(text).All(p => p.All(char.IsLetterOrDigit));
        }

        /// <summary>
        /// The scan search of the typed formats, names and sizes in MB (empty: no bound).
        /// </summary>
        public static ScanSearchParam GetSearchParam(string formats, string names, string minSizeMB, string maxSizeMB)
        {
            return new ScanSearchParam
            {
                FileTypes = Split(formats),
                FileNames = Split(names),
                DirNames = new List<string>(),
                FileMinSize = ToBytes(minSizeMB),
                FileMaxSize = ToBytes(maxSizeMB)
            };
        }

        static ulong ToBytes(string sizeMB)
        {
            return double.TryParse(sizeMB, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out var size) && size > 0 ? (ulong)(size * 1024 * 1024) : 0;
        }

        /// <summary>
        /// The folder (and name) the precise scan searches.
        /// </summary>
        public static void SearchFolder(string folder, string name)
        {
            App._GlobalInstance.CommonDisk.SearchFolder = folder ?? string.Empty;
            if (!string.IsNullOrEmpty(name))
                App._GlobalInstance.CommonDisk.SearchName = name;
        }
    }
}
