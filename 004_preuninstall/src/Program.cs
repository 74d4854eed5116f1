using System;
using preuninstall.Helper;
using preuninstall.Models;

namespace preuninstall
{
    /// <summary>
    /// preuninstall.exe [reason]: reads its config, sends the uninstall event with the reason (an
    /// UninstallOption name) to the analytics relay and closes.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            AppConfigHelper.Instance.Init(typeof(Program).Assembly.Location);
            UninstallOption reason;
            Enum.TryParse(args.Length > 0 ? args[0] : "", true, out reason);
            GaHelper.UpdateGAInfo(typeof(Program).Assembly.GetName().Name);
            GaHelper.SendGA(GACategory.CorePublicModule, GAction.CorePublicModule_Uninstall, reason.ToString(), true);
            GaHelper.Dispose();
        }
    }
}
