/*
 * Ibm852_SlovakModel specialises SlovakModel with a private static byte map shared by all its
 * instances.
 */
namespace Helper.CharsetDetector.Core.Models.SingleByte.Slovak
{
    public class Ibm852_SlovakModel : SlovakModel
    {
        private static byte[] CharToOrderMap;
    }
}
