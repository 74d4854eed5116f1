namespace AnyDataRecovery.Models
{
    /// <summary>
    /// Where the PE burn page is: choosing the drive, burning, or done (successful or failed).
    /// </summary>
    public enum PEStep
    {
        SelectDevice,
        Burning,
        Finished
    }

    /// <summary>
    /// The result of the last burn; None until one starts.
    /// </summary>
    public enum BurnStatus
    {
        None,
        Burning,
        Success,
        Failed
    }
}
