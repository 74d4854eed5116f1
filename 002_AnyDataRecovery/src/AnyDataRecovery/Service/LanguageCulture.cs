using System.Globalization;
using System.Windows;

namespace AnyDataRecovery.Service
{
    /// <summary>
    /// One language file the older language service loaded: its culture and its texts.
    /// </summary>
    public class LanguageCulture
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public CultureInfo Info { get; set; }
        public ResourceDictionary RD { get; set; }
    }
}
