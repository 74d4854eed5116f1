using System;
using NLog;
using TS.Base;
using LogLevel = TS.Base.LogLevel;

namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// The libraries' log port (001, 003, 008) over the program's NLog log.
    /// </summary>
    public class NLogBase : ILogBase
    {
        private readonly Logger logger;

        public NLogBase(string name)
        {
            logger = LogManager.GetLogger(name);
        }

        public void Log(string message, LogLevel level)
        {
            switch (level)
            {
                case LogLevel.Debug:
                    logger.Debug(message);
                    break;
                case LogLevel.Warn:
                    logger.Warn(message);
                    break;
                case LogLevel.Error:
                case LogLevel.Exception:
                    logger.Error(message);
                    break;
                default:
                    logger.Info(message);
                    break;
            }
        }

        public void Info(string message)
        {
            logger.Info(message);
        }

        public void Error(string message, Exception exception = null)
        {
            logger.Error(exception, message);
        }
    }
}
