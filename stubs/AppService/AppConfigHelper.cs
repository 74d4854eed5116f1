// Stand-in for AppService's AppConfigHelper: reads appSettings keys from the named config file beside the program,
// or from the program's own config when that file isn't there.
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace AppService.Helper
{
    public class AppConfigHelper
    {
        readonly string _path;

        public AppConfigHelper(string file)
        {
            _path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file);
        }

        /// <summary>The value of the appSettings key; null when the key is not set.</summary>
        public string ReadConfig(string key)
        {
            if (!File.Exists(_path))
                return ConfigurationManager.AppSettings[key];
            return XDocument.Load(_path).Root?.Element("appSettings")?.Elements("add")
                .FirstOrDefault(e => (string)e.Attribute("key") == key)?.Attribute("value")?.Value;
        }
    }
}
