// Stand-in for the maker's TS.MsgSupport client: starts MsgSupportService (006) when it is not running and writes length-prefixed GAPipeMsg frames to its pipe.
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using MsgSupportService;
using ProtoBuf;

namespace TS.MsgSupport
{
    /// <summary>
    /// One pipe per process to the analytics relay. A frame is the message's length as a four-byte
    /// little-endian int, then the protobuf GAPipeMsg.
    /// </summary>
    public static class MsgSupportClient
    {
        private static readonly object locker = new object();
        private static NamedPipeClientStream _pipe;

        /// <summary>The relay's exe, started when no process of that name runs; beside the caller by default.</summary>
        public static string ServicePath { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MsgSupportService.exe");

        /// <summary>The relay's pipe, as 006's settings name it.</summary>
        public static string PipeName { get; set; } = MsgSupportService.Properties.Settings.Default.PipeName;

        public static int ConnectTimeout { get; set; } = 5000;

        /// <summary>Writes one message to the relay; false when the relay can't be reached.</summary>
        public static bool Send(GAPipeMsg msg)
        {
            byte[] data;
            using (MemoryStream stream = new MemoryStream())
            {
                stream.Write(new byte[4], 0, 4);
                Serializer.Serialize(stream, msg);
                data = stream.ToArray();
            }
            Array.Copy(BitConverter.GetBytes(data.Length - 4), data, 4);
            lock (locker)
            {
                for (int attempt = 0; attempt < 2; attempt++)
                {
                    try
                    {
                        if (_pipe == null || !_pipe.IsConnected)
                        {
                            Close();
                            _pipe = Connect();
                        }
                        _pipe.Write(data, 0, data.Length);
                        _pipe.Flush();
                        return true;
                    }
                    catch (Exception ex) when (ex is IOException || ex is TimeoutException || ex is System.ComponentModel.Win32Exception)
                    {
                        Close();
                    }
                }
                return false;
            }
        }

        /// <summary>Closes the pipe; the next Send opens it again.</summary>
        public static void Close()
        {
            lock (locker)
            {
                _pipe?.Dispose();
                _pipe = null;
            }
        }

        private static NamedPipeClientStream Connect()
        {
            NamedPipeClientStream pipe = new NamedPipeClientStream(".", PipeName, PipeDirection.Out);
            try
            {
                pipe.Connect(100);
                return pipe;
            }
            catch (TimeoutException)
            {
                pipe.Dispose();
            }
            if (Process.GetProcessesByName(Path.GetFileNameWithoutExtension(ServicePath)).Length == 0)
            {
                Process.Start(ServicePath);
            }
            pipe = new NamedPipeClientStream(".", PipeName, PipeDirection.Out);
            pipe.Connect(ConnectTimeout);
            return pipe;
        }
    }
}
