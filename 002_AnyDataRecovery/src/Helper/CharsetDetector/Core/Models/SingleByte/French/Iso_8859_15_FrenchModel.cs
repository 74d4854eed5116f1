/*
 * Concrete FrenchModel subclass that keeps its own private static CharToOrderMap array.
 */
using Helper.CharsetDetector.Core.Enums.Language;

namespace Helper.CharsetDetector.Core.Models.SingleByte.French
{
    public class Iso_8859_15_FrenchModel : FrenchModel
	{
		private static byte[] CharToOrderMap;
	}
}
