/*
 * Concrete GermanModel subclass with its own private static CharToOrderMap array, shared by every
 * instance.
 */
using Helper.CharsetDetector.Core.Enums.Language;
using Helper.CharsetDetector.Core.Models.SingleByte.French;

namespace Helper.CharsetDetector.Core.Models.SingleByte.German
{
    public class Windows_1252_GermanModel : GermanModel
	{
		private static byte[] CharToOrderMap;
	}
}
