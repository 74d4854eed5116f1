/*
 * Extends the command-carrying base with a file's full path, device and client identifiers, a
 * storage list, width, height, cover path and a type byte.
 */
using System;
using System.Collections.Generic;
namespace AnyDataRecovery.Helper
{
using DataRecoveryParser.Models;
public class AVFlle : AVControl
{
public byte Client_id
{
get;
set;
}
public string File_fullpath
{
get;
set;
}
public string Device_id
{
get;
set;
}
public List<StorageInfo> Storage
{
get;
set;
}
public int Width
{
get;
set;
}
public int Height
{
get;
set;
}
public string Cover_path
{
get;
set;
}
public byte Type
{
get;
set;
}
}
}
