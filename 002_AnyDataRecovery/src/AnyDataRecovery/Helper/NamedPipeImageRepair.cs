using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace AnyDataRecovery.Helper
{
    public class NamedPipeImageRepair : NamedPipeBase
    {
        static NamedPipeImageRepair s_instance;
        static readonly Object s_synRoot = new Object();

        public override string ProcessName { get { return FileConfig.PhotoRepairProcessName; } }
        public override string WritePipeName { get { return "AdvancedHelpPipeS"; } }
        public override string ReadPipeName { get { return "AdvancedHelpPipeR"; } }
#if DEBUG
        public override string Arguments { get { return "-m 1"; } }
#else
        public override string Arguments { get { return FileConfig.PhotoRepairProcessName; } }
#endif
        public static NamedPipeImageRepair Instance
        {
            get
            {

                if (s_instance == null)
                {
                    lock (s_synRoot)
                    {
                        if (s_instance == null)
                        {
                            s_instance = new NamedPipeImageRepair();
                        }
                    }
                }

                return s_instance;
            }
        }
        private NamedPipeImageRepair()
        {
        }

        /// <summary>
        /// 修复裁剪Jpg
        /// </summary>
        /// <param name="source">源文件</param>
        /// <param name="saveJpg">保存jpg文件名</param>
        public int RepairJpg(string source, string saveJpg)
        {
            var repairJpg = new RepairJpgMethod() { Method = 1, Original = source, Save_name = saveJpg };
            string jsonStr = JsonConvert.SerializeObject(repairJpg);
            var res = SendRepairRequest(jsonStr);

            return res.Count > 0 ? int.Parse(res[0]) : 0;
        }

        /// <summary>
        /// 批量裁剪Jpg
        /// </summary>
        /// <param name="source">源文件</param>
        public List<string> RepairJpgs(string source, out int result)
        {
            var repairMultiJpg = new RepairMultiJpgMethod()
            {
                Method = 2,
                Fname = source,
                Save_path_prefix = "",
                Ext = ".mozilla"
            };
            string jsonStr = JsonConvert.SerializeObject(repairMultiJpg);
            var res = SendRepairRequest(jsonStr);
            if (res.Count > 0)
            {
                result = int.Parse(res[0]);
                res.RemoveAt(0);
            }
            else
                result = 0;
            return res;
        }


        /// <summary>
        /// 修复裁剪Jpg
        /// </summary>
        /// <param name="refJpg">参考jpg文件</param>
        /// <param name="badJpg">损坏的jpg文件</param>
        /// <param name="saveJpg">保存jpg文件名</param>
        public int AdvancedRepairJpg(string refJpg, string badJpg, string saveJpg)
        {
            var advancedRepairJpg = new AdvancedRepairJpgMethod()
            {
                Method = 3,
                Reference = refJpg,
                Corrupted_photo = badJpg,
                Repaired_path = saveJpg
            };
            string jsonStr = JsonConvert.SerializeObject(advancedRepairJpg);
            var res = SendRepairRequest(jsonStr);

            return res.Count > 0 ? int.Parse(res[0]) : 0;
        }

        /// <summary>
        /// 不完整的Jpeg
        /// </summary>
        public Boolean IsInCompleteJpg(string jpgFile)
        {
            var isInCompleteJpg = new IsInCompleteJpgMethod() { Method = 4, Path = jpgFile };
            string jsonStr = JsonConvert.SerializeObject(isInCompleteJpg);
            var res = SendRepairRequest(jsonStr);

            return res.Count > 0 && int.Parse(res[0]) == 1;
        }

        /// <summary>
        /// 合并预览图片
        /// </summary>
        public int MergeInCompleteJpg(string sourceJpg, string repairJpg, string saveJpg, byte scale)
        {
            var mergeInComplteJpg = new MergeInCompleteJpgMethod()
            {
                Method = 5,
                Partial_jpeg = repairJpg,
                Supperes = sourceJpg,
                Result = saveJpg,
                Sr_scale = scale
            };
            string jsonStr = JsonConvert.SerializeObject(mergeInComplteJpg);
            var res = SendRepairRequest(jsonStr);

            return res.Count > 0 ? int.Parse(res[0]) : 0;
        }

        /// <summary>
        /// 获取Jpeg信息
        /// </summary>
        public String GetJpegInfo(string jpgFile)
        {
            var extractJpgInfo = new ExtractJpgInfo() { Method = 6, Jpeg_path = jpgFile };
            string jsonStr = JsonConvert.SerializeObject(extractJpgInfo);
            var res = SendRepairRequest(jsonStr);

            return res.Count > 0 ? res[res.Count - 1] : "";
        }

        protected override bool InitPipe()
        {
            if (!base.InitPipe())
                return false;
            var request = new InitImageLogMethod()
            {
                Method = 0,
                Config_dir = RepairConsts.RepairFilePath,
                Log_dir = RepairConsts.RepairFilePath,
                Database_name = "LogData.db",
            };
            SendRepairRequest(JsonConvert.SerializeObject(request));
            return true;
        }
    }

    public class InitImageLogMethod
    {
        public int Method { get; set; }
        public string Config_dir { get; set; }
        public string Log_dir { get; set; }
        public string Database_name { get; set; }
    }
    public class RepairJpgMethod
    {
        public int Method { get; set; }
        public string Original { get; set; }
        public string Save_name { get; set; }
    }
    public class RepairMultiJpgMethod
    {
        public int Method { get; set; }
        public string Fname { get; set; }
        public string Save_path_prefix { get; set; }
        public string Ext { get; set; }
    }
    public class AdvancedRepairJpgMethod
    {
        public int Method { get; set; }
        public string Reference { get; set; }
        public string Corrupted_photo { get; set; }
        public string Repaired_path { get; set; }
    }
    public class IsInCompleteJpgMethod
    {
        public int Method { get; set; }
        public string Path { get; set; }
    }

    public class MergeInCompleteJpgMethod
    {
        public int Method { get; set; }
        public string Partial_jpeg { get; set; }
        public string Supperes { get; set; }
        public string Result { get; set; }
        public Byte Sr_scale { get; set; }
    }

    public class ExtractJpgInfo
    {
        public int Method { get; set; }
        public string Jpeg_path { get; set; }
    }
}
