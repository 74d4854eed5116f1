/*
 * Holds collection settings as plain read-write properties, each backed by a field with a default:
 * the switch off, a version string, channel and language lists that lead with "All", a country
 * list holding only "All", and an empty file-system map and event list. The setters replace the
 * whole collection, so a list obtained earlier is no longer the one these settings expose.
 */
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Windows;

namespace AnyDataRecovery.Helper
{
    public class CollectSettings
    {
        bool _switch;
        string _appVersion = "9.9.1.6";
        List<string> _channel = new List<string>() { "All", "AU", "BR", "CA", "DE", "ES", "EU", "FR", "GB", "IN", "IT", "JP", "MEA", "MX", "NL", "PH", "SG", "TH", "US", "VN", "PK" };
        List<string> _country = new List<string>() { "All" };
        List<string> _language = new List<string>() { "All", "cs-CZ", "da-DK", "de-DE", "en-US", "en-GB", "es-ES", "es-MX", "fi-FI", "fr-CA", "fr-FR", "hu-HU", "id-ID", "it-IT", "ja-JP", "ko-KR", "nl-NL", "pl-PL", "pt-BR", "pt-PT", "ro-RO", "ru-RU", "sv-SE", "th-TH", "tr-TR", "vi-VN", "zh-CN", "zh-HK", "zh-TW" };
        /// <summary>
        /// Starts empty, and each key maps to a single byte value.
        /// </summary>
        Dictionary<string, byte> _fileSystem = new Dictionary<string, byte>();
        List<CollectEvent> _events = new List<CollectEvent>();

        public bool Switch { get => _switch; set => _switch = value; }

        public string AppVersion { get => _appVersion; set => _appVersion = value; }
        public List<string> Channel { get => _channel; set => _channel = value; }
        public List<string> Country { get => _country; set => _country = value; }
        public List<string> Language { get => _language; set => _language = value; }
        public Dictionary<string, byte> FileSystem { get => _fileSystem; set => _fileSystem = value; }
        public List<CollectEvent> CollectEvents { get => _events; set => _events = value; }
    }
}
