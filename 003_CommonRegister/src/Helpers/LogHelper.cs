/*
 * Wraps an ILogBase as a static logger. Every write is dropped until InitLogger supplies one, and
 * logging failures are swallowed so they never reach the caller. Error and exception writes
 * suppress repeats within one minute, tracked in shared static fields.
 */
using System;
using System.Timers;
using TS.Base;

namespace CommonRegister.Helpers
{
    internal class LogHelper
    {
        static ILogBase _logger = null;
        static string _lastError = string.Empty;
        static DateTime _lastErrorTime = DateTime.Now;
        static string _lastException = string.Empty;
        static DateTime lastExceptionTime = DateTime.Now;
        public static bool IsLogTest { get; set; }
        public static void InitLogger(ILogBase logger)
        {
            _logger = logger;
        }
        public static void WriteLog(string format, params object[] paras)
        {
            try
            {
                string log = string.Format(format, paras);
                _logger?.Log(log, TS.Base.LogLevel.Debug);
            }
            catch (Exception)
            {
            }
        }
        public static void WriteLog(string logMsg)
        {
            try
            {
                _logger?.Log(logMsg, TS.Base.LogLevel.Debug);
            }
            catch (Exception)
            {
            }
        }
        public static void WriteErrorLog(string format, params object[] paras)
        {
            // Repeats are matched on the format string only. For example, WriteErrorLog("x {0}",
            // 1) followed 30 seconds later by WriteErrorLog("x {0}", 2) logs only the first call.
            if (_lastError == format && DateTime.Now < _lastErrorTime.AddMinutes(1))
            {
                return;
            }
            _lastError = format;
            _lastErrorTime = DateTime.Now;
            // Errors go out at Debug level through WriteLog, with a prefix added to the format.
            WriteLog("CommonRegister Error:" + format, paras);
        }
        public static void WriteTime(string descprition)
        {
            // Timing entries are written only when IsLogTest is on.
            if (IsLogTest == false) { return; }
            WriteLog(descprition + ":" + DateTime.Now.ToString(@"yyyy-MM-dd HH:mm:ss.fff"));
        }
        public static void WriteExceptionLog(string format, Exception exception)
        {
            try
            {
                string message = exception.Message;
                // Repeats are matched on the exception message. Within the minute they are
                // dropped, unless IsLogTest is on, in which case every one is logged.
                if (_lastException == message && DateTime.Now < lastExceptionTime.AddMinutes(1))
                {
                    if (!IsLogTest) { return; }
                }
                _lastException = message;
                lastExceptionTime = DateTime.Now;

                _logger?.Error("CommonRegister Exception:" + format, exception);
            }
            catch (Exception)
            {
            }
        }
        public static void WriteLog(Object obj)
        {
            try
            {
                _logger?.Log(obj, LogLevel.Debug);
            }
            catch { }
        }
    }
}
