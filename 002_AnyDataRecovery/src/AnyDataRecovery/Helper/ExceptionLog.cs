using System;
using System.IO;
using TS.Utils;

namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// The program's log of caught exceptions, kept in LogFolder.
    /// </summary>
    public static class ExceptionLog
    {
        private static readonly object lockObj = new object();

        public static string LogFolder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "AnyDataRecovery", "Logs"); }
        }

        public static void Log(Exception exception)
        {
            LogHelper.WriteLog(exception);
        }

        public static void ExceptionWrite(Exception exception, string message = null)
        {
            LogHelper.WriteLog(exception);
            lock (lockObj)
            {
                Directory.CreateDirectory(LogFolder);
                File.AppendAllText(Path.Combine(LogFolder, "Exception.log"), $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {message} {exception}{Environment.NewLine}");
            }
        }
    }
}
