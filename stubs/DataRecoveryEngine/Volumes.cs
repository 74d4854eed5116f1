// Part of the engine stand-in: this machine's volumes as 009's protobuf DiskWrapper (see Program.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using DataRecoveryParser.Helper;
using DataRecoveryParser.Models;

namespace DataRecoveryEngine
{
    public static class Volumes
    {
        /// <summary>
        /// One disk and one partition per ready volume; a volume's disk has its index.
        /// </summary>
        public static DiskWrapper List()
        {
            var wrapper = new DiskWrapper { Disks = new List<Disk>(), Volumes = new List<DiskPartition>() };
            var windows = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
            var system = string.IsNullOrEmpty(windows) ? "/" : Path.GetPathRoot(windows);
            foreach (var drive in DriveInfo.GetDrives().Where(d => d.IsReady && (d.DriveType == DriveType.Fixed || d.DriveType == DriveType.Removable)))
            {
                int index = wrapper.Disks.Count;
                bool external = drive.DriveType == DriveType.Removable;
                wrapper.Disks.Add(new Disk
                {
                    Uuid = Uuid("disk:" + drive.Name),
                    DeviceId = drive.Name,
                    Index = index,
                    TotalSize = (ulong)drive.TotalSize,
                    Name = drive.VolumeLabel,
                    IsExternal = external,
                    DiskType = external ? DiskType.FLASH : DiskType.HDD,
                    DiskDeviceType = DiskDeviceType.DEV_DISK,
                    DiskPTType = DiskPTType.GPT,
                });
                wrapper.Volumes.Add(new DiskPartition
                {
                    Uuid = Uuid(drive.Name),
                    DeviceId = drive.Name,
                    CanRead = true,
                    SystemType = FileSystem(drive.DriveFormat),
                    Name = drive.VolumeLabel ?? string.Empty,
                    PartitionIndex = 1,
                    MountPoint = drive.Name,
                    TotalSize = (ulong)drive.TotalSize,
                    FreeSize = (ulong)drive.TotalFreeSpace,
                    BlockSize = 4096,
                    IsSystemPartition = string.Equals(drive.Name, system, StringComparison.OrdinalIgnoreCase),
                    DiskIndex = index,
                    IsExternal = external,
                    DiskType = external ? DiskType.FLASH : DiskType.HDD,
                    DiskDeviceType = DiskDeviceType.DEV_DISK,
                    VoumeType = VolumeType.SP_EXIST,
                    MediaAttribute = external ? DiskMediaAttribute.DMA_REMOVEABLE : DiskMediaAttribute.DMA_FIXED,
                });
            }
            return wrapper;
        }

        /// <summary>
        /// A stable id for a volume: the same mount point always gives the same id.
        /// </summary>
        public static string Uuid(string name)
        {
            using (var md5 = MD5.Create())
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(name))).ToString();
        }

        internal static FileSystemType FileSystem(string format)
        {
            switch ((format ?? string.Empty).ToLowerInvariant())
            {
                case "ntfs": return FileSystemType.FILESYSTEM_NTFS;
                case "fat": case "fat16": return FileSystemType.FILESYSTEM_FAT16;
                case "fat32": case "vfat": case "msdos": return FileSystemType.FILESYSTEM_FAT32;
                case "exfat": return FileSystemType.FILESYSTEM_EXFAT;
                case "ext2": return FileSystemType.FILESYSTEM_EXT2;
                case "ext3": return FileSystemType.FILESYSTEM_EXT3;
                case "ext": case "ext4": return FileSystemType.FILESYSTEM_EXT4;
                case "refs": return FileSystemType.FILESYSTEM_REFS;
                case "btrfs": return FileSystemType.FILESYSTEM_BTRFS;
                case "hfs": case "hfsplus": return FileSystemType.FILESYSTEM_HFS;
                case "apfs": return FileSystemType.FILESYSTEM_APFS;
                default: return FileSystemType.FILESYSTEM_UNKNOWN;
            }
        }
    }
}
