using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("AnyDataRecovery.Tests")]
