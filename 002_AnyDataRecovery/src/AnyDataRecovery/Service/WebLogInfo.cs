namespace AnyDataRecovery.Service
{
    /// <summary>
    /// One user event for the web log: its category, action and label.
    /// </summary>
    public class WebLogInfo
    {
        public string Category { get; set; }
        public string Action { get; set; }
        public string Label { get; set; }
    }
}
