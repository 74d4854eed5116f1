/*
 * A Czech model deriving from CzechModel and adding a private static byte array.
 */
namespace Helper.CharsetDetector.Core.Models.SingleByte.Czech
{
    public class Mac_Centraleurope_CzechModel : CzechModel
    {
        private static byte[] CharToOrderMap;
    }
} 
