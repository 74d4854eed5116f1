/*
 * Concrete IrishModel subtype that adds its own private static CharToOrderMap byte array.
 */
using Helper.CharsetDetector.Core.Enums;

namespace Helper.CharsetDetector.Core.Models.SingleByte.Irish
{
    public class Iso_8859_15_IrishModel : IrishModel
    {
        private static byte[] CharToOrderMap;
    }
}
