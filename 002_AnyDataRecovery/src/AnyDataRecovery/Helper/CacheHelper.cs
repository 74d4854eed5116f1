using System.Collections.Concurrent;
using System.Windows.Media;

namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// Bitmaps kept for reuse, by key; empty until a screen adds one.
    /// </summary>
    public static class CacheHelper
    {
        public static ConcurrentDictionary<string, ImageSource> BitmapCache { get; } = new ConcurrentDictionary<string, ImageSource>();

        public static void ClearBitmapCache()
        {
            BitmapCache.Clear();
        }
    }
}
