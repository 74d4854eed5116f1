/*
 * Nine byte-backed path categories, numbered in order from 0 (Recycle) to 8 (LastEditor).
 */
namespace AnyDataRecovery.Converters
{
    public enum PathType : byte
    {
        Recycle,
        Deleted,
        Lost,
        Exist,
        Tags,
        RAW,
        Camera,
        Artists,
        LastEditor
    }
}
