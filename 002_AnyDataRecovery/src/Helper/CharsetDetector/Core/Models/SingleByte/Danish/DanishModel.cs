/*
 * An abstract SequenceModel base for the Danish models.
 */
namespace Helper.CharsetDetector.Core.Models.SingleByte.Danish
{
    public abstract class DanishModel : SequenceModel
    {
        private static byte[] LanguageModel;
    }
} 
