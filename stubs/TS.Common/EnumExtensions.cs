// Stand-in for the maker's enum helpers (TS.Common.Extensions): the flag join the recovery progress model calls.
using System;

namespace TS.Common.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>The value with the flag's bits added.</summary>
        public static T AddToFlag<T>(this T value, T flag) where T : struct, Enum
        {
            return (T)Enum.ToObject(typeof(T), Convert.ToInt64(value) | Convert.ToInt64(flag));
        }
    }
}
