/*
 * Abstract SequenceModel subclass that both Estonian encoding model classes inherit from.
 */
using Helper.CharsetDetector.Core.Enums.Language;

namespace Helper.CharsetDetector.Core.Models.SingleByte.Estonian
{
	public abstract class EstonianModel : SequenceModel
	{
		/// <summary>
		/// Static, so every instance shares one array; private, so subclasses cannot reach it.
		/// </summary>
		private static byte[] LanguageModelData;
	}
}
