// Stand-in for the maker's TS.Common registration constants: only the members the project calls; the program is never registered here.
namespace TS.Common
{
    public static class ToolConstants
    {
        /// <summary>The registration state: always unregistered (Code "1").</summary>
        public static RegisteredInfo Registered { get; } = new RegisteredInfo();
    }

    public class RegisteredInfo
    {
        /// <summary>"1" unregistered, "2" registered.</summary>
        public string Code => "1";

        public int SubProductCode => 0;

        public string Email => string.Empty;
    }
}
