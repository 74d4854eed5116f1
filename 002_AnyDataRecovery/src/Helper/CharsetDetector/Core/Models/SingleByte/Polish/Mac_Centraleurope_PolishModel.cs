/*
 * Concrete PolishModel subclass whose private static byte array is visible only inside this class.
 */
namespace Helper.CharsetDetector.Core.Models.SingleByte.Polish
{
	public class Mac_Centraleurope_PolishModel : PolishModel
	{
		private static byte[] char_to_order_map;
	}
}
