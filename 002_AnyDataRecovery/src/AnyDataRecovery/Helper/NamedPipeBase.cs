/*
 * Runs a separate helper executable and talks to it over two named pipes. The constructor works
 * out the executable path, the process name and pipe names that include this process's id.
 * InitPipe starts the helper when it is not running and connects both client ends within a
 * timeout. SendMsg then writes a UTF-8 JSON request and reads back a JSON reply ended by a line
 * feed, holding _synLock so each request stays paired with its own reply. When the helper exits,
 * Dispose drops the process object, so a later InitPipe starts a new one.
 */
using System;
using System.Diagnostics;
using System.IO.Pipes;
using System.Linq;
using System.Text;
using System.Threading;
using TS.Utils;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Security.Permissions;
using System.Runtime.CompilerServices;
using DataRecoveryParser;

namespace AnyDataRecovery.Helper
{
    public abstract partial class NamedPipeBase : IDisposable
    {
        /// <summary>
        /// File name of ExePath without its extension; CheckExistProcess uses it to look up running
        /// processes by name.
        /// </summary>
        public virtual string ProcessName
        {
           [MethodImpl(MethodImplOptions.NoInlining)] get;
           [MethodImpl(MethodImplOptions.NoInlining)] private set;
        }
        /// <summary>
        /// Set once in the constructor, e.g. current process id 4312 gives
        /// "AnyDataRecovery4312Write".
        /// </summary>
        public virtual string WritePipeName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set;
        }
        /// <summary>
        /// Also the base name of the memory-map file and of the map itself in CreateMap.
        /// </summary>
        public virtual string ReadPipeName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set;
        }
        /// <summary>
        /// Goes ahead of the two pipe arguments on the helper's command line and into the
        /// start-failure log text; virtual, so a subclass can supply it.
        /// </summary>
        public virtual string Arguments
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set;
        }
        /// <summary>
        /// Fixed at 0x80 (128) bytes; virtual, so a subclass can return another size.
        /// </summary>
        public virtual uint ReveiveBufferSize
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return 0x80;
            }
        }

        /// <summary>
        /// Null before the first start and again after Dispose, which is what makes CheckProcess
        /// start a new helper.
        /// </summary>
        protected ProcessEx _process;
        /// <summary>
        /// Client end the requests go out on; replaced by a new stream whenever InitPipe has to
        /// connect again.
        /// </summary>
        protected NamedPipeClientStream _writePipe;
        protected NamedPipeClientStream _readPipe;

        public string ExePath
        {
            // The engine's path comes from the appSettings key "DataRecoveryParserPath" when set.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return FileHelper.GetFullPath(AppConfigHelper.Instance.GetAppSettingValue("DataRecoveryParserPath", "DataRecoveryParser.exe")); }
        }

        /// <summary>
        /// Base names; each subclass appends its suffix, so every helper process gets its own pair of
        /// pipes. The client writes requests to WritePipeName and reads replies from ReadPipeName.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected NamedPipeBase()
        {
            // With the default setting "DataRecoveryParser.exe" this gives "DataRecoveryParser".
            ProcessName = System.IO.Path.GetFileNameWithoutExtension(ExePath);
            // The process id in the name keeps two running instances of this application from
            // sharing pipes.
            WritePipeName = "AnyDataRecovery" + Process.GetCurrentProcess().Id + "Write";
            ReadPipeName = "AnyDataRecovery" + Process.GetCurrentProcess().Id + "Read";
        }

        /// <summary>
        /// Starts the helper process when none runs and connects both pipes (byte mode). The process
        /// gets the two pipe names as "-WritePipe=name" (it reads requests there) and "-ReadPipe=name"
        /// (it writes replies there) after the subclass's arguments, and creates both pipes as server.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual bool InitPipe()
        {
            // Fast path: when both pipes are still connected, the helper process is not checked at
            // all.
            if (_writePipe != null && _writePipe.IsConnected && _readPipe != null && _readPipe.IsConnected)
                return true;
            // False when the helper is marked as crashed or could not be started.
            if (!CheckProcess())
                return false;
            // Opened Out and In to match the roles the helper gets from its command-line
            // arguments.
            _writePipe = new NamedPipeClientStream(".", WritePipeName, PipeDirection.Out);
            _readPipe = new NamedPipeClientStream(".", ReadPipeName, PipeDirection.In);
            // The && means the read pipe is not tried when the write pipe fails; each pipe gets
            // the full TimeOut, so the worst case is about twice TimeOut.
            return ConnectPipe(_writePipe, TimeOut) && ConnectPipe(_readPipe, TimeOut);
        }

        /// <summary>
        /// Requests are UTF-8 JSON objects written one after another with no separator; each reply
        /// is one UTF-8 JSON object ended by a line feed. The non-generic reply reads its result code
        /// from "Err_code" (0 is success); the generic one, which Mono cannot send since it waits for
        /// the pipe to drain, from "Code".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void MSGListening(out PipeReturnResult result)
        {
            // Blocks until a full line has arrived; JSON keys are matched onto PipeReturnResult
            // properties by name.
            result = Newtonsoft.Json.JsonConvert.DeserializeObject<PipeReturnResult>(ReadLine());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void MSGListening<T>(out PipeReturnResult<T> result)
        {
            // Same as the non-generic reply, except that the "Data" value is deserialized as T.
            result = Newtonsoft.Json.JsonConvert.DeserializeObject<PipeReturnResult<T>>(ReadLine());
        }

        /// <summary>
        /// Returns the bytes before the first line feed, without it. If the pipe ends first (Read
        /// returns 0), it returns what was read so far, which may be empty. Example: bytes
        /// {"Err_code":0}\n give {"Err_code":0}.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string ReadLine()
        {
            var bytes = new System.Collections.Generic.List<byte>();
            var buffer = new byte[1];
            // One byte at a time, so nothing after the line feed is taken from the pipe.
            while (_readPipe.Read(buffer, 0, 1) == 1 && buffer[0] != (byte)'\n')
                bytes.Add(buffer[0]);
            // Decoding only after every byte has arrived keeps multi-byte UTF-8 characters whole.
            return Encoding.UTF8.GetString(bytes.ToArray());
        }

        /// <summary>
        /// Shared by both SendMsg overloads, so writes and reply reads from different threads never
        /// interleave on the pipes.
        /// </summary>
        protected readonly object _synLock = new object();

        //资源释放锁，非线程安全可重入
        protected readonly object _disposeLock = new object();

        /// <summary>
        /// Milliseconds each pipe may take to connect in ConnectPipe.
        /// </summary>
        public int TimeOut { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; } = 10000;
        /// <summary>
        /// Null until a nonzero exit is recorded; CheckProcess clears it after a successful
        /// restart.
        /// </summary>
        public int? ExitCode { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] protected set; }

        /// <summary>
        /// Gives a null result when the write pipe is not connected, and also on any exception from
        /// writing, reading or deserializing; the exception is logged together with the request
        /// JSON. The lock stays held until the reply has been read.
        /// </summary>
        [SecurityCritical]
        [MethodImpl(MethodImplOptions.NoInlining)]
        [HandleProcessCorruptedStateExceptions]
        [SuppressUnmanagedCodeSecurity]
        protected void SendMsg(string json, out PipeReturnResult result)
        {
            try
            {
                if (this._writePipe != null && this._writePipe.IsConnected)
                {
                    //具体查看 http://msdn.microsoft.com/zh-cn/library/system.io.pipes.pipestream.aspx

                    var code = Encoding.UTF8.GetBytes(json);

                    lock (_synLock)
                    {
                        //高效地将此流的缓冲区写入底层存储设备。

                        this._writePipe.Write(code, 0, code.Length);
                        // The reply is read only after the request has been flushed.
                        this._writePipe.Flush();
                        MSGListening(out result);
                    }
                }
                else
                {
                    // No connection attempt is made here; callers go through InitPipe (for example
                    // via SendCommand) first.
                    result = null;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("send MSG :" + json + ", errMsg : " + ex.Message);
                result = null;
            }
        }

        /// <summary>
        /// Convenience form that returns the out result, so null here also means no reply.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected PipeReturnResult SendMsg(string json)
        {
            PipeReturnResult ret;
            SendMsg(json, out ret);
            return ret;
        }

        /// <summary>The file behind this helper's map, which the engine maps too (named maps don't cross processes under Mono).</summary>
        protected string MapPath => System.IO.Path.Combine(System.IO.Path.GetTempPath(), ReadPipeName + "Map");

        /// <summary>Creates the map over a new file of the given size at MapPath; the file goes when the map is disposed.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected System.IO.MemoryMappedFiles.MemoryMappedFile CreateMap(long size)
        {
            // FileMode.Create truncates a leftover file of the same name, and the ReadWrite |
            // Delete sharing lets the engine open the same path while this handle is open.
            var file = new System.IO.FileStream(MapPath, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite | System.IO.FileShare.Delete, 4096, System.IO.FileOptions.DeleteOnClose);
            file.SetLength(size);
            // A capacity of 0 takes the file length set just above; leaveOpen false hands the
            // FileStream to the map, so disposing the map closes it and DeleteOnClose removes the
            // file.
            return System.IO.MemoryMappedFiles.MemoryMappedFile.CreateFromFile(file, ReadPipeName + "Map", 0, System.IO.MemoryMappedFiles.MemoryMappedFileAccess.ReadWrite, System.IO.HandleInheritability.None, false);
        }

        /// <summary>
        /// Sends a command (starting the engine and its pipes when needed) and gives back the engine's result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected CommandResult SendCommand(Command command, int length, byte[] data = null)
        {
            // NoConnection covers both a helper that cannot be started or connected and, below, a
            // missing reply.
            if (!InitPipe())
                return CommandResult.NoConnection;
            // Data goes as Base64 text, e.g. bytes 01 02 03 become "AQID"; Cmd is the enum's
            // integer value.
            var reply = SendMsg(Newtonsoft.Json.JsonConvert.SerializeObject(new CommandMethod { Cmd = (int)command, Length = length, Data = data == null ? null : Convert.ToBase64String(data) }));
            // Err_code is cast straight to CommandResult, so the engine's codes map onto enum
            // members by number.
            return reply == null ? CommandResult.NoConnection : (CommandResult)reply.Err_code;
        }

        /// <summary>
        /// Same flow as the non-generic overload, plus a wait before reading the reply.
        /// </summary>
        [SecurityCritical]
        [MethodImpl(MethodImplOptions.NoInlining)]
        [HandleProcessCorruptedStateExceptions]
        [SuppressUnmanagedCodeSecurity]
        protected void SendMsg<T>(string json, out PipeReturnResult<T> result)
        {
            try
            {
                if (this._writePipe != null && this._writePipe.IsConnected)
                {
                    //具体查看 http://msdn.microsoft.com/zh-cn/library/system.io.pipes.pipestream.aspx

                    var code = Encoding.UTF8.GetBytes(json);

                    lock (_synLock)
                    {
                        //高效地将此流的缓冲区写入底层存储设备。

                        this._writePipe.Write(code, 0, code.Length);
                        // Blocks until the helper has read every byte written; since _synLock is
                        // held here, a helper that stops reading also blocks every other sender.
                        this._writePipe.WaitForPipeDrain();
                        this._writePipe.Flush();

                        MSGListening(out result);
                    }
                }
                else
                {
                    result = null;
                }
            }
            catch (Exception ex)
            {
                // As with the non-generic form, a failure is reported only as a null result plus a
                // log line.
                result = null;
                LogHelper.WriteLog("send MSG :" + json + ", errMsg : " + ex.Message);
            }
        }

        /// <summary>
        /// Convenience form that returns the out result of the generic send.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected PipeReturnResult<T> SendMsg<T>(string json)
        {
            PipeReturnResult<T> ret;
            SendMsg(json, out ret);
            return ret;
        }


        /// <summary>
        /// 检测整个子进程有没有启动
        /// </summary>
        /// <returns>是否启动</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool CheckExistProcess()
        {
            // When _process is null, Pid is a null int?, so no Id matches and the result is false.
            Process[] pros = Process.GetProcessesByName(this.ProcessName);
            return pros.Count(a => a.Id == this._process?.Pid) > 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual bool StartProcess()
        {
            // Each name=value pair is quoted so that it stays one argument; a null Arguments
            // becomes an empty string, which leaves a leading space.
            _process = new ProcessEx(this.ExePath, $"{this.Arguments} \"{ProductInfo.WritePipe}={this.WritePipeName}\" \"{ProductInfo.ReadPipe}={this.ReadPipeName}\"");

            // Hooked up before Start so that an exit of this run reaches Dispose.
            _process.OnExitedEvent += _process_OnExitedEvent;

            return _process.Start();
        }

        /// <summary>
        /// 检测整个子进程有没有启动
        /// </summary>
        /// <returns>子进程是否启动</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool CheckProcess()
        {
            if (this._process == null)
            {

            }
            else {
                // A crashed helper is not restarted, so every later SendCommand returns
                // NoConnection while this process object remains.
                if (this._process.OnCash)
                {
                    return false;
                }
                else if (this._process.HasExited)
                {
                    // Only the first nonzero exit code is kept until a restart clears it;
                    // execution then falls through to StartProcess.
                    if (this.ExitCode == null && this._process.ExitCode != 0)
                        this.ExitCode = this._process.ExitCode;
                }
                else if (this._process.Pid != 0)
                {
                    if (this.ExitCode == null && this._process.ExitCode != 0)
                        this.ExitCode = this._process.ExitCode;
                    // A helper that has not exited and has a nonzero Pid counts as running.
                    return true;
                }
            }
            // Reached when _process is null, has exited or never started. Start failures are
            // logged and reported as false.
            if (!StartProcess())
            {
                // The message carries ExePath and Arguments so the failing command line can be
                // seen in the log.
                string errMsg = string.Format("启动工作进程失败!\n exe:{0} \n参数：{1}",
                    this.ExePath,
                    this.Arguments);
                LogHelper.WriteAndSendLog(errMsg, "挂载异常");
                return false;
            }
            else
            {
                // Cleared so that a failure of the new helper can be recorded.
                this.ExitCode = null;
                 string errMsg = string.Format("重启工作进程 \n exe:{0} \n参数：{1}",
                    this.ExePath,
                    this.Arguments);

                LogHelper.WriteAndSendLog(errMsg, "挂载异常");
                return true;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void _process_OnExitedEvent(int exitCode)
        {
            // When the helper exits, the process object and pipes are torn down so that the next
            // InitPipe starts over.
            Dispose();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool ConnectPipe(NamedPipeClientStream client, int timeOut)
        {
            // Each round tries Connect for 100 ms and then sleeps 100 ms, but only 100 is
            // subtracted. With 10000 the loop runs while the budget is 10000, 9900, …, 0, which is
            // 101 rounds of up to about 200 ms each. Connect exceptions are swallowed and retried.
            int totleOut = timeOut;
            while (totleOut >= 0)
            {
                if (client.IsConnected == false)
                {
                    try
                    {
                        client.Connect(100);
                    }
                    catch
                    {
                    }
                    totleOut -= 100;
                    Thread.Sleep(100);
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressUnmanagedCodeSecurity]
        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        public virtual void Dispose()
        {
            try
            {
                lock (this._disposeLock)
                {
                    if (_process != null)
                        this.ExitCode = _process.ExitCode;
                    if (_process != null)
                    {
                        // Unsubscribed before disposing so no exit event from this process calls
                        // Dispose again.
                        _process.OnExitedEvent -= _process_OnExitedEvent;

                        _process.Dispose();

                        // The null makes the next CheckProcess take the start path.
                        _process = null;
                    }
                    if (this._writePipe != null)
                    {
                        // A pipe is disposed here only while it is connected.
                        if (this._writePipe.IsConnected)
                        {
                            this._writePipe.Dispose();
                        }
                    }
                    if (this._readPipe != null)
                    {
                        if (this._readPipe.IsConnected)
                        {
                            this._readPipe.Dispose();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
            }

        }
    }

    /// <summary>
    /// Reply shape for the non-generic send; property names match the JSON keys. HResult stays null
    /// when the key is missing, and ReturnData takes whatever JSON value arrives.
    /// </summary>
    public class PipeReturnResult
    {
        public int Err_code { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string Jpeg_info { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public int Jpeg_count { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public int Mp4_count { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public int Width { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public int Height { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public int Duration { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string Manufacture { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public int? HResult { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public object ReturnData { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    }

    /// <summary>
    /// Reply shape for the generic send; Cmd is an sbyte, so it holds values from -128 to 127, and
    /// Data is deserialized as T.
    /// </summary>
    public class PipeReturnResult<T>
    {
        public sbyte Cmd { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public int Code { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string Msg { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public T Data { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    }
}
