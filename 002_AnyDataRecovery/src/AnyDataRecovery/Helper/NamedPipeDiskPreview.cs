/*
 * Runs a single preview client that asks a child process, over named pipes, to recover data or
 * fetch an icon, passing the payload both ways through a shared memory-mapped file. Each request
 * holds the static lock, writes its input at offset 0 of the view, flushes, and sends a command
 * carrying the written byte count. On Ok it rewinds and reads the reply from the same region.
 * Requests and singleton creation share that one lock, so calls are serialized and a caller
 * fetching Instance waits while a request is running. The map must exist before the child starts,
 * because its path is passed in the command-line arguments.
 */
using System;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Text;
using DataRecoveryParser.Helper;

namespace AnyDataRecovery.Helper
{
    public class NamedPipeDiskPreview : NamedPipeBase
    {
        #region Fields
        /// <summary>
        /// Shared region for requests and replies; created in InitPipe and released in Dispose
        /// together with its view.
        /// </summary>
        private MemoryMappedFile memoryMappedFile;
        private MemoryMappedViewStream viewStream;
        /// <summary>
        /// Guards both singleton creation and the two request methods, so two requests cannot
        /// interleave their writes and reads on the view.
        /// </summary>
        private static readonly object instanceLock = new object();
        private static NamedPipeDiskPreview instance;
        #endregion

        #region Properties
        [MethodImpl(MethodImplOptions.NoInlining)]
        private NamedPipeDiskPreview()
        {
            // InitPipe is virtual and overridden below, so the map and view are created here
            // before the base pipe setup runs.
            InitPipe();
        }

        /// <summary>
        /// The map is created before the process starts, since the arguments name it; 64 MiB bound the
        /// bytes one preview can hand back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override bool InitPipe()
        {
            // Only the first call builds the map; later calls reuse the same region instead of
            // creating another.
            if (memoryMappedFile == null)
            {
                memoryMappedFile = CreateMap(64L << 20);
                viewStream = memoryMappedFile.CreateViewStream();
            }
            return base.InitPipe();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        [SuppressUnmanagedCodeSecurity]
        public override void Dispose()
        {
            // Errors during teardown are swallowed. The static instance is not cleared, so a
            // request after Dispose finds a null view, throws inside its try and returns -2.
            try
            {
                base.Dispose();
                memoryMappedFile?.Dispose();
                viewStream?.Dispose();
                memoryMappedFile = null;
                viewStream = null;
            }
            catch (Exception)
            {
            }
        }
        public override string ProcessName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The Preview suffix keeps this client's process and pipe names apart from the
                // base names.
                return base.ProcessName + "Preview";
            }
        }
        public override string WritePipeName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return base.WritePipeName + "Preview";
            }
        }
        public override string ReadPipeName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return base.ReadPipeName + "Preview";
            }
        }
        public override string Arguments
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Produces, for example, SkipScan NoLog RecoverPath="<run-time dir>"
                // "UseMemoryMappedFile=<map path>", with each key taken from ProductInfo; the
                // second pair is quoted as a whole, key included.
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.Append(ProductInfo.SkipScan);
                stringBuilder.Append(" ");
                stringBuilder.Append(ProductInfo.NoLog);
                stringBuilder.Append(" ");
                stringBuilder.Append(ProductInfo.RecoverPath);
                stringBuilder.Append("=");
                stringBuilder.Append("\"");
                stringBuilder.Append(PathHelper.RunTimeDirectory);
                stringBuilder.Append("\" ");
                stringBuilder.Append("\"");
                stringBuilder.Append(ProductInfo.UseMemoryMappedFile);
                stringBuilder.Append("=");
                // The child process gets the path of the file behind the map and maps it itself.
                stringBuilder.Append(MapPath);
                stringBuilder.Append("\"");
                return stringBuilder.ToString();
            }
        }

        public override uint ReveiveBufferSize
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return 16u;
            }
        }
        public static NamedPipeDiskPreview Instance
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                lock (instanceLock)
                {
                    if (instance == null)
                    {
                        instance = new NamedPipeDiskPreview();
                    }
                }
                return instance;
            }
        }
        #endregion

        #region PublicMethod
        [HandleProcessCorruptedStateExceptions]
        [SuppressUnmanagedCodeSecurity]
        [SecurityCritical]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int RecoverToBuffer(byte[] inputBuffer, out byte[] outBuffer)
        {
            // Returns 1 when a non-empty reply was read, -1 when the command succeeded but the
            // reply was null or empty, and -2 when the command failed or anything threw.
            int result;
            try
            {
                lock (instanceLock)
                {
                    // Seeking to 0 first makes Position after the write equal the input length,
                    // e.g. a 4,096-byte input sends 4096 as the size.
                    viewStream.Seek(0L, SeekOrigin.Begin);
                    // A null input, or one longer than the view's capacity, throws here and ends
                    // in the catch with -2.
                    viewStream.Write(inputBuffer, 0, inputBuffer.Length);
                    viewStream.Flush();
                    CommandResult commandResult = SendCommand(Command.MemMapRecover, (int)viewStream.Position);
                    if (commandResult == CommandResult.Ok)
                    {
                        // The reply is read from offset 0, where the request was written.
                        viewStream.Seek(0L, SeekOrigin.Begin);
                        outBuffer = MapBufferReader.GetDataBuffer(viewStream);
                        if (outBuffer != null && outBuffer.Length != 0)
                        {
                            result = 1;
                        }
                        else
                        {
                            result = -1;
                        }
                    }
                    else
                    {
                        outBuffer = null;
                        result = -2;
                    }
                }
            }
            catch (Exception ex)
            {
                outBuffer = null;
                ExceptionLog.Log(ex);
                result = -2;
            }
            return result;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        [HandleProcessCorruptedStateExceptions]
        [SuppressUnmanagedCodeSecurity]
        [SecurityCritical]
        public int IconToBuffer(string extension, out byte[] outBuffer)
        {
            // Return codes differ from RecoverToBuffer: 1 for any non-null reply, even an empty
            // one, -2 for a null reply or an exception, and -4 when the command is not Ok.
            int result;
            try
            {
                lock (instanceLock)
                {
                    // Adds the leading dot, so "jpg" becomes ".jpg" and an empty string becomes
                    // "."; a null extension throws and returns -2.
                    if (!extension.StartsWith("."))
                    {
                        extension = string.Concat(".", extension);
                    }
                    // UTF-16 little-endian uses two bytes per char: ".jpg" gives 8 bytes, so 8 is
                    // sent as the size.
                    byte[] bytes = Encoding.Unicode.GetBytes(extension);
                    viewStream.Seek(0L, SeekOrigin.Begin);
                    viewStream.Write(bytes, 0, bytes.Length);
                    viewStream.Flush();
                    CommandResult commandResult = SendCommand(Command.MemMapIcon, (int)viewStream.Position);
                    if (commandResult == CommandResult.Ok)
                    {
                        viewStream.Seek(0L, SeekOrigin.Begin);
                        outBuffer = MapBufferReader.GetDataBuffer(viewStream);
                        if (outBuffer != null)
                        {
                            result = 1;
                        }
                        else
                        {
                            result = -2;
                        }
                    }
                    else
                    {
                        outBuffer = null;
                        result = -4;
                    }
                }
            }
            catch (Exception e)
            {
                outBuffer = null;
                ExceptionLog.Log(e);
                result = -2;
            }
            return result;
        }
        #endregion
    }
}
