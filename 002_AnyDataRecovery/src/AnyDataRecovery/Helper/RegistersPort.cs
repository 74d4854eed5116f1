using System.Windows;
using CommonRegister.Helpers;
using CYSAREX.Language;
using DllWrapper.Weblog;
using IxdeNia.Services;
using UpdateCom.Helpers;

namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// What the purchase library (001) asks of the program's registration: answered by the registration library (003),
    /// the licence code through its licence wrapper and RegisterHelper, the account through NewRegisterBuyHelper.
    /// </summary>
    public class RegistersPort : IRegisters
    {
        public bool IsRegister
        {
            get { return NewRegisterBuyHelper.IsRegisted; }
        }

        public bool IsEmailRegister
        {
            get { return WeblogRegister.Instance().IsRegsitered(); }
        }

        public string GetRegisterPhone()
        {
            return NewRegisterBuyHelper.UserInfo?.phone ?? string.Empty;
        }

        /// <summary>
        /// As 003 registers a code bought on its web page: the licence takes the code, then 003 checks the registration
        /// and tells its listeners.
        /// </summary>
        public bool IEmailAndCodeRegister(string email, string code)
        {
            bool registered = WeblogRegister.Instance().Register(email, code);
            if (registered)
            {
                CheckRegisterState();
            }
            return registered;
        }

        private static void CheckRegisterState()
        {
            // 001 activates on a worker thread; the main window and the resources are read on the UI thread.
            Application.Current.Dispatcher.Invoke(() => RegisterHelper.AutoCheckRegisterState(LanguageService.Instance.CurrentLanguage.Culture, UpdaterHelper.ProductName, Application.Current.MainWindow));
        }

        /// <summary>
        /// The phone is registered when the signed-in account holds it.
        /// </summary>
        public bool IPhoneRegister(string phone)
        {
            return NewRegisterBuyHelper.IsRegisted && !string.IsNullOrEmpty(phone) && phone == GetRegisterPhone();
        }

        public void SetEmailAndCodeOnRegisterWin(string email, string code)
        {
            RegisterHelper.ShowReigster(LanguageService.Instance.CurrentLanguage.Culture, UpdaterHelper.ProductName, email, code, Application.Current.MainWindow);
        }

        public void SetPhoneOnRegisterWin(string phone)
        {
            NewRegisterBuyHelper.ShowRegister(phone, string.Empty);
        }
    }
}
