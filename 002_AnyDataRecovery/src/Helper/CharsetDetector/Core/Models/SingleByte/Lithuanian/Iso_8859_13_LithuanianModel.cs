/*
 * Has the same shape as the other LithuanianModel subclass but keeps its own separate private
 * static byte array.
 */
namespace Helper.CharsetDetector.Core.Models.SingleByte.Lithuanian
{
	public class Iso_8859_13_LithuanianModel : LithuanianModel
	{
		private static byte[] char_to_order_map;
	}
}
