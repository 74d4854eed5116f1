/*
 * Concrete GermanModel subclass that keeps one private static byte array, CharToOrderMap, shared
 * by every instance.
 */
using Helper.CharsetDetector.Core.Enums.Language;
using Helper.CharsetDetector.Core.Models.SingleByte.French;

namespace Helper.CharsetDetector.Core.Models.SingleByte.German
{
    public class Iso_8859_1_GermanModel : GermanModel
	{
		private static byte[] CharToOrderMap;
	}
}
