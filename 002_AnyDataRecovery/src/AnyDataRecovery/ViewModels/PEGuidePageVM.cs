/*
 * Backs a guide page with two commands: one hands control to the base OnReturn, the other records
 * a GaHelper.SendGA event and then asks the base class to switch to the PEGuidePreview page.
 */
using AnyDataRecovery.Helper;
using AnyDataRecovery.Models;
using TS.MvvmLight.Command;

namespace AnyDataRecovery.ViewModels {
    public class PEGuidePageVM : PageVMBase {
        private DelegateCommand executeBack;
        private DelegateCommand<object> executePreview;

        public DelegateCommand ExecuteBack {
            get {
                // Each command is built on first read and cached in its field, so later reads
                // return the same instance.
                return executeBack = executeBack ?? new DelegateCommand(() => {
                    base.OnReturn();
                });
            }
        }

        public DelegateCommand<object> ExecutePreview {
            get {
                // The command parameter is ignored.
                return executePreview = executePreview ?? new DelegateCommand<object>((a) => {
                    // The event is sent before the page switch.
                    GaHelper.SendGA(GACategory.PECreate, GAction.PECreate_PEHelp, "execute_preview");
                    base.OnSwitchPage(PageToken.PEGuidePreview);
                });
            }
        }

        public PEGuidePageVM() {
        }
    }
}
