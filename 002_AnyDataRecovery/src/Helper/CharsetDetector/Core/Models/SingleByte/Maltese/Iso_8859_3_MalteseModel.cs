/*
 * Concrete subclass of MalteseModel that carries a single private static byte array, one copy for
 * the whole class.
 */
namespace Helper.CharsetDetector.Core.Models.SingleByte.Maltese
{
	public class Iso_8859_3_MalteseModel : MalteseModel
	{
		private static byte[] char_to_order_map;
	}
}
