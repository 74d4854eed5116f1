using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using AnyDataRecovery.Helper;
using AnyDataRecovery.Models;
using DataRecoveryDLL;
using DataRecoveryParser.Models;

namespace AnyDataRecovery.Manager
{
    /// <summary>
    /// The older screens' scan over DiskManager: the target is a place (its folders) or a partition; start, pause, resume
    /// and stop go to DiskManager's scan, and its end code is the completion result.
    /// </summary>
    [Export(typeof(IScanManager))]
    public class adrScanManager : IScanManager
    {
        public object ScanTarget { get; private set; }

        public ScanState State { get; private set; } = ScanState.Complete;

        public event EventHandler StartedEvent;
        public event EventHandler PausedEvent;
        public event EventHandler ResumedEvent;
        public event EventHandler StopedEvent;
        public event ScanCompleteEventHandler CompleteEvent;
        public event ScanProgressChangedEvent ScanningEvent;

        /// <summary>
        /// Each folder of the place is scanned as a folder of the partition that holds it.
        /// </summary>
        public void SetScanTarget(ScanPlaceType place)
        {
            ScanTarget = place;
            var partitions = new List<DiskPartition>();
            foreach (var folder in DataRecoveryWrapper.Instance().GetPlaceFolders(place))
            {
                var partition = DiskManager.Instance.GetDiskPartitionByRoot(System.IO.Path.GetPathRoot(folder));
                if (partition == null)
                    continue;
                partitions.Add(new DiskPartition
                {
                    Uuid = partition.Uuid,
                    DeviceId = partition.DeviceId,
                    DiskIndex = partition.DiskIndex,
                    PartitionIndex = partition.PartitionIndex,
                    MountPoint = partition.MountPoint,
                    Name = partition.Name,
                    SystemType = partition.SystemType,
                    ScanFolder = folder == partition.MountPoint ? null : folder
                });
            }
            DiskManager.Instance.SetScanPartition(partitions);
        }

        public void SetScanTarget(PartitionDataInfo target)
        {
            ScanTarget = target;
            DiskManager.Instance.SetScanPartition(new List<DiskPartition> { target.Partition });
        }

        public void Start()
        {
            DiskManager.Instance.CreateScanRootFolder(ScanHistoryHepler.Instance.Add);
            State = ScanState.Scanning;
            DiskManager.Instance.StartScan(code =>
            {
                State = ScanState.Complete;
                ScanningEvent?.Invoke(this, 100);
                CompleteEvent?.Invoke(this, code);
            }, started =>
            {
                if (started)
                    StartedEvent?.Invoke(this, EventArgs.Empty);
                else
                    State = ScanState.Complete;
            }, ScanType.NoPartition);
        }

        public void Pause()
        {
            DiskManager.Instance.PauseScan();
            State = ScanState.Paused;
            PausedEvent?.Invoke(this, EventArgs.Empty);
        }

        public void Resume()
        {
            DiskManager.Instance.ResumeScan();
            State = ScanState.Scanning;
            ResumedEvent?.Invoke(this, EventArgs.Empty);
        }

        public void Stop()
        {
            DiskManager.Instance.StopScan();
            StopedEvent?.Invoke(this, EventArgs.Empty);
        }

        public void ClearData()
        {
            ScanTarget = null;
            DiskManager.Instance.SetScanPartition(null);
        }
    }
}
