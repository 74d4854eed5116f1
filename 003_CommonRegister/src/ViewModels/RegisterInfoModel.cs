/*
 * Holds the registration details shown to the user, such as email, version, expiry date and the
 * device and PC limit and usage text, plus flags that choose which of those parts are visible.
 * Every settable property stores its value and then raises a change notification under its own
 * name, so bound views refresh. The device-visibility flag is the exception: it is read straight
 * from ResourceDictionaryHelper.
 */
using CommonRegister.Helpers;
using CommonRegister.Models;
using TS.MvvmLight;

namespace CommonRegister.ViewModels
{
    public class RegisterInfoModel : BindBase
    {
        private string _registerEmail;

        private string _registerVersion;

        private string _registerExpDate;

        /// <summary>
        /// The three visibility flags start as true, so their parts show until something sets them
        /// false.
        /// </summary>
        private bool _isRegisterPCInfoVisible = true;

        private bool _isRegisterDeviceUnlimitedVisible = true;

        private bool _isRegisterPCUnlimitedVisible = true;

        private string _registerDeviceLimitInfo;

        private string _registerDeviceUsedInfo;

        private string _registerPCLimitInfo;

        private string _registerPCUsedInfo;

        /// <summary>
        /// The setter raises the notification even when the new value equals the old one, and the
        /// same holds for every setter in this class.
        /// </summary>
        public string RegisterEmail
        {
            get => _registerEmail;
            set
            {
                _registerEmail = value;
                // The name string must match the property name exactly, or bound views will not
                // refresh, so renaming a property means changing its string too.
                RaisePropertyChanged("RegisterEmail");
            }
        }

        public string RegisterVersion
        {
            get => _registerVersion;
            set
            {
                _registerVersion = value;
                RaisePropertyChanged("RegisterVersion");
            }
        }

        public string RegisterExpDate
        {
            get => _registerExpDate;
            set
            {
                _registerExpDate = value;
                RaisePropertyChanged("RegisterExpDate");
            }
        }

        /// <summary>
        /// It has no backing field and raises no notification here, so it reflects
        /// ResourceDictionaryHelper.IsShowDeviceLimit only at the moment a binding reads it.
        /// </summary>
        public bool IsRegisterDeviceInfoVisible => ResourceDictionaryHelper.IsShowDeviceLimit;

        public bool IsRegisterPCInfoVisible
        {
            get => _isRegisterPCInfoVisible;
            set
            {
                _isRegisterPCInfoVisible = value;
                RaisePropertyChanged("IsRegisterPCInfoVisible");
            }
        }

        public bool IsRegisterDeviceUnlimitedVisible
        {
            get => _isRegisterDeviceUnlimitedVisible;
            set
            {
                _isRegisterDeviceUnlimitedVisible = value;
                RaisePropertyChanged("IsRegisterDeviceUnlimitedVisible");
            }
        }

        public bool IsRegisterPCUnlimitedVisible
        {
            get => _isRegisterPCUnlimitedVisible;
            set
            {
                _isRegisterPCUnlimitedVisible = value;
                RaisePropertyChanged("IsRegisterPCUnlimitedVisible");
            }
        }

        /// <summary>
        /// Limit and used values are held as display strings, not numbers, and are not checked
        /// against each other here.
        /// </summary>
        public string RegisterDeviceLimitInfo
        {
            get => _registerDeviceLimitInfo;
            set
            {
                _registerDeviceLimitInfo = value;
                RaisePropertyChanged("RegisterDeviceLimitInfo");
            }
        }

        public string RegisterDeviceUsedInfo
        {
            get => _registerDeviceUsedInfo;
            set
            {
                _registerDeviceUsedInfo = value;
                RaisePropertyChanged("RegisterDeviceUsedInfo");
            }
        }

        public string RegisterPCLimitInfo
        {
            get => _registerPCLimitInfo;
            set
            {
                _registerPCLimitInfo = value;
                RaisePropertyChanged("RegisterPCLimitInfo");
            }
        }

        public string RegisterPCUsedInfo
        {
            get => _registerPCUsedInfo;
            set
            {
                _registerPCUsedInfo = value;
                RaisePropertyChanged("RegisterPCUsedInfo");
            }
        }
    }
}
