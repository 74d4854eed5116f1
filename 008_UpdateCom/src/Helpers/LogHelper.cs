using TS.Base;

namespace UpdateCom.Helpers
{
    public class LogHelper
    {
        /// <summary>
        /// Stays null until InitLogger runs, so every call must null-check it.
        /// </summary>
        internal static ILogBase Logger { get; private set; }

        /// <summary>
        /// logger init.
        /// </summary>
        /// <param name="logger">the logger to use.</param>
        public static void InitLogger(ILogBase logger)
        {
            Logger = logger;
        }
    }
}
