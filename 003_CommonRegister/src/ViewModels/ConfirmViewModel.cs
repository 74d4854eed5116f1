/*
 * Provides one shared confirmation view model, created lazily on first use. Its OK command invokes
 * the Close callback and then sets the main view model's registration state back to CanRegister.
 * Callers may assign Cancel and Sure, but nothing here invokes them.
 */
using CommonRegister.HelpersInternal;
using System;
using TS.MvvmLight;

namespace CommonRegister.ViewModels
{
    internal class ConfirmViewModel : BindBase, IViewFace
    {
        private static ConfirmViewModel _instance;
        private static object _lockObj = new object();
        public Action Cancel { get; set; }
        public Action Close { get; set; }
        public Action Sure { get; set; }

        private VMCommand _okCommand;

        public static ConfirmViewModel Instance
        {
            get
            {
                // Double-checked locking: the inner check stops two threads that both saw null
                // from each creating an instance.
                if (_instance == null)
                {
                    lock (_lockObj)
                    {
                        if (_instance == null)
                        {
                            _instance = new ConfirmViewModel();
                        }
                    }
                }

                return _instance;
            }
        }

        public VMCommand OKCommand
        {
            get
            {
                if (_okCommand == null)
                {
                    // Built once on the first get and reused afterwards.
                    _okCommand = new VMCommand(new Action<object>(this.CloseWin));
                }
                return _okCommand;
            }
        }

        private void CloseWin(object para)
        {
            // If Close is unset this does nothing, but the registration state below is still
            // reset.
            Close?.Invoke();
            MainViewModel.Instance.RgState = RegisterState.CanRegister;
        }
    }
}
