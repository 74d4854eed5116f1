/*
 * Koi8r_Model extends RussianModel, adding one private static read-only byte array that all its
 * instances share.
 */
using Helper.CharsetDetector.Core.Models.SingleByte.Polish;

namespace Helper.CharsetDetector.Core.Models.SingleByte.Russian
{
    public class Koi8r_Model : RussianModel
    {
        private static readonly byte[] CharToOrderMap;
    }
}
