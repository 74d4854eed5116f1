using System.Collections.Generic;

namespace AnyDataRecovery.Manager
{
    /// <summary>
    /// The category of a file by its upper-case extension with the dot (".JPG").
    /// </summary>
    public static class FileExtensionManager
    {
        public static readonly Dictionary<string, FileCategoryType> FileExtensionToFileCategoryType = Build();

        static Dictionary<string, FileCategoryType> Build()
        {
            var table = new Dictionary<string, FileCategoryType>();
            void Add(FileCategoryType type, params string[] extensions)
            {
                foreach (var extension in extensions)
                    table["." + extension] = type;
            }
            Add(FileCategoryType.PHOTO, "JPG", "JPEG", "PNG", "BMP", "GIF", "TIF", "TIFF", "WEBP", "HEIC", "ICO", "PSD", "CR2", "NEF", "ARW", "DNG");
            Add(FileCategoryType.VIDEO, "MP4", "AVI", "MOV", "MKV", "WMV", "FLV", "MPG", "MPEG", "3GP", "M4V", "RMVB", "TS");
            Add(FileCategoryType.AUDIO, "MP3", "WAV", "WMA", "AAC", "FLAC", "OGG", "M4A", "APE", "AMR");
            Add(FileCategoryType.DOCUMENT, "TXT", "DOC", "DOCX", "XLS", "XLSX", "PPT", "PPTX", "PDF", "RTF", "CSV", "ODT", "WPS");
            Add(FileCategoryType.MAIL, "PST", "OST", "EML", "MSG", "DBX", "MBOX");
            Add(FileCategoryType.WEBFILE, "HTM", "HTML", "MHT", "CSS", "JS", "PHP", "ASP", "ASPX", "XML");
            Add(FileCategoryType.ARCHIVE, "ZIP", "RAR", "7Z", "GZ", "TAR", "CAB", "ISO", "BZ2");
            return table;
        }
    }
}
