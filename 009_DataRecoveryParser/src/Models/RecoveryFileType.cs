namespace DataRecoveryParser.Models
{
    /// <summary>
    /// Values of RecoveryFileInfo.Type, the entry kind the engine recovers; 0 stays the unset
    /// protobuf default.
    /// </summary>
    public static class RecoveryFileType
    {
        public const int IOS_FILE_TYPE_FILE = 1;
    }
}
