/*
 * Holds one file's state in a repair workflow: its source path, where a repaired copy goes, decode
 * results, preview images and a checked flag. Name, FileName, Extension, IsMkv and IsJpg are all
 * computed from FilePath on each read, so changing FilePath changes them at once. IsHasRepaired
 * also checks the disk on every read. The settable properties only store and return their fields,
 * with no validation and no change notification raised by these setters.
 */
namespace AnyDataRecovery.Models
{
    using DataRecoveryParser.Models;
    using System.Windows;
    using System.Windows.Media;

    public class FileRepair : BindBase
    {
        private static int idCounter;
        private int id;
        private string filePath;
        private string repairPath;
        private bool canDecode;
        private Size repairImageSize;
        private long fileSize;
        private FileDecode fileDecode;
        private bool canCacheFile;
        private ImageSource sourceImage;
        private ImageSource repairImage;
        private RepairType repairType;
        private string repairMatchFile;
        private bool isChecked;

        public int Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }

        public string Name
        {
            get
            {
                // Drops the folder and only the last extension: "C:\scans\clip.part.mkv" gives
                // "clip.part". A null FilePath gives null.
                return System.IO.Path.GetFileNameWithoutExtension(this.filePath);
            }
        }

        public bool IsMkv
        {
            get
            {
                // A plain equality test is enough because Extension is already upper-cased, so
                // both "movie.mkv" and "movie.MKV" count.
                return this.Extension == "MKV";
            }
        }

        public bool IsJpg
        {
            get
            {
                // Both spellings are accepted: "a.jpeg" yields "JPEG" and passes the second test.
                return this.Extension == "JPG" || this.Extension == "JPEG";
            }
        }

        /// <summary>
        /// Upper case without the dot, as DiskBase.Extension.
        /// </summary>
        public string Extension
        {
            get
            {
                // Invariant upper-casing keeps the result the same under any user culture.
                // TrimStart then removes every leading dot, so ".jpg" becomes "JPG" and the result
                // never starts with a dot.
                return DataRecoveryParser.Helper.PathHelper.GetExtension(this.filePath).ToUpperInvariant().TrimStart('.');
            }
        }

        public string FileName
        {
            get
            {
                // Unlike Name, this keeps the extension: "C:\scans\clip.mkv" gives "clip.mkv".
                return System.IO.Path.GetFileName(this.filePath);
            }
        }

        public string FilePath
        {
            get
            {
                return this.filePath;
            }
            set
            {
                this.filePath = value;
            }
        }

        public string RepairPath
        {
            get
            {
                return this.repairPath;
            }
            set
            {
                this.repairPath = value;
            }
        }

        public string EnhancedPath
        {
            get
            {
                return null;
            }
        }

        public string MergedPath
        {
            get
            {
                return null;
            }
        }

        public bool IsHasRepaired
        {
            get
            {
                // The string is tested first, so File.Exists is only asked about a real path. The
                // answer reflects the disk at the moment of reading: if the repaired file is
                // deleted, this turns false without any setter being called.
                return !string.IsNullOrEmpty(this.RepairPath) && System.IO.File.Exists(this.RepairPath);
            }
        }

        public bool IsHasEnhanced
        {
            get
            {
                return !string.IsNullOrEmpty(this.EnhancedPath) && System.IO.File.Exists(this.EnhancedPath);
            }
        }

        public bool IsHasMerged
        {
            get
            {
                return !string.IsNullOrEmpty(this.MergedPath) && System.IO.File.Exists(this.MergedPath);
            }
        }

        public bool CanDecode
        {
            get
            {
                return this.canDecode;
            }
            set
            {
                this.canDecode = value;
            }
        }

        public Size RepairImageSize
        {
            get
            {
                return this.repairImageSize;
            }
            set
            {
                // Stays 0 by 0, the struct's default, until assigned.
                this.repairImageSize = value;
            }
        }

        public long FileSize
        {
            get
            {
                return this.fileSize;
            }
            set
            {
                // This is a stored value, not read from the file at FilePath, so it can differ
                // from the size on disk.
                this.fileSize = value;
            }
        }

        public FileDecode FileDecode
        {
            get
            {
                return this.fileDecode;
            }
            set
            {
                this.fileDecode = value;
            }
        }

        public bool CanCacheFile
        {
            get
            {
                return this.canCacheFile;
            }
            set
            {
                this.canCacheFile = value;
            }
        }

        public ImageSource SourceImage
        {
            get
            {
                return this.sourceImage;
            }
            set
            {
                this.sourceImage = value;
            }
        }

        public ImageSource RepairImage
        {
            get
            {
                return this.repairImage;
            }
            set
            {
                this.repairImage = value;
            }
        }

        public RepairType RepairType
        {
            get
            {
                return this.repairType;
            }
            set
            {
                this.repairType = value;
            }
        }

        public string RepairMatchFile
        {
            get
            {
                return this.repairMatchFile;
            }
            set
            {
                this.repairMatchFile = value;
            }
        }

        public bool IsChecked
        {
            get
            {
                return this.isChecked;
            }
            set
            {
                this.isChecked = value;
            }
        }

        public FileRepair()
        {
        }
    }
}
