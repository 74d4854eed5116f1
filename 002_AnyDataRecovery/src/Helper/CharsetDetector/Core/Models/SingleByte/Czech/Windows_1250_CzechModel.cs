/*
 * A second CzechModel subtype with the same shape as Mac_Centraleurope_CzechModel.
 */
namespace Helper.CharsetDetector.Core.Models.SingleByte.Czech
{
    public class Windows_1250_CzechModel : CzechModel
    { 
        private static byte[] CharToOrderMap;
    }
} 
