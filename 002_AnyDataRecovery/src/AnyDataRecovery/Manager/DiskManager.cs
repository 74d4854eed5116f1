/*
 * Declares the disk manager contract. It lists local and external partitions with their counts and
 * raises events with the drive letter when a partition is mounted or removed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Management;
using DataRecoveryDLL;
using log4net;

namespace AnyDataRecovery.Manager
{
    public delegate void DiskPartitionMountedHandler(object sender, String diskLetter);
    public delegate void DiskPartitionRemovedHandler(object sender, string diskLetter);

    public interface IadrDiskManager
    {
        int ExternalDiskCount { get; }
        List<adrPartitionDataInfo> ExternalDiskPartitionDataInfos { get; }
        int LocalDiskCount { get; }
        List<adrPartitionDataInfo> LocalDiskPartitionDataInfos { get; }
        event DiskPartitionMountedHandler DiskPartitionMountedChanged;
        event DiskPartitionRemovedHandler DiskPartitionRemovedChanged;
        /// <summary>
        /// Turns a raw partition size into display text. The unit and rounding are chosen by the
        /// implementation.
        /// </summary>
        string diskParititionSize(double diskPartiSize);
    }
}
