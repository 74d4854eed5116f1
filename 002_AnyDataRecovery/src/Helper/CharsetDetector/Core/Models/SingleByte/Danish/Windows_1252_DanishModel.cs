/*
 * A Danish model with the same shape as Iso_8859_1_DanishModel.
 */
namespace Helper.CharsetDetector.Core.Models.SingleByte.Danish
{
    public class Windows_1252_DanishModel : DanishModel
    {
        private static byte[] CharToOrderMap;
    }
} 
