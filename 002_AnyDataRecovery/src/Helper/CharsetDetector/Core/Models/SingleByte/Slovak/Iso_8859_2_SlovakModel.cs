/*
 * Iso_8859_2_SlovakModel derives from SlovakModel and carries its own static CharToOrderMap byte
 * array.
 */
namespace Helper.CharsetDetector.Core.Models.SingleByte.Slovak
{
    public class Iso_8859_2_SlovakModel : SlovakModel
    {
        private static byte[] CharToOrderMap;
    }
}
