/*
 * Extension methods on byte arrays that turn buffers into model objects, mostly by handing them to
 * SerializableHelper.Derialize. ParseDeviceInfo does the most work. It filters the deserialized
 * partition list, then splits the kept partitions into an internal list and an external list. It
 * also stamps each partition with a PartitionType and gives lost or unmounted ones a made-up mount
 * point. Streaming file buffers are not parsed here but handed to DataParseHelper, either queued
 * or parsed at once, and NAS file data goes to it the same way.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataRecoveryParser.Helper;
using DataRecoveryParser.Models;

namespace DataRecoveryParser
{
    public static partial class DataParser
    {
		/// <summary>
        /// 解析磁盘信息
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="enableTRIM"></param>
        public static Tuple<List<Disk>, List<DiskPartition>, List<DiskPartition>, List<DiskPartition>> ParseDeviceInfo(this byte[] buffer,out bool enableTRIM)
        {
			// Set before any early return, so the out value is defined even when the method
			// returns null.
			enableTRIM = false;
            if (buffer == null) return null;

            // These counters are shared by all four lists below, so lost partitions are numbered
            // first on internal and then on external disks in one sequence, and unmounted ones
            // likewise; as bytes they wrap to 0 after 255.
            byte lostIndex = 1;
            byte unmountIndex = 1;
            // A null result or a null Volumes list ends parsing with a null tuple.
            var wrapper = SerializableHelper.Derialize<DiskWrapper>(buffer);
            if (wrapper == null || wrapper.Volumes == null) return null;
            // Only the value 1 means enabled; 0 or any other value leaves TRIM reported as off.
            enableTRIM = wrapper.SystemTrimStatus == 1;

            var keptVolumes = new List<DiskPartition>();
            foreach (var volume in wrapper.Volumes)
            {
                // SP_WRE volumes formatted as HFS, APFS or EXT2/3/4 are kept at once and skip
                // every filter below, including the one that drops all other SP_WRE volumes.
                if (volume.VoumeType == VolumeType.SP_WRE && (volume.SystemType == FileSystemType.FILESYSTEM_HFS || volume.SystemType == FileSystemType.FILESYSTEM_APFS ||
                    volume.SystemType == FileSystemType.FILESYSTEM_EXT2 || volume.SystemType == FileSystemType.FILESYSTEM_EXT3 || volume.SystemType == FileSystemType.FILESYSTEM_EXT4))
                {
                    keptVolumes.Add(volume);
                    continue;
                }

                // From here on, a volume needs a non-blank DeviceId to be kept.
                if (string.IsNullOrWhiteSpace(volume.DeviceId)) continue;
                if (string.IsNullOrWhiteSpace(volume.DeviceId) && volume.TotalSize == 0) continue; //未格式化分区
                // A volume with a negative disk index and zero size is dropped.
                if (volume.DiskIndex < 0 && volume.TotalSize == 0) continue;
                if (volume.VoumeType == VolumeType.SP_OEM || volume.VoumeType == VolumeType.SP_WRE || volume.VoumeType == VolumeType.SP_MSR) continue;//非IOS/非Mac/非MSR
                // An ESP volume is kept only when it is both on an external disk and mounted.
                if (volume.VoumeType == VolumeType.SP_ESP && (!volume.IsExternal || string.IsNullOrWhiteSpace(volume.MountPoint))) continue;//Windows引导分区
                // Sizes are in bytes, so a volume under 400 MiB with 25–30 MiB used is dropped;
                // for example, total 300 MiB with 272 MiB free gives 28 MiB used and is dropped.
                if ((volume.TotalSize < 419430400 && volume.TotalSize - volume.FreeSize >= 26214400 && volume.TotalSize - volume.FreeSize <= 31457280))//Windows恢复分区
                    continue;
                // Unknown-format volumes under 16 MiB are dropped unless they are lost partitions.
                if (volume.SystemType == FileSystemType.FILESYSTEM_UNKNOWN && !volume.IsLostPartition && volume.TotalSize < 16777216)
                    continue;
                // For unknown or lost volumes, the first group of conditions is true unless the
                // offset is below 128 MiB and the size is over 128 MiB, and the second is true
                // unless the offset is above 128 MiB and the size is over 100 MiB; both must hold
                // to drop. For example, a lost 110 MiB volume at offset 1 GiB is kept, one at
                // offset 64 MiB is dropped, and one at exactly 128 MiB is always dropped.
                if ((volume.SystemType == FileSystemType.FILESYSTEM_UNKNOWN || volume.IsLostPartition)
                    && (volume.DiskOffset >= 134217728 || volume.TotalSize <= 134217728)
                    && (volume.DiskOffset <= 134217728 || volume.TotalSize <= 104857600)) continue;
                // Lost partitions under 100 MiB are dropped.
                if (volume.IsLostPartition && volume.TotalSize < 104857600) continue;//丢失分区过滤掉小于100M的分区

                keptVolumes.Add(volume);
            }
            // The returned Volumes list holds only kept partitions, and the queries below change
            // these same objects, so their new types and mount points show here too.
            wrapper.Volumes = keptVolumes;

            //本地系统未丢失分区, 非外置硬盘且有挂载点
            var internalSysteMounts = wrapper.Volumes.Where(p => !p.IsExternal && (!string.IsNullOrWhiteSpace(p.MountPoint) || p.IsLostPartition)).OrderBy(p => p.IsLostPartition).ThenByDescending(p => p.IsSystemPartition).ThenBy(p => p.MountPoint).Select(p =>
                {
                    // Ordering puts mounted before lost and system first, then sorts by mount
                    // point; because the system check comes first, a partition that is both system
                    // and lost keeps its mount point and gets no LostIndex.
                    if (p.IsSystemPartition) p.PartitionType = DiskPartitionType.System;
                    else if (p.IsLostPartition) //丢失分区
                    {
                        // A lost partition's name is cleared and it gets a mount point like
                        // "LostPartition-2:" for the second lost partition numbered.
                        p.PartitionType = DiskPartitionType.LocalLost;
                        p.Name = string.Empty;
                        p.LostIndex = lostIndex++; p.MountPoint = string.Format("LostPartition-{0}:", p.LostIndex);
                    }
                    else p.PartitionType = p.SystemType == FileSystemType.FILESYSTEM_UNKNOWN ? DiskPartitionType.LocalUnknow : DiskPartitionType.Local;
                    return p;
                }).ToList();

            //本地系统未激活的分区, 非外置硬盘 
            var internalUnActives = wrapper.Volumes.Where(p => !p.IsExternal && string.IsNullOrWhiteSpace(p.MountPoint) && !p.IsLostPartition).OrderByDescending(p => p.IsSystemPartition).ThenBy(p => p.DiskIndex).ThenBy(p => p.PartitionIndex).Select(p =>
            {
                // Unmounted internal partitions are always LocalUnknow, whatever their file
                // system.
                p.PartitionType = DiskPartitionType.LocalUnknow;
                // A null or whitespace name becomes an empty string.
                p.Name = string.IsNullOrWhiteSpace(p.Name) ? string.Empty : p.Name;
                // For example, the first unmounted partition gets "UnmountedPartition-1:".
                p.UnmountedIndex = unmountIndex++; p.MountPoint = string.Format("UnmountedPartition-{0}:", p.UnmountedIndex);
                p.IsUnmountedPartition = true;
                return p;
            });
            // The Select above is lazy, so its lambda and the unmountIndex increments run here, as
            // AddRange enumerates; unmounted partitions follow the mounted and lost ones in the
            // list.
            internalSysteMounts?.AddRange(internalUnActives);

            //外部磁盘未丢失分区，外置硬盘且有挂载点，相机也有可能不挂载
            var externalDiskMounts = wrapper.Volumes.Where(p => p.IsExternal && (!string.IsNullOrWhiteSpace(p.MountPoint) || p.IsLostPartition)).OrderBy(p => p.IsLostPartition).ThenByDescending(p => p.IsSystemPartition).ThenBy(p => p.MountPoint).Select(p =>
                {
                    // External disks have no System branch, and their lost numbering continues
                    // after the internal ones: with two internal lost partitions, the first
                    // external one becomes "LostPartition-3:".
                    if (p.IsLostPartition) //丢失分区
                    {
                        p.PartitionType = DiskPartitionType.ExternalLost;
                        p.Name = string.Empty;
                        p.LostIndex = lostIndex++; p.MountPoint = string.Format("LostPartition-{0}:", p.LostIndex);
                    }
                    else p.PartitionType = p.DiskDeviceType == DiskDeviceType.DEV_CAMERA ? DiskPartitionType.Camera : p.SystemType == FileSystemType.FILESYSTEM_UNKNOWN ? DiskPartitionType.ExternalUnknow : DiskPartitionType.External;
                    return p;
                }).ToList();

            //外部系统未激活的分区, 外置硬盘
            var externalDiskUnActives = wrapper.Volumes.Where(p => p.IsExternal && string.IsNullOrWhiteSpace(p.MountPoint) && !p.IsLostPartition).OrderByDescending(p => p.IsSystemPartition).ThenBy(p => p.DiskIndex).ThenBy(p => p.PartitionIndex).Select(p =>
            {
                // A camera device wins over an unknown file system; unlike internal unmounted
                // partitions, a known file system here gives External.
                p.PartitionType = p.DiskDeviceType == DiskDeviceType.DEV_CAMERA ? DiskPartitionType.Camera : p.SystemType == FileSystemType.FILESYSTEM_UNKNOWN ? DiskPartitionType.ExternalUnknow : DiskPartitionType.External;
                p.Name = string.IsNullOrWhiteSpace(p.Name) ? string.Empty : p.Name;
                p.UnmountedIndex = unmountIndex++; p.MountPoint = string.Format("UnmountedPartition-{0}:", p.UnmountedIndex);
                p.IsUnmountedPartition = true;
                return p;
            });
            // As above, enumeration and numbering happen here, once all external mounted and lost
            // partitions are numbered.
            externalDiskMounts?.AddRange(externalDiskUnActives);
			
            // Returns, in order, the disks, all kept volumes, the internal display list and the
            // external display list.
            return Tuple.Create(wrapper.Disks, wrapper.Volumes, internalSysteMounts, externalDiskMounts);
        }

        /// <summary>
        /// 实时解析
        /// </summary>
        /// <param name="buffer"></param>
        public static void ParseBufferAsync(this byte[] buffer)
        {
            // A null buffer is ignored.
            if (buffer == null) return;
            // Only queues the buffer; it is parsed after this call returns.
            DataParseHelper.AddBufferToQueue(buffer);
        }

        /// <summary>
        /// 实时解析
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="isBaseFilter"></param>
        public static void ParseBufferSync(this byte[] buffer, bool isBaseFilter)
        {
            if (buffer == null) return;
            // Parses on the calling thread before returning, passing isBaseFilter through.
            DataParseHelper.ParseBuffer(buffer, isBaseFilter);
        }

        /// <summary>
        /// 当前选中的分区信息
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public static DiskPartition ParsePartition(this byte[] buffer)
        {
            // Unlike ParseDeviceInfo, there is no null check here; the buffer goes straight to
            // Derialize.
            return SerializableHelper.Derialize<DiskPartition>(buffer);
        }

        /// <summary>
        /// 进度条和剩余文件总数
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public static ProgressInfo ParseProgress(this byte[] buffer)
        {
            return SerializableHelper.Derialize<ProgressInfo>(buffer);
        }

        /// <summary>
        /// 扫描结果
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public static ScanResult ParseScanResult(this byte[] buffer)
        {
            return SerializableHelper.Derialize<ScanResult>(buffer);
        }

        /// <summary>
        /// 解析部分文件消息
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public static SmallMemoryInfo ParseSmallMemoryInfo(this byte[] buffer)
        {
            return SerializableHelper.Derialize<SmallMemoryInfo>(buffer);
        }

        /// <summary>
        /// 解析远程盘符列表
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public static List<NASVoume> ParseNASVoume(this byte[] buffer)
        {
            var wrapper = SerializableHelper.Derialize<NASVoumeWrapper>(buffer);
            if (wrapper == null) return null;
            var volumes = wrapper.Volumes;
            // Returns a new list sorted by VolumeIndex in ascending order, or null when the
            // wrapper has no Volumes.
            return volumes?.OrderBy(p => p.VolumeIndex).ToList();
        }

        /// <summary>
        /// 解析远程连接通用信息
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public static NASCommon ParseNASCommon(this byte[] buffer)
        {
            return SerializableHelper.Derialize<NASCommon>(buffer);
        }

        /// <summary>
        /// 解析远程连接文件
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns>远程连接通用信息</returns>
        public static NASCommon ParseNASFiles(this byte[] buffer)
        {
            var wrapper = SerializableHelper.Derialize<NASDiskDataWrapper>(buffer);
            if (wrapper == null) return null;
            // Hands the whole wrapper to DataParseHelper, then returns only its Common part to the
            // caller.
            DataParseHelper.AddNASDiskData(wrapper);
            return wrapper.Common;
        }
    }
}
