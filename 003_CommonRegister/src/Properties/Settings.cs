using System.Configuration;

namespace CommonRegister.Properties
{
    /// <summary>
    /// Settings of the registration library, read from the host program's config file
    /// (applicationSettings section "CommonRegister.Properties.Settings").
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Base address of the account server when the host sets no NewRegisterBuyHelper.AccountDomain.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("http://127.0.0.1:5180")]
        public string AccountDomain => (string)this["AccountDomain"];
    }
}
