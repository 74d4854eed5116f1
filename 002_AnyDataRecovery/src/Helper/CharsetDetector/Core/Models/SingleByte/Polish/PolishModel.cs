/*
 * Abstract base of the Polish subclasses; its private static byte array is hidden from them, so
 * each subclass keeps its own field.
 */
namespace Helper.CharsetDetector.Core.Models.SingleByte.Polish
{
	public abstract class PolishModel : SequenceModel
	{
		private static byte[] precedence_matrix;
	}
}
