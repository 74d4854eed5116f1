/*
 * Mac_Centraleurope_SlovakModel derives from SlovakModel and keeps its own type-wide
 * CharToOrderMap byte table.
 */
namespace Helper.CharsetDetector.Core.Models.SingleByte.Slovak
{
    public class Mac_Centraleurope_SlovakModel : SlovakModel
    {
        private static byte[] CharToOrderMap;
    }
}
