/*
 * Holds a signed-byte command value that the file, progress and volume types inherit.
 */
namespace AnyDataRecovery.Helper
{
public class AVControl
{
public sbyte Cmd
{
get;
set;
}
}
}
