/*
 * Declares an ItalianModel subclass that holds one private static byte map, which this class never
 * assigns.
 */
namespace Helper.CharsetDetector.Core.Models.SingleByte.Italian
{
	public class Iso_8859_15_ItalianModel : ItalianModel
	{
		private static byte[] CharToOrderMap;
	}
}
