// Part of the engine stand-in: each found file's category (009's FolderType) from its extension, as the native engine sends it (see Program.cs).
using System;
using System.Collections.Generic;
using System.IO;
using DataRecoveryParser.Models;

namespace DataRecoveryEngine
{
    public static class FileCategories
    {
        static readonly Dictionary<string, FolderType> ByExtension = new Dictionary<string, FolderType>(StringComparer.OrdinalIgnoreCase);

        static FileCategories()
        {
            Add(FolderType.Photo, "jpg jpeg jpe png gif bmp tif tiff webp heic heif ico psd raw cr2 nef arw dng orf rw2 svg");
            Add(FolderType.Video, "mp4 m4v mov avi mkv wmv flv mpg mpeg m2ts mts ts 3gp webm divx rmvb rm vob");
            Add(FolderType.Document, "txt doc docx xls xlsx ppt pptx pdf rtf odt ods odp csv wps et dps xml json md log");
            Add(FolderType.Audio, "mp3 wav wma aac flac ogg m4a ape amr aiff mid midi opus");
            Add(FolderType.Archive, "zip rar 7z tar gz tgz bz2 xz cab iso lz lzma z");
            Add(FolderType.Mail, "eml msg pst ost mbox emlx dbx");
            Add(FolderType.WebFile, "htm html mht mhtml xhtml css js php asp aspx jsp");
        }

        static void Add(FolderType type, string extensions)
        {
            foreach (var extension in extensions.Split(' '))
                ByExtension[extension] = type;
        }

        /// <summary>
        /// Whether the file's category is in the scan's ScanFileTypes mask (002's DiskFileType: photo 0x1, video 0x2,
        /// audio 0x4, document 0x8, every other category 0x1000); 0 or 0xFFFF takes every file.
        /// </summary>
        public static bool InScanFileTypes(string fileName, uint mask)
        {
            if (mask == 0 || (mask & 0xFFFF) == 0xFFFF)
                return true;
            switch (Of(fileName))
            {
                case FolderType.Photo: return (mask & 0x1) != 0;
                case FolderType.Video: return (mask & 0x2) != 0;
                case FolderType.Audio: return (mask & 0x4) != 0;
                case FolderType.Document: return (mask & 0x8) != 0;
                default: return (mask & 0x1000) != 0;
            }
        }

        /// <summary>
        /// Photo, Video, Document, Audio, Archive, Mail or WebFile by the extension; NoExtension without one; Other else.
        /// </summary>
        public static FolderType Of(string fileName)
        {
            var extension = Path.GetExtension(fileName).TrimStart('.');
            if (extension.Length == 0)
                return FolderType.NoExtension;
            return ByExtension.TryGetValue(extension, out var type) ? type : FolderType.Other;
        }
    }
}
