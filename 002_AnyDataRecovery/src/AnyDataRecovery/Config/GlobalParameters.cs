using System;

namespace AnyDataRecovery.Config
{
    /// <summary>
    /// The recovery settings the recovery screens share. They are fields, since the progress model
    /// passes them by ref; SaveFolder is where DataParser.RecoverFolder is taken from when a recovery starts.
    /// </summary>
    public static class GlobalParameters
    {
        public static string SaveFolder;

        public static bool IS_HAS_RENAME;

        public static bool IS_INCLUDE_FOLDER;

        public static bool ENABLE_REPAIR;

        public static bool HasRepaired;

        public static RecoveredType RecoveredFilesType;
    }

    /// <summary>
    /// Where the recovered files came from: a found partition's folders, or the files a scan found
    /// without their place.
    /// </summary>
    [Flags]
    public enum RecoveredType
    {
        None = 0,
        Partition = 1,
        Scan = 2
    }
}
