/*
 * Builds the set of supported UI languages and switches between them by editing one shared
 * resource dictionary. Init scans a folder for .xaml resource dictionaries whose file names match
 * specific culture names and turns each into a LanguageCulture. It then restores the language
 * saved in the installer's uninstall registry entry. ChangeLanguage sets the thread cultures and
 * copies the chosen language's entries over the English dictionary, so UI lookups pick up the
 * translations. It then raises LanguageChanged and writes the language key back to the registry.
 * GetString reads the same merged dictionary, and Init must run first because the cultures list is
 * empty until then.
 */
using AnyDataRecovery.Helper;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;

namespace AnyDataRecovery.Service
{
    [Export(typeof(ILanguageService))]
    public class LanguageService : ILanguageService
    {
        readonly string uninstallKeyPath = @"SoftWare\Microsoft\Windows\CurrentVersion\Uninstall";
        readonly string installerEntryName = @"{UltData - Windows}_is1";
        LanguageCulture currenCulture;
        ResourceDictionary defaultRD = new ResourceDictionary();
        List<LanguageCulture> cultures = new List<LanguageCulture>();
        public LanguageService()
        {
            // The en-US dictionary the application loaded (through 005's language service) is the
            // one edited in place, so any key a translation lacks keeps its English text.
            defaultRD = CYSAREX.Language.LanguageService.Instance.Languages.FirstOrDefault(p => p.Name == "en-US").Resources;
        }
        /// <summary>
        /// 切换语言
        /// </summary>
        public void ChangeLanguage(LanguageCulture language)
        {
            // A null language falls back to en-US. If no loaded culture matches by LCID, the loop
            // below leaves both the dictionary and currenCulture unchanged.
            CultureInfo culture = new CultureInfo("en-US");
            if (language != null)
                culture = language.Info;
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
            foreach (var item in cultures)
            {
                if (item.Info.LCID == culture.LCID)
                {
                    currenCulture = item;
                    // Removing and then adding replaces each existing key's value. Because the
                    // dictionary is never reset, keys the new language lacks keep whatever text
                    // the previous language put there.
                    defaultRD.BeginInit();
                    foreach (var entry in CurrentCulture.RD)
                    {
                        if (defaultRD.Contains(((System.Collections.DictionaryEntry)entry).Key))
                            defaultRD.Remove(((System.Collections.DictionaryEntry)entry).Key);
                        defaultRD.Add(((System.Collections.DictionaryEntry)entry).Key, ((System.Collections.DictionaryEntry)entry).Value);
                    }
                    defaultRD.EndInit();
                    break;
                }
            }


            if (LanguageChanged != null)
                LanguageChanged(this, null);
            // A null language writes "en". Otherwise the language's lowercased regKey entry is
            // written, the same form Init compares against when it restores the language.
            if (language == null)
                RegistryHelper.SetRegistryData(Microsoft.Win32.Registry.LocalMachine, Path.Combine(uninstallKeyPath, installerEntryName), "Inno Setup: Language", "en");
            else
                RegistryHelper.SetRegistryData(Microsoft.Win32.Registry.LocalMachine, Path.Combine(uninstallKeyPath, installerEntryName), "Inno Setup: Language", language.RD["regKey"].ToString().ToLower());
        }
        /// <summary>
        /// 所支持的语言集合
        /// </summary>
        public List<LanguageCulture> Cultures
        {
            get
            {
                return cultures;
            }
        }
        /// <summary>
        /// 当前语言
        /// </summary>
        public LanguageCulture CurrentCulture
        {
            get { return currenCulture; }
        }
        public event EventHandler LanguageChanged;
        public string GetString(string name)
        {
            // A missing key or an empty value returns the key itself, so GetString("Title") yields
            // "Title" when no such entry exists.
            string str = defaultRD[name] as string;
            if (string.IsNullOrEmpty(str))
                str = name;
            return str;
        }

        public void Init(string languageFolder)
        {
            List<CultureInfo> specificCultures = null;
            if (Directory.Exists(languageFolder))
            {
                List<Uri> files = new List<Uri>();
                foreach (string item in Directory.GetFiles(languageFolder))
                {
                    if (item.TSGetExtension().ToLower() == ".xaml")
                        files.Add(new Uri(item));
                }
                // Only files named exactly like a specific culture, for example fr-FR.xaml, become
                // languages. Other .xaml files are still loaded here but then dropped.
                specificCultures = CultureInfo.GetCultures(CultureTypes.SpecificCultures).ToList();
                foreach (var item in files)
                {
                    ResourceDictionary rd = new ResourceDictionary();
                    rd.BeginInit();
                    rd.Source = item;
                    rd.EndInit();
                    string languageName = System.IO.Path.GetFileNameWithoutExtension(item.OriginalString);
                    CultureInfo curentInfo = specificCultures.Find(p => p.Name == languageName);
                    if (curentInfo != null)
                    {
                        string name = curentInfo.Name;
                        LanguageCulture languageCulture = new LanguageCulture()
                        {
                            RD = rd,
                            Name = name,
                            DisplayName = rd["LanDisplayName"].ToString(),
                            Info = curentInfo
                        };
                        cultures.Add(languageCulture);
                    }
                }
            }
            // The first loaded language becomes current without its dictionary being applied. Only
            // the registry branch below calls ChangeLanguage.
            currenCulture = cultures.FirstOrDefault();

            if (RegistryHelper.IsRegistryExist(Microsoft.Win32.Registry.LocalMachine, uninstallKeyPath, installerEntryName))
            {
                string regValue = RegistryHelper.GetRegistryData(Microsoft.Win32.Registry.LocalMachine, Path.Combine(uninstallKeyPath, installerEntryName), "Inno Setup: Language");
                if (!string.IsNullOrEmpty(regValue))
                {
                    // Both sides are lowercased, so the match ignores case. If nothing matches,
                    // language is null and ChangeLanguage treats it as en-US.
                    var language = cultures.Find(p => p.RD["regKey"].ToString().ToLower() == regValue.ToLower());
                    ChangeLanguage(language);
                }
            }
        }
    }
}
