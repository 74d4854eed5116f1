using System;
using System.Diagnostics;

namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// A helper process started by NamedPipeBase, reporting its exit through OnExitedEvent.
    /// </summary>
    public class ProcessEx : IDisposable
    {
        private readonly Process _process;

        public event Action<int> OnExitedEvent;

        public ProcessEx(string fileName, string arguments)
        {
            _process = new Process
            {
                StartInfo = new ProcessStartInfo(fileName, arguments) { UseShellExecute = false, CreateNoWindow = true },
                EnableRaisingEvents = true
            };
            _process.Exited += (s, e) => OnExitedEvent?.Invoke(ExitCode);
        }

        public int Pid { get; private set; }

        public bool HasExited => Pid != 0 && _process.HasExited;

        /// <summary>0 while the process runs.</summary>
        public int ExitCode => HasExited ? _process.ExitCode : 0;

        /// <summary>The process ended with a failure code.</summary>
        public bool OnCash => ExitCode != 0;

        public bool Start()
        {
            try
            {
                if (!_process.Start())
                    return false;
                Pid = _process.Id;
                return true;
            }
            catch (Exception ex)
            {
                TS.Utils.LogHelper.WriteLog(ex);
                return false;
            }
        }

        public void Dispose()
        {
            try
            {
                if (Pid != 0 && !_process.HasExited)
                    _process.Kill();
            }
            catch (InvalidOperationException)
            {
            }
            _process.Dispose();
        }
    }
}
