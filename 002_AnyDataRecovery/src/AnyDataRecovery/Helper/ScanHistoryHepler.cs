namespace AnyDataRecovery.Helper;
using DataRecoveryParser.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Runtime.ExceptionServices;
using System.Linq;
using DataRecoveryParser;
using DataRecoveryParser.Helper;
using SharpCompress.Archives.Zip;
using SharpCompress.Common;
using SharpCompress.Writers.Zip;
using TS.Utils;

/// <summary>
/// Static members look up, reload and delete scan history per partition; instance members hold the
/// state for writing one scan's results into a compressed archive.
/// </summary>
public class ScanHistoryHepler
{
    /// <summary>
    /// Static events keep every subscriber alive until it unsubscribes, so long-lived handlers must
    /// detach.
    /// </summary>
    public static event Action ReadStarted;
    public static event Action<double> ReadProgress;
    public static event Action ReadCompleted;
    
    public static ScanHistoryHepler Instance
    {
        get
        {
            lock (archiveLock)
                return instance ?? (instance = new ScanHistoryHepler());
        }
    }

    /// <summary>
    /// Where the scans' archives and their index (ScanHistory.json, a list of ScanHistory) are kept.
    /// </summary>
    static string HistoryFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "AnyDataRecovery", "ScanHistory");

    internal static string IndexPath => Path.Combine(HistoryFolder, "ScanHistory.json");

    static List<ScanHistory> LoadIndex()
    {
        return File.Exists(IndexPath) ? File.ReadAllText(IndexPath).DerializeJson<List<ScanHistory>>() ?? new List<ScanHistory>() : new List<ScanHistory>();
    }

    static void SaveIndex(List<ScanHistory> infos)
    {
        Directory.CreateDirectory(HistoryFolder);
        File.WriteAllText(IndexPath, infos.SerializeJson());
    }
        
    static readonly object archiveLock = new object();
    static ScanHistoryHepler instance;
    static readonly object indexLock = new object();
    static bool isLoading;
    static long readLength = 0L;

    private SharpCompress.Writers.Zip.ZipWriter writer;
    private FileStream fs;
    private string fileName;
    private string filePath;
    private int addedFileCount;
    private long addedFileSize;

    /// <summary>
    /// Private, so instances can only be created inside this class.
    /// </summary>
    private ScanHistoryHepler()
    {
    }

    public static bool IsHomeLoaded
    {
        get { return true; }
        set { }
    }

    public static bool IsLoading
    {
        get { return isLoading; }
        private set { isLoading = value; }
    }
    /// <summary>
    /// HandleProcessCorruptedStateExceptions lets catch blocks in this method see corrupted-state
    /// exceptions such as access violations.
    /// </summary>
    [SecurityCritical, HandleProcessCorruptedStateExceptions, SuppressUnmanagedCodeSecurity]
    public static bool Exist(DiskPartition part, out ScanHistory info)
    {
        info = GetScanHistorys(new List<DiskPartition> { part }).FirstOrDefault(p => p.Uuid == part.Uuid);
        return info != null;
    }
    public static void UpdatePartitionInfo(ScanHistory info)
    {
        lock (indexLock)
        {
            var infos = LoadIndex();
            infos.RemoveAll(p => p.Uuid == info.Uuid && p.ScanType == info.ScanType);
            infos.Add(info);
            SaveIndex(infos);
        }
    }

    /// <summary>
    /// Adds the scans of an exported history table (an index like this one) to this one; entries whose archive is gone
    /// are left out.
    /// </summary>
    public static void UpdateHistoryData(string file)
    {
        var infos = File.ReadAllText(file).DerializeJson<List<ScanHistory>>() ?? new List<ScanHistory>();
        foreach (var info in infos.Where(p => File.Exists(p.SaveFilePath)))
            UpdatePartitionInfo(info);
    }

    /// <summary>
    /// The saved scans of these partitions whose archive is still there, each joined to its partition; a folder
    /// scan (its Uuid is the folder) or a NAS volume's scan gets a partition for the folder, as the scan made it.
    /// </summary>
    [HandleProcessCorruptedStateExceptions, SuppressUnmanagedCodeSecurity, SecurityCritical]
    public static List<ScanHistory> GetScanHistorys(List<DiskPartition> parts)
    {
        lock (indexLock)
        {
            var result = new List<ScanHistory>();
            foreach (var info in LoadIndex().Where(p => File.Exists(p.SaveFilePath)))
            {
                info.Partition = parts?.FirstOrDefault(p => p.Uuid == info.Uuid) ?? (info.Uuid != null && (info.Uuid == info.ScanFolderPath || info.ScanPartitionType == DiskPartitionType.NASVoume) ? FolderPartition(info, parts) : null);
                if (info.Partition != null)
                    result.Add(info);
            }
            return result;
        }
    }

    /// <summary>
    /// The partition that holds the folder, with the folder to read.
    /// </summary>
    static DiskPartition FolderPartition(ScanHistory info, List<DiskPartition> parts)
    {
        var partition = DiskManager.GetFolderPartition(info.ScanFolderPath, info.ScanPartitionType, parts);
        partition.Uuid = info.Uuid;
        partition.Name = info.VolumeName;
        partition.SystemType = info.SystemType ?? partition.SystemType;
        return partition;
    }

    [HandleProcessCorruptedStateExceptions, SuppressUnmanagedCodeSecurity, SecurityCritical]
    public static ScanHistory GetScanHistoryInfo(DiskPartition part, bool isFastScan)
        => GetScanHistorys(new List<DiskPartition> { part }).FirstOrDefault(p => p.Uuid == part.Uuid && p.ScanType == (int)(isFastScan ? DiskScanType.FAST_SCAN : DiskScanType.DEEP_SCAN));

    [HandleProcessCorruptedStateExceptions, SuppressUnmanagedCodeSecurity, SecurityCritical]
    public static void DeleteScanHistory(DiskPartition part)
    {
        lock (indexLock)
        {
            var infos = LoadIndex();
            infos.RemoveAll(p => p.Uuid == part.Uuid);
            RemoveDiskScanInfos(part, infos.SerializeJson());
        }
    }
    
    /// <summary>
    /// Deletes the partition's archives and keeps newData as the index.
    /// </summary>
    [HandleProcessCorruptedStateExceptions, SuppressUnmanagedCodeSecurity, SecurityCritical]
    private static void RemoveDiskScanInfos(DiskPartition part, string newData)
    {
        foreach (var info in LoadIndex().Where(p => p.Uuid == part.Uuid && File.Exists(p.SaveFilePath)))
            File.Delete(info.SaveFilePath);
        Directory.CreateDirectory(HistoryFolder);
        File.WriteAllText(IndexPath, newData);
    }

    /// <summary>
    /// Replays a saved scan: each of its buffers goes through DataParser.ParseBufferSync in the order
    /// the scan sent them, and ReadProgress and progressAction follow each one.
    /// </summary>
    [HandleProcessCorruptedStateExceptions, SuppressUnmanagedCodeSecurity, SecurityCritical]
    public static void Read(string filePath, bool isBaseFilter, Action progressAction, Action afterAction)
    {
        lock (indexLock)
        {
            IsLoading = true;
            readLength = 0L;
            ReadStarted?.Invoke();
            try
            {
                using (var archive = ZipArchive.Open(filePath))
                {
                    var entries = archive.Entries.Where(p => !p.IsDirectory).OrderBy(p => p.Key).ToList();
                    long total = entries.Sum(p => p.Size);
                    foreach (var entry in entries)
                    {
                        var buffer = new MemoryStream();
                        using (var stream = entry.OpenEntryStream())
                            stream.CopyTo(buffer);
                        buffer.ToArray().ParseBufferSync(isBaseFilter);
                        readLength += buffer.Length;
                        ReadProgress?.Invoke(total == 0 ? 100 : readLength * 100.0 / total);
                        progressAction?.Invoke();
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
            }
            finally
            {
                IsLoading = false;
                ReadCompleted?.Invoke();
                afterAction?.Invoke();
            }
        }
    }

    /// <summary>
    /// Starts the archive of one scan of the device; any archive still open is dropped. It is written
    /// beside the device's saved archive, which it replaces only when it is closed with an info.
    /// A drive root ("C:\") is named by its drive, as a folder by its last name.
    /// </summary>
    public void CreateFile(string deviceId, bool isDeepScan)
    {
        Close(null);
        Directory.CreateDirectory(HistoryFolder);
        fileName = $"{PathHelper.GetFileName((deviceId ?? "Folder").TrimEnd('\\', '/')).Replace(':', '_')}_{(isDeepScan ? "Deep" : "Fast")}.zip";
        filePath = Path.Combine(HistoryFolder, fileName);
        fs = new FileStream(filePath + ".part", FileMode.Create, FileAccess.Write);
        writer = new ZipWriter(fs, new ZipWriterOptions(CompressionType.Deflate));
        addedFileCount = 0;
        addedFileSize = 0L;
    }

    public void Add(byte[] buffer)
    {
        lock (archiveLock)
        {
            if (writer == null)
                return;
            writer.Write($"{addedFileCount:D8}.buf", new MemoryStream(buffer), DateTime.Now);
            addedFileCount++;
            addedFileSize += buffer.Length;
        }
    }
       
    /// <summary>
    /// Ends the archive and records it with info in the index, in place of the device's earlier one;
    /// a null info drops the archive and keeps the earlier one.
    /// </summary>
    public void Close(ScanHistory info)
    {
        lock (archiveLock)
        {
            if (writer == null)
                return;
            writer.Dispose();
            fs.Dispose();
            writer = null;
            fs = null;
            if (info == null)
            {
                File.Delete(filePath + ".part");
                return;
            }
            File.Delete(filePath);
            File.Move(filePath + ".part", filePath);
        }
        info.SaveFilePath = filePath;
        UpdatePartitionInfo(info);
    }
}
