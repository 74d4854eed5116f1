/*
 * Adds an unsigned 32-bit volume value to the inherited command value.
 */
namespace AnyDataRecovery.Helper
{
public class AVVolume : AVControl
{
public uint Volume
{
get;
set;
}
}
}
