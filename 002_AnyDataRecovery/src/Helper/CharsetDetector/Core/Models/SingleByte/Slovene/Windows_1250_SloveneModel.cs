/*
 * Windows_1250_SloveneModel specialises SloveneModel with a private static CharToOrderMap byte
 * array, one copy shared by the type and all its instances.
 */
using Helper.CharsetDetector.Core.Models.SingleByte.Polish;
using Helper.CharsetDetector.Core.Models.SingleByte.Slovene;
using Helper.CharsetDetector.Core.Models.SingleByte.Slovak;

namespace Helper.CharsetDetector.Core.Models.SingleByte.Slovene
{
    public class Windows_1250_SloveneModel : SloveneModel
    {
        private static byte[] CharToOrderMap;
    }
}
