namespace AnyDataRecovery.Models
{
    /// <summary>
    /// Where the repair of one file stands.
    /// </summary>
    public enum RepairStatus
    {
        None,
        Repairing,
        Passed,
        Failed
    }
}
