namespace AnyDataRecovery.Models
{
    /// <summary>
    /// Which result tree the scan page shows: by file type or by path.
    /// </summary>
    public enum TreeViewType
    {
        FileType,
        FilePath
    }

    /// <summary>
    /// What the result list shows: a tree root (START), a folder below it (NORMAL), or a search result (SEARCH).
    /// DELETED_RECYCLER names a recycle-bin folder, which the result page keeps out of the folder path; no folder here is of that kind.
    /// </summary>
    public enum ScanFolderType
    {
        START,
        NORMAL,
        SEARCH,
        DELETED_RECYCLER
    }
}
