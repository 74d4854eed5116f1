/*
 * A data holder pairing a signed byte command code with a file extension string, each exposed
 * through a get/set property over a private field with no checks.
 */
using System.Runtime.CompilerServices;

namespace AnyDataRecovery.Helper
{
    public class SystemIconMethod
    {
        #region Properties
        /// <summary>
        /// Cmd is an sbyte, so its values range from -128 to 127.
        /// </summary>
        public sbyte Cmd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return cmd;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                cmd = value;
            }
        }
        public string File_ext
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return fileExt;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                fileExt = value;
            }
        }
        private sbyte cmd;
        private string fileExt;
        #endregion
    }
}
