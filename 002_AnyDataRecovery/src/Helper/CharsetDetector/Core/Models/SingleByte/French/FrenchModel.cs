/*
 * Abstract SequenceModel subclass that Iso_8859_15_FrenchModel inherits from.
 */
using Helper.CharsetDetector.Core.Enums.Language;

namespace Helper.CharsetDetector.Core.Models.SingleByte.French
{
	public abstract class FrenchModel : SequenceModel
	{
		/// <summary>
		/// Private static, so it is shared by instances but hidden from subclasses.
		/// </summary>
		private static byte[] LanguageModelData;
	}
}
