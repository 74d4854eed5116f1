/*
 * Concrete FinnishModel subclass that keeps a separate private static CharToOrderMap array.
 */
using Helper.CharsetDetector.Core.Enums.Language;

namespace Helper.CharsetDetector.Core.Models.SingleByte.Finnish
{
    public class Iso_8859_9_FinnishModel : FinnishModel
	{
		private static byte[] CharToOrderMap;
	}
}
