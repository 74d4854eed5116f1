namespace AnyDataRecovery.Models
{
    /// <summary>
    /// What the NAS connect page shows: the page's state in the high 16 bits, an input or connect
    /// error of that state in the low 16 (ExecuteClearError keeps only the state).
    /// </summary>
    public enum NASErrorStatus
    {
        CONNECT_PLEASENAS = 0x10000,
        ERR_IPERROR = 0x10001,
        ERR_PORT = 0x10002,
        ERROR_USERANDPASS = 0x10003,
        CONNECT_FAIL = 0x10004,
        NAS_FAIL_INPUT = 0x10005,
        CONNECT_CONNECTING = 0x20000
    }

    /// <summary>
    /// The outcome of a NAS connect, as the engine's NASCommon.Errcode gives it.
    /// </summary>
    public enum ScanErrorCode
    {
        CHECK_SUCCESS = 0,
        NASConnect_Fail_IPOrPort = 1,
        NASConnect_Fail_PathOrUserOrPassword = 2
    }
}
