/*
 * Concrete subclass of the abstract PolishModel that holds its own private static byte array.
 */
namespace Helper.CharsetDetector.Core.Models.SingleByte.Polish
{
	public class Ibm852_PolishModel : PolishModel
	{
		private static byte[] char_to_order_map;
	}
}
