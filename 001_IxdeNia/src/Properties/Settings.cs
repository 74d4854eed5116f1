using System.Configuration;

namespace IxdeNia.Properties
{
    /// <summary>
    /// Base URLs of the purchase servers; the host's config (userSettings) or a test points them
    /// elsewhere before the first purchase call.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting, DefaultSettingValue("https://data-service.vendor.example")]
        public string HttpUrl { get => (string)this[nameof(HttpUrl)]; set => this[nameof(HttpUrl)] = value; }

        [UserScopedSetting, DefaultSettingValue("https://apis.brand.example")]
        public string HttpUrlCommon { get => (string)this[nameof(HttpUrlCommon)]; set => this[nameof(HttpUrlCommon)] = value; }

        [UserScopedSetting, DefaultSettingValue("http://data-service-test.vendor.example")]
        public string TestHttpUrl { get => (string)this[nameof(TestHttpUrl)]; set => this[nameof(TestHttpUrl)] = value; }

        [UserScopedSetting, DefaultSettingValue("https://apis-test.vendor.example")]
        public string TestHttpUrlCommon { get => (string)this[nameof(TestHttpUrlCommon)]; set => this[nameof(TestHttpUrlCommon)] = value; }
    }
}
