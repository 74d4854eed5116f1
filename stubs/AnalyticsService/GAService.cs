// Stand-in for the analytics service that 006 forwards events to: appends one line per event to a local file instead of sending it.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace AnalyticsService
{
    public class GAService
    {
        private readonly object locker = new object();
        private readonly List<string> _pending = new List<string>();

        public GAService(string logPath)
        {
            LogPath = logPath;
        }

        public string LogPath { get; }

        /// <summary>Queues one event; it is written in the background, or at once when sync is set.</summary>
        public void Report(string type, int pid, string category, string action, string label, string dimension, string account,
            string ga4Id, IDictionary<string, string> labels, string coreFuncName, string eventType, int stepNum, bool sync)
        {
            string labelText = labels == null ? "" : string.Join(",", labels.Select(p => p.Key + ":" + p.Value));
            lock (locker)
            {
                _pending.Add($"type={type}\tpid={pid}\tcategory={category}\taction={action}\tlabel={label}\tdimension={dimension}\taccount={account}" +
                    $"\tga4id={ga4Id}\tlabels={labelText}\tfunc={coreFuncName}\tevent={eventType}\tstep={stepNum}");
            }
            if (sync)
            {
                Flush();
            }
            else
            {
                Task.Run(() => Flush());
            }
        }

        /// <summary>Writes every pending event.</summary>
        public void Flush()
        {
            lock (locker)
            {
                File.AppendAllLines(LogPath, _pending);
                _pending.Clear();
            }
        }
    }
}
