// Stand-in for the maker's TS.Base logging port: only the members the project calls.
using System;

namespace TS.Base
{
    public enum LogLevel
    {
        Debug,
        Info,
        Warn,
        Error,
        Exception
    }

    /// <summary>The logger the host program hands to each library.</summary>
    public interface ILogBase
    {
        void Log(string message, LogLevel level);

        void Info(string message);

        void Error(string message, Exception exception = null);
    }
}
