/*
 * An Estonian model deriving from EstonianModel with a private static byte array.
 */
namespace Helper.CharsetDetector.Core.Models.SingleByte.Estonian
{
    public class Windows_1252_EstonianModel : EstonianModel
    {
        private static byte[] CharToOrderMap;
    }
} 
