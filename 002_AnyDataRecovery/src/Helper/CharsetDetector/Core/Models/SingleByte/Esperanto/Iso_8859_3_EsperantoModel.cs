/*
 * An Esperanto model deriving from EsperantoModel with a private static byte array.
 */
namespace Helper.CharsetDetector.Core.Models.SingleByte.Esperanto
{
    public class Iso_8859_3_EsperantoModel : EsperantoModel
    {
        private static byte[] CharToOrderMap;
    }
} 
