/*
 * An abstract SequenceModel base for the Croatian models, holding one private static byte array.
 */
namespace Helper.CharsetDetector.Core.Models.SingleByte.Croatian
{
    public abstract class CroatianModel : SequenceModel
    {
        /// <summary>
        /// Private, so derived models such as Iso_8859_16_CroatianModel cannot read it directly.
        /// </summary>
        private static byte[] LanguageModel;
    }
} 
