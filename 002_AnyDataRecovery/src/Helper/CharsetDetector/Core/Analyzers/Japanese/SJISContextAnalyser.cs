/*
 * Gives Shift_JIS byte positions an order for Japanese context analysis, but only the two-argument
 * overload ranks anything, and it uses the Hiragana trail byte.
 */
using System.Runtime.CompilerServices;
using Helper.CharsetDetector.Extensions;

namespace Helper.CharsetDetector.Core.Analyzers.Japanese
{
    public class SJISContextAnalyser : JapaneseContextAnalyser
    {
        #region Methods

        #region Protected

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override int GetOrder(byte[] buf, int offset, out int charLen)
        {
            charLen = 1;
            return -1;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override int GetOrder(byte[] buf, int offset)
        {
            // Only Hiragana (lead byte 0x82, trail byte 0x9F–0xF1) gets an order, starting at 0.
            if (buf[offset] == 0x82 && offset + 1 < buf.Length && buf[offset + 1].isIn(0x9F, 0xF1))
                return buf[offset + 1] - 0x9F;

            // A 0x82 in the last position also returns -1, because no trail byte follows it, while
            // 0x82 0xA0 would give order 1.
            return -1;
        }

        #endregion

        #endregion Methods
    }
}
