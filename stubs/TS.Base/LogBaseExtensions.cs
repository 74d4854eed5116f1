// Stand-in for the maker's TS.Base logging port: the object overload of Log that 003 calls.
namespace TS.Base
{
    public static class LogBaseExtensions
    {
        public static void Log(this ILogBase logger, object message, LogLevel level)
        {
            logger.Log(message?.ToString(), level);
        }
    }
}
