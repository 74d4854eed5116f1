using System;
using System.Collections.Generic;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Text;
using AnyDataRecovery.Models;
using DataRecoveryParser;
using DataRecoveryParser.Helper;
using DataRecoveryParser.Models;

namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// The engine process that connects to a NAS and lists its volumes (NASCommand Connect, Enum,
    /// Close). The answer of each command comes back in this helper's map.
    /// </summary>
    public class NamedPipeNAS : NamedPipeBase
    {
        #region Fields
        private MemoryMappedFile memoryMappedFile;
        private MemoryMappedViewStream viewStream;
        private static readonly object instanceLock = new object();
        private static NamedPipeNAS instance;
        #endregion

        #region Properties
        private NamedPipeNAS()
        {
        }

        public static NamedPipeNAS Instance
        {
            get
            {
                lock (instanceLock)
                {
                    if (instance == null)
                    {
                        instance = new NamedPipeNAS();
                    }
                }
                return instance;
            }
        }

        public override string ProcessName
        {
            get { return base.ProcessName + "NAS"; }
        }

        public override string WritePipeName
        {
            get { return base.WritePipeName + "NAS"; }
        }

        public override string ReadPipeName
        {
            get { return base.ReadPipeName + "NAS"; }
        }

        public override string Arguments
        {
            get
            {
                StringBuilder stringBuilder = new StringBuilder();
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
                stringBuilder.Append(MapPath);
                stringBuilder.Append("\"");
                return stringBuilder.ToString();
            }
        }
        #endregion

        #region PublicMethod
        /// <summary>
        /// Connects to the NAS; NASConnect_Fail_IPOrPort also when the engine does not answer.
        /// </summary>
        public ScanErrorCode Connect(NASServerInfo serverInfo)
        {
            var common = Send(new NASCommand { Type = NASCommandType.Connect, ServerInfo = serverInfo })?.ParseNASCommon();
            return common == null ? ScanErrorCode.NASConnect_Fail_IPOrPort : (ScanErrorCode)common.Errcode;
        }

        /// <summary>
        /// The volumes of the connected NAS by VolumeIndex; null when there is none to list.
        /// </summary>
        public List<NASVoume> Enum()
        {
            return Send(new NASCommand { Type = NASCommandType.Enum })?.ParseNASVoume();
        }

        public bool Close()
        {
            if (_writePipe == null || !_writePipe.IsConnected)
                return false;
            return Send(new NASCommand { Type = NASCommandType.Close })?.ParseNASCommon()?.Errcode == 0;
        }

        public override void Dispose()
        {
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
        #endregion

        /// <summary>
        /// The map is made before the process starts, since the arguments name it.
        /// </summary>
        protected override bool InitPipe()
        {
            if (memoryMappedFile == null)
            {
                memoryMappedFile = CreateMap(1L << 20);
                viewStream = memoryMappedFile.CreateViewStream();
            }
            return base.InitPipe();
        }

        private byte[] Send(NASCommand command)
        {
            lock (instanceLock)
            {
                var data = command.Serialize();
                if (SendCommand(Command.NAS, 0, data) != CommandResult.Ok)
                    return null;
                viewStream.Seek(0L, SeekOrigin.Begin);
                // An answer whose fields all hold their defaults (Errcode 0) is empty.
                return MapBufferReader.GetDataBuffer(viewStream) ?? new byte[0];
            }
        }
    }
}
