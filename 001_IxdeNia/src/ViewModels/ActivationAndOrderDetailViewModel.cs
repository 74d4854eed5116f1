using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using IxdeNia.Helpers;
using IxdeNia.Helpers.Context;
using IxdeNia.Models;

namespace IxdeNia.ViewModels
{
    /// <summary>
    /// Paid order: shows its email and codes, copies them, and activates through the host's
    /// IRegisters port.
    /// </summary>
    public class ActivationAndOrderDetailViewModel : ContextBase
    {
        private ActivationType _activationState = ActivationType.None;
        private bool _isCopySucces;

        public ActivationAndOrderDetailViewModel(OrderInformation order)
        {
            Order = order;
        }

        public OrderInformation Order { get; }
        public string OrderId => Order?.CustomOid;
        public string Email => Order?.Email;
        public List<ItemPro> Items => Order?.Items ?? new List<ItemPro>();
        /// <summary>
        /// The code that activates: the first item's that has one.
        /// </summary>
        public string RegCode => Items.FirstOrDefault(i => !string.IsNullOrEmpty(i.RegCode))?.RegCode;
        public CornerRadius MaskCornerRadius => TSResourceResetHelper.WinCornerRadius;

        public ActivationType ActivationState
        {
            get { return _activationState; }
            set
            {
                _activationState = value;
                OnPropertyChanged(nameof(ActivationState));
            }
        }

        public bool IsCopySucces
        {
            get { return _isCopySucces; }
            set
            {
                _isCopySucces = value;
                OnPropertyChanged(nameof(IsCopySucces));
            }
        }

        public RelayCommand<string> CopyText
        {
            get
            {
                return new RelayCommand<string>((text) =>
                {
                    try
                    {
                        Clipboard.SetText(text ?? "");
                        IsCopySucces = true;
                        Task.Delay(2000).ContinueWith(t => IsCopySucces = false);
                    }
                    catch (Exception ex)
                    {
                        AidedBase.LogProt?.Error("CopyText:", ex);
                    }
                });
            }
        }

        public RelayCommand Activation
        {
            get
            {
                return new RelayCommand(() =>
                {
                    if (ActivationState == ActivationType.Loading)
                        return;
                    ActivationState = ActivationType.Loading;
                    string email = Email, code = RegCode;
                    Task.Run(() =>
                    {
                        bool ok = false;
                        try
                        {
                            ok = AidedBase.RegistersPort != null && AidedBase.RegistersPort.IEmailAndCodeRegister(email, code);
                        }
                        catch (Exception ex)
                        {
                            AidedBase.LogProt?.Error("Activation:", ex);
                        }
                        AidedBase.LogProt?.Info("Activation result:" + ok);
                        ActivationState = ok ? ActivationType.Succes : ActivationType.Failed;
                        if (ok)
                        {
                            Application.Current.Dispatcher.Invoke(RalvoTraPurchaseInitHelper.UserRegisterSucces);
                        }
                    });
                });
            }
        }

        public RelayCommand<Window> WinClose
        {
            get { return new RelayCommand<Window>((p) => p.Close()); }
        }
    }
}
