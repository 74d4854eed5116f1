/*
 * Loads every .xaml resource dictionary in a Languages folder beside the entry assembly and turns
 * each into a LanguageItemInfo. It keeps one live ResourceDictionary merged into the application
 * resources, and each language switch overwrites that dictionary's entries in place. Init must run
 * before GetString returns anything but its key, and later Init calls do nothing. The starting
 * language comes from an installer value in the registry, mapped through a short-code table.
 * Failing that, it comes from a dictionary already merged into the application, else the first
 * file. ChangeLanguage writes the short code back to the registry, copies the entries and raises
 * LanguageChangedEvent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using Microsoft.Win32;

namespace CYSAREX.Language
{
    public class LanguageService
    {
        #region 语言切换相关
        /// <summary>
        /// 支持的语言列表
        /// </summary>
        private readonly List<LanguageItemInfo> _languages = new List<LanguageItemInfo>();
        /// <summary>
        /// Returns the list itself, filled in folder file order by InitResources.
        /// </summary>
        public List<LanguageItemInfo> Languages => _languages;

        /// <summary>
        /// 当前使用的语言
        /// </summary>
        private LanguageItemInfo _currentItem;
        /// <summary>
        /// Null until InitResources selects a language.
        /// </summary>
        public LanguageItemInfo CurrentLanguage { get { return _currentItem; } }

        /// <summary>
        /// 语言映射
        /// </summary>
        private readonly Dictionary<string, string> _languageDic = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) {
            {"en", "en-US"},
            {"fr", "fr-FR"},
            {"de", "de-DE"},
            {"ja", "ja-JP"},
            {"pt", "pt-BR"},
            {"ru", "ru-RU"},
            {"es", "es-ES"},
            {"zhcn", "zh-CN"},
            {"zhtw", "zh-TW"},
            {"it", "it-IT"},
            {"ko", "ko-KR"},
            {"ar", "ar-AE"},
            {"tr", "tr-TR"},
            {"nl", "nl-NL"},
            {"id", "id-ID"},
            {"hi", "hi-IN"},
            {"th", "th-TH"},
            {"cz", "cs-CZ"},
            {"se", "sv-SE"},
            {"my", "ms-MY"},
            {"pl", "pl-PL"},
            {"vi", "vi-VN"},
        };

        /// <summary>
        /// 语言切换事件
        /// </summary>
        public event EventHandler<LanguageChangedEventArgs> LanguageChangedEvent;
        #endregion

        #region 资源相关操作

        public string MyAppId { get; private set; }
        public string RegLanName { get; private set; }
        /// <summary>
        /// The only instance, created when the type initializes, since the constructor is private.
        /// </summary>
        public static LanguageService Instance => _instance;

        /// <summary>
        /// 获取我自己的内部资源
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetString(string key)
        {
            // Before Init, or for an unknown key, the key itself comes back, so GetString("Save")
            // returns "Save".
            if (this._appResource == null)
            {
                return key;
            }
            if (!this._appResource.Contains(key))
            {
                return key;
            }
            return this._appResource[key]?.ToString();
        }
        public void SetString(string key, string value)
        {
            if (this._appResource == null)
            {
                return;
            }

            // Only existing keys are overwritten and none is added; the next language dictionary
            // replaces the value again if it defines the same key.
            if (this._appResource.Contains(key))
            {
                this._appResource[key] = value;
            }
        }


        /// <summary>
        ///     初始化语言资源
        /// </summary>
        public void Init(string myAppId)
        {
            // _appResource is assigned in InitResources, so this makes Init run once.
            if (_appResource != null)
            {
                return;
            }

            MyAppId = myAppId;
            var files = new List<ResourceDictionary>();
            var folder = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "Languages");
            if (Directory.Exists(folder))
            {
                files.AddRange(Directory.GetFiles(folder, "*.xaml").Select(p => new ResourceDictionary() { Source = new Uri(p, UriKind.RelativeOrAbsolute) }));
            }
            if (files.Count == 0)
            {
                // Raised both when the folder is missing and when it holds no .xaml files.
                throw new FileNotFoundException("Languages folder not find the language resource.");
            }

            InitResources(files);
        }

        private void InitResources(List<ResourceDictionary> res)
        {
            _appResource = new ResourceDictionary();
            foreach (ResourceDictionary item in res)
            {
                // A dictionary without DisplayName or CultureName aborts initialization with an
                // exception.
                CheckResource(item);
                _languages.Add(new LanguageItemInfo()
                {
                    Name = Path.GetFileNameWithoutExtension(item.Source.OriginalString),
                    Culture = new CultureInfo(item["CultureName"].ToString()),
                    DisplayName = item["DisplayName"].ToString(),
                    Resources = item,
                });
            }

            RegLanName = GetRegisterLanguageName();
            if (!string.IsNullOrWhiteSpace(RegLanName) && _languageDic.ContainsKey(RegLanName))
            {
                // For example, registry code "zhcn" maps to "zh-CN" and picks the file whose
                // CultureName is zh-CN; with no such file _currentItem stays null and the
                // fallbacks below apply.
                _currentItem = _languages.FirstOrDefault(p => p.Culture.Name.Equals(_languageDic[RegLanName]));
            }

            // A dictionary the application merged beforehand that carries both identifying keys
            // serves as the fallback language source.
            var srcLang = Application.Current.Resources.MergedDictionaries.FirstOrDefault(p => p.Contains("CultureName") && p.Contains("DisplayName"));
            if (_currentItem == null)
            {
                if (srcLang != null)
                {
                    // ChangeLanguage matches by LCID, so if no loaded file has this culture, no
                    // language gets selected.
                    ChangeLanguage(new CultureInfo(srcLang["CultureName"].ToString()));
                }
                else
                {
                    this._currentItem = _languages.FirstOrDefault();
                    ChangeLanguage(_currentItem.Culture);
                }
            }
            else
            {
                ChangeLanguage(_currentItem.Culture);
            }

            // Swapping srcLang for _appResource leaves the live dictionary as the source of these
            // keys, so in-place updates reach elements bound with DynamicResource.
            if (srcLang != null)
            {
                Application.Current.Resources.MergedDictionaries.Remove(srcLang);
            }
            Application.Current.Resources.MergedDictionaries.Add(_appResource);
        }
        private void CheckResource(ResourceDictionary rd)
        {
            if (!rd.Contains("DisplayName"))
            {
                throw new ResourceReferenceKeyNotFoundException("Not found key", "DisplayName");
            }

            if (!rd.Contains("CultureName"))
            {
                throw new ResourceReferenceKeyNotFoundException("Not found key", "CultureName");
            }
        }
        /// <summary>
        /// Copies each entry of newRes into _appResource, replacing or adding. Keys the previous
        /// language had and newRes lacks keep their old values, and a key that throws is skipped.
        /// </summary>
        private void ApplyLanguage(ResourceDictionary newRes)
        {
            try
            {
                // Groups the many key updates into one initialization batch.
                this._appResource.BeginInit();
                foreach (var rsKey in newRes.Keys)
                {
                    try
                    {
                        if (this._appResource.Contains(rsKey))
                        {
                            this._appResource[rsKey] = newRes[rsKey];
                        }
                        else
                        {
                            this._appResource.Add(rsKey, newRes[rsKey]);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                this._appResource.EndInit();
            }
            catch
            {
            }
        }

        #endregion

        public void ChangeLanguage(CultureInfo culture)
        {
            // Matching is by LCID, so an unloaded culture returns without changing anything or
            // raising the event.
            var newLanguage = this._languages.FirstOrDefault(p => p.Culture.LCID == culture.LCID);
            if (newLanguage == null)
            {
                return;
            }

            var oldLanguage = this._currentItem;
            this._currentItem = newLanguage;
            // Reverse lookup, for example "ja-JP" becomes "ja". A culture absent from the table
            // gives a default pair whose Key is null.
            SetRegisterLanguageName(_languageDic.FirstOrDefault(p => p.Value.Equals(newLanguage.Culture.Name, StringComparison.OrdinalIgnoreCase)).Key);

            ApplyLanguage(newLanguage.Resources);
            // OldValue is null when the first language is chosen during initialization.
            LanguageChangedEvent?.Invoke(this, new LanguageChangedEventArgs(newLanguage, oldLanguage));
        }

        /// <summary>
        /// 从注册表中获取语言名称<br />
        /// 此语言不是上面支持的语言列表，而是Inno Setup 使用的语言
        /// </summary>
        /// <returns></returns>
        public string GetRegisterLanguageName()
        {
            try
            {
                // With MyAppId "ABC" this opens "...Uninstall\{ABC}_is1" read-only. A missing key
                // or value gives null, and an exception gives an empty string.
                using (RegistryKey uninstallKey = Registry.LocalMachine.OpenSubKey($@"SoftWare\Microsoft\Windows\CurrentVersion\Uninstall\{{{MyAppId}}}_is1", false))
                {
                    return uninstallKey?.GetValue("Inno Setup: Language")?.ToString();
                }
            }
            catch { }
            return string.Empty;
        }

        /// <summary>
        /// 设置注册表中的语言名称
        /// </summary>
        /// <param name="name"></param>
        private void SetRegisterLanguageName(string name)
        {
            try
            {
                // RegLanName is updated before the write, so it changes even when the registry
                // write fails.
                RegLanName = name;
                // The key is opened writable under HKEY_LOCAL_MACHINE. Any exception, such as
                // denied write access, is swallowed, and a missing key skips the write.
                using (RegistryKey uninstallKey = Registry.LocalMachine.OpenSubKey($@"SoftWare\Microsoft\Windows\CurrentVersion\Uninstall\{{{MyAppId}}}_is1", true))
                {
                    uninstallKey?.SetValue("Inno Setup: Language", name);
                }
            }
            catch { }
        }

        private static LanguageService _instance = new LanguageService();
        private LanguageService() { }

        /// <summary>
        /// The single dictionary merged into the application resources; null means Init has not
        /// completed InitResources.
        /// </summary>
        private ResourceDictionary _appResource;
    }

    /// <summary>
    /// Carries the newly selected language and the one it replaced.
    /// </summary>
    public class LanguageChangedEventArgs : EventArgs
    {
        public LanguageItemInfo NewValue { get; private set; }

        public LanguageItemInfo OldValue { get; private set; }

        public LanguageChangedEventArgs(LanguageItemInfo newValue, LanguageItemInfo oldValue)
        {
            NewValue = newValue;
            OldValue = oldValue;
        }
    }

    /// <summary>
    /// One loaded language file. Resources is that file's dictionary, whose entries ApplyLanguage
    /// copies into the live dictionary.
    /// </summary>
    public class LanguageItemInfo
    {
        public string Name { get; set; }

        public string DisplayName { get; set; }

        public CultureInfo Culture { get; set; }

        public ResourceDictionary Resources { get; set; }
    }
}
