namespace MetadataResolution {
    internal class MetadataTokenResolver {
        /// <summary>
        /// Set once by the static constructor and shared by both resolvers.
        /// </summary>
        internal static System.ModuleHandle ModuleHandle;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.RuntimeTypeHandle GetRuntimeTypeHandle(int token) {
            // Throws if the token is not a valid type token in this module.
            return ModuleHandle.GetRuntimeTypeHandleFromMetadataToken(token); 
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.RuntimeFieldHandle GetRuntimeFieldHandle(int token) {
            return ModuleHandle.GetRuntimeFieldHandleFromMetadataToken(token); 
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MetadataTokenResolver() {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static MetadataTokenResolver() {
            // Takes the first module the assembly reports, so every token passed to the resolvers
            // must belong to that module; a token from another module resolves against the wrong
            // metadata.
            ModuleHandle = ((System.Reflection.Module[])GetAssemblyModules(typeof(MetadataTokenResolver).Assembly))[0].ModuleHandle; 
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Boolean IsEnabled() {
            // Always true; parsing "True" cannot fail.
            return System.Boolean.Parse("True");
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Boolean IsDisabled() {
            return System.Boolean.Parse("False");
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object GetAssemblyModules(System.Object e) {
            return ((System.Reflection.Assembly)e).GetModules(); 
        }
    }
}
