namespace AnyDataRecovery.Models
{
    /// <summary>
    /// State the whole program shares.
    /// </summary>
    public static partial class GlobalData
    {
        /// <summary>
        /// Set once the program is closing; background workers (ImageRepairConverter's) stop on it.
        /// </summary>
        public static bool IsClosed { get; set; }
    }
}
