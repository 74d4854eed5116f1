using System;
using System.ComponentModel.Composition;
using AnyDataRecovery.Helper;
using DllWrapper.Weblog;

namespace AnyDataRecovery.Service
{
    /// <summary>
    /// The older screens' usage log, sent to the analytics relay (GaHelper).
    /// </summary>
    [Export(typeof(IWebLogService))]
    public class WebLogService : IWebLogService
    {
        /// <summary>The licence wrapper is reached through RegisterCore here; no separate WeblogWrapper object exists.</summary>
        public WeblogWrapper WebLog => RegisterCore.Instance() as WeblogWrapper;

        public string UserGUID { get; } = Guid.NewGuid().ToString();

        public void AddUserLog(WebLogInfo logInfo) => AddUserLogWithResult(logInfo);

        /// <summary>0 once the event is handed to the relay.</summary>
        public int AddUserLogWithResult(WebLogInfo logInfo)
        {
            GaHelper.SendGA(string.Empty, logInfo.Category, logInfo.Action, logInfo.Label, GaHelper.Dimension);
            return 0;
        }

        public void SendGAReport(string op_id, string product_name, string product_version, string category, string action, string result_lable, string dimension)
        {
            GaHelper.SendGA(op_id, category, action, result_lable, dimension);
        }

        public void Dispose()
        {
        }
    }
}
