namespace AnyDataRecovery.Helper;
using DataRecoveryParser.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using ResultModel = DataRecoveryParser.Models.ScanHistory;
using System.Runtime.ExceptionServices;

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
    
    public static ScanHistoryHepler Instance => null;
        
    static readonly object thisLock_1 = new object();
    static ScanHistoryHepler instance;
    static readonly object thisLock_2 = new object();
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
        get { return true; }
        private set { }
    }
    /// <summary>
    /// HandleProcessCorruptedStateExceptions lets catch blocks in this method see corrupted-state
    /// exceptions such as access violations.
    /// </summary>
    [SecurityCritical, HandleProcessCorruptedStateExceptions, SuppressUnmanagedCodeSecurity]
    public static bool Exist(DiskPartition part, out ResultModel info)
    {
        info = null;
        return true;
    }
    public static void UpdatePartitionInfo(ResultModel info)
    {
    }

    [HandleProcessCorruptedStateExceptions, SuppressUnmanagedCodeSecurity, SecurityCritical]
    public static List<ResultModel> GetScanHistorys(List<DiskPartition> parts)
        => null;
            

    [HandleProcessCorruptedStateExceptions, SuppressUnmanagedCodeSecurity, SecurityCritical]
    public static ResultModel GetScanHistoryInfo(DiskPartition part, bool isFastScan)
        => null;

    [HandleProcessCorruptedStateExceptions, SuppressUnmanagedCodeSecurity, SecurityCritical]
    public static void DeleteScanHistory(DiskPartition part)
    {
    }
    
    
    [HandleProcessCorruptedStateExceptions, SuppressUnmanagedCodeSecurity, SecurityCritical]
    private static void RemoveDiskScanInfos(DiskPartition part, string newData)
    {
    }


    [HandleProcessCorruptedStateExceptions, SuppressUnmanagedCodeSecurity, SecurityCritical]
    public static void Read(string filePath, bool isBaseFilter, Action progressAction, Action afterAction)
    {
    }
    public void CreateFile(string deviceId, bool isDeepScan)
    {
    }

    public void Add(byte[] buffer)
    {
    }
       

    public void Close(ResultModel info)
    {
    }
}
