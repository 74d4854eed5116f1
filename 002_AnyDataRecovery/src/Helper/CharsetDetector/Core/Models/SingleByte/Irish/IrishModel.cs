/*
 * Abstract SequenceModel subtype whose one private static byte array, LanguageModel, belongs to
 * the class, not to instances.
 */
using Helper.CharsetDetector.Core.Enums;

namespace Helper.CharsetDetector.Core.Models.SingleByte.Irish
{
    public abstract class IrishModel : SequenceModel
    {
        private static byte[] LanguageModel;
    }
}
