using DataRecoveryParser;
using DataRecoveryParser.Helper;
using DataRecoveryParser.Models;
using System;
using System.IO;
using System.Threading;
using TS.Utils;

namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// The commands of the scan process and the reader of what it writes into the scan map (the
    /// header is described at ScanDataType).
    /// </summary>
    public partial class NamedPipeDiskScan
    {
        /// <summary>
        /// Receives each batch of found files (a DiskDataWrapper buffer). Unset, a batch is parsed into
        /// DataParseHelper.FileDic in the background, outside any result tree.
        /// </summary>
        public Action<byte[]> ScanDataReceived;

        private byte[] devicesBuffer;
        private readonly AutoResetEvent devicesReceived = new AutoResetEvent(false);
        private readonly object devicesLock = new object();

        protected override bool InitPipe()
        {
            lock (syncLock)
            {
                if (memoryMappedFile == null)
                {
                    memoryMappedFile = CreateMap(16L << 20);
                    viewStream = memoryMappedFile.CreateViewStream();
                }
                if (!base.InitPipe())
                    return false;
                if (cancellationTokenSource == null)
                {
                    cancellationTokenSource = new CancellationTokenSource();
                    var token = cancellationTokenSource.Token;
                    new Thread(() => ReadMap(token)) { IsBackground = true, Name = "ScanMapReader" }.Start();
                }
                return true;
            }
        }

        /// <summary>
        /// This machine's disks and volumes as the engine lists them (a DiskWrapper buffer), or null.
        /// One asks at a time, so each caller waits for its own answer.
        /// </summary>
        public byte[] GetDeviceInfo()
        {
            lock (devicesLock)
            {
                devicesReceived.Reset();
                if (SendCommand(Command.GetDeviceInfo, 0) != CommandResult.Ok)
                    return null;
                return devicesReceived.WaitOne(TimeOut) ? devicesBuffer : null;
            }
        }

        public bool Start(ScanParam param)
        {
            scanStartTime = DateTime.Now;
            LastProgress = 0;
            var data = param.Serialize();
            return SendCommand(Command.StartScan, data.Length, data) == CommandResult.Ok;
        }

        public bool Pause()
        {
            return SendCommand(Command.PauseScan, 0) == CommandResult.Ok;
        }

        public bool Resume()
        {
            return SendCommand(Command.ResumeScan, 0) == CommandResult.Ok;
        }

        /// <summary>
        /// Asks a running engine to stop; it answers with a ScanResult as for a finished scan. Starts
        /// no process.
        /// </summary>
        public bool Stop()
        {
            if (_writePipe == null || !_writePipe.IsConnected)
                return false;
            return SendCommand(Command.StopScan, 0) == CommandResult.Ok;
        }

        private void ReadMap(CancellationToken token)
        {
            var header = new byte[12];
            while (!token.IsCancellationRequested)
            {
                byte[] data = null;
                var type = (ScanDataType)0;
                try
                {
                    lock (syncLock)
                    {
                        if (viewStream == null)
                            return;
                        viewStream.Seek(0, SeekOrigin.Begin);
                        viewStream.Read(header, 0, header.Length);
                        if (BitConverter.ToInt32(header, 0) == 1)
                        {
                            type = (ScanDataType)BitConverter.ToInt32(header, 4);
                            data = new byte[BitConverter.ToInt32(header, 8)];
                            viewStream.Read(data, 0, data.Length);
                            viewStream.Seek(0, SeekOrigin.Begin);
                            viewStream.Write(BitConverter.GetBytes(0), 0, 4);
                            viewStream.Flush();
                        }
                    }
                    if (data == null)
                        Thread.Sleep(5);
                    else
                        Dispatch(type, data);
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog(ex);
                }
            }
        }

        private void Dispatch(ScanDataType type, byte[] data)
        {
            switch (type)
            {
                case ScanDataType.Devices:
                    devicesBuffer = data;
                    devicesReceived.Set();
                    break;
                case ScanDataType.Progress:
                    var progress = data.ParseProgress();
                    LastProgress = progress.Total > 0 ? progress.Progress * 100.0 / progress.Total : progress.Progress;
                    scanProgressChanged?.Invoke(LastProgress);
                    break;
                case ScanDataType.Files:
                    if (ScanDataReceived != null)
                        ScanDataReceived(data);
                    else
                        data.ParseBufferAsync();
                    break;
                case ScanDataType.SmallMemory:
                    var info = data.ParseSmallMemoryInfo();
                    scanSmallMemoryInfoChanged?.Invoke(info.FileCount, info.TotalFileSize);
                    break;
                case ScanDataType.Result:
                    ScanCompleted?.Invoke(data.ParseScanResult().Code);
                    break;
            }
        }
    }
}
