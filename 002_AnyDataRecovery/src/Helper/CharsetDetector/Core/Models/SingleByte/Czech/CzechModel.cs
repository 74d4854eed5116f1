/*
 * An abstract SequenceModel base shared by the Czech models.
 */
namespace Helper.CharsetDetector.Core.Models.SingleByte.Czech
{
    public abstract class CzechModel : SequenceModel
    {
        /// <summary>
        /// Static, so one array serves every instance; being private, it is hidden from derived
        /// classes.
        /// </summary>
        private static byte[] LanguageModel;
    }   
} 
