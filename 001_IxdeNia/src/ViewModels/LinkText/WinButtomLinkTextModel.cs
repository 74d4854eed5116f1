/*
 * View model with two bindable commands that forward to RalvoTraPurchaseInitHelper.FeedBack and
 * JumpWebBuy. Each property read returns a new RelayCommand wrapping that call.
 */
using IxdeNia.Helpers;
using IxdeNia.Helpers.Context;

namespace IxdeNia.ViewModels.LinkText
{
    public class WinButtomLinkTextModel : ContextBase
    {
        #region ICommand
        public RelayCommand WinFeedBack
        {
            get
            {
                return new RelayCommand(() => { RalvoTraPurchaseInitHelper.FeedBack(); });
            }
        }
        public RelayCommand WinJumpWebBuy
        {
            get
            {
                return new RelayCommand(() => { RalvoTraPurchaseInitHelper.JumpWebBuy(); });
            }
        }
        #endregion
    }
}
