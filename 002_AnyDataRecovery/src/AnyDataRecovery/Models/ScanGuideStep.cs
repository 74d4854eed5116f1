namespace AnyDataRecovery.Models
{
    /// <summary>
    /// Steps of the scan page's guide.
    /// </summary>
    public enum ScanGuideStep
    {
        None,
    }
}
