/*
 * Keeps one locator, created in the static constructor, and skips page setup in design mode. Its
 * login view data is read from the logon view model of NewRegisterBuyHelper on every access.
 */
using CommonRegister.Helpers;
using CommonRegister.Models;
using TS.MvvmLight;

namespace CommonRegister
{
    public class ViewModelLocator : BindBase
    {
        static ViewModelLocator _instance;
        static ViewModelLocator()
        {
            _instance = new ViewModelLocator();
            // In design mode the constructor returns before ConfigPage, so the designer never runs
            // page setup.
            if (ViewModelBase.IsInDesignModeStatic)
                return;
            ConfigPage();
        }

        public static ViewModelLocator Instance
        {
            get { return _instance; }
        }
        private static void ConfigPage()
        {
        }

        internal LogonViewData LoginUserVM
        {
            // Nothing is cached here, so each get returns whatever ViewData the helper currently
            // holds.
            get { return NewRegisterBuyHelper.LogonViewModel.ViewData; }
        }

        public void Clear()
        {

        }
    }
}
