// Part of the engine stand-in: one scan, reading a folder's files and posting them through the map (see Program.cs).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Threading;
using DataRecoveryParser.Helper;
using DataRecoveryParser.Models;

namespace DataRecoveryEngine
{
    public class Scanner
    {
        public const int Data = 1, Progress = 2, SmallMemory = 3, Result = 4, Devices = 5;
        const int BatchSize = 256;

        readonly MemoryMappedViewAccessor _view;
        readonly ScanParam _param;
        readonly ManualResetEventSlim _running = new ManualResetEventSlim(true);
        volatile bool _stop;
        ulong _fileCount, _totalSize;

        public bool Finished { get; private set; }

        public Scanner(MemoryMappedViewAccessor view, byte[] param)
        {
            _view = view;
            _param = param == null ? null : param.Derialize<ScanParam>();
        }

        public void Start()
        {
            new Thread(Run) { IsBackground = true, Name = "scan" }.Start();
        }

        public void Pause() { _running.Reset(); }

        public void Resume() { _running.Set(); }

        public void Stop()
        {
            _stop = true;
            _running.Set();
        }

        void Run()
        {
            try
            {
                var root = Root();
                if (root == null || !Directory.Exists(root))
                {
                    Post(Result, new ScanResult { Code = -1 }.Serialize());
                    return;
                }
                var uuid = _param?.PartitionInfo?.Uuid ?? Volumes.Uuid(root);
                var folders = Folders(root);
                PostProgress(ProgressType.Started, 0, folders.Count);
                var batch = new List<DiskFile>();
                var clock = Stopwatch.StartNew();
                int i = 0;
                for (; i < folders.Count && !_stop; i++)
                {
                    _running.Wait();
                    if (_stop) break;
                    foreach (var file in Files(folders[i]))
                    {
                        batch.Add(file);
                        _fileCount++;
                        _totalSize += file.Size ?? 0;
                    }
                    if (batch.Count >= BatchSize || clock.ElapsedMilliseconds > 200)
                    {
                        PostFiles(uuid, batch);
                        PostProgress(ProgressType.Progressing, i + 1, folders.Count);
                        clock.Restart();
                    }
                }
                PostFiles(uuid, batch);
                PostProgress(ProgressType.Completed, i, folders.Count);
                Post(Result, new ScanResult { Code = _stop ? 1 : 0 }.Serialize());
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                Post(Result, new ScanResult { Code = -1 }.Serialize());
            }
            finally
            {
                Finished = true;
            }
        }

        /// <summary>
        /// The engine's ScanFolder, else the scan's ScanFolder, else the partition's mount point, else the listed volume.
        /// </summary>
        string Root()
        {
            var folder = Program.Option("ScanFolder") ?? _param?.ScanFolder ?? _param?.PartitionInfo?.MountPoint;
            if (folder != null) return folder;
            var volumes = Volumes.List().Volumes;
            var index = (_param?.DiskIndex ?? 1) - 1;
            return index >= 0 && index < volumes.Count ? volumes[index].MountPoint : null;
        }

        /// <summary>
        /// The root and every folder below it, leaving out links and other mounted file systems.
        /// </summary>
        static List<string> Folders(string root)
        {
            var mounts = new HashSet<string>(File.Exists("/proc/mounts")
                ? File.ReadAllLines("/proc/mounts").Select(l => l.Split(' ')).Where(p => p.Length > 1).Select(p => p[1].Replace("\\040", " "))
                : DriveInfo.GetDrives().Select(d => d.Name.TrimEnd('\\', '/')));
            var folders = new List<string> { root };
            for (int i = 0; i < folders.Count; i++)
            {
                try
                {
                    foreach (var dir in new DirectoryInfo(folders[i]).EnumerateDirectories())
                    {
                        if ((dir.Attributes & FileAttributes.ReparsePoint) == 0 && !mounts.Contains(dir.FullName))
                            folders.Add(dir.FullName);
                    }
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                }
            }
            return folders;
        }

