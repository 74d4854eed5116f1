namespace AnyDataRecovery
{
    /// <summary>
    /// The state the scan pages share through the application.
    /// </summary>
    public partial class App
    {
        public static readonly GlobalInstance _GlobalInstance = new GlobalInstance();
    }

    public class GlobalInstance
    {
        /// <summary>
        /// What the precise scan (DiskSearchPageVM) searches for.
        /// </summary>
        public CommonDisk CommonDisk { get; } = new CommonDisk();
    }

    public class CommonDisk
    {
        public string SearchFormat { get; set; } = string.Empty;

        public string SearchName { get; set; } = string.Empty;

        /// <summary>
        /// The folder the precise scan reads; empty reads the whole partition.
        /// </summary>
        public string SearchFolder { get; set; } = string.Empty;
    }
}
