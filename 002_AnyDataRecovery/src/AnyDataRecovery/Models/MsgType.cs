namespace AnyDataRecovery.Models
{
    /// <summary>
    /// Messages a screen shows in its message box.
    /// </summary>
    public enum MsgType
    {
        BitLocker,
        PartitionNotMatched,
        PasswordDecryptError,
        TrySearchWay,
    }
}
