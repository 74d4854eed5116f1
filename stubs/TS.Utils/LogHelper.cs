// Stand-in for the maker's TS.Utils logger: only the members the project calls; writes to the trace listeners.
using System;
using System.Diagnostics;

namespace TS.Utils
{
    public static class LogHelper
    {
        public static void WriteLog(string message)
        {
            Trace.WriteLine(message);
        }

        public static void WriteLog(Exception exception)
        {
            Trace.WriteLine(exception.ToString());
        }

        public static void WriteInfoLog(string message)
        {
            Trace.TraceInformation(message);
        }

        public static void WriteErrorLog(string message)
        {
            Trace.TraceError(message);
        }

        /// <summary>Logs the message under a category; the stand-in sends nothing.</summary>
        public static void WriteAndSendLog(string message, string category)
        {
            Trace.WriteLine(category + ": " + message);
        }
    }
}
