/*
 * View model with two bindable commands that call RalvoTraPurchaseInitHelper.PrivacyPolicy and
 * UserAgreement. Each property read creates a fresh RelayCommand.
 */
using IxdeNia.Helpers;
using IxdeNia.Helpers.Context;

namespace IxdeNia.ViewModels.LinkText
{
    public class WinUserProtocolTextModel : ContextBase
    {
        #region ICommand
        public RelayCommand PrivacyPolicyWeb
        {
            get { return new RelayCommand(() => RalvoTraPurchaseInitHelper.PrivacyPolicy()); }
        }
        public RelayCommand UserAgreementWeb
        {
            get { return new RelayCommand(() => RalvoTraPurchaseInitHelper.UserAgreement()); }
        }
        #endregion
    }
}
