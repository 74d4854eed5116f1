/*
 * Gives each outcome of registration-code handling a numeric code and a Description text. Success
 * is zero, and failures count up from 200000. Passed, Suc and HttpFailed are aliases that share
 * another member's value and description, so once a result is stored as a number they cannot be
 * told apart from that member.
 */
using System.ComponentModel;

namespace CommonRegister.Enums
{
    /// <summary>
    /// 注册码逻辑处理结果
    /// </summary>
    internal enum EnumResultType
    {
        [Description("Success")]
        Success = 0,
        [Description("Default")]
        Default = 200000,
        [Description("Canceled")]
        Cancelled = 200001,
        [Description("NullReference")]
        NullReference = 200002,
        [Description("UnkownException")]
        UnkownException = 200003,
        [Description("StableNotEqual")]
        NotEqual = 200004,
        [Description("NotEnableStart")]
        NotEnableStart = 200005,
        [Description("NetworkError")]
        NetworkError = 200006,
        [Description("VertifyCodeError")]
        VertifyCodeError = 200007,
        [Description("VertifyFailed")]
        VertifyFailed = 200008,
        [Description("StatusError")]
        StatusError = 200009,
        [Description("NotLegal")]
        NotLegal = 200010,
        [Description("EmailError")]
        EmailError = 200011,
        [Description("NotRegister")]
        NotRegister = 200012,
        [Description("BlackList")]
        BlackList = 200013,
        [Description("AccountBlackList")]
        AccountBlackList = 200014,
        [Description("PCLimited")]
        PCLimited = 200015,
        [Description("DeviceLimited")]
        DeviceLimited = 200016,
        [Description("Expired")]
        Expired = 200017,
        [Description("Cracked")]
        Cracked = 200018,
        /// <summary>
        /// Passed and Suc both equal Success (0), so a switch over this enum cannot give them
        /// separate case labels.
        /// </summary>
        [Description("Success")]
        Passed = Success,
        [Description("Success")]
        Suc = Success,
        /// <summary>
        /// No answer or an HTTP error status: counted as a network error.
        /// </summary>
        [Description("NetworkError")]
        HttpFailed = NetworkError,
        /// <summary>
        /// Numbering resumes at 200019, after Cracked at 200018, because HttpFailed above reuses an
        /// existing value.
        /// </summary>
        [Description("HttpAnalysisResponseError")]
        HttpAnalysisResponseError = 200019,
        [Description("HttpAccessTokenIsNull")]
        HttpAccessTokenIsNull = 200020
    }
}
