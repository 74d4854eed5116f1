using System;
using TS.Utils;

namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// The program's log of caught exceptions.
    /// </summary>
    public static class ExceptionLog
    {
        public static void CreateLogFile(Exception exception)
        {
            LogHelper.WriteLog(exception);
        }
    }
}
