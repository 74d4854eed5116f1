/*
 * Declares an ItalianModel subclass whose private static byte map is filled by a static
 * constructor. The runtime runs that constructor once, before the first instance is created or any
 * static member is touched, so the map is already set before anything in this class can read it.
 */
namespace Helper.CharsetDetector.Core.Models.SingleByte.Italian
{
	public class Iso_8859_3_ItalianModel : ItalianModel
	{
		/// <summary>
		/// One array is shared by all instances, and only the static constructor below assigns it.
		/// </summary>
		private static byte[] CharToOrderMap;
		/// <summary>
		/// Stops the runtime from inlining the static constructor into a caller.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static Iso_8859_3_ItalianModel()
		{
			// Replaces the field with a new array literal whose values are fixed as written and
			// never computed.
			CharToOrderMap = new byte[]{254, 254, 254, 254, 254, 254, 254, 254, 254, 254, 252, 254, 254, 252, 254, 254, 254, 254, 254, 254, 254, 254, 254, 254, 254, 254, 254, 254, 254, 254, 254, 254, 253, 253, 253, 253, 253, 253, 253, 253, 253, 253, 253, 253, 253, 253, 253, 253, 251, 251, 251, 251, 251, 251, 251, 251, 251, 251, 253, 253, 253, 253, 253, 253, 253, 1, 16, 9, 10, 2, 17, 14, 19, 0, 27, 21, 5, 12, 4, 3, 13, 20, 6, 8, 7, 11, 15, 25, 26, 23, 18, 253, 253, 253, 253, 253, 253, 1, 16, 9, 10, 2, 17, 14, 19, 0, 27, 21, 5, 12, 4, 3, 13, 20, 6, 8, 7, 11, 15, 25, 26, 23, 18, 253, 253, 253, 253, 254, 254, 254, 254, 254, 254, 254, 254, 254, 254, 254, 254, 254, 254, 254, 254, 254, 254, 254, 254, 254, 254, 254, 254, 254, 254, 254, 254, 254, 254, 254, 254, 254, 253, 59, 253, 253, 253, 255, 60, 253, 253, 61, 48, 47, 62, 253, 255, 58, 253, 63, 253, 253, 253, 253, 64, 253, 253, 46, 48, 47, 65, 253, 255, 58, 22, 32, 50, 255, 39, 66, 67, 38, 24, 30, 55, 40, 31, 37, 42, 49, 255, 44, 29, 33, 51, 68, 34, 253, 69, 28, 45, 70, 36, 71, 72, 73, 22, 32, 50, 255, 39, 74, 75, 38, 24, 30, 55, 40, 31, 37, 42, 49, 255, 44, 29, 33, 51, 76, 34, 253, 77, 28, 45, 78, 36, 79, 80, 253};
		}
	}
}
