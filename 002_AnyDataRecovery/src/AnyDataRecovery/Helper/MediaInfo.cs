/*
 * Holds a total timestamp as an unsigned 64-bit value, plus video width and height.
 */
namespace AnyDataRecovery.Helper
{
public class MediaInfo
{
public ulong Total_timestamp
{
get;
set;
}
public int Video_width
{
get;
set;
}
public int Video_height
{
get;
set;
}
}
}
