/*
 * Abstract SequenceModel base for the Slovak models, holding one private static LangModel byte
 * table with a single copy for the type.
 */
using Helper.CharsetDetector.Core.Base;

namespace Helper.CharsetDetector.Core.Models.SingleByte.Slovak
{
    public abstract class SlovakModel : SequenceModel
    {
        private static byte[] LangModel;
    }
}
