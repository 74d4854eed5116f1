namespace CommonRegister.Enums
{
    /// <summary>
    /// Log-on results under the account system's names, as EnumResultType codes.
    /// </summary>
    internal static class EnumResultErrorType
    {
        internal const int Result_Register_Success = (int)EnumResultType.Success;
        internal const int ERROR_NET_CONNECTION_FAILED = (int)EnumResultType.NetworkError;
        internal const int ERROR_WRONG_USER_NAME = (int)EnumResultType.EmailError;
        internal const int ERROR_EMAIL_NOT_VERIFY = (int)EnumResultType.EmailError;
        internal const int ERROR_WRONG_SERIAL_NUMBER_FORMAT = (int)EnumResultType.VertifyCodeError;
        internal const int ERROR_SERIAL_NUMBER_NOT_MATCH = (int)EnumResultType.VertifyFailed;
        internal const int ERROR_ACCOUNT_FREEZED = (int)EnumResultType.AccountBlackList;
        internal const int ERROR_USERDEVICE_LIMITEXCEED = (int)EnumResultType.DeviceLimited;
        internal const int Warning_Newordel_Login_Status_Failed = (int)EnumResultType.StatusError;
    }
}
