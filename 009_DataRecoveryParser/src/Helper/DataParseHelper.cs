using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DataRecoveryParser.Helper.Filter;
using DataRecoveryParser.Models;

namespace DataRecoveryParser.Helper
{
    /// <summary>
    /// Holds the parsed scan: every file by id, the file ids under each filter key, and the shared
    /// directory tables that the file paths are compressed into.
    /// </summary>
    public static class DataParseHelper
    {
        private static readonly object _indexLock = new object();
        private static readonly object _pathLock = new object();
        private static readonly BlockingCollection<byte[]> _bufferQueue = new BlockingCollection<byte[]>();

        /// <summary>
        /// Directory tables: index 0 is the empty directory, so a path without a separator keeps
        /// its whole text as the name.
        /// </summary>
        private static readonly List<string> _paths = new List<string> { string.Empty };
        private static readonly Dictionary<string, int> _pathIds = new Dictionary<string, int> { { string.Empty, 0 } };
        private static readonly List<string> _sourcePaths = new List<string> { string.Empty };
        private static readonly Dictionary<string, int> _sourcePathIds = new Dictionary<string, int> { { string.Empty, 0 } };

        private static int _fileId;
        private static int _queueStarted;
        private static DateTime _scanTime = DateTime.Now;

        /// <summary>
        /// 文件Id - 文件
        /// </summary>
        public static SafeDictionary<int, DiskFile> FileDic { get; } = new SafeDictionary<int, DiskFile>();

        /// <summary>
        /// 过滤Key - 文件Id列表
        /// </summary>
        public static SafeDictionary<int, List<int>> FilterKeyFileDic { get; } = new SafeDictionary<int, List<int>>();

        /// <summary>
        /// Parses buffers in arrival order on one background worker, with the base filter.
        /// </summary>
        public static void AddBufferToQueue(byte[] buffer)
        {
            if (Interlocked.Exchange(ref _queueStarted, 1) == 0)
            {
                Task.Factory.StartNew(() =>
                {
                    foreach (var item in _bufferQueue.GetConsumingEnumerable())
                    {
                        try
                        {
                            ParseBuffer(item, true);
                        }
                        catch
                        {
                        }
                    }
                }, TaskCreationOptions.LongRunning);
            }
            _bufferQueue.Add(buffer);
        }

        /// <summary>
        /// Reads one scan buffer of the engine (a DiskDataWrapper) into FileDic and
        /// FilterKeyFileDic. A filter key sent by the engine is kept; else the key is built here,
        /// by the base rules or, when isBaseFilter is false, the deep-scan rules (tag or RAW
        /// status, creation time as Today).
        /// </summary>
        public static void ParseBuffer(byte[] buffer, bool isBaseFilter)
        {
            var wrapper = buffer.Derialize<DiskDataWrapper>();
            AddFiles(wrapper?.File_list, isBaseFilter);
        }

        /// <summary>
        /// 远程连接文件
        /// </summary>
        public static void AddNASDiskData(NASDiskDataWrapper wrapper)
        {
            AddFiles(wrapper?.File_list, true);
        }

        private static void AddFiles(List<DiskFile> files, bool isBaseFilter)
        {
            if (files == null) return;
            lock (_indexLock)
            {
                // The first file of a scan fixes the moment the day buckets count back from.
                if (FileDic.Count == 0) _scanTime = DateTime.Now;
                foreach (var file in files)
                {
                    if (file == null) continue;
                    file.Id = Interlocked.Increment(ref _fileId);
                    if (file.FilterKey == 0) file.FilterKey = file.GetFilterKey(!isBaseFilter);
                    FileDic[file.Id] = file;
                    if (!FilterKeyFileDic.TryGetValue(file.FilterKey, out var ids))
                    {
                        ids = new List<int>();
                        FilterKeyFileDic[file.FilterKey] = ids;
                    }
                    ids.Add(file.Id);
                }
            }
        }

        /// <summary>
        /// Stores the directory of fullPath once, sets it as the file's ParentId and hands back the
        /// name after the last separator.
        /// </summary>
        public static void SavePathToDic(string fullPath, DiskFile file, out string fileName)
        {
            file.ParentId = SaveToDic(fullPath, _paths, _pathIds, out fileName);
        }

        public static int SaveSourcePathToDic(string sourcePath, out string sourceName)
        {
            return SaveToDic(sourcePath, _sourcePaths, _sourcePathIds, out sourceName);
        }

        public static string UnCompressPath(DiskFile file, string fileName, int parentId)
        {
            return Join(_paths, parentId, fileName);
        }

        public static string UnCompressSourcePath(string sourceName, int index)
        {
            return Join(_sourcePaths, index, sourceName);
        }

        /// <summary>
        /// The folder's own path, without its trailing separator unless it is a root such as "C:\".
        /// </summary>
        public static string UnCompressPath(int id)
        {
            var dir = Join(_paths, id, string.Empty);
            if (string.IsNullOrEmpty(dir)) return dir;
            var trimmed = dir.TrimEnd('\\', '/');
            return trimmed.Length == 0 || trimmed.EndsWith(":") ? dir : trimmed;
        }

        private static int SaveToDic(string path, List<string> dirs, Dictionary<string, int> ids, out string name)
        {
            name = path;
            if (path == null) return 0;
            var index = path.LastIndexOfAny(new[] { '\\', '/' });
            var dir = path.Substring(0, index + 1);
            name = path.Substring(index + 1);
            lock (_pathLock)
            {
                if (!ids.TryGetValue(dir, out var id))
                {
                    id = dirs.Count;
                    dirs.Add(dir);
                    ids.Add(dir, id);
                }
                return id;
            }
        }

        private static string Join(List<string> dirs, int id, string name)
        {
            lock (_pathLock)
            {
                if (id < 0 || id >= dirs.Count || (id == 0 && name == null)) return null;
                return dirs[id] + name;
            }
        }

        /// <summary>
        /// Unix seconds to local time; null when there is no timestamp or it is out of range.
        /// </summary>
        public static DateTime? TimestampToDataTime(long? timestamp)
        {
            if (timestamp == null) return null;
            try
            {
                return DateTimeOffset.FromUnixTimeSeconds(timestamp.Value).LocalDateTime;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Whole calendar days from the date to the scan; dates after the scan count as 0.
        /// </summary>
        public static ulong GetDaysBeforeScan(DateTime dateTime)
        {
            var days = (_scanTime.Date - dateTime.Date).TotalDays;
            return days > 0 ? (ulong)days : 0;
        }

        public static ulong GetCreateDaysBeforeScan(DiskFile file)
        {
            var time = TimestampToDataTime(file.Create_time);
            return time == null ? 0 : GetDaysBeforeScan(time.Value);
        }

        public static ulong GetModifyDaysBeforeScan(DiskFile file)
        {
            var time = TimestampToDataTime(file.Modify_time);
            return time == null ? 0 : GetDaysBeforeScan(time.Value);
        }
    }
}
