/*
 * An abstract SequenceModel base for the Esperanto model.
 */
namespace Helper.CharsetDetector.Core.Models.SingleByte.Esperanto
{
    public abstract class EsperantoModel : SequenceModel
    {
        private static byte[] LanguageModel;
    }
} 