        IEnumerable<DiskFile> Files(string folder)
        {
            FileInfo[] files;
            try
            {
                files = new DirectoryInfo(folder).GetFiles();
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                yield break;
            }
            foreach (var info in files)
            {
                if ((info.Attributes & FileAttributes.ReparsePoint) != 0 || !Wanted(info)) continue;
                yield return new DiskFile
                {
                    ScanType = FileScanType.FILE_INFO_FAST_SCAN,
                    IsExist = true,
                    FolderType = FileCategories.Of(info.Name),
                    FullPath = info.FullName,
                    SourcePath = info.FullName,
                    Size = (ulong)info.Length,
                    Create_time = new DateTimeOffset(info.CreationTimeUtc).ToUnixTimeSeconds(),
                    Modify_time = new DateTimeOffset(info.LastWriteTimeUtc).ToUnixTimeSeconds(),
                };
            }
        }

        /// <summary>
        /// The types of ScanParam.ScanFileTypes and the search of ScanParam.ScanSearch; no search keeps every file.
        /// </summary>
        bool Wanted(FileInfo info)
        {
            if (!FileCategories.InScanFileTypes(info.Name, _param?.ScanFileTypes ?? 0)) return false;
            var search = _param?.ScanSearch;
            if (search == null) return true;
            if (search.FileTypes?.Count > 0 && !search.FileTypes.Any(t => string.Equals(t.TrimStart('.'), info.Extension.TrimStart('.'), StringComparison.OrdinalIgnoreCase))) return false;
            if (search.FileNames?.Count > 0 && !search.FileNames.Any(n => info.Name.IndexOf(n, StringComparison.OrdinalIgnoreCase) >= 0)) return false;
            if (search.DirNames?.Count > 0 && !search.DirNames.Any(n => info.DirectoryName.IndexOf(n, StringComparison.OrdinalIgnoreCase) >= 0)) return false;
            if (search.FileMinSize > 0 && (ulong)info.Length < search.FileMinSize) return false;
            if (search.FileMaxSize > 0 && (ulong)info.Length > search.FileMaxSize) return false;
            return true;
        }

        void PostProgress(ProgressType type, int progress, int total)
        {
            Post(Progress, new ProgressInfo { Type = type, Sub_type = ProgressSubType.TYPE_FAST_SCAN, Progress = progress, Total = total }.Serialize());
            Post(SmallMemory, new SmallMemoryInfo { FileCount = _fileCount, TotalFileSize = _totalSize }.Serialize());
        }

        /// <summary>
        /// Sends the files in as many messages as the map needs and empties the batch.
        /// </summary>
        void PostFiles(string uuid, List<DiskFile> files)
        {
            if (files.Count == 0) return;
            var buffer = new DiskDataWrapper { Uuid = uuid, File_list = files }.Serialize();
            if (buffer.Length + 12 > _view.Capacity && files.Count > 1)
            {
                var half = files.Count / 2;
                PostFiles(uuid, files.GetRange(0, half));
                PostFiles(uuid, files.GetRange(half, files.Count - half));
            }
            else
            {
                Post(Data, buffer);
            }
            files.Clear();
        }

        void Post(int type, byte[] payload)
        {
            Post(_view, type, payload);
        }

        /// <summary>
        /// Waits until the client has read the last message (at most timeout ms, -1 = no limit),
        /// then writes this one and marks it.
        /// </summary>
        public static bool Post(MemoryMappedViewAccessor view, int type, byte[] payload, int timeout = -1)
        {
            var clock = Stopwatch.StartNew();
            lock (view)
            {
                while (view.ReadInt32(0) != 0)
                {
                    if (timeout >= 0 && clock.ElapsedMilliseconds > timeout) return false;
                    Thread.Sleep(1);
                }
                view.Write(4, type);
                view.Write(8, payload.Length);
                view.WriteArray(12, payload, 0, payload.Length);
                Thread.MemoryBarrier();
                view.Write(0, 1);
                return true;
            }
        }
    }
}
