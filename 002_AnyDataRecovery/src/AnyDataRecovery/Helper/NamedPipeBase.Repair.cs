using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TS.Utils;

namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// What the repair clients (NamedPipeImageRepair, NamedPipeVideoRepair, NamedPipeDocRepair) call on their base.
    /// </summary>
    public abstract partial class NamedPipeBase
    {
        bool IsPipeConnected => _writePipe != null && _writePipe.IsConnected && _readPipe != null && _readPipe.IsConnected;

        /// <summary>The engine process this client started, 0 when none.</summary>
        protected int processId => _process?.Pid ?? 0;

        protected bool IsAlive(int pid)
        {
            try
            {
                return pid != 0 && !Process.GetProcessById(pid).HasExited;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// Sends one request and gives back [Err_code, the names in ReturnData..., Jpeg_info]; empty when there is no
        /// engine. It connects through InitPipe only when not connected, so an InitPipe override may send its own
        /// first request through here once its base has connected.
        /// </summary>
        protected List<string> SendRepairRequest(string json)
        {
            var list = new List<string>();
            if (!IsPipeConnected && !InitPipe())
                return list;
            var reply = SendMsg(json);
            if (reply == null)
                return list;
            list.Add(reply.Err_code.ToString());
            if (reply.ReturnData is JArray names)
                list.AddRange(names.Select(n => (string)n));
            list.Add(reply.Jpeg_info ?? "");
            return list;
        }

        protected void writeData(VideoRepairEnvelope method)
        {
            if (!IsPipeConnected && !InitPipe())
                return;
            var json = JsonConvert.SerializeObject(method);
            try
            {
                var bytes = Encoding.UTF8.GetBytes(json);
                _writePipe.Write(bytes, 0, bytes.Length);
                _writePipe.Flush();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("send MSG :" + json + ", errMsg : " + ex.Message);
            }
        }

        /// <summary>Reads the reply to the last writeData; null when there is none. Every request gets one reply, waited for.</summary>
        protected PipeReturnResult ReadData(bool wait = false)
        {
            try
            {
                return IsPipeConnected ? JsonConvert.DeserializeObject<PipeReturnResult>(ReadLine()) : null;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("read MSG, errMsg : " + ex.Message);
                return null;
            }
        }
    }

    /// <summary>The video client's envelope: the request itself travels in DataObject.</summary>
    public class VideoRepairEnvelope
    {
        public bool Flag { get; set; }
        public int HResult { get; set; }
        public int Method { get; set; }
        public object DataObject { get; set; }
    }
}
