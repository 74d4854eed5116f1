/*
 * Abstract SequenceModel subclass that the five Finnish encoding model classes inherit from.
 */
using Helper.CharsetDetector.Core.Enums.Language;

namespace Helper.CharsetDetector.Core.Models.SingleByte.Finnish
{
	public abstract class FinnishModel : SequenceModel
	{
		/// <summary>
		/// Private static, so it is shared by instances but hidden from subclasses.
		/// </summary>
		private static byte[] LanguageModelData;
	}
}
