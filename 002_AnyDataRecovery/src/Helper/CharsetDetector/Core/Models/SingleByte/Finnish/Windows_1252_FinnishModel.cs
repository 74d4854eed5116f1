/*
 * Concrete FinnishModel subclass that keeps its own private static CharToOrderMap array.
 */
using Helper.CharsetDetector.Core.Enums.Language;

namespace Helper.CharsetDetector.Core.Models.SingleByte.Finnish
{
    public class Windows_1252_FinnishModel : FinnishModel
	{
		private static byte[] CharToOrderMap;
	}
}
