/*
 * Holds one result: a signed-byte command, an integer code, a message and a typed payload.
 */
using System;
namespace AnyDataRecovery.Helper
{
    public class AVResult<T>
    {
        public sbyte Cmd { get; set; }

        public int Code { get; set; }

        public String Msg { get; set; }

        public T Data { get; set; }
    }
}
