/*
 * Concrete EstonianModel subclass that keeps its own static CharToOrderMap byte array.
 */
using Helper.CharsetDetector.Core.Enums.Language;

namespace Helper.CharsetDetector.Core.Models.SingleByte.Estonian
{
    public class Iso_8859_13_EstonianModel : EstonianModel
	{
		private static byte[] CharToOrderMap;
	}
}
