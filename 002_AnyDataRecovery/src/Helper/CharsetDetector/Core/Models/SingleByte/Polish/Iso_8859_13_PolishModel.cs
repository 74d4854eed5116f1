/*
 * Another PolishModel subclass, whose static byte array is distinct from those of its sibling
 * classes.
 */
namespace Helper.CharsetDetector.Core.Models.SingleByte.Polish
{
	public class Iso_8859_13_PolishModel : PolishModel
	{
		private static byte[] char_to_order_map;
	}
}
