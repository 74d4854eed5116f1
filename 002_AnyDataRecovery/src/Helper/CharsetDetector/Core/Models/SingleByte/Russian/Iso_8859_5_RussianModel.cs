/*
 * Iso_8859_5_RussianModel extends RussianModel with its own private, static, read-only order map.
 */
using Helper.CharsetDetector.Core.Base;

namespace Helper.CharsetDetector.Core.Models.SingleByte.Russian
{
    public class Iso_8859_5_RussianModel : RussianModel
    {
        private static readonly byte[] CharToOrderMap;
    }
}
