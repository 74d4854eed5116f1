namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// Names of the helper processes.
    /// </summary>
    public static class FileConfig
    {
        /// <summary>The photo repair helper (its pipes are AdvancedHelpPipeS/R).</summary>
        public const string PhotoRepairProcessName = "AdvancedHelp";
    }
}
