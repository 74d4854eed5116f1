/*
 * Concrete ItalianModel subtype that adds its own private static CharToOrderMap byte array.
 */
using Helper.CharsetDetector.Core.Enums;

namespace Helper.CharsetDetector.Core.Models.SingleByte.Italian
{
    public class Windows_1252_ItalianModel : ItalianModel
    {
        private static byte[] CharToOrderMap;
    }
}
