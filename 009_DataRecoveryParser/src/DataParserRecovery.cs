using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using DataRecoveryParser.Helper;
using DataRecoveryParser.Models;

namespace DataRecoveryParser
{
    /// <summary>
    /// Recovery of the chosen (checked) files of the parsed scan into a folder.
    /// </summary>
    public static partial class DataParser
    {
        private static CancellationTokenSource _recoverySource;
        private static volatile bool _softEnd;

        /// <summary>
        /// Hands a RecoveryFileInfo buffer to the engine and gives back the file's bytes, or null when
        /// the engine wrote the file to its Dest itself or failed. The program sets it.
        /// </summary>
        public static Func<byte[], byte[]> RecoverBufferHandler { get; set; }

        /// <summary>The partition the found files come from.</summary>
        public static DiskPartition RecoverPartition { get; set; }

        /// <summary>The folder the files are recovered to.</summary>
        public static string RecoverFolder { get; set; }

        /// <summary>Raised once the last chosen file has been handled, or after a stop.</summary>
        public static event EventHandler RecoveryCompleted;

        /// <summary>Raised after each recovered file, with the share done in percent.</summary>
        public static event EventHandler<RecoveryProgressMessageEventArgs> DataRecoveryProgressEvent;

        /// <summary>
        /// Recovers the checked files of FileDic, each under a name that is free in RecoverFolder
        /// ("a.txt", then "a_1.txt"), on a worker thread.
        /// </summary>
        public static void StartRecoverFiles()
        {
            var files = DataParseHelper.FileDic.Values.Where(p => p.IsChecked == true).OrderBy(p => p.Id).ToList();
            var source = new CancellationTokenSource();
            _recoverySource = source;
            _softEnd = false;
            new Thread(() => RecoverFiles(files, RecoverFolder, RecoverPartition ?? new DiskPartition(), source.Token)) { IsBackground = true, Name = "RecoverFiles" }.Start();
        }

        /// <summary>Stops the recovery at once.</summary>
        public static void StopRecovery()
        {
            _recoverySource?.Cancel();
        }

        /// <summary>Ends the recovery once the file in hand is written.</summary>
        public static void SoftEnd()
        {
            _softEnd = true;
        }

        private static void RecoverFiles(List<DiskFile> files, string folder, DiskPartition part, CancellationToken token)
        {
            for (int i = 0; i < files.Count && !token.IsCancellationRequested && !_softEnd; i++)
            {
                var file = files[i];
                string dest = null;
                try
                {
                    dest = PathHelper.GetValidFilePath(folder, file.FileName, true);
                    var request = file.ToProtoBuf(part, dest);
                    var bytes = request == null ? null : RecoverBufferHandler?.Invoke(request);
                    if (bytes != null && !token.IsCancellationRequested)
                        File.WriteAllBytes(dest, bytes);
                }
                catch (Exception)
                {
                }
                DataRecoveryProgressEvent?.Invoke(null, new RecoveryProgressMessageEventArgs(new RecoveryProgressMessage
                {
                    Progress = (i + 1) * 100.0 / files.Count,
                    FilePath = dest,
                    ProgressType = i + 1 == files.Count ? ProgressType.Completed : ProgressType.Progressing,
                    Files = new List<DiskFile> { file }
                }));
            }
            RecoveryCompleted?.Invoke(null, EventArgs.Empty);
        }
    }

    public class RecoveryProgressMessage
    {
        public double Progress { get; set; }

        /// <summary>Where the file was recovered to.</summary>
        public string FilePath { get; set; }

        public ProgressType ProgressType { get; set; }

        public List<DiskFile> Files { get; set; }
    }

    public class RecoveryProgressMessageEventArgs : EventArgs
    {
        public RecoveryProgressMessageEventArgs(RecoveryProgressMessage message)
        {
            Message = message;
        }

        public RecoveryProgressMessage Message { get; }
    }
}
