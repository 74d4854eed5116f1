using System.Collections.Generic;
using System.IO;
using AnyDataRecovery.Models;
using TS.Utils;

namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// Saves repaired files to a folder the user chooses.
    /// </summary>
    public static class FileExportHelper
    {
        /// <summary>
        /// Asks for a folder and copies each file's repaired copy there under its own name (a number is added when
        /// the name is taken). Gives the number of files copied; 0 when there is nothing to export or no folder is
        /// chosen.
        /// </summary>
        public static int ExportFiles(int sourceId, List<PreviewRepairFile> files, RepairAction action)
        {
            if (files == null || files.Count == 0)
                return 0;
            string folder;
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return 0;
                folder = dialog.SelectedPath;
            }
            return ExportFiles(files, folder, sourceId);
        }

        public static int ExportFiles(List<PreviewRepairFile> files, string folder, int sourceId)
        {
            int count = 0;
            foreach (var file in files)
            {
                var source = file.File?.RepairPath;
                if (string.IsNullOrEmpty(source) || !File.Exists(source))
                    continue;
                var target = Path.Combine(folder, Path.GetFileName(source));
                for (int i = 1; File.Exists(target); i++)
                    target = Path.Combine(folder, Path.GetFileNameWithoutExtension(source) + "(" + i + ")" + Path.GetExtension(source));
                File.Copy(source, target);
                count++;
            }
            LogHelper.WriteLog("export of " + sourceId + ": " + count + " file(s) to " + folder);
            return count;
        }
    }
}
