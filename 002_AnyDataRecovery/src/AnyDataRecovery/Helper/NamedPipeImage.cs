/*
 * Sends JPEG repair and inspection requests to a process named DataRecoveryParser through a lazily
 * created singleton that writes on pipe ImageRepair and reads on pipe Image. Each request is a
 * text command: a one-letter opcode followed by file paths joined with '|'. The command is built
 * in a lambda that ignores its argument and returns that string. The inherited Exec helpers send
 * it with Cmd.OK_Command and return the reply as an integer, boolean, string result or list.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace AnyDataRecovery.Helper
{
    public class NamedPipeImage : NamedPipeBase
    {
        private static readonly Object obj = new Object();

        public override String ProcessName
        {
            get
            {
                return "DataRecoveryParser";
            }
        }

        public override String WritePipeName { get { return "ImageRepair"; } }

        public override String ReadPipeName { get {return "Image"; } }

        private static NamedPipeImage instance;

        public static NamedPipeImage Instance
        {
            get
            {
                // Double-checked locking: the outer test skips the lock once the instance exists,
                // and the inner test stops two waiting threads from each constructing one.
                if (instance == null)
                {
                    lock (obj)
                    {
                        if (instance == null)
                        {
                            instance = new NamedPipeImage();
                        }
                    }
                }
                return instance;
            }
        }

        private NamedPipeImage() : base() { }

        public Int32 RepairJpg(String sourceJpg, String saveJpg)
        {
            // For example, RepairJpg("a.jpg", "b.jpg") sends "sa.jpg|b.jpg".
            return ExecInteger(Cmd.OK_Command, c=> c="s"+sourceJpg+"|"+saveJpg);
        }

        public List<String> RepairJpgs(String sourceJpg, out Int32 result)
        {
            var group = ExecList(Cmd.OK_Command, c => c = "g" + sourceJpg);
            result = group.ResultCode;
            return group.ResultList;
        }
        public Int32 AdvancedRepairJpg(string refJpg, string badJpg, string saveJpg)
        {
            return ExecInteger(Cmd.OK_Command, c => c = "r" + refJpg + "|" + badJpg + "|" + saveJpg);
        }
        public Boolean IsInCompleteJpg(String jpgFile)
        {
            return ExecBooleanTrue(Cmd.OK_Command, c => c = "o" + jpgFile);
        }
        public Int32 MergeInCompleteJpg(String sourceJpg, String repairJpg, String saveJpg, Byte scale)
        {
            // The scale byte is appended as decimal text, so a scale of 4 ends the command with
            // "|4".
            return ExecInteger(Cmd.OK_Command, c => c = "n" + sourceJpg + "|" + repairJpg + "|" + saveJpg + "|" + scale);
        }
        public String GetJpegInfo(String jpgFile)
        {
            // Only the message text is returned; the result code is dropped.
            AVResult<String> avr = ExecString(Cmd.OK_Command, c => c = "j" + jpgFile);
            return avr.Msg;
        }

        protected override void InitPipe()
        {
            try
            {
                // Exceptions from the base setup are logged and not rethrown, so this call never
                // fails outward.
                base.InitPipe();
            }
            catch (Exception ex)
            {
                ClientLogger.Instance.Error(" NamedPipeImage InitPipe IOException:" + ex.Message);
            }
        }
    }
}
