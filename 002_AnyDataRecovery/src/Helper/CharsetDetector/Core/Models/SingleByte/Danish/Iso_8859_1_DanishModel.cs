/*
 * A Danish model deriving from DanishModel with a private static byte array.
 */
namespace Helper.CharsetDetector.Core.Models.SingleByte.Danish
{
    public class Iso_8859_1_DanishModel : DanishModel
    {
        private static byte[] CharToOrderMap;
    }
} 
