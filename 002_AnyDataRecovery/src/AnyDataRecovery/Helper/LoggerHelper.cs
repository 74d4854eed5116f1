using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using AnyDataRecovery.Update;
using NLog;
using BribeFen.Messager;

namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// Log helper.
    /// </summary>
    public static class LoggerHelper
    {
        #region Fields

        /// <summary>
        /// The log. NLog.
        /// </summary>
        private static readonly ILogger log = null;

        /// <summary>
        /// Support log file types.
        /// </summary>
        private static readonly Dictionary<string, byte> logExtensionDict;

        /// <summary>
        /// Recent day log file types.
        /// </summary>
        private static readonly Dictionary<string, byte> recentLogExtensionDict;

        /// <summary>
        /// Zip file suffix.
        /// </summary>
        private static readonly string zipFileSuffix;

        /// <summary>
        /// The start directory of this app processs.
        /// </summary>
        private static readonly string startDir;

        /// <summary>
        /// The running scan record process.
        /// </summary>
        private static Process scanRecordProc = null;

        #endregion Fields

        #region Constructors

        static LoggerHelper()
        {
            // A failure to create the logger is swallowed so the type initializer does not throw;
            // log then stays null.
            try
            {
                log = LogManager.GetCurrentClassLogger();
            }
            catch
            {
            }

            logExtensionDict = new Dictionary<string, byte>();
            zipFileSuffix = ConstantLib.ResString.Upload_Zip_Suffix;
            // Ending the directory with a separator lets callers append file names directly.
            startDir = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + defaultRegister.Base.ConstantLib.ResString.ZdirSeparatorChar;

            scanRecordProc = null;

            recentLogExtensionDict = new Dictionary<string, byte>();
        }

        #endregion Constructors

        #region For Compatible Verision 8.5 And Higher

        /// <summary>
        /// Debugs the specified exception.
        /// </summary>
        /// <param name="exception">The exception.</param>
        public static void Debug(Exception exception)
        {
        }

        /// <summary>
        /// Writes a log entry message log with level Debug.
        /// </summary>
        public static void Debug(string message)
        {
        }

        /// <summary>
        /// Debugs the specified result.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <param name="message">The message.</param>
        public static void Debug(Exception exception, string message)
        {
        }

        /// <summary>
        /// Writes a log entry message log with level Info.
        /// </summary>
        public static void Info(Exception exception)
        {
            log.Info(exception);
        }

        /// <summary>
        /// Writes a log entry message log with level Info.
        /// </summary>
        public static void Info(string message)
        {
            log.Info(message);
        }

        /// <summary>
        /// Writes a log entry message log with level Info.
        /// </summary>
        public static void Info(Exception exception, string message)
        {
            // The message and the exception are written as two entries at the same level, message
            // first; the other two-argument overloads keep the same order.
            log.Info(message);
            log.Info(exception);
        }

        /// <summary>
        /// Warns the specified exception.
        /// </summary>
        /// <param name="exception">The exception.</param>
        public static void Warn(Exception exception)
        {
            log.Warn(exception);
        }

        /// <summary>
        /// Warns the specified message.
        /// </summary>
        /// <param name="message">The message.</param>
        public static void Warn(string message)
        {
            log.Warn(message);
        }

        /// <summary>
        /// Warns the specified exception.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <param name="message">The message.</param>
        public static void Warn(Exception exception, string message)
        {
            log.Warn(message);
            log.Warn(exception);
        }

        /// <summary>
        /// Writes a log entry message log with level Error.
        /// </summary>
        public static void Error(Exception exception)
        {
            log.Error(exception);
        }

        /// <summary>
        /// Writes a log entry message log with level Error.
        /// </summary>
        public static void Error(string message)
        {
            log.Error(message);
        }

        /// <summary>
        /// Writes a log entry message log with level Error.
        /// </summary>
        public static void Error(Exception exception, string message)
        {
            log.Error(message);
            log.Error(exception);
        }

        /// <summary>
        /// Writes a log entry message log with level Fatal.
        /// </summary>
        public static void Fatal(Exception exception)
        {
            log.Fatal(exception);
        }

        /// <summary>
        /// Writes a log entry message log with level Fatal.
        /// </summary>
        public static void Fatal(string message)
        {
            log.Fatal(message);
        }

        /// <summary>
        /// Writes a log entry message log with level Fatal.
        /// </summary>
        public static void Fatal(Exception exception, string message)
        {
            log.Fatal(message);
            log.Fatal(exception);
        }

        #endregion For Compatible Verision 8.5 And Higher

        #region Public Methods

        /// <summary>
        /// Checks the process.
        /// </summary>
        /// <returns>If return false, then NeedExit.</returns>
        public static bool CheckProcess()
        {
            // Always returns true, so callers never take the exit path.
            return true;
        }

        /// <summary>
        /// Uploads the log zip.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="processName">Name of the process.</param>
        /// <param name="attachedFiles">The attached files.</param>
        public static void UploadLogZip(LogType type, string processName, params string[] attachedFiles)
        {
            #region Params

            // Null or empty names, and any name containing the updater server executable name in
            // any case, return silently, so the updater never handles its own process.
            if (string.IsNullOrEmpty(processName) || processName.ToLower().Contains(defaultTProductUpdate.Implementation.ConstantLib.UPDATER_SERVER_EXE_FILENAME_WITHOUT_EXT.ToLower()))
            {
                //return no throw.
                return;
            }

            #endregion Params

            #region Local variables

            var defaultFileType = type;
            var defaultFilename = Path.Combine(startDir, ConstantLib.ENG_ANYDATARECOVERY + LogConfiguration.forSymbolsFile);

            #endregion Local variables

            #region Scan Mean or ScanRecord

            // Locking the private readonly dictionary serializes concurrent uploads; the
            // dictionary itself is not read here.
            lock (logExtensionDict)
            {
                #region UploadType: Not logExtensionDict

                // The diagnostic file is chosen only for the Diagnose type and only when it
                // already exists; every other case falls back to a path built under startDir.
                if ((defaultFileType == defaultTProductUpdate.Base.LogType.Diagnose) && File.Exists(defaultFilename))
                {
                    using (var client = new CommonSettingsClient())
                    {
                        client.SetPathKey(defaultFilename);
                    }
                }
                else
                {
                    using (var client = new CommonSettingsClient())
                    {
                        // Plain concatenation works because startDir already ends with a
                        // separator.
                        client.SetPathKey(startDir + ConstantLib.ENG_ANYDATARECOVERY + defaultRegister.Base.LogConfiguration.forSymbolsFile);
                    }
                }

                #endregion UploadType: Not logExtensionDict
            }

            #endregion Scan Mean or ScanRecord
        }

        /// <summary>
        /// Deletes the history log.
        /// </summary>
        public static void DeleteHistoryLog()
        {
            return;
        }

        #region Close

        public static void Close()
        {
        }

        #endregion Close

        #region Write Mem Log

        public static void WriteMemLog()
        {
        }

        #endregion Write Mem Log

        /// <summary>
        /// Each char is written as its code unit in lowercase hex with no padding or separator, so
        /// "Ab" gives "4162". An empty name gives an empty string and a null name throws.
        /// </summary>
        public static string ToUnicodeHex(string fileName)
        {
            string tmp = string.Empty;

            char[] arr = fileName.ToCharArray();

            int len = arr.Length;

            for (int i = 0; i < len; i++)
            {
                tmp += Convert.ToString(arr[i], 16);
            }

            return tmp;
        }

        #region Write Scan Record Log

        public static void WriteScanRecordLog(bool isStartScan)
        {
            // The path is relative to the current working directory, not startDir, so the file
            // follows any change of working directory.
            string logpath = Path.Combine(Directory.GetCurrentDirectory(), "ScanRecordLog.txt");

            // Once a scan-record process has been cached, later calls reuse it without searching
            // again.
            if (scanRecordProc != null)
            {
                try
                {
                    // Opening with append false truncates the file at once, so each call keeps
                    // only its own snapshot; if reading the process fails below, for example after
                    // it has exited, the exception is swallowed and the file is left empty.
                    StreamWriter sw = new StreamWriter(logpath, false);
                    sw.AutoFlush = true;

                    try
                    {
                        // Produces, for example, "Before StartScan: PhysicalMemory: 52428800
                        // PrivateMemorySize64: 31457280." The working set is what gets the
                        // PhysicalMemory label.
                        sw.WriteLine(string.Format("{4} {0} {2} {1} {3}.", "PhysicalMemory:", "PrivateMemorySize64:", scanRecordProc.WorkingSet64, scanRecordProc.PrivateMemorySize64, isStartScan ? "Before StartScan:" : "After StopScan:"));
                    }
                    catch
                    {
                    }
                    finally
                    {
                        sw.Close();
                        sw.Dispose();
                    }
                }
                catch
                {
                }
            }
            else
            {
                // Any process whose name contains "scanrecord", in any case, qualifies.
                List<Process> procList = Process.GetProcesses().ToList().FindAll(p => p.ProcessName.ToLower().Contains("scanrecord"));

                if (procList == null || procList.Count == 0)
                {
                    // With no matching process nothing is written and the cache stays null, so the
                    // next call searches again.
                    return;
                }

                // When several processes match, the last one enumerated is kept and cached for
                // later calls.
                foreach (var p in procList)
                {
                    scanRecordProc = p;
                }

                if (scanRecordProc == null)
                {
                    return;
                }

                try
                {
                    StreamWriter sw = new StreamWriter(logpath, false);
                    sw.AutoFlush = true;

                    try
                    {
                        sw.WriteLine(string.Format("{4} {0} {2} {1} {3}.", "PhysicalMemory:", "PrivateMemorySize64:", scanRecordProc.WorkingSet64, scanRecordProc.PrivateMemorySize64, isStartScan ? "Before StartScan:" : "After StopScan:"));
                    }
                    catch
                    {
                    }
                    finally
                    {
                        sw.Close();
                        sw.Dispose();
                    }
                }
                catch
                {
                }
            }
        }  

        #endregion Write Scan Record Log

        #endregion Public Methods
    }
}
