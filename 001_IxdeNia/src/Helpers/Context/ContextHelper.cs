using System;
using System.IO;

namespace IxdeNia.Helpers.Context
{
    internal static class ContextHelper
    {
        /// <summary>
        /// The test servers are used when an "actest" file lies beside the executable.
        /// </summary>
        internal static bool IsTestEnv()
        {
            return File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "actest"));
        }
    }
}
