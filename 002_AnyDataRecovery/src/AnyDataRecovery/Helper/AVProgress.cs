/*
 * Adds an unsigned 64-bit timestamp to the inherited command value.
 */
namespace AnyDataRecovery.Helper
{
public class AVProgress : AVControl
{
public ulong Timestamp
{
get;
set;
}
}
}
