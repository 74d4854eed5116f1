/*
 * An Estonian model with the same shape as Windows_1252_EstonianModel.
 */
namespace Helper.CharsetDetector.Core.Models.SingleByte.Estonian
{
    public class Windows_1257_EstonianModel : EstonianModel
    {
        /// <summary>
        /// A static field belongs to the class that declares it, so this array is separate from the
        /// one in Windows_1252_EstonianModel.
        /// </summary>
        private static byte[] CharToOrderMap;
    }
} 
