namespace AnyDataRecovery.Models
{
    /// <summary>
    /// Whether the formats typed on the precise scan page can be searched.
    /// </summary>
    public enum InputFormatStatus
    {
        Normal,
        Invalid
    }
}
