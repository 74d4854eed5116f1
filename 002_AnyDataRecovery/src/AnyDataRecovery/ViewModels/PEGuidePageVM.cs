using System.Security.Cryptography;
using AnyDataRecovery.PEModule;
using AnyDataRecovery.Services;
using System.Windows.Forms;
using TSAgent;
using TS.MvvmLight.Command;
using TSRegisterAndLog;
using System.Management;
using TS.Common;
using AnyDataRecovery.Utils;

namespace AnyDataRecovery.ViewModels {
    public class PEGuidePageVM : PageVMBase {
        private DelegateCommand executeBack;
        private DelegateCommand<object> executePreview;

        public DelegateCommand ExecuteBack {
            get {
                // Created on first access and cached, so every binding gets the same command
                // instance.
                return executeBack = executeBack ?? new DelegateCommand(() => {
                    base.OnReturn();
                });
            }
        }

        public DelegateCommand<object> ExecutePreview {
            get {
                // The command parameter is ignored; the usage event is recorded before switching
                // to the preview page.
                return executePreview = executePreview ?? new DelegateCommand<object>((a) => {
                    DataDoctor.SharedInstance.LogActionReport(@event: "execute_preview");
                    base.OnSwitchPage(DataRecoveryPage.PEGuidePreview);
                });
            }
        }

        public PEGuidePageVM() {
        }
    }
}
