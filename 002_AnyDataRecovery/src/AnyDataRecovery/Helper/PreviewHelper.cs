using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AnyDataRecovery.Models;
using AnyDataRecovery.ViewModels;
using AnyDataRecovery.Views;
using DataRecoveryParser;
using DataRecoveryParser.Helper;
using DataRecoveryParser.Models;

namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// The preview of the result screen: the window over the listed files, and each file's bytes
    /// from the preview engine as a temporary file that the image, text and media views open.
    /// </summary>
    public static class PreviewHelper
    {
        static string PreviewFolder => Path.Combine(Path.GetTempPath(), "AnyDataRecovery", "Preview");

        /// <summary>
        /// What the preview can show, by extension: the images WPF decodes, text, and the audio and
        /// video WPF's MediaElement plays.
        /// </summary>
        static readonly Dictionary<string, PreviewFormat> Formats = new Dictionary<string, PreviewFormat>
        {
            { "JPG", PreviewFormat.Image }, { "JPEG", PreviewFormat.Image }, { "PNG", PreviewFormat.Image }, { "BMP", PreviewFormat.Image },
            { "GIF", PreviewFormat.Image }, { "TIF", PreviewFormat.Image }, { "TIFF", PreviewFormat.Image }, { "ICO", PreviewFormat.Image },
            { "TXT", PreviewFormat.Text }, { "LOG", PreviewFormat.Text },
            { "MP3", PreviewFormat.Audio }, { "WAV", PreviewFormat.Audio }, { "WMA", PreviewFormat.Audio }, { "M4A", PreviewFormat.Audio },
            { "MP4", PreviewFormat.Video }, { "M4V", PreviewFormat.Video }, { "WMV", PreviewFormat.Video }, { "AVI", PreviewFormat.Video }, { "MOV", PreviewFormat.Video },
        };

        public static PreviewFormat GetPreviewFormat(DiskFile file)
        {
            return Formats.TryGetValue(file.Extension, out var format) ? format : PreviewFormat.None;
        }

        /// <summary>
        /// Opens the preview window on the selected file; the other listed files can be previewed,
        /// checked and recovered there too.
        /// </summary>
        public static void OpenPreview(IEnumerable<DiskFile> files, DiskFile selected)
        {
            var list = files?.Where(f => f != null).ToList() ?? new List<DiskFile>();
            if (selected != null && !list.Contains(selected))
                list.Insert(0, selected);
            if (list.Count == 0)
                return;
            ClearPreviewFiles();
            new ScanPreviewWindow(new ScanPreviewVM(list, selected)).ShowDialog();
            ClearPreviewFiles();
        }

        /// <summary>
        /// The temporary copies live only while the preview window shows them: a copy still open in a player stays
        /// until the next clear.
        /// </summary>
        public static void ClearPreviewFiles()
        {
            if (!Directory.Exists(PreviewFolder))
                return;
            foreach (string folder in Directory.GetDirectories(PreviewFolder))
            {
                try
                {
                    Directory.Delete(folder, true);
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                }
            }
        }

        /// <summary>
        /// Writes the file's bytes, as the engine reads them from the scanned partition, to a new
        /// temporary folder under the file's own name; null when the engine gives none.
        /// </summary>
        public static string RecoverToTempFile(DiskFile file)
        {
            var request = file.ToProtoBuf(DataParser.RecoverPartition ?? new DiskPartition(), null);
            if (request == null || NamedPipeDiskPreview.Instance.RecoverToBuffer(request, out byte[] bytes) != 1)
                return null;
            string path = PathHelper.GetValidFilePath(Path.Combine(PreviewFolder, Guid.NewGuid().ToString("N")), file.FileName, true);
            File.WriteAllBytes(path, bytes);
            return path;
        }
    }
}
