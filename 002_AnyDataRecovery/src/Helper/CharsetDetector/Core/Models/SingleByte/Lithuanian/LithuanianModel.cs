/*
 * Abstract base of the Lithuanian subclasses, extending SequenceModel; its private static byte
 * array cannot be reached by those subclasses.
 */
namespace Helper.CharsetDetector.Core.Models.SingleByte.Lithuanian
{
	public abstract class LithuanianModel : SequenceModel
	{
		private static byte[] precedence_matrix;
	}
}
