/*
 * Sends video and audio processing requests to another process over a pair of named pipes and
 * waits for each reply. Every request is a dictionary whose EnumFunction code picks the operation,
 * with the remaining keys carrying file paths or options. Each public method calls SendMessage and
 * then ReadMessage, so it treats the next message read as the reply to its own request. Most calls
 * map a reply with Ret 0 to 1 and a missing reply to 0.
 */
using System.Collections.Generic;
using System.Windows;
using TS.Monitor.CLR;

namespace AnyDataRecovery.Helper
{
    public class NamedPipeVideo : NamedPipeBase
    {
        static readonly object m_lockObj = new object();
        static NamedPipeVideo m_instance = null;
        /// <summary>
        /// Process and pipe names supplied to NamedPipeBase. The peer must use the same write and
        /// read pipe names.
        /// </summary>
        public override string ProcessName => "AgentSession";

        public override string WritePipeName => "AgentVideoProcessPipe";

        public override string ReadPipeName => "AgentVideoProcessReadPipe";

        public static NamedPipeVideo Instance
        {
            get
            {
                if (null == m_instance)
                {
                    lock (m_lockObj)
                    {
                        if (null == m_instance)
                            m_instance = new NamedPipeVideo();
                    }
                }
                return m_instance;
            }
        }
        /// <summary>
        /// Private, so Instance is the only way to obtain an object.
        /// </summary>
        private NamedPipeVideo() { }

        public int RepairMp4(string sourceMp4, string saveMp4)
        {
            // Key names and their casing differ per function code (sourceMp4 here, SaveMp4 under
            // code 5), so they must match exactly what the peer reads.
            var offsetDic = new Dictionary<string, object>();
            offsetDic.Add("EnumFunction", 0);
            offsetDic.Add("sourceMp4", sourceMp4);
            offsetDic.Add("saveMp4", saveMp4);
            this.SendMessage(offsetDic);

            // 800 * 1000 = 800,000 is passed to ReadMessage as its wait limit. A null result means
            // no reply arrived.
            var dic = this.ReadMessage(800 * 1000);
            // A reply without a Ret key throws KeyNotFoundException, and a Ret that is not a boxed
            // int throws InvalidCastException. Neither is caught here.
            var ret = dic != null && (int)dic["Ret"] == 0 ? 1 : 0;
            return ret;
        }

        public int RepairMkv(string sourceMkv, string saveMkv)
        {
            var offsetDic = new Dictionary<string, object>();
            offsetDic.Add("EnumFunction", 1);
            offsetDic.Add("SourceFilePath", sourceMkv);
            offsetDic.Add("SaveFilePath", saveMkv);
            this.SendMessage(offsetDic);

            var dic = this.ReadMessage(800 * 1000);
            var ret = dic != null && (int)dic["Ret"] == 0 ? 1 : 0;
            return ret;
        }

        public int AdvancedRepairMp4(string refMp4, string badMp4, string saveMp4)
        {
            var offsetDic = new Dictionary<string, object>();
            offsetDic.Add("EnumFunction", 5);
            offsetDic.Add("RefMp4", refMp4);
            offsetDic.Add("BadMp4", badMp4);
            offsetDic.Add("SaveMp4", saveMp4);
            this.SendMessage(offsetDic);

            var dic = this.ReadMessage(800 * 1000);
            var ret = dic != null && (int)dic["Ret"] == 0 ? 1 : 0;
            return ret;
        }

        public void StopRepair(int flag)
        {
            var offsetDic = new Dictionary<string, object>();
            offsetDic.Add("EnumFunction", 4);
            offsetDic.Add("StopFlag", flag);
            this.SendMessage(offsetDic);

            // Called without an argument, so the base class's default wait applies instead of
            // 800,000.
            var dic = this.ReadMessage();
            if (dic != null)
            {
                // A reply that lacks a Command key throws KeyNotFoundException before the string
                // test.
                string command = (string)dic["Command"];
                if (!string.IsNullOrEmpty(command))
                {
                    return;
                }
            }
            else
            {
                ExceptionLog.Warn("NamedPipe response time out!");
            }
        }

        public int GetFirstFrame(string source, string jpgPath, int scale)
        {
            var offsetDic = new Dictionary<string, object>();
            offsetDic.Add("EnumFunction", 2);
            offsetDic.Add("source", source);
            offsetDic.Add("jpgPath", jpgPath);
            offsetDic.Add("scale", scale);
            this.SendMessage(offsetDic);

            var dic = this.ReadMessage(800*1000);

            // The same Ret-to-1 mapping as the repair calls. The image is expected at jpgPath, and
            // only the status travels back through the pipe.
            int ret = dic != null && (int)dic["Ret"] == 0 ? 1 : 0;
            return ret;
        }

        public int GetAudioCover(string source, string saveJpg)
        {
            var offsetDic = new Dictionary<string, object>();
            offsetDic.Add("EnumFunction", 6);
            offsetDic.Add("InputMediaFile", source);
            offsetDic.Add("OutputJpg", saveJpg);
            this.SendMessage(offsetDic);

            var dic = this.ReadMessage(800 * 1000);

            int ret = dic != null && (int)dic["Ret"] == 0 ? 1 : 0;
            return ret;
        }

        public PipeReturnResult GetVideoInfo(string videoFile)
        {
            PipeReturnResult result = new PipeReturnResult();

            var offsetDic = new Dictionary<string, object>();
            offsetDic.Add("EnumFunction", 3);
            offsetDic.Add("InputFilePath", videoFile);
            this.SendMessage(offsetDic);

            var dic = this.ReadMessage(800*1000);
            // A missing reply sets Result to false. Otherwise Result keeps the value
            // PipeReturnResult starts with, and Data holds the raw reply dictionary.
            if (dic == null)
            {
                result.Result = false;
            }
            else
            {
                result.Data = dic;
            }

            return result;
        }

        /// <summary>
        /// The base hook is overridden with an empty body, so no extra setup runs for this pipe
        /// pair.
        /// </summary>
        protected override void InitPipe() { }
    }
}
