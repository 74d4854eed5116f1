/*
 * Sends repair, frame-capture, cover-extraction, video-info and stop requests to a separate
 * VideoRepair process as one request followed by one reply over named pipes. NamedPipeVideoRepair
 * is a process-wide singleton whose constructor runs the pipe setup, so the pipe exists before any
 * request method runs. Each request method builds a VideoRepairEnvelope and puts one of the
 * payload classes below into its DataObject. It hands the envelope to writeData and then reads one
 * reply with ReadData. The reply's HResult becomes the int result, or -20009 when the reply or its
 * fields are missing.
 */
using System;

namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// Reached only through Instance because the constructor is private, so every caller in the
    /// process shares one pipe pair and the processId inherited from the base class.
    /// </summary>
    public class NamedPipeVideoRepair : NamedPipeBase
    {
        /// <summary>
        /// Created lazily on the first read of Instance and never reset afterwards.
        /// </summary>
        private static NamedPipeVideoRepair _instance;

        /// <summary>
        /// Lock object used only by the creation path in Instance.
        /// </summary>
        private static readonly object locker = new object();

        public override string ProcessName
        {
            get
            {
                return "VideoRepair";
            }
        }

        /// <summary>
        /// The suffixes are crossed against the property names: requests are written to
        /// VideoRepair_read and replies are read from VideoRepair_write. Changing one name without
        /// the other end would leave the two processes on different pipes.
        /// </summary>
        public override string WritePipeName
        {
            get
            {
                return "VideoRepair_read";
            }
        }

        public override string ReadPipeName
        {
            get
            {
                return "VideoRepair_write";
            }
        }

        public override string Arguments
        {
            get
            {
                return "";
            }
        }

        public static NamedPipeVideoRepair Instance
        {
            get
            {
                // The check outside the lock keeps every access after the first from taking the
                // lock.
                if (NamedPipeVideoRepair._instance == null)
                {
                    lock (NamedPipeVideoRepair.locker)
                    {
                        // Checked again inside the lock because two threads can both pass the
                        // outer check. Only the first one to get the lock constructs the instance,
                        // so InitPipe runs once.
                        if (NamedPipeVideoRepair._instance == null)
                        {
                            NamedPipeVideoRepair._instance = new NamedPipeVideoRepair();
                        }
                    }
                }
                return NamedPipeVideoRepair._instance;
            }
        }

        /// <summary>
        /// The bool returned by InitPipe is not kept, so construction goes ahead whether or not
        /// setup succeeded.
        /// </summary>
        private NamedPipeVideoRepair()
        {
            InitPipe();
        }

        /// <summary>
        /// Asks the helper to repair one MP4 into saveMp4. The result is the helper's HResult
        /// converted with Convert.ToInt32, or -20009 when no full reply arrives.
        /// </summary>
        public int RepairMp4(string sourceMp4, string saveMp4)
        {
            VideoRepairEnvelope myMethod = new VideoRepairEnvelope();
            myMethod.Flag = false;
            // Starting status code carried in the envelope. It is replaced only by the two checks
            // that follow.
            myMethod.HResult = -11116;
            myMethod.Method = 0;
            if (!IsAlive(this.processId))
            {
                myMethod.HResult = -10002;
            }
            // Runs after the liveness check, so when the process is dead and a path is empty the
            // envelope carries -11111, not -10002. A null path does not equal "" and leaves the
            // code as it was.
            if (sourceMp4 == "" || saveMp4 == "")
            {
                myMethod.HResult = -11111;
            }
            RepairMp4Method repairMp4Method = new RepairMp4Method();
            repairMp4Method.Corrupted_mp4 = sourceMp4;
            repairMp4Method.Output = saveMp4;
            // The inner Method selects the operation on the payload, while the envelope's own
            // Method stays 0.
            repairMp4Method.Method = 2;
            myMethod.DataObject = repairMp4Method;
            // The request is written whatever status code the checks set. That code travels in the
            // envelope's HResult field.
            writeData(myMethod);

            PipeReturnResult pipeReturnResult = ReadData(false);
            // All three fields must be non-null. For example, a reply with HResult set but
            // ReturnData null still yields -20009.
            if (pipeReturnResult != null && pipeReturnResult.HResult != null && pipeReturnResult.ReturnData != null)
            {
                return Convert.ToInt32(pipeReturnResult.HResult);
            }
            return -20009;
        }

        /// <summary>
        /// Same request and reply pattern as RepairMp4, but with the MKV payload. The caller's save
        /// path goes into Output_mp4 unchanged.
        /// </summary>
        public int RepairMkv(string sourceMkv, string saveMkv)
        {
            VideoRepairEnvelope myMethod = new VideoRepairEnvelope();
            myMethod.Flag = false;
            myMethod.HResult = -11116;
            myMethod.Method = 0;
            if (!IsAlive(this.processId))
            {
                myMethod.HResult = -10002;
            }
            if (sourceMkv == "" || saveMkv == "")
            {
                myMethod.HResult = -11111;
            }
            RepairMkvMethod repairMkvMethod = new RepairMkvMethod();
            repairMkvMethod.Input_mkv = sourceMkv;
            repairMkvMethod.Output_mp4 = saveMkv;
            // Uses the same inner Method value, 2, as RepairMp4.
            repairMkvMethod.Method = 2;
            myMethod.DataObject = repairMkvMethod;
            writeData(myMethod);

            PipeReturnResult pipeReturnResult = ReadData(false);
            if (pipeReturnResult != null && pipeReturnResult.HResult != null && pipeReturnResult.ReturnData != null)
            {
                return Convert.ToInt32(pipeReturnResult.HResult);
            }
            return -20009;
        }

        /// <summary>
        /// Repairs badMp4 with refMp4 as a reference file. Note that the reference comes first in
        /// the arguments but is assigned to Ref_mp4 after Corrupted_mp4 is set.
        /// </summary>
        public int AdvancedRepairMp4(string refMp4, string badMp4, string saveMp4)
        {
            VideoRepairEnvelope myMethod = new VideoRepairEnvelope();
            myMethod.Flag = false;
            myMethod.HResult = -11116;
            myMethod.Method = 0;
            if (!IsAlive(this.processId))
            {
                myMethod.HResult = -10002;
            }
            // All three paths are checked, and any one of them empty sets -11111.
            if (refMp4 == "" || badMp4 == "" || saveMp4 == "")
            {
                myMethod.HResult = -11111;
            }
            AdvancedRepairMp4Method advancedRepairMp4Method = new AdvancedRepairMp4Method();
            advancedRepairMp4Method.Method = 3;
            advancedRepairMp4Method.Corrupted_mp4 = badMp4;
            advancedRepairMp4Method.Ref_mp4 = refMp4;
            advancedRepairMp4Method.Output = saveMp4;
            myMethod.DataObject = advancedRepairMp4Method;
            writeData(myMethod);

            PipeReturnResult pipeReturnResult = ReadData(false);
            if (pipeReturnResult != null && pipeReturnResult.HResult != null && pipeReturnResult.ReturnData != null)
            {
                return Convert.ToInt32(pipeReturnResult.HResult);
            }
            return -20009;
        }

        /// <summary>
        /// Sends a stop request carrying the caller's flag through unchanged. It returns nothing,
        /// so the caller gets no status.
        /// </summary>
        public void StopRepair(int flag)
        {
            VideoRepairEnvelope myMethod = new VideoRepairEnvelope();
            myMethod.Flag = false;
            // The codes here differ from the other methods: -10002 is the default and -10003 marks
            // a dead process.
            myMethod.HResult = -10002;
            myMethod.Method = 0;
            if (!IsAlive(this.processId))
            {
                myMethod.HResult = -10003;
            }
            StopRepairMethod stopRepairMethod = new StopRepairMethod();
            stopRepairMethod.Method = 9;
            stopRepairMethod.Flag = flag;
            myMethod.DataObject = stopRepairMethod;
            writeData(myMethod);

            // A reply is still read, with true as the argument unlike the repair calls, so the
            // next request does not pick up this one's answer. Its content is dropped.
            ReadData(true);
        }

        /// <summary>
        /// Asks the helper to write a frame of source to jpgPath. The scale value is passed through
        /// without a range check.
        /// </summary>
        public int GetFirstFrame(string source, string jpgPath, int scale)
        {
            VideoRepairEnvelope myMethod = new VideoRepairEnvelope();
            myMethod.Flag = false;
            myMethod.HResult = -11116;
            myMethod.Method = 0;
            if (!IsAlive(this.processId))
            {
                myMethod.HResult = -10002;
            }
            if (source == "" || jpgPath == "")
            {
                myMethod.HResult = -11111;
            }
            FirstFrameMethod firstFrameMethod = new FirstFrameMethod();
            firstFrameMethod.Method = 4;
            firstFrameMethod.Video = source;
            firstFrameMethod.Jpeg = jpgPath;
            firstFrameMethod.Scale = scale;
            myMethod.DataObject = firstFrameMethod;
            writeData(myMethod);

            // Called with no argument, whereas the repair methods pass false.
            PipeReturnResult pipeReturnResult = ReadData();
            if (pipeReturnResult != null && pipeReturnResult.HResult != null && pipeReturnResult.ReturnData != null)
            {
                return Convert.ToInt32(pipeReturnResult.HResult);
            }
            return -20009;
        }

        /// <summary>
        /// Requests the cover image of an audio file with inner Method 10. The source path is
        /// carried in the Mp3 field whatever its format.
        /// </summary>
        public int GetAudioCover(string source, string saveJpg)
        {
            VideoRepairEnvelope myMethod = new VideoRepairEnvelope();
            myMethod.Flag = false;
            myMethod.HResult = -11116;
            myMethod.Method = 0;
            if (!IsAlive(this.processId))
            {
                myMethod.HResult = -10002;
            }
            if (source == "" || saveJpg == "")
            {
                myMethod.HResult = -11111;
            }
            AudioCoverMethod audioCoverMethod = new AudioCoverMethod();
            audioCoverMethod.Method = 10;
            audioCoverMethod.Mp3 = source;
            audioCoverMethod.Jpeg = saveJpg;
            myMethod.DataObject = audioCoverMethod;
            writeData(myMethod);

            PipeReturnResult pipeReturnResult = ReadData();
            if (pipeReturnResult != null && pipeReturnResult.HResult != null && pipeReturnResult.ReturnData != null)
            {
                return Convert.ToInt32(pipeReturnResult.HResult);
            }
            return -20009;
        }

        /// <summary>
        /// Unlike the int-returning methods, this one hands back the whole reply. It returns null
        /// in every case where the others would return -20009, so callers must check for null
        /// before reading the fields.
        /// </summary>
        public PipeReturnResult GetVideoInfo(string videoFile)
        {
            VideoRepairEnvelope myMethod = new VideoRepairEnvelope();
            myMethod.Flag = false;
            myMethod.HResult = -11116;
            myMethod.Method = 0;
            if (!IsAlive(this.processId))
            {
                myMethod.HResult = -10002;
            }
            if (videoFile == "")
            {
                myMethod.HResult = -11111;
            }
            ExtractVideoInfoMethod extractVideoInfoMethod = new ExtractVideoInfoMethod();
            // 6, as the photo client's ExtractJpgInfo.
            extractVideoInfoMethod.Method = 6;
            extractVideoInfoMethod.Video = videoFile;
            myMethod.DataObject = extractVideoInfoMethod;
            writeData(myMethod);

            // The reply carries Width, Height and Duration (milliseconds).
            PipeReturnResult pipeReturnResult = ReadData();
            if (pipeReturnResult != null && pipeReturnResult.HResult != null && pipeReturnResult.ReturnData != null)
            {
                return pipeReturnResult;
            }
            return null;
        }

        /// <summary>
        /// Adds nothing to the base behaviour. The constructor reaches it through this override.
        /// </summary>
        protected override bool InitPipe()
        {
            return base.InitPipe();
        }
    }

    /// <summary>
    /// Settings payload with a Method number, three directory paths and a database name. Method
    /// stays 0 unless a caller sets it.
    /// </summary>
    public class InitVideoLogMethod
    {
        private int method;

        private string configDir;

        private string logDir;

        private string tempDir;

        private string databaseName;

        public int Method
        {
            get
            {
                return this.method;
            }
            set
            {
                this.method = value;
            }
        }

        public string Config_dir
        {
            get
            {
                return this.configDir;
            }
            set
            {
                this.configDir = value;
            }
        }

        public string Log_dir
        {
            get
            {
                return this.logDir;
            }
            set
            {
                this.logDir = value;
            }
        }

        public string Temp_dir
        {
            get
            {
                return this.tempDir;
            }
            set
            {
                this.tempDir = value;
            }
        }

        public string Database_name
        {
            get
            {
                return this.databaseName;
            }
            set
            {
                this.databaseName = value;
            }
        }
    }

    /// <summary>
    /// Payload for RepairMp4. Method is set by the caller, not by the class, and stays 0 until
    /// then.
    /// </summary>
    public class RepairMp4Method
    {
        private int method;

        private string corruptedMp4;

        private string output;

        public int Method
        {
            get
            {
                return this.method;
            }
            set
            {
                this.method = value;
            }
        }

        public string Corrupted_mp4
        {
            get
            {
                return this.corruptedMp4;
            }
            set
            {
                this.corruptedMp4 = value;
            }
        }

        public string Output
        {
            get
            {
                return this.output;
            }
            set
            {
                this.output = value;
            }
        }
    }

    /// <summary>
    /// Payload for RepairMkv, holding an input and an output path plus the operation number.
    /// </summary>
    public class RepairMkvMethod
    {
        private int method;

        private string inputMkv;

        private string outputMp4;

        public int Method
        {
            get
            {
                return this.method;
            }
            set
            {
                this.method = value;
            }
        }

        public string Input_mkv
        {
            get
            {
                return this.inputMkv;
            }
            set
            {
                this.inputMkv = value;
            }
        }

        public string Output_mp4
        {
            get
            {
                return this.outputMp4;
            }
            set
            {
                this.outputMp4 = value;
            }
        }
    }

    /// <summary>
    /// Payload for AdvancedRepairMp4: a damaged file, a reference file and an output path.
    /// </summary>
    public class AdvancedRepairMp4Method
    {
        private int method;

        private string corruptedMp4;

        private string refMp4;

        private string output;

        public int Method
        {
            get
            {
                return this.method;
            }
            set
            {
                this.method = value;
            }
        }

        public string Corrupted_mp4
        {
            get
            {
                return this.corruptedMp4;
            }
            set
            {
                this.corruptedMp4 = value;
            }
        }

        public string Ref_mp4
        {
            get
            {
                return this.refMp4;
            }
            set
            {
                this.refMp4 = value;
            }
        }

        public string Output
        {
            get
            {
                return this.output;
            }
            set
            {
                this.output = value;
            }
        }
    }

    /// <summary>
    /// Payload for StopRepair. Flag holds the caller's int unchanged.
    /// </summary>
    public class StopRepairMethod
    {
        private int method;

        private int flag;

        public int Method
        {
            get
            {
                return this.method;
            }
            set
            {
                this.method = value;
            }
        }

        public int Flag
        {
            get
            {
                return this.flag;
            }
            set
            {
                this.flag = value;
            }
        }
    }

    /// <summary>
    /// Payload for GetFirstFrame. Scale is stored exactly as the caller gave it.
    /// </summary>
    public class FirstFrameMethod
    {
        private int method;

        private string video;

        private string jpeg;

        private int scale;

        public int Method
        {
            get
            {
                return this.method;
            }
            set
            {
                this.method = value;
            }
        }

        public string Video
        {
            get
            {
                return this.video;
            }
            set
            {
                this.video = value;
            }
        }

        public string Jpeg
        {
            get
            {
                return this.jpeg;
            }
            set
            {
                this.jpeg = value;
            }
        }

        public int Scale
        {
            get
            {
                return this.scale;
            }
            set
            {
                this.scale = value;
            }
        }
    }

    /// <summary>
    /// Payload for GetAudioCover, holding the source and target image paths.
    /// </summary>
    public class AudioCoverMethod
    {
        private int method;

        private string mp3;

        private string jpeg;

        public int Method
        {
            get
            {
                return this.method;
            }
            set
            {
                this.method = value;
            }
        }

        public string Mp3
        {
            get
            {
                return this.mp3;
            }
            set
            {
                this.mp3 = value;
            }
        }

        public string Jpeg
        {
            get
            {
                return this.jpeg;
            }
            set
            {
                this.jpeg = value;
            }
        }
    }
}
