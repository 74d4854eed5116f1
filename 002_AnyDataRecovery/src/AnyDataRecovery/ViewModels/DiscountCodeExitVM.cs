/*
 * Backs an exit dialog with four bound commands that share the callback passed in by the caller.
 * Buy shows the purchase dialog, and Help opens the link looked up under "HelpsUri". Close only
 * runs the callback. Exit first clears the bitmap cache and sets the application's exit type to
 * cancel, then runs the callback. A null callback is allowed, and then Close and Exit do only
 * their own work.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Windows;
using AnyDataRecovery.Helper;
using IxdeNia.Helpers;
using TS.MvvmLight.Command;

namespace AnyDataRecovery.ViewModels
{
    public class DiscountCodeExitVM : TS.MvvmLight.ViewModelBase
    {
        private Action exitAction;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DiscountCodeExitVM(Action exitAction)
        {
            this.exitAction = exitAction;
            ExecuteBuy = new DelegateCommand(RalvoTraPurchaseBaseHelper.ShowPurchaseDialog);
            ExecuteHelp = new DelegateCommand(() => BrowserHelper.OpenHyperlink(BrowserHelper.GetLink("HelpsUri")));
            // The lambdas capture the constructor parameter rather than the field, so later
            // changes to the field do not reach these commands.
            ExecuteClose = new DelegateCommand(() => exitAction?.Invoke());
            ExecuteExit = new DelegateCommand(() =>
            {
                ExitApplication();
                exitAction?.Invoke();
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        [SuppressUnmanagedCodeSecurity]
        private void ExitApplication()
        {
            CacheHelper.ClearBitmapCache();
            // The cast throws InvalidCastException if the running application is not a
            // LifeApplication.
            LifeApplication application = (LifeApplication)Application.Current;
            application.ExitType = LifeApplication.ApplicationExitType.cancel;
        }

        public DelegateCommand ExecuteBuy
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
        }

        public DelegateCommand ExecuteHelp
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
        }

        public DelegateCommand ExecuteClose
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
        }

        public DelegateCommand ExecuteExit
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
        }
    }
}
