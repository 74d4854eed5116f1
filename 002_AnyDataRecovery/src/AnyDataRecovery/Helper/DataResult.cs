/*
 * Generic result container that pairs a signed command byte, an integer code and a text message
 * with a payload of any type T. Each property reads or writes its own private backing field with
 * no checks or conversions.
 */
#region
using AnyDataRecovery.Helper;
using System.Collections.Concurrent;
#endregion
namespace AnyDataRecovery.Helper
{
public class DataResult <T>
{
private sbyte cmd;
private int code;
private string msg;
private T data;
public sbyte Cmd
{
get
{
return this.cmd;
}
set
{
this.cmd = value;
}
}
public int Code
{
get
{
return this.code;
}
set
{
this.code = value;
}
}
public string Msg
{
get
{
return this.msg;
}
set
{
this.msg = value;
}
}
public T Data
{
get
{
return this.data;
}
set
{
this.data = value;
}
}
}
}
