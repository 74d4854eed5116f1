/*
 * Static entry point for the update library. On first use it loads the product name and theme
 * color from TSConfig.json in the application base directory. Its public methods set the UI
 * language and store the product id and owner window. They then either start an update check or
 * open the update window at once. Setting a language merges the shared asset dictionary, recolours
 * the button brush and copies localized strings from an embedded XML file into application
 * resources. A successful check that finds an update shows the update window once the owner has
 * loaded.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Xml;
using TSCommon;
using UpdateCom.EnumAndTemplateSelector;
using UpdateShared.Model;

namespace UpdateCom.Helpers
{
    public class UpdaterHelper
    {
        /// <summary>
        /// Both values are set once by the static constructor; a missing product name or an
        /// unparsable color stops type initialization.
        /// </summary>
        public static string ProductName { get; private set; }
        public static Color ThemeColor { get; private set; }

        /// <summary>
        /// Shared state that every public check method writes and the check-finished handler reads
        /// later, so each new call replaces what an earlier one stored.
        /// </summary>
        private static Window windowOwner = null;
        private static int productId = 0;
        private static LanguageType languageType = LanguageType.English;
        private static UpdaterLanguage updateLanguagetype = UpdaterLanguage.English;
        internal static System.Windows.Media.FontFamily FontFamily { get; private set; } = null;


        /// <summary>
        /// Runs InitData before the first use of any member. An exception here surfaces as
        /// TypeInitializationException on that access and every later one, so a bad TSConfig.json
        /// makes the whole class unusable.
        /// </summary>
        static UpdaterHelper()
        {
            InitData();
        }

        private static void InitData()
        {
            var path = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TSConfig.json");

            if (!File.Exists(path))
            {
                throw new Exception("TSConfig.json 配置文件不存在");
            }
            var json = File.ReadAllText(path);
            // With NullValueHandling.Ignore, JSON nulls are skipped rather than assigned, so the
            // properties keep their defaults.
            TSConfigSetting config = Newtonsoft.Json.JsonConvert.DeserializeObject<TSConfigSetting>(json, new Newtonsoft.Json.JsonSerializerSettings { NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore });

            // A missing Common section or product_name yields null through the ?. chain; the check
            // below turns that into an exception.
            ProductName = config?.Common?.product_name;
            if (string.IsNullOrEmpty(ProductName))
            {
                throw new Exception("TSConfig.json 没有对产品名进行配置");
            }

            try
            {
                var themeColor = config?.UpdaterSetting?.ThemeColor;
                // The setting is expected as six hex RGB digits, and "#FF" adds full opacity, so
                // "1E90FF" becomes #FF1E90FF. A null setting leaves just "#FF", which fails to
                // parse. Every failure is rethrown with one configuration message.
                ThemeColor = (Color)ColorConverter.ConvertFromString("#FF" + themeColor);
            }
            catch (Exception)
            {
                throw new Exception("TSConfig.json 升级公共库，主题色配置不正确");
            }
            
        }



        /// <summary>
        /// Both language fields are stored first, because InitCheckAutoUpdate and the check handler
        /// read them. Then the asset dictionary and theme brush are installed and the strings are
        /// loaded. Both resource steps go through Application.Current.Dispatcher, so a running WPF
        /// Application is needed, but any thread may call this.
        /// </summary>
        private static void SetLanguage(LanguageType type)
        {
            updateLanguagetype = GetUpdaterLanguage(type);
            LogHelper.Logger?.Log(string.Format("Set Lanuage:{0}", type), TS.Base.LogLevel.Info);
            languageType = type;
            InitResourceDictionary();
            InitLanguageResource(type);
        }

        /// <summary>
        /// Nothing is logged when LogHelper.Logger is null.
        /// </summary>
        internal static void WriteLog(string log)
        {
            LogHelper.Logger?.Log("UpdaterHelper Log:" + log, TS.Base.LogLevel.Info);
        }

        /// <summary>
        /// 初始化升级公共库的语言变量及查找产品是否有更新
        /// </summary>
        [Obsolete("当前方法已过时，请使用另一重载方法", false)]
        public static void CheckUpdateWithAutoCheck(LanguageType type, int pid, Window owner = null)
        {
            // Same flow as the CultureInfo overload, but with the language given directly.
            SetLanguage(type);
            productId = pid;
            windowOwner = owner;
            InitCheckAutoUpdate();
        }

        public static void CheckUpdateWithAutoCheck(CultureInfo culture, int pid, Window winOwner = null)
        {
            // The culture becomes a flag and then a LanguageType: de-DE gives "de" and German,
            // while pl-PL gives "pl" and falls back to English. The result arrives later in
            // UpdaterHelper_CheckFinishedValidEvent, which reads the fields set here.
            SetLanguage(GetLanguageType(GetCurrentLanguageFlag(culture)));
            productId = pid;
            windowOwner = winOwner;
            InitCheckAutoUpdate();
        }

        /// <summary>
        /// 生成升级窗口
        /// </summary>
        [Obsolete("当前方法已过时，请使用另一重载方法", false)]
        public static void CheckUpdateWithMenu(LanguageType type, int pid, Window winOwner = null)
        {
            SetLanguage(type);
            productId = pid;
            windowOwner = winOwner;
            // Dispatcher.Invoke runs the block synchronously on the UI thread, so a worker thread
            // may call this. The owner is made non-focusable and hit-test invisible, so it ignores
            // input while the update window is shown.
            Application.Current.Dispatcher.Invoke(() =>
            {
                var win = MainWindow.GetInstance(languageType, pid);
                if (winOwner != null)
                {
                    win.Owner = winOwner;
                    winOwner.Focusable = false;
                    winOwner.IsHitTestVisible = false;
                }
                win.Show();
            });
        }

        public static void CheckUpdateWithMenu(CultureInfo culture, int pid, Window winOwner = null)
        {
            SetLanguage(GetLanguageType(GetCurrentLanguageFlag(culture)));
            productId = pid;
            windowOwner = winOwner;
            // Opens the window at once, without a check result and without waiting for the owner
            // to load.
            Application.Current.Dispatcher.Invoke(() =>
            {
                var win = MainWindow.GetInstance(languageType, pid);
                if (winOwner != null)
                {
                    win.Owner = winOwner;
                    winOwner.Focusable = false;
                    winOwner.IsHitTestVisible = false;
                }
                win.Show();
            });
        }

        /// <summary>
        /// 初始化升级公共库并自动检查升级
        /// </summary>
        private static void InitCheckAutoUpdate()
        {
            // Removing before adding keeps at most one subscription across repeated calls, because
            // removing a handler that is not attached does nothing. The product id is passed as
            // its decimal string, e.g. 1024 becomes "1024".
            UpdaterInterface.Instance().CheckFinishedValidEvent -= UpdaterHelper_CheckFinishedValidEvent;
            UpdaterInterface.Instance().CheckFinishedValidEvent += UpdaterHelper_CheckFinishedValidEvent;
            UpdaterInterface.Instance().CheckUpdate(productId.ToString(), updateLanguagetype);
        }

        /// <summary>
        /// Returns the flag used in embedded language file names: French gives "fr", i.e.
        /// UpdateCom.Lan.fr.xml. Korean gives "kr", and any value outside the enum gives "en".
        /// </summary>
        internal static string GetLangugeFlag(LanguageType type)
        {
            switch (type)
            {
                case LanguageType.CNTaiWan:
                    return "zhtw";
                case LanguageType.Chinese:
                    return "zhcn";
                case LanguageType.Italian:
                    return "it";
                case LanguageType.Arabic:
                    return "ar";
                case LanguageType.Portuguese:
                    return "pt";
                case LanguageType.Russian:
                    return "ru";
                case LanguageType.Japanese:
                    return "ja";
                case LanguageType.French:
                    return "fr";
                case LanguageType.Spanish:
                    return "es";
                case LanguageType.German:
                    return "de";
                case LanguageType.Korean:
                    return "kr";
                case LanguageType.Dutch:
                    return "nl";
                case LanguageType.Thai:
                    return "th";
                case LanguageType.Turkish:
                    return "tr";
                case LanguageType.Indonesian:
                    return "id";
                case LanguageType.Hindi:
                    return "hi";
                case LanguageType.Malay:
                    return "ms";
                case LanguageType.Swedish:
                    return "sv";
                case LanguageType.Czech:
                    return "cs";
                case LanguageType.English:
                    return "en";
                default:
                    return "en";
            }
        }


        /// <summary>
        /// Maps a flag from GetCurrentLanguageFlag back to a LanguageType. Korean is matched by
        /// "ko", the ISO code a Korean culture yields. Any unlisted flag, including null, gives
        /// English.
        /// </summary>
        private static LanguageType GetLanguageType(string languageFlag)
        {
            switch (languageFlag)
            {
                case "ar":
                    return LanguageType.Arabic;
                case "de":
                    return LanguageType.German;
                case "en":
                    return LanguageType.English;
                case "es":
                    return LanguageType.Spanish;
                case "fr":
                    return LanguageType.French;
                case "it":
                    return LanguageType.Italian;
                case "ja":
                    return LanguageType.Japanese;
                case "pt":
                    return LanguageType.Portuguese;
                case "ru":
                    return LanguageType.Russian;
                case "zhcn":
                    return LanguageType.Chinese;
                case "zhtw":
                    return LanguageType.CNTaiWan;
                case "nl":
                    return LanguageType.Dutch;
                case "ko":
                    return LanguageType.Korean;
                case "id":
                    return LanguageType.Indonesian;
                case "hi":
                    return LanguageType.Hindi;
                case "tr":
                    return LanguageType.Turkish;
                case "th":
                    return LanguageType.Thai;
                case "ms":
                    return LanguageType.Malay;
                case "sv":
                    return LanguageType.Swedish;
                case "cs":
                    return LanguageType.Czech;
                default:
                    return LanguageType.English;
            }
        }


        /// <summary>
        /// Chinese cultures are compared by their Windows three-letter name, since the ISO name
        /// "zh" alone cannot separate Simplified from Traditional. zh-CN shares zh-Hans's name and
        /// gives "zhcn". Every other culture returns its two-letter ISO name, e.g. fr-CA gives
        /// "fr".
        /// </summary>
        private static string GetCurrentLanguageFlag(CultureInfo cultureInfo)
        {
            if(cultureInfo == null)
            {
                return "en";
            }

            CultureInfo zhcn = new CultureInfo("zh-Hans");
            CultureInfo zhtw = new CultureInfo("zh-TW");

            if( zhcn.ThreeLetterWindowsLanguageName == cultureInfo.ThreeLetterWindowsLanguageName)
            {
                return "zhcn";
            }

            if (zhtw.ThreeLetterWindowsLanguageName == cultureInfo.ThreeLetterWindowsLanguageName)
            {
                return "zhtw";
            }
            return cultureInfo.TwoLetterISOLanguageName;
        }

        /// <summary>
        /// Converts to the updater library's language enum: Chinese maps to SChinese, CNTaiWan to
        /// TChinese, and anything unlisted to English.
        /// </summary>
        internal static UpdaterLanguage GetUpdaterLanguage(LanguageType type)
        {
            switch (type)
            {
                case LanguageType.Arabic:
                    return UpdaterLanguage.Arabic;
                case LanguageType.German:
                    return UpdaterLanguage.German;
                case LanguageType.Spanish:
                    return UpdaterLanguage.Spanish;
                case LanguageType.French:
                    return UpdaterLanguage.French;
                case LanguageType.Japanese:
                    return UpdaterLanguage.Japanese;
                case LanguageType.Portuguese:
                    return UpdaterLanguage.Portuguese;
                case LanguageType.Russian:
                    return UpdaterLanguage.Russian;
                case LanguageType.Chinese:
                    return UpdaterLanguage.SChinese;
                case LanguageType.CNTaiWan:
                    return UpdaterLanguage.TChinese;
                case LanguageType.Italian:
                    return UpdaterLanguage.Italian;
                case LanguageType.Korean:
                    return UpdaterLanguage.Korean;
                case LanguageType.English:
                    return UpdaterLanguage.English;
                case LanguageType.Dutch:
                    return UpdaterLanguage.Dutch;
                case LanguageType.Hindi:
                    return UpdaterLanguage.Hindi;
                case LanguageType.Indonesian:
                    return UpdaterLanguage.Indonesian;
                case LanguageType.Turkish:
                    return UpdaterLanguage.Turkish;
                case LanguageType.Thai:
                    return UpdaterLanguage.Thai;
                case LanguageType.Malay:
                    return UpdaterLanguage.Malay;
                case LanguageType.Swedish:
                    return UpdaterLanguage.Swedish;
                case LanguageType.Czech:
                    return UpdaterLanguage.Czech;
                default:
                    return UpdaterLanguage.English;
            }
        }


        /// <summary>
        /// 检查升级的结果
        /// </summary>
        private static void UpdaterHelper_CheckFinishedValidEvent(object sender, CheckFinishedEventArgs args)
        {
            // Only a successful check can open the window; any other error code goes straight to
            // the unsubscribe below.
            if (args.ErrorCode == xUpdateErrorCode.xEC_Success)
            {
                bool hasNew = UpdaterInterface.Instance().IsCanUpdate();
                bool isShowed = false;
                // Dispatcher.Invoke is synchronous, so isShowed set inside the lambda is seen by
                // the loop test. Each pass, including the last, sleeps 500 ms on the thread that
                // raised the event.
                while (hasNew && !isShowed)
                {
                    // 父窗口未加载完成时，定时重试，防止子窗口影响
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // While an owner exists but has not loaded, the lambda returns without
                        // setting isShowed, so the next pass retries. With no owner, the window
                        // appears on the first pass.
                        if (windowOwner != null && !windowOwner.IsLoaded)
                        {
                            return;
                        }
                        isShowed = true;

                        var win = MainWindow.GetInstance(languageType, productId);
                        win.SetCurrentUpdateState(EnumAndTemplateSelector.UpdateState.CheckDone_HasNew);
                        if (languageType == LanguageType.Arabic)
                        {
                            win.FlowDirection = FlowDirection.RightToLeft;
                        }

                        if (windowOwner != null)
                        {
                            windowOwner.IsHitTestVisible = false;
                            windowOwner.Focusable = false;
                            win.Owner = windowOwner;
                        }
                        win.Show();
                    });
                    System.Threading.Thread.Sleep(500);
                }
            }

            // Removing the handler after every result means a later check must subscribe again
            // through InitCheckAutoUpdate.
            UpdaterInterface.Instance().CheckFinishedValidEvent -= UpdaterHelper_CheckFinishedValidEvent;
        }

        /// <summary>
        /// 初始化升级公共库语言文件
        /// </summary>
        private static void InitLanguageResource(LanguageType type)
        {
            // The resource name embeds the flag, e.g. UpdateCom.Lan.zhcn.xml for Chinese. If no
            // such file is embedded, the method returns and the strings of any earlier language
            // stay.
            var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(string.Format("UpdateCom.Lan.{0}.xml", GetLangugeFlag(type)));
            if (stream == null)
            {
                return;
            }

            var xml = XmlReader.Create(stream);
            if (xml == null)
            {
                return;
            }

            if (Application.Current == null)
            {
                return;
            }

            // A read error ends loading silently; entries already written are kept.
            try
            {
                while (xml.Read())
                {
                    // Each item element gives one string, stored under its Key attribute with the
                    // text trimmed.
                    if (XmlNodeType.Element == xml.NodeType && xml.Name.Equals("item"))
                    {
                        string tempKey = xml.GetAttribute("Key");
                        string tempValue = xml.ReadElementString().Trim();
                        // Existing keys are overwritten, so a language switch replaces strings.
                        // Keys missing from the new file keep their old values.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            if (Application.Current.Resources.Contains(tempKey))
                            {
                                Application.Current.Resources[tempKey] = tempValue;
                            }
                            else
                            {
                                Application.Current.Resources.Add(tempKey, tempValue);
                            }
                        });
                    }
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                if (xml != null)
                {
                    xml.Dispose();
                    xml = null;
                }
            }
        }

        private static void InitResourceDictionary()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Assets.xaml is merged only once, detected by its Source path, so repeated
                // language changes do not stack copies.
                if (!Application.Current.Resources.MergedDictionaries.Any(x => x.Source != null && x.Source.OriginalString.Contains("/WPFAssets;component/Assets.xaml")))
                {
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary()
                    {
                        Source = new Uri(@"pack://application:,,,/WPFAssets;component/Assets.xaml", UriKind.RelativeOrAbsolute)
                    });
                }
                // The brush goes into top-level application resources, which WPF searches before
                // merged dictionaries, so it overrides any same-keyed brush from Assets.xaml.
                var themeBrush = new System.Windows.Media.SolidColorBrush(ThemeColor);
                ResetResource("Assets_App.ColorBrush.Button.Normal", themeBrush);
            });
        }

        /// <summary>
        /// Works on Application.Current.Resources and is reached only from the dispatcher block in
        /// InitResourceDictionary.
        /// </summary>
        private static void ResetResource(string resourceKey, Object resourceValue)
        {
            ResourceDictionary dict = System.Windows.Application.Current.Resources;
            dict.BeginInit();
            if (dict.Contains(resourceKey))
                dict.Remove(resourceKey);

            dict[resourceKey] = resourceValue;
            dict.EndInit();
        }

        /// <summary>
        /// Applies only to windows created afterwards that call SetFontFamilyForWindow, such as
        /// each MessageDialog.
        /// </summary>
        public static void SetFontFamily(FontFamily fontFamily)
        {
            FontFamily = fontFamily;
        }

        internal static void SetFontFamilyForWindow(Window win)
        {
            // With no font set, the window keeps its own FontFamily.
            if (FontFamily != null)
            {
                win.FontFamily = FontFamily;
            }
        }
    }
}
