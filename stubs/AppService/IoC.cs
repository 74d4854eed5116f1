// Stand-in for AppService's IoC: one MEF container over the [Export]s of the assemblies that ask it for a part
// and of the part's contract; a part is made once and shared.
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace AppService.Core
{
    public static class IoC
    {
        static readonly object _lock = new object();
        static readonly AggregateCatalog _catalog = new AggregateCatalog();
        static readonly HashSet<Assembly> _assemblies = new HashSet<Assembly>();
        static readonly CompositionContainer _container = new CompositionContainer(_catalog, true);

        /// <summary>The exported part of the contract T; null when no assembly seen so far exports one.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T Get<T>() where T : class
        {
            var caller = Assembly.GetCallingAssembly();
            lock (_lock)
            {
                foreach (var assembly in new[] { caller, typeof(T).Assembly })
                    if (_assemblies.Add(assembly))
                        _catalog.Catalogs.Add(new AssemblyCatalog(assembly));
            }
            return _container.GetExportedValueOrDefault<T>();
        }
    }
}
