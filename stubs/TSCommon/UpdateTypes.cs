// Stand-in for the maker's TSCommon update client types: language, error codes and event arguments.
using System;

namespace TSCommon
{
    /// <summary>The language the update client is asked to answer in.</summary>
    public enum UpdaterLanguage
    {
        English, SChinese, TChinese, Arabic, German, Spanish, French, Japanese, Portuguese, Russian,
        Italian, Korean, Dutch, Hindi, Indonesian, Turkish, Thai, Malay, Swedish, Czech
    }

    /// <summary>The outcome of a check or a download; xEC_Success is 0.</summary>
    public enum xUpdateErrorCode
    {
        xEC_Success = 0,
        xEC_CheckFailed = 1,
        xEC_DownloadFailed = 2
    }

    public class CheckFinishedEventArgs : EventArgs
    {
        public CheckFinishedEventArgs(xUpdateErrorCode errorCode) { ErrorCode = errorCode; }

        public xUpdateErrorCode ErrorCode { get; }
    }

    public class DownloadProgressEventArgs : EventArgs
    {
        public DownloadProgressEventArgs(long downloadSize, long totalSize) { DownloadSize = downloadSize; TotalSize = totalSize; }

        public long DownloadSize { get; }

        public long TotalSize { get; }
    }

    public class DownloadFinishedEventArgs : EventArgs
    {
        public DownloadFinishedEventArgs(xUpdateErrorCode errorCode) { ErrorCode = errorCode; }

        public xUpdateErrorCode ErrorCode { get; }
    }
}
