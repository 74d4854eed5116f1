/*
 * Sets up a NamedPipeBase subclass for disk enumeration: helper process name, read and write pipe
 * names, the working directory as arguments and a 32 MiB receive buffer, with one shared instance
 * from Instance. GetDiskInfo sends four requests through GetPartitionInfo, turns each string row
 * into a DiskPartition or Disk by enum index, attaches native partitions to disks and passes every
 * list to ReturnValue. The three methods after it each send one request about a single partition
 * and parse the first row returned.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Security;
using AnyDataRecovery.Language;
using DataRecoveryParser;
using DataRecoveryParser.Models;

namespace AnyDataRecovery.Helper
{
    public class NamedPipeDiskEnum : NamedPipeBase
    {
        public override string ProcessName
        {
            get
            {
                return "NamedPipeDiskEnum.exe";
            }
        }

        public override string WritePipeName
        {
            get
            {
                return "AnyDataRecoveryDiskEnumWrite";
            }
        }

        public override string ReadPipeName
        {
            get
            {
                return "AnyDataRecoveryDiskEnumRead";
            }
        }

        public override string Arguments
        {
            get
            {
                // The process's current working directory when the property is read, which need
                // not be the executable's folder.
                return Environment.CurrentDirectory;
            }
        }

        public override uint ReveiveBufferSize
        {
            get
            {
                // 65536 * 512 = 33,554,432 bytes (32 MiB), computed as int, which fits, then
                // widened to uint.
                return (UInt16.MaxValue + 1) * 512;
            }

        }

        private static readonly object _objSingleton = new object();
        private static NamedPipeDiskEnum _instance;

        /// <summary>
        /// Created lazily under the lock, so concurrent first reads share one object.
        /// </summary>
        public static NamedPipeDiskEnum Instance
        {
            get
            {
                lock (_objSingleton)
                    return _instance ?? (_instance = new NamedPipeDiskEnum());
            }
        }

        private NamedPipeDiskEnum()
        {
        }

        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        [SuppressUnmanagedCodeSecurity]
        public Tuple<List<Disk>, List<DiskPartition>, List<DiskPartition>, List<DiskPartition>> GetDiskInfo(out string error, out string errors, out bool enableTRIM)
        {
            List<Disk> disks = new List<Disk>();
            List<DiskPartition> nativePartitions = new List<DiskPartition>();
            List<DiskPartition> mirrorPartitions = new List<DiskPartition>();
            List<DiskPartition> vdiPartitions = new List<DiskPartition>();

            int errorCode = 0;

            // Each row is a string array indexed by PartionEnum, and only rows whose NativeDisk
            // field is exactly "true" are kept.
            foreach (var item in GetPartitionInfo((int)NPDCode.NPD_GETALLPARTITIONSINFO, 0, 1))
            {
                // Numeric fields go through Convert and flags through bool.Parse, so a malformed
                // field throws out of GetDiskInfo. DiskLetter is the first character of the Disk
                // field, e.g. "C:\" gives 'C'. ClusterSize keeps only its digits, so "4096 bytes"
                // gives 4096, while a value with no digits throws. IsBitLocker is true for any
                // Bitlocker code other than BITLOCKER_TYPE_NULL.
                if (item[(int)PartionEnum.NativeDisk] == "true")
                    nativePartitions.Add(new DiskPartition()
                    {
                        DiskLetter = item[(int)PartionEnum.Disk][0],
                        Disk = item[(int)PartionEnum.Disk],
                        Volume = item[(int)PartionEnum.Volume],
                        FileSystem = item[(int)PartionEnum.FileSys],
                        Description = item[(int)PartionEnum.FilesysDesc],
                        UsedSize = Convert.ToUInt64(item[(int)PartionEnum.UsedSpace]),
                        FreespaceSize = Convert.ToUInt64(item[(int)PartionEnum.FreeSpace]),
                        Bootable = item[(int)PartionEnum.Bootable],
                        StartOffset = Convert.ToUInt64(item[(int)PartionEnum.StartOfs]),
                        EndOffset = Convert.ToUInt64(item[(int)PartionEnum.EndOfs]),
                        OtherOSBlockSize = (uint)Convert.ToInt32(System.Text.RegularExpressions.Regex.Replace(item[(int)PartionEnum.ClusterSize], @"[^0-9]", "")),
                        DiskType = item[(int)PartionEnum.DiskType],
                        IsDamaged = bool.Parse(item[(int)PartionEnum.IsDamaged]),
                        IsRemovableDisk = bool.Parse(item[(int)PartionEnum.IsRemovableDisk]),
                        IsBitLocker = UInt32.Parse(item[(int)PartionEnum.Bitlocker]) != (uint)PartitionItem.BitlockerType.BITLOCKER_TYPE_NULL,
                        PartNumber = NamedPipeDiskEnum.Instance.GetPartNumber(item[(int)PartionEnum.Volume])
                    });
            }

            //imdisk
            foreach (var item in GetPartitionInfo((int)NPDCode.NPD_GETALLMIRRORVOLUMEINFO, 1, 1))
            {
                // Mirror rows are filtered on IsMirrorVolume instead and fill the same fields
                // except IsBitLocker and PartNumber, which are not set here.
                if (item[(int)PartionEnum.IsMirrorVolume] == "true")
                    mirrorPartitions.Add(new DiskPartition()
                    {
                        DiskLetter = item[(int)PartionEnum.Disk][0],
                        Disk = item[(int)PartionEnum.Disk],
                        Volume = item[(int)PartionEnum.Volume],
                        FileSystem = item[(int)PartionEnum.FileSys],
                        Description = item[(int)PartionEnum.FilesysDesc],
                        UsedSize = Convert.ToUInt64(item[(int)PartionEnum.UsedSpace]),
                        FreespaceSize = Convert.ToUInt64(item[(int)PartionEnum.FreeSpace]),
                        Bootable = item[(int)PartionEnum.Bootable],
                        StartOffset = Convert.ToUInt64(item[(int)PartionEnum.StartOfs]),
                        EndOffset = Convert.ToUInt64(item[(int)PartionEnum.EndOfs]),
                        OtherOSBlockSize = (uint)Convert.ToInt32(System.Text.RegularExpressions.Regex.Replace(item[(int)PartionEnum.ClusterSize], @"[^0-9]", "")),
                        DiskType = item[(int)PartionEnum.DiskType],
                        IsDamaged = bool.Parse(item[(int)PartionEnum.IsDamaged]),
                        IsRemovableDisk = bool.Parse(item[(int)PartionEnum.IsRemovableDisk]),
                    });
            }

            //vdi
            foreach (var item in GetPartitionInfo((int)NPDCode.NPD_GETALLVDIINFO, 1, 1))
            {
                // VDI rows are also filtered on the IsMirrorVolume field; besides the BitLocker
                // flag they copy MirrorDisk and MirrorVolume, but set no PartNumber.
                if (item[(int)PartionEnum.IsMirrorVolume] == "true")
                    vdiPartitions.Add(new DiskPartition()
                    {
                        DiskLetter = item[(int)PartionEnum.Disk][0],
                        Disk = item[(int)PartionEnum.Disk],
                        Volume = item[(int)PartionEnum.Volume],
                        FileSystem = item[(int)PartionEnum.FileSys],
                        Description = item[(int)PartionEnum.FilesysDesc],
                        UsedSize = Convert.ToUInt64(item[(int)PartionEnum.UsedSpace]),
                        FreespaceSize = Convert.ToUInt64(item[(int)PartionEnum.FreeSpace]),
                        Bootable = item[(int)PartionEnum.Bootable],
                        StartOffset = Convert.ToUInt64(item[(int)PartionEnum.StartOfs]),
                        EndOffset = Convert.ToUInt64(item[(int)PartionEnum.EndOfs]),
                        OtherOSBlockSize = (uint)Convert.ToInt32(System.Text.RegularExpressions.Regex.Replace(item[(int)PartionEnum.ClusterSize], @"[^0-9]", "")),
                        DiskType = item[(int)PartionEnum.DiskType],
                        IsDamaged = bool.Parse(item[(int)PartionEnum.IsDamaged]),
                        IsRemovableDisk = bool.Parse(item[(int)PartionEnum.IsRemovableDisk]),
                        IsBitLocker = UInt32.Parse(item[(int)PartionEnum.Bitlocker]) != (uint)PartitionItem.BitlockerType.BITLOCKER_TYPE_NULL,
                        MirrorDisk = item[(int)PartionEnum.MirrorDisk],
                        MirrorVolume = item[(int)PartionEnum.MirrorVolume],
                    });
            }

            foreach (var item in GetPartitionInfo((int)NPDCode.NPD_GETALLDISKSINFO, 0, 0))
            {
                // Disk rows are indexed by DiskEnum. An empty serial number is replaced by the
                // local time read as a 12-digit yyMMddHHmmss number, so it changes from second to
                // second and is not tied to the disk; ToLocalTime leaves DateTime.Now unchanged.
                // IsRemovable uses Convert.ToBoolean, which accepts "True" or "false" in any case
                // and maps null to false, unlike bool.Parse on partitions.
                disks.Add(new Disk()
                {
                    Letter = item[(int)DiskEnum.Disk],
                    DiskNumber = Convert.ToInt32(item[(int)DiskEnum.DiskNum]),
                    DeviceID = item[(int)DiskEnum.DeviceID],
                    Description = item[(int)DiskEnum.DiskDescription],
                    MediaType = item[(int)DiskEnum.MediaType],
                    SectorSize = item[(int)DiskEnum.SectorSize],
                    Size = item[(int)DiskEnum.Size],
                    DiskSize = item[(int)DiskEnum.DiskSize],
                    SerialNumber = string.IsNullOrEmpty(item[(int)DiskEnum.SerialNumber]) ? Convert.ToUInt64(DateTime.Now.ToLocalTime().ToString("yyMMddHHmmss")) : Convert.ToUInt64(item[(int)DiskEnum.SerialNumber]),
                    Status = item[(int)DiskEnum.DiskStatus],
                    IsRemovable = Convert.ToBoolean(item[(int)DiskEnum.IsRemovable]),
                    Technology = item[(int)DiskEnum.Technology],
                    DiskHealth = item[(int)DiskEnum.DiskInfo]
                });
            }

            disks.ForEach(p =>
            {
                // Only native partitions are attached, matched by a drive letter computed as 'A'
                // plus DiskNumber: disk 0 takes partitions whose Disk starts with 'A', disk 2
                // those starting with 'C'. Mirror and VDI partitions reach the caller only through
                // ReturnValue.
                p.DiskPartitions = nativePartitions.FindAll(o => o.DiskLetter.Equals((char)((int)'A' + p.DiskNumber)));
            });

            // errorCode is still 0 here; ReturnValue assigns the out parameters, and its result is
            // returned as is.
            return ReturnValue(out error, out errors, out enableTRIM, nativePartitions, mirrorPartitions, vdiPartitions, disks, errorCode);
        }

        public PartitionFileSystem GetPartitionFileSystem(DiskPartition part)
        {
            // A null part gives Unknown without a pipe call; otherwise the FileSystem string is
            // sent, and the first field of the first returned row is read as a number and cast to
            // PartitionFileSystem.
            if (part == null)
                return PartitionFileSystem.Unknown;

            return (PartitionFileSystem)Convert.ToUInt32(GetPartitionInfo((int)NPDCode.NPD_GETPARTITIONSYSFILE, 1, part.FileSystem, 1)[0][0]);
        }

        public bool IsExistPartition(DiskPartition part)
        {
            // Sends the partition's FileSystem string and reads the first field of the first row
            // as a boolean.
            return Convert.ToBoolean(GetPartitionInfo((int)NPDCode.NPD_GETPARTITIONSTATUS, 1, part.FileSystem, 1)[0][0]);
        }

        public DiskPartition GetBitlockPartition(DiskPartition part)
        {
            // Sends the Volume; in the first returned row, field 0 is a success flag and the rest
            // is read at PartionEnum positions.
            string[] strings = GetPartitionInfo((int)NPDCode.NPD_GETBITLOCKERPARTITIONINFO, 1, part.Volume, 0)[0];

            if (Convert.ToBoolean(strings[0]))
            {
                return new DiskPartition()
                {
                    //From tbTablePartition
                    Disk = strings[(int)PartionEnum.Disk],

                    //From tbPartition
                    Volume = strings[(int)PartionEnum.Volume],
                    StartOffset = Convert.ToUInt64(strings[(int)PartionEnum.StartOfs]),
                    EndOffset = Convert.ToUInt64(strings[(int)PartionEnum.EndOfs]),
                };
            }

            // When the flag is false, no partition is built and the caller gets null.
            return null;
        }
    }
}
