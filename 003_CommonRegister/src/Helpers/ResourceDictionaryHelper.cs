/*
 * Holds the static look-and-language configuration of the registration UI and loads it into
 * Application.Current.Resources. The static constructor runs Init once: it loads localized strings
 * for the current culture, reads product info from register.json, merges the shared style
 * dictionary, then applies colors, sizes and the icon path from CommonRegisterColorAndFont.json.
 * Because the first touch of the type does all this loading, any public Set* or Init* call made
 * afterwards overrides the file-based values. Brush, style and size setters write straight into
 * the application resources. Image paths, corner, shadow, banners, headers and font are kept in
 * static properties for other code to read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Xml;
using TS.Base;
using CommonRegister.ViewModels;
using CommonRegister.Models;
using CommonRegister.HelpersInternal;

namespace CommonRegister.Helpers
{
    public class ResourceDictionaryHelper
    {
        /// <summary>
        /// Each key names an application resource that both DesignColorOrFont and one public setter
        /// write, so the JSON file and host code set the same entry.
        /// </summary>
        private const string ResourceKey_CheckBoxBrush = "CommonRg_CheckBoxAndAddImageColor";
        private const string ResourceKey_ErrorBrush = "CommonRg_ErrorBrush";
        private const string ResourceKey_MajorBrush = "CommonRg_MajorBrush";
        private const string ResourceKey_TextForeground = "CommonRg_TextForeground";
        private const string ResourceKey_TitleBackground = "CommonRg_TitleBackground";
        private const string ResourceKey_TitleHeight = "CommonRg_TitleHeight";
        private const string ResourceKey_LinkForeground = "CommonRg_LinkForeground";
        private const string ResourceKey_FontSize = "CommonRg_FontSize";
        private const string ResourceKey_BuyButtonBackground = "CommonRg_BuyButtonBrush";
        //产品信息
        public static Models.ProductInfo ProductInfo { get; private set; } = new Models.ProductInfo();
        /// <summary>
        /// InitLanguageResource sets this before its resources load, so it reflects the requested
        /// culture even when loading fails.
        /// </summary>
        public static CultureInfo CurrentCulture { get; private set; } = null;
        #region private
        /// <summary>
        /// Set only at the end of Init, so it marks a run that got through every step.
        /// </summary>
        static bool _isInit = false;
        internal static string IconPath { get; private set; } = "Resource\\icon.png";
        internal static string ErrorImagePath { get; private set; } = "pack://application:,,,/CommonRegister;component/Resources/Images/OffNetWork.png";
        internal static string SmallErrorImagePath { get; private set; } = "pack://application:,,,/CommonRegister;component/Resources/Images/OffNetWork.png";
        internal static string SuccessImagePath { get; private set; } = "pack://application:,,,/CommonRegister;component/Resources/Images/Success.png";
        internal static CornerRadius WindowCorner { get; private set; } = new CornerRadius(10);
        internal static Effect WindowShadow { get; private set; } = null;
        internal static Brush WindowBorderBrush { get; private set; } = new SolidColorBrush(Color.FromRgb(238, 238, 238));
        internal static Object LogonBanner { get; private set; } = null;
        internal static Object NoLogonHeader { get; private set; } = null;
        internal static Object LogonHeader { get; private set; } = null;
        protected static FontFamily _fontFamily = null;
        //内部共通属性
        public static bool IsShowDefaultViewAtLogonSuccess { get; protected set; } = true;
        /// <summary>
        /// SetLogonSuccess stores this together with IsShowDefaultViewAtLogonSuccess. It is null
        /// when no action was given.
        /// </summary>
        public static Action LogonSuccessAction { get; protected set; } = null;

        #endregion
        /// <summary>
        /// Runs before the first use of any static member, so calling InitProductInfo or InitLogger
        /// first still triggers Init, and the values they set replace what Init loaded. Log lines
        /// written during Init are lost unless LogHelper already had a logger.
        /// </summary>
        static ResourceDictionaryHelper()
        {
            Init();
        }
        public static void InitProductInfo(ProductInfo info)
        {
            // Rejects a null info or an empty ProductName with a plain Exception, leaving the
            // previous ProductInfo in place.
            if (info == null) { throw new Exception("InitProductInfo，请传入正常的产品信息!"); }
            if (string.IsNullOrEmpty(info.ProductName)) { throw new Exception("InitProductInfo，ProductInfo的ProductName不能为空，请补充数据!"); }
            ProductInfo = info;
        }
        public static void InitLogger(ILogBase logger,bool isLogTest=false)
        {
            LogHelper.InitLogger(logger);
            // IsLogTest also turns on WriteTime output and disables repeat suppression in
            // exception logging.
            LogHelper.IsLogTest = isLogTest;
        }
        public static void InitLanguageResource(CultureInfo culture)
        {
            // CultureInfo has no == operator, so this compares references. The same object returns
            // early, while a new object for the same culture reloads; that is harmless because
            // both loaders overwrite existing keys.
            if (culture == CurrentCulture) { return; }
            try
            {
                CurrentCulture = culture;
                WriteLog($"InitLanguageResource CultureInfo={culture}");
                // The XML strings load before the XAML ones, so a key present in both ends up with
                // the XAML value.
                LoadXmlLanguageResource();
                LoadXamlLanguageResource();

            }
            catch (Exception ex)
            {
                // A failure here, such as a missing XAML file for the language, is only logged,
                // and strings already added stay in place.
                WriteLog(@"InitLanguageResource exception:" + ex.Message + " ");
            }
        }

        private static void LoadXmlLanguageResource()
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            // The resource name follows the language flag: culture zh-CN gives flag zhcn and the
            // name CommonRegister.Language.zhcn.xml. An unknown flag falls back to the en file,
            // and with neither present nothing is loaded.
            Stream stream = asm.GetManifestResourceStream($"{nameof(CommonRegister)}.Language.{GetCurrentLangugeFlag()}.xml");
            if (stream == null)
            {
                stream = asm.GetManifestResourceStream($"{nameof(CommonRegister)}.Language.en.xml");
                if (stream == null)
                {
                    return;
                }
            }
            var reader = XmlReader.Create(stream);
            if (reader == null) { return; }
            // Without a WPF Application there is no resource dictionary to fill, so the strings
            // are skipped.
            if (Application.Current == null) { return; }
            try
            {
                while (reader.Read())
                {
                    // Each item element adds its trimmed text as a string resource under its Key
                    // attribute. An XML error ends the loop, and the items read so far are kept.
                    if (XmlNodeType.Element == reader.NodeType && reader.Name.Equals("item"))
                    {
                        string Key = reader.GetAttribute("Key");
                        string Value = reader.ReadElementString().Trim();
                        // Existing keys are overwritten, so switching language replaces the
                        // previous strings instead of throwing on a duplicate Add.
                        if (!Application.Current.Resources.Contains(Key))
                        {
                            Application.Current.Resources.Add(Key, Value);
                        }
                        else
                        {
                            Application.Current.Resources[Key] = Value;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (reader != null) { reader.Dispose(); reader = null; }
            }
        }
        private static void LoadXamlLanguageResource()
        {
            ResourceDictionary dic = new ResourceDictionary();
            // Unlike the XML loader, there is no fallback to en here. A missing file throws when
            // Source is set, and InitLanguageResource catches that.
            dic.Source = new Uri($"pack://application:,,,/CommonRegister;component/Language/{GetCurrentLangugeFlag()}.xaml");
            foreach (var item in dic)
            {
                try
                {
                    if (item is DictionaryEntry entry)
                    {
                        string Key = entry.Key.ToString();
                        // Each value is stored as its ToString() text, so only plain string
                        // entries keep their meaning. A failing entry is skipped and the loop goes
                        // on.
                        string Value = entry.Value.ToString();

                        if (!Application.Current.Resources.Contains(Key))
                        {
                            Application.Current.Resources.Add(Key, Value);
                        }
                        else
                        {
                            Application.Current.Resources[Key] = Value;
                        }
                    }
                }
                catch { }
            }
        }
        internal static string GetCurrentLangugeFlag()
        {
            string result=string.Empty;
            // A null culture, reachable through InitLanguageResource(null), yields en.
            if (CurrentCulture == null) { return "en"; }
            CultureInfo simplifiedChinese = new CultureInfo("zh-Hans");
            CultureInfo traditionalChinese = new CultureInfo("zh-TW");
            // Chinese is matched by Windows three-letter language name, so zh-CN maps to zhcn and
            // zh-TW to zhtw. Every other culture uses its two-letter ISO code; for example, fr-FR
            // gives fr.
            if (simplifiedChinese.ThreeLetterWindowsLanguageName == CurrentCulture.ThreeLetterWindowsLanguageName)
            {
                result = "zhcn";
            }
            else if (traditionalChinese.ThreeLetterWindowsLanguageName == CurrentCulture.ThreeLetterWindowsLanguageName)
            {
                result = "zhtw";
            }
            else
            {
                result= CurrentCulture.TwoLetterISOLanguageName;
            }
            return result;
        }
        internal static string GetCurrentCultureName()
        {
            string result = "en";
            if (CurrentCulture != null)
            {
                // Chinese keeps its full culture name and other cultures their two-letter code,
                // all lowercased. For example, zh-CN gives zh-cn, de-DE gives de, and no culture
                // gives en.
                if (CurrentCulture.TwoLetterISOLanguageName.Equals("zh", StringComparison.InvariantCultureIgnoreCase))
                {
                    result = CurrentCulture.Name;//返回区域性发现中的cn，否则线上页面打开 zh以及zhcn都是空白界面！
                }
                else
                {
                    result = CurrentCulture.TwoLetterISOLanguageName;
                }
            }
            return result.ToLower();
        }
        /// <summary>
        /// True only for Arabic cultures, whose language flag is ar.
        /// </summary>
        internal static bool IsArabel => CurrentCulture == null ? false : (GetCurrentLangugeFlag() == "ar");
        private static SolidColorBrush GetColorBrush(BrushConverter converter, string color, string colorDefault = "#000000")
        {
            try
            {
                // A blank color uses the default. An unparseable one, such as "notacolor", throws
                // inside the try and also falls back to the default, so the default must itself be
                // a valid color string.
                if (String.IsNullOrWhiteSpace(color))
                {
                    color = colorDefault;
                }
                return (SolidColorBrush)converter.ConvertFromString(color);
            }
            catch
            {
                return (SolidColorBrush)converter.ConvertFromString(colorDefault);
            }
        }
        internal static void Init()
        {
            if (_isInit == true) { return; }
            // Uses the thread's current culture at first type use. Hosts change it later through
            // InitLanguageResource.
            InitLanguageResource(CultureInfo.CurrentCulture);
            try
            {
                string productInfoPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "register.json");
                if (System.IO.File.Exists(productInfoPath))
                {
                    // If register.json is missing, ProductInfo keeps the empty instance created at
                    // declaration. Read or parse errors are only logged.
                    ProductInfo = ConvertHelper.DeserializeObject<ProductInfo>(System.IO.File.ReadAllText(productInfoPath));
                    //为了兼容旧版，如果没有设置ProductName，则将ProductName设置成Product
                    if (string.IsNullOrEmpty(ProductInfo.ProductName))
                    {
                        ProductInfo.ProductName = ProductInfo.Product;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(@"InitResource ProductInfo exception:" + ex.Message + " ");
            }
            try
            {
                Uri _dictionaryUri = new Uri(@"pack://application:,,,/CommonRegister;component/Resources/CommonRegisterResource.xaml", UriKind.RelativeOrAbsolute);
                // Appends the shared style dictionary to the application's merged dictionaries. A
                // missing Application.Current or a bad dictionary is logged, and the rest of Init
                // still runs.
                Application.Current.Resources.MergedDictionaries.Add(
                    new ResourceDictionary() { Source = _dictionaryUri }
                    );
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(@"InitResourceAssets exception:" + ex.Message + " ");
            }
            // Runs after the merge. Entries set directly in Application.Current.Resources are
            // found before those in merged dictionaries, so the JSON values take precedence over
            // the shared defaults.
            DesignColorOrFont();
            Web.ExtendedWebBrowser.SetBrowserEmulation();
            _isInit = true;
        }
        private static void DesignColorOrFont()
        {
            try
            {
                RegisterData colorAndFont = null;
                try
                {
                    // Looks next to the entry assembly, not in the AppDomain base directory used
                    // for register.json. Any read or parse error leaves colorAndFont null.
                    string CommonRegistreColorAndFontPath = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "CommonRegisterColorAndFont.json");
                    if (System.IO.File.Exists(CommonRegistreColorAndFontPath))
                    {
                        using (FileStream stream = new FileStream(CommonRegistreColorAndFontPath, FileMode.Open, FileAccess.Read))
                        {
                            using (StreamReader sr = new StreamReader(stream))
                            {
                                string data = sr.ReadToEnd();
                                if (!String.IsNullOrEmpty(data))
                                {
                                    colorAndFont = ConvertHelper.DeserializeObject<RegisterData>(data);
                                }
                            }
                        }
                    }
                }
                catch
                {
                }
                // With no usable file, a new RegisterData is used, so the values below come from
                // its own defaults or from the fallbacks passed here.
                if (colorAndFont == null)
                    colorAndFont = new RegisterData();
                try
                {
                    BrushConverter brushConverter = new BrushConverter();
                    double fontSize = 0.0d;
                    double titleHeight = 0.0d;
                    // Sizes parse with the current culture. "16" gives 16.0, while text that does
                    // not parse, or null, gives 14 for the font and 28 for the title height.
                    if (!Double.TryParse(colorAndFont.TextFontSize, out fontSize)) { fontSize = 14.0d; }
                    if (!Double.TryParse(colorAndFont.TitleHeightPx, out titleHeight)) { titleHeight = 28d; }
                    SetResource(ResourceKey_MajorBrush, GetColorBrush(brushConverter, colorAndFont.ButtonBackColor, "#1895F7"));
                    SetResource(ResourceKey_MajorBrush, GetColorBrush(brushConverter, colorAndFont.ButtonBackColor, "#1895F7"));
                    SetResource(ResourceKey_TextForeground, GetColorBrush(brushConverter, colorAndFont.TextForeColor, "#FF333333"));
                    SetResource(ResourceKey_TitleBackground, GetColorBrush(brushConverter, colorAndFont.TitleBackColor, "#FFFFFF"));
                    SetResource(ResourceKey_BuyButtonBackground, GetColorBrush(brushConverter, colorAndFont.BuyButtonBackColor, "#FF612E"));
                    SetResource(ResourceKey_LinkForeground, GetColorBrush(brushConverter, colorAndFont.LinkForeColor, "#1895F7"));
                    SetResource(ResourceKey_TitleHeight, titleHeight);
                    SetResource(ResourceKey_FontSize, fontSize);
                    SetResource(ResourceKey_CheckBoxBrush, GetColorBrush(brushConverter, colorAndFont.CheckBoxAndAddImageColor, "#1895F7"));
                    // Passing null always selects the fallback, so the error brush comes from this
                    // constant, and only SetErrorBrush changes it.
                    SetResource(ResourceKey_ErrorBrush, GetColorBrush(brushConverter, null, "#FF4D4F"));
                    IsShowDeviceLimit = colorAndFont.IsShowDeviceLimit;
                    // IconPath keeps its built-in value unless the file gives a non-blank path.
                    if(!string.IsNullOrWhiteSpace(colorAndFont.IconPath))
                    {
                        IconPath = colorAndFont.IconPath;
                    }
                }
                catch (Exception ex)
                {
                    WriteLog(@"DesignColorOrFont exception:" + ex.Message + " ");
                }
            }
            catch (Exception ex)
            {
                WriteLog(@"DesignColorOrFont exception:" + ex.Message + " ");
            }
        }
        /// <summary>
        /// Errors, including a missing Application.Current, are swallowed, so a failed key keeps
        /// whatever value the merged dictionaries supply.
        /// </summary>
        private static void SetResource(string resourceKey, object resourceValue)
        {
            try
            {
                Application.Current.Resources[resourceKey] = resourceValue;
            }
            catch
            {
            }
        }
        internal static void WriteLog(string log)
        {
            LogHelper.WriteLog("CommonStyleHelper Log:" + log);
        }
        /// <summary>
        /// Unlike SetResource, there is no try/catch here, so the public brush, style and size
        /// setters throw to their caller when Application.Current is null.
        /// </summary>
        private static void ChangeResource(string resourceName, object resourceValue)
        {
            ResourceDictionary res = Application.Current.Resources;
            res.BeginInit();
            if (res.Contains(resourceName))
            {
                res.Remove(resourceName);
            }
            res[resourceName] = resourceValue;
            res.EndInit();
        }
        /// <summary>
        /// 设备数量超过最高限制时，是否显示注册弹框
        /// true:显示
        /// false:不显示
        /// default:true
        /// </summary>
        internal static bool IsShowDeviceLimit { get;private set; }
        /// <summary>
        /// 设备激活数量到达上限的时候，是否扔然弹出注册界面（对设备数量仅只升容量的产品如K12可以设置此属性）
        /// </summary>
        /// <param name="value"></param>
        public static void SetIsShowDeviceLimit(bool value)
        {
            // Called after the static constructor has run, so this value is not overwritten by the
            // JSON file.
            IsShowDeviceLimit=value;
        }
        /// <summary>
        /// 设置输入框提示图标背景色，注意修改该颜色，也需要修改对应的图标颜色，否则会是不搭调的色彩。
        /// </summary>
        /// <param name="value"></param>
        public static void SetCheckBoxAndAddImageColor(Brush value)
        {
            // Writes through ChangeResource, so the new brush replaces the value loaded from the
            // JSON file under the same key.
            ChangeResource(ResourceKey_CheckBoxBrush, value);
        }
        /// <summary>
        /// 设置注册按钮样式
        /// </summary>
        /// <param name="value"></param>
        public static void SetRegisterButtonStyle(Style value)
        {
            // The style is stored directly in Application.Current.Resources, where it is found
            // before any entry with the same key in the merged dictionaries.
            ChangeResource("CommonRg_NormalButtonStyle", value);
        }
        /// <summary>
        /// 设置自定义的复购按钮样式
        /// </summary>
        /// <param name="value"></param>
        public static void SetBuyButtonStyle(Style value)
        {
            ChangeResource("CommonRg_BuyButtonStyle", value);
        }
        /// <summary>
        /// 设置自定义的复购按钮背景色
        /// </summary>
        /// <param name="value"></param>
        public static void SetBuyButtonBrush(Brush value)
        {
            ChangeResource(ResourceKey_BuyButtonBackground, value);
        }
        /// <summary>
        /// 设置取消按钮按钮样式
        /// </summary>
        /// <param name="value"></param>
        public static void SetBorderButtonStyle(Style value)
        {
            ChangeResource("CommonRg_HollowButtonStyle", value);
        }
        /// <summary>
        /// 设置提示框窗口样式
        /// </summary>
        /// <param name="value"></param>
        public static void SetMsgBoxStyle(Style value)
        {
            ChangeResource("CommonRg_MsgBoxStyle", value);
        }
        /// <summary>
        /// 设置输入框错误是的边框
        /// </summary>
        /// <param name="value"></param>
        public static void SetErrorBrush(Brush value)
        {
            ChangeResource(ResourceKey_ErrorBrush, value);
        }
        /// <summary>
        /// 设置输入框聚焦时的背景色
        /// </summary>
        /// <param name="value"></param>
        public static void SetFocusBorderBrush(Brush value)
        {
            ChangeResource(ResourceKey_MajorBrush, value);
        }
        /// <summary>
        /// 设置超链接文本的前色
        /// </summary>
        /// <param name="value"></param>
        public static void SetLinkBrush(Brush value)
        {
            ChangeResource(ResourceKey_LinkForeground, value);
        }
        /// <summary>
        /// 设置基本文本框的前景色
        /// </summary>
        /// <param name="value"></param>
        public static void SetTextBrush(Brush value)
        {
            ChangeResource(ResourceKey_TextForeground, value);
        }
        /// <summary>
        /// 设置顶部标题栏的背景色
        /// </summary>
        /// <param name="value"></param>
        public static void SetTitleBackgroundBrush(Brush value)
        {
            ChangeResource(ResourceKey_TitleBackground, value);
        }
        /// <summary>
        /// 设置字号
        /// </summary>
        /// <param name="value"></param>
        public static void SetFontSize(double value)
        {
            // The value is stored as a double, the same type DesignColorOrFont writes for this
            // key.
            ChangeResource(ResourceKey_FontSize, value);
        }
        /// <summary>
        /// 设置标题栏高度
        /// </summary>
        /// <param name="value"></param>
        public static void SetTitleHeight(double value)
        {
            ChangeResource(ResourceKey_TitleHeight, value);
        }
        /// <summary>
        /// 设置注册窗口的图标
        /// </summary>
        /// <param name="imagePath"></param>
        public static void SetIconPath(string imagePath)
        {
            // Held only in the static property. Nothing here writes it into the application
            // resources, so it takes effect where other code reads IconPath.
            IconPath = imagePath;
        }
        /// <summary>
        /// 设置大弹出框里面的错误图片
        /// </summary>
        /// <param name="imagePath"></param>
        public static void SetErrorImagePath(string imagePath)
        {
            ErrorImagePath = imagePath;
        }
        /// <summary>
        /// 设置小弹出框里面的错误图片
        /// </summary>
        /// <param name="imagePath"></param>
        public static void SetSmallErrorImagePath(string imagePath)
        {
            SmallErrorImagePath = imagePath;
        }
        /// <summary>
        /// 设置大弹出框里面的成功图片
        /// </summary>
        /// <param name="imagePath"></param>
        public static void SetSuccessImagePath(string imagePath)
        {
            SuccessImagePath = imagePath;
        }
        /// <summary>
        /// 设置注册窗口的圆角
        /// </summary>
        /// <param name="corner"></param>
        public static void SetWindowCorner(CornerRadius corner)
        {
            WindowCorner = corner;
        }
        /// <summary>
        /// 设置注册窗口周围的阴影
        /// </summary>
        /// <param name="effect"></param>
        public static void SetWindowShadow(Effect effect)
        {
            WindowShadow = effect;
        }
        /// <summary>
        /// 设置注册窗口的边框色
        /// </summary>
        /// <param name="brush"></param>
        public static void SetWindowBorderBrush(Brush brush)
        {
            WindowBorderBrush = brush;
        }
        /// <summary>
        /// 设置注册窗口未注册时的注册图片区域
        /// </summary>
        /// <param name="banner"></param>
        public static void SetLogonBanner(Object banner)
        {
            LogonBanner = banner;
        }
        /// <summary>
        /// 设置窗口未注册时的标题栏区域
        /// </summary>
        /// <param name="obj"></param>
        public static void SetNoLogonHeader(Object obj)
        {
            NoLogonHeader = obj;
        }
        /// <summary>
        /// 设置窗口已经注册时的标题栏区域
        /// </summary>
        /// <param name="obj"></param>
        public static void SetLogonHeader(Object obj)
        {
            LogonHeader = obj;
        }
        /// <summary>
        /// 设置注册窗口的字体
        /// </summary>
        /// <param name="fontFamily"></param>
        public static void SetFontFamily(FontFamily fontFamily)
        {
            _fontFamily = fontFamily;
        }
        /// <summary>
        /// Called per window. With no font set, the window keeps its own FontFamily.
        /// </summary>
        internal static void SetFontFamilyForWindow(Window win)
        {
            if (_fontFamily != null)
            {
                win.FontFamily = _fontFamily;
            }
        }
        //用于控制切换页面是否展示默认
        public static void SetLogonSuccess(bool isShowDefaultView, Action logonSuccessAction)
        {
            // Both values are replaced together, and passing null clears any earlier action.
            IsShowDefaultViewAtLogonSuccess = isShowDefaultView;
            LogonSuccessAction = logonSuccessAction;
        }
    }
}
