using System;
using System.Globalization;
using DataRecoveryParser.Models;

namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// Fills an archive entry's size and modification time from the text of an archive listing
    /// (CmdHelper.RunArchiveOut).
    /// </summary>
    internal static class Utils
    {
        public static void SetFileLengthAndLastModifyTime(DiskBase disk, string length, string lastModifyTime, Type[] types)
        {
            if (ulong.TryParse(length, out ulong size))
            {
                disk.Size = size;
            }
            if (DateTime.TryParse(lastModifyTime, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out DateTime time))
            {
                disk.Modify_time = new DateTimeOffset(time).ToUnixTimeSeconds();
            }
        }
    }
}
