namespace AnyDataRecovery.Models
{
    /// <summary>
    /// Progress of the preview of one file.
    /// </summary>
    public enum PreviewStatus
    {
        NonPreview,
        Running,
        Stop,
        Done,
        Completed,
        Failed
    }

    /// <summary>
    /// How a file is shown in the preview.
    /// </summary>
    public enum PreviewFormat
    {
        None,
        Image,
        Text,
        Audio,
        Video
    }

    /// <summary>
    /// Why a preview failed.
    /// </summary>
    public enum PreviewFailReason
    {
        None
    }

    /// <summary>
    /// Which repair produced a repaired file.
    /// </summary>
    public enum RepairType
    {
        None
    }

    /// <summary>
    /// Kind of a node of the local folder tree.
    /// </summary>
    public enum LocalFolderType
    {
        None
    }
}
