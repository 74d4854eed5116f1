/*
 * Sends events as JSON lines to a process named GACore over a named pipe, through a lazily created
 * singleton. The constructor fills one shared GAInfo record with the process id, mail and the
 * wsl/win dimension. InitPipe then wraps the base client pipe in a StreamWriter and sets the send
 * delegate. Each SendGA call writes the event fields into that same record, serializes it, and
 * hands the JSON to SendGAData on an asynchronous invocation, which writes one line and flushes.
 * Dispose releases both pipe objects inherited from NamedPipeBase.
 */
using System;
using System.Windows;
using System.IO.Pipes;
using System.IO;

namespace AnyDataRecovery.Helper
{
    public class NamedPipeGA : NamedPipeBase
    {
        private static readonly Object obj = new Object();
        /// <summary>
        /// One record reused for every event; SendGA overwrites its event fields while Pid, Mail
        /// and Dimension keep the values from the last UpdateGAInfo.
        /// </summary>
        private readonly GAInfo ga_info;
        private string content;
        private readonly Int32 dimension;
        /// <summary>
        /// Stays null until InitPipe completes without an exception.
        /// </summary>
        private Action<String> action;
        private StreamWriter accessor;
        public override String ProcessName
        {
            get
            {
                return "GACore";
            }
        }
        /// <summary>
        /// Under WSL the fixed name paDataGA1 replaces the inherited pipe name.
        /// </summary>
        public override String WritePipeName
        {
            get
            {
                if (Global.Instance.IsInWSL())
                {
                    return "paDataGA1";
                }
                return base.WritePipeName;
            }
        }

        /// <summary>
        /// This value is copied into the record by UpdateGAInfo.
        /// </summary>
        public String Dimension
        {
            get
            {
                if (Global.Instance.IsInWSL())
                {
                    return "wsl";
                }
                return "win";
            }
        }

        private static NamedPipeGA instance;

        public static NamedPipeGA Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (obj)
                    {
                        if (instance == null)
                        {
                            instance = new NamedPipeGA();
                        }
                    }
                }
                return instance;
            }
        }

        private NamedPipeGA()
            : base()
        {
            ga_info = new GAInfo();
            // UpdateGAInfo can be called again later to refresh these three fields without
            // touching the event fields.
            UpdateGAInfo();
        }
        public void UpdateGAInfo()
        {
            ga_info.Pid = System.Diagnostics.Process.GetCurrentProcess().Id;
            ga_info.Mail = CommonRegister.Instance.GetMailNoException();
            ga_info.Dimension = Dimension;
        }
        protected override void InitPipe()
        {
            try
            {
                base.InitPipe();
                // The writer is created before the delegate is set, so a non-null action implies
                // accessor exists; if base.InitPipe throws, neither is set.
                accessor = new StreamWriter(client_pipe);
                action = SendGAData;
            }
            catch (Exception e)
            {
                ClientLogger.Instance.Error("NamedPipeGA InitPipe error:" + e.Message);
            }
        }
        public void SendGA(GACategory category, GAction action, String label = "Null", Boolean isSync = false, Boolean isExit = false)
        {
            ga_info.Category = category.ToString();
            ga_info.Action = action.ToString();
            ga_info.Label = label;
            ga_info.IsSync = isSync;
            ga_info.IsExit = isExit;
            // The whole record is serialized, with a label of "Null" when the caller gives none.
            content = JsonTools.Instance.myToJOString<GAInfo>(ga_info);
            // Sent asynchronously through a delegate; it is null if InitPipe failed or has not
            // run, and then the event is dropped.
            if (this.action == null)
            {
                return;
            }
            // BeginInvoke runs SendGAData asynchronously, so SendGA returns before the write
            // happens; the callback is empty and EndInvoke is never called.
            this.action.BeginInvoke(content, new AsyncCallback(SendGAComplete), null);
        }
        void SendGAData(String e)
        {
            try
            {
                // Each event becomes exactly one line, and Flush pushes it onto the pipe at once
                // instead of leaving it buffered.
                accessor.WriteLine(e);
                accessor.Flush();
            }
            catch (Exception _e)
            {
                ClientLogger.Instance.Error("NamedPipeAuth SendGAData error:" + _e.Message);
            }
        }
        private void SendGAComplete(IAsyncResult e)
        {
        }

        /// <summary>
        /// Each pipe is nulled after disposal, so a second Dispose skips it; the StreamWriter and
        /// the send delegate are left as they are.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                try
                {
                    ClientLogger.Instance.Info("NamedPipeGA Dispose start dispose client_pipe");
                    if (client_pipe != null)
                    {
                        client_pipe.Dispose();
                        client_pipe = null;
                    }

                    if (pipe != null)
                    {
                        pipe.Dispose();
                        pipe = null;
                    }
                    ClientLogger.Instance.Info("NamedPipeGA Dispose finish dispose client_pipe success");
                }
                catch (Exception _e)
                {
                    ClientLogger.Instance.Info("NamedPipeGA Dispose error: " + _e.Message);
                }
            }
            catch (Exception _e)
            {
                ClientLogger.Instance.Error("NamedPipeGA Dispose error: " + _e.Message);
            }
        }
    }

    /// <summary>
    /// Event record serialized by SendGA: Pid, Mail and Dimension come from UpdateGAInfo, and the
    /// other fields from each SendGA call.
    /// </summary>
    public class GAInfo
    {
        public Int32 Pid { get; set; }
        public String Category { get; set; }
        public String Action { get; set; }
        public String Label { get; set; }
        public String Dimension { get; set; }
        public String Mail { get; set; }
        public Boolean IsSync { get; set; }
        public Boolean IsExit { get; set; }
    }
}
