using System;
using DataRecoveryParser.Helper;
using DataRecoveryParser.Models;

namespace DataRecoveryDLL
{
    public enum ItemType
    {
        File,
        Folder
    }

    /// <summary>
    /// A found file or folder as the older screens read it.
    /// </summary>
    public interface IItemInfoBase
    {
        string Name { get; }
        ulong Size { get; }
        string FullPath { get; }
        ItemType Type { get; }
        IItemInfoBase ParentFolder { get; }
    }

    /// <summary>
    /// A file the scan found (a 009 DiskFile).
    /// </summary>
    public class FileDataInfo : IItemInfoBase
    {
        public FileDataInfo(DiskFile file, IItemInfoBase parentFolder = null)
        {
            File = file;
            ParentFolder = parentFolder;
        }

        public DiskFile File { get; }

        public string Name => File.FileName;

        public ulong Size => File.Size ?? 0;

        public string FullPath => File.FullPath;

        public ItemType Type => ItemType.File;

        public IItemInfoBase ParentFolder { get; }

        public DateTime? CreateTime => DataParseHelper.TimestampToDataTime(File.Create_time);

        public DateTime? ModifyTime => DataParseHelper.TimestampToDataTime(File.Modify_time);
    }

    /// <summary>
    /// A folder of the scan result (a 009 DiskFolder); the partition's root folder has no parent but "Root".
    /// </summary>
    public class FolderDataInfo : IItemInfoBase
    {
        public FolderDataInfo(string name, string fullPath, IItemInfoBase parentFolder, bool isPartitionRoot)
        {
            Name = name;
            FullPath = fullPath;
            ParentFolder = parentFolder;
            IsPartitionRoot = isPartitionRoot;
        }

        public string Name { get; }

        public ulong Size => 0;

        public string FullPath { get; }

        public ItemType Type => ItemType.Folder;

        public IItemInfoBase ParentFolder { get; }

        public bool IsPartitionRoot { get; }
    }
}
