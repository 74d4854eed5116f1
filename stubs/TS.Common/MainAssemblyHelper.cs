// Stand-in for the maker's TS.Common main-assembly helper: only the members the project calls.
using System.Reflection;

namespace TS.Common
{
    public static class MainAssemblyHelper
    {
        /// <summary>The trademark the starting program declares (AssemblyTrademark), or null.</summary>
        public static string Trademark => Assembly.GetEntryAssembly()?.GetCustomAttribute<AssemblyTrademarkAttribute>()?.Trademark;
    }
}
