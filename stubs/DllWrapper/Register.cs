// Stand-in for the maker's DllWrapper.Register types: the results, event and licence data 003 reads.
namespace DllWrapper.Register
{
    public enum RegisterResult
    {
        OK,
        CheckRegisterSuccess,
        NeedRegister,
        BlackList,
        GreyList,
        Expire,
        ExceedRegisterLimit,
        InvalidCode,
        MissingdData,
        UnknowError,
        TYPE_LICENCE_INVALID,
        TYPE_LICENCE_WRONG,
        TYPE_EXPIRED,
        TYPE_WASE_HAS_PC,
        TYPE_INFO_INVALID,
        TYPE_NO_RECORD,
        TYPE_NET_ERROR,
        TYPE_IS_USING,
        CN_Register_Success,
        RR_NoError,
        RR_ModelNoExpired
    }

    public delegate void CheckRegisterValidEventHandler(object sender, RegisterResult result);

    /// <summary>Licence limits; a limit of 0 reads as unlimited in 003, so the stand-in never hands out 0.</summary>
    public class LicenceInfo
    {
        public string Key { get; set; } = string.Empty;
        public int DeviceLimit { get; set; } = 1;
        public int PCLimit { get; set; } = 1;
        public int TimeLimit { get; set; }
        public ulong ExpireTime { get; set; }
    }

    /// <summary>Page the wrapper asks the host to show at start; the stand-in never has one.</summary>
    public class WebPage
    {
    }
}
