using System;
using System.Collections.Generic;
using System.Linq;
using AnyDataRecovery.Helper;
using DataRecoveryDLL;

namespace AnyDataRecovery.Manager
{
    /// <summary>
    /// The older screens' disk list over DiskManager's device list: every partition with a mount point, local and external
    /// ones apart, and the events that tell a partition was mounted or removed.
    /// </summary>
    public class adrDiskManager : IadrDiskManager
    {
        static readonly adrDiskManager _instance = new adrDiskManager();

        public static adrDiskManager GetInstance() => _instance;

        private adrDiskManager()
        {
            reflashDiskInfo();
        }

        public List<PartitionDataInfo> TotalPartitionDataInfos { get; private set; } = new List<PartitionDataInfo>();

        public List<adrPartitionDataInfo> LocalDiskPartitionDataInfos { get; private set; } = new List<adrPartitionDataInfo>();

        public List<adrPartitionDataInfo> ExternalDiskPartitionDataInfos { get; private set; } = new List<adrPartitionDataInfo>();

        public int LocalDiskCount => LocalDiskPartitionDataInfos.Count;

        public int ExternalDiskCount => ExternalDiskPartitionDataInfos.Count;

        public event DiskPartitionMountedHandler DiskPartitionMountedChanged;

        public event DiskPartitionRemovedHandler DiskPartitionRemovedChanged;

        /// <summary>
        /// Reads the device list again; a drive that came or went raises the mounted or removed event with its letter.
        /// </summary>
        public void reflashDiskInfo()
        {
            var before = TotalPartitionDataInfos.Select(p => p.DriveLetter).ToList();
            if (!DiskManager.Instance.UpdateDiskPartition())
                return;
            var partitions = (DiskManager.Instance.AllPartitons ?? new List<DataRecoveryParser.Models.DiskPartition>())
                .Where(p => !string.IsNullOrEmpty(p.MountPoint)).ToList();
            TotalPartitionDataInfos = partitions.Select(p => new PartitionDataInfo(p)).ToList();
            LocalDiskPartitionDataInfos = ToRows(partitions.Where(p => !p.IsExternal));
            ExternalDiskPartitionDataInfos = ToRows(partitions.Where(p => p.IsExternal));
            var after = TotalPartitionDataInfos.Select(p => p.DriveLetter).ToList();
            foreach (var letter in after.Except(before))
                DiskPartitionMountedChanged?.Invoke(this, letter);
            foreach (var letter in before.Except(after))
                DiskPartitionRemovedChanged?.Invoke(this, letter);
        }

        /// <summary>
        /// Tells the listeners that a partition was removed (sender and arguments as a device event gives them).
        /// </summary>
        public void USBDetechPartitionRemovedEvent(object sender, EventArgs e)
        {
            DiskPartitionRemovedChanged?.Invoke(this, null);
        }

        /// <summary>
        /// A size in bytes as text: 1536 gives "1.50 KB".
        /// </summary>
        public string diskParititionSize(double diskPartiSize)
        {
            string[] units = { "B", "KB", "MB", "GB", "TB" };
            int unit = 0;
            while (diskPartiSize >= 1024 && unit < units.Length - 1)
            {
                diskPartiSize /= 1024;
                unit++;
            }
            return string.Format("{0:0.00} {1}", diskPartiSize, units[unit]);
        }

        List<adrPartitionDataInfo> ToRows(IEnumerable<DataRecoveryParser.Models.DiskPartition> partitions)
        {
            return partitions.Select((p, i) => new adrPartitionDataInfo
            {
                Index = i,
                Name = p.Name ?? string.Empty,
                FileSystemType = p.PartitionFileType,
                IsSystemPartition = p.IsSystemPartition,
                DriveLetter = p.MountPoint,
                TotoalSize = diskParititionSize(p.TotalSize),
                FreeSize = diskParititionSize(p.FreeSize),
                AvailableRate = p.TotalSize == 0 ? 0 : (double)p.FreeSize / p.TotalSize,
                VolumeType = p.EnumVoumeType
            }).ToList();
        }
    }
}
