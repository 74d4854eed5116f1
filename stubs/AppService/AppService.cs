// Stand-in for AppService's application description: the running program's name.
using System.Reflection;

namespace AppService
{
    public static class AppService
    {
        public static class AppConfig
        {
            /// <summary>The product name of the program that is running (its assembly name when it states none).</summary>
            public static string Name
            {
                get
                {
                    var entry = Assembly.GetEntryAssembly();
                    if (entry == null)
                        return string.Empty;
                    return entry.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? entry.GetName().Name;
                }
            }
        }
    }
}
