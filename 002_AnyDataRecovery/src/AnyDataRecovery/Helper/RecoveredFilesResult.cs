/*
 * Carries the fixed outcome of a recovery run, a result code with a count of recovered files and
 * their combined size, set once by the constructor and read through getters.
 */
using System.Runtime.CompilerServices;

namespace AnyDataRecovery.Helper
{
    public class RecoveredFilesResult
    {
        readonly ulong recoveredCount;

        readonly ulong recoveredTotalSize;

        readonly int resultCode;

        public ulong RecoveredCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.recoveredCount;
            }
        }

        /// <summary>
        /// Returns the value given as the constructor's recoveredTotolSize argument.
        /// </summary>
        public ulong RecoveredTotolSize
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.recoveredTotalSize;
            }
        }

        public int ResultCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.resultCode;
            }
        }

        /// <summary>
        /// Every argument defaults to zero, so new RecoveredFilesResult() gives code 0, count 0 and
        /// size 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RecoveredFilesResult(int resultCode = 0, ulong recoveredCount = 0UL, ulong recoveredTotolSize = 0UL)
        {
            this.resultCode = resultCode;
            this.recoveredCount = recoveredCount;
            this.recoveredTotalSize = recoveredTotolSize;
        }
    }
}
