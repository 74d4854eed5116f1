using System;
using System.IO;

namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// Where the repair helpers keep their settings and logs, and the repaired files wait for export.
    /// </summary>
    public static class RepairConsts
    {
        public static string RepairFilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "AnyDataRecovery", "Repair");
    }
}
