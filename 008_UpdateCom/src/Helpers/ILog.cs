/*
 * Defines a logging contract for objects, format strings with arguments, and titled exceptions.
 */
using System;

namespace UpdateCom.Helpers
{
    public interface ILog
    {
        void WriteLog(object obj);

        void WriteLog(string format, params object[] args);

        void WriteExceptionLog(string exceptionTitle, Exception ex);
    }
}
