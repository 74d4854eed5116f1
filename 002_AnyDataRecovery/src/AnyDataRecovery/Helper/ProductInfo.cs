namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// Launch switches of the engine process. A switch with a value is written as "switch=value".
    /// </summary>
    public static class ProductInfo
    {
        /// <summary>The process serves scans only.</summary>
        public const string SkipPreview = "-SkipPreview";
        /// <summary>The process serves preview and recovery only.</summary>
        public const string SkipScan = "-SkipScan";
        public const string NoLog = "-NoLog";
        public const string ModeScan = "-ModeScan";
        /// <summary>The work folder of the engine.</summary>
        public const string RecoverPath = "-RecoverPath";
        /// <summary>The name of the memory-mapped file the client created for this process.</summary>
        public const string UseMemoryMappedFile = "-UseMemoryMappedFile";
        public const string WritePipe = "-WritePipe";
        public const string ReadPipe = "-ReadPipe";
    }
}
