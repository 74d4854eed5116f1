/*
 * Decides from a file's extension whether a video can be repaired and supplies the matching
 * file-dialog filter.
 */
using AnyDataRecovery.Models;
using DataRecoveryParser.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.CompilerServices;

namespace AnyDataRecovery.Helper
{
    public static class VideoHelper
    {
        /// <summary>
        /// Only the keys matter; every value is zero. The comparer ignores case, so "clip.MKV"
        /// matches "mkv".
        /// </summary>
        private static readonly Dictionary<string, byte> _repairableVideoExtensions = new Dictionary<string, byte>(StringComparer.OrdinalIgnoreCase)
        {
            { "avi", 0x0 },
            { "divx", 0x0 },
            { "m2ts", 0x0 },
            { "m4v", 0x0 },
            { "mkv", 0x0 },
            { "mpeg4", 0x0 },
        };

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsSupportVideoRepair(this string filePath)
        {
            // GetExtension returns ".mkv" with its dot, which is trimmed before the lookup.
            return _repairableVideoExtensions.ContainsKey(Path.GetExtension(filePath).TrimStart('.'));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetVideoRepairFilterFormat()
        {
            // Uses the dialog format "description|patterns" and lists the same six extensions as
            // the dictionary, so both must change together.
            return "Video Files (*.avi, *.divx, *.m2ts, *.m4v, *.mkv, *.mpeg4)|*.avi;*.divx;*.m2ts;*.m4v;*.mkv;*.mpeg4";
        }
    }
}
