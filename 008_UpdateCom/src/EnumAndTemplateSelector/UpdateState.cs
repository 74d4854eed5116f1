/*
 * Stages of an update check and download, each finishing in a distinct failure or success state.
 */
namespace UpdateCom.EnumAndTemplateSelector
{
    public enum UpdateState
    {
        None = 0,

        Checking = 1,

        CheckDone_Fail = 2,

        CheckDone_Latest = 3,

        CheckDone_HasNew = 4,

        Downloading = 5,

        DownloadDone_Fail = 6,

        DownloadDone_Success = 7
    }
}
