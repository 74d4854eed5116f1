/*
 * Windows_1250_SlovakModel is a SlovakModel subclass whose character-to-order table is filled in
 * code. Its static constructor assigns the fixed byte array once, so every instance and any code
 * reading CharToOrderMap sees the same table.
 */
namespace Helper.CharsetDetector.Core.Models.SingleByte.Slovak
{
    public class Windows_1250_SlovakModel : SlovakModel
    {
        /// <summary>
        /// Shared by all instances of this type and assigned only in the static constructor below.
        /// </summary>
        private static byte[] CharToOrderMap;
        /// <summary>
        /// The runtime runs this static constructor once, before the first instance is created or a
        /// static member is used. NoInlining only keeps the JIT from inlining it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static Windows_1250_SlovakModel()
        {
            // Keep the values exactly as listed: inserting, dropping or reordering an entry shifts
            // every later position and changes what each of those positions yields.
            CharToOrderMap = new byte[]
            {
                254, 254, 254, 254, 254, 254, 254, 254, 254, 254, 252, 254, 254, 252, 254, 254, 254, 254, 254, 
                254, 254, 254, 254, 254, 254, 254, 254, 254, 254, 254, 254, 254, 253, 253, 253, 253, 253, 253, 
                253, 253, 253, 253, 253, 253, 253, 253, 253, 253, 251, 251, 251, 251, 251, 251, 251, 251, 251, 
                251, 253, 253, 253, 253, 253, 253, 253, 1, 20, 15, 11, 2, 29, 30, 17, 4, 18, 7, 10, 12, 3, 0, 
                13, 40, 6, 8, 5, 14, 9, 37, 34, 19, 16, 253, 253, 253, 253, 253, 253, 1, 20, 15, 11, 2, 29, 30, 
                17, 4, 18, 7, 10, 12, 3, 0, 13, 40, 6, 8, 5, 14, 9, 37, 34, 19, 16, 253, 253, 253, 253, 254, 
                253, 255, 253, 255, 253, 253, 253, 253, 255, 253, 28, 253, 122, 31, 26, 123, 255, 253, 253, 253, 
                253, 253, 253, 253, 255, 253, 28, 253, 124, 31, 26, 125, 253, 253, 253, 49, 253, 126, 253, 253, 
                253, 253, 59, 253, 253, 253, 253, 61, 253, 253, 253, 49, 253, 253, 253, 253, 253, 127, 59, 253, 
                33, 253, 33, 61, 44, 21, 128, 56, 38, 42, 47, 51, 24, 25, 129, 54, 41, 23, 130, 39, 55, 52, 36, 
                35, 32, 50, 43, 253, 45, 48, 27, 60, 46, 22, 131, 58, 44, 21, 132, 56, 38, 42, 47, 51, 24, 25, 
                133, 54, 41, 23, 134, 39, 55, 52, 36, 35, 32, 50, 43, 253, 45, 48, 27, 60, 46, 22, 135, 253
            };
        }
    }
}
