/*
 * A concrete CroatianModel subtype with its own private static byte array.
 */
namespace Helper.CharsetDetector.Core.Models.SingleByte.Croatian
{
    public class Iso_8859_16_CroatianModel : CroatianModel
    {
        private static byte[] CharToOrderMap;
    }
} 
