namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// Titles of the messages the precise scan page handles.
    /// </summary>
    public static class Constants
    {
        public const string _SearchPath = "SearchPath";
        public const string _Download200MbFile = "Download200MbFile";
    }
}
