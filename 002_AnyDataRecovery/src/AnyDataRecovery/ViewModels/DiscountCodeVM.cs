/*
 * Backs a discount dialog whose Buy and Close commands both end it through the caller's callback.
 * Buy runs the callback before it shows the purchase dialog, so the discount dialog is told to
 * close before the purchase window opens. DiscountBitmap raises a change notification on each set,
 * so a bound image updates whenever it is assigned.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using TS.MvvmLight.Command;
using AnyDataRecovery.Helper;
using IxdeNia.Helpers;

namespace AnyDataRecovery.ViewModels
{
    public class DiscountCodeVM : TS.MvvmLight.ViewModelBase
    {
        private Action exitAction;
        private ImageSource discountBitmap;
        private bool dialogAfterDisplay;
        private GACoreFuncName? funcName;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DiscountCodeVM(Action exitAction, GACoreFuncName? funcName = null, bool dialogAfterDisplay = false)
        {
            this.exitAction = exitAction;
            this.funcName = funcName;
            this.dialogAfterDisplay = dialogAfterDisplay;
            ExecuteBuy = new DelegateCommand(() =>
            {
                CloseDialog();
                RalvoTraPurchaseBaseHelper.ShowPurchaseDialog();
            });
            ExecuteClose = new DelegateCommand(CloseDialog);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CloseDialog()
        {
            // The field is read once into a local, so the delegate that is checked for null is the
            // same one that is invoked.
            Action action = exitAction;
            if (action != null)
            {
                action();
            }
        }

        public DelegateCommand ExecuteBuy
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
        }

        public DelegateCommand ExecuteClose
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
        }

        public ImageSource DiscountBitmap
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return discountBitmap;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                discountBitmap = value;
                // The string must match the property name exactly, or bound views will not
                // refresh.
                RaisePropertyChanged("DiscountBitmap");
            }
        }
    }
}
