/*
 * Shift_JIS variant of the character distribution analyser, holding static slots for a typical
 * distribution ratio and a frequency-order table.
 */
using System.Runtime.CompilerServices;
using Helper.CharsetDetector.Extensions;

namespace Helper.CharsetDetector.Core.Analyzers.Japanese
{
    public class SJISDistributionAnalyser : CharDistributionAnalyser
    {
        #region Fields

        protected static float SJIS_TYPICAL_DISTRIBUTION_RATIO;
        protected static int[] SJIS_CHAR2FREQ_ORDER;

        #endregion Fields

        #region Methods

        #region Public

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetOrder(byte[] buf, int offset)
        {
            // Every byte position maps to order 0, whatever its value or offset.
            return 0;
        }

        #endregion

        #endregion Methods
    }
}
