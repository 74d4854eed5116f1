/*
 * Drives the registration UI through static calls that share two singletons. WebLog.Instance()
 * holds the stored licence, email, code and device IDs, and MainViewModel.Instance holds the state
 * that OldRegisterWindow binds to. The window paths first call SetInfos to load language resources
 * and the product name, then fill the view model and show the window on the UI dispatcher, keeping
 * it in _registerWindow for CloseRegisterWin. AutoCheckRegisterState starts a validity check whose
 * result event may open a prompt, and AutoRegister registers and then re-checks. CodeHelper tests
 * registration-code shapes and a checksum.
 */
using CommonRegister.Helpers;
using CommonRegister.HelpersInternal;
using CommonRegister.ViewModels;
using CommonRegister.Views;
using DllWrapper.Register;
using DllWrapper.Weblog;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Management;
using System.Threading.Tasks;
using System.Windows;

namespace CommonRegister.Helpers
{
    public class RegisterHelper
    {
        #region 全局参数
        /// <summary>
        /// Culture remembered by AutoCheckRegisterState, so that the later result handler builds
        /// the prompt in the same language; it starts as en-us.
        /// </summary>
        static CultureInfo _languageTP = new CultureInfo("en-us");
        /// <summary>
        /// Owner window remembered for the prompt opened by the check-result handler; null means
        /// the prompt gets no owner.
        /// </summary>
        static Window _owner = null;
        /// <summary>
        /// True only between AutoCheckRegisterState and the next manual window; while it is false,
        /// the check-result handler updates state but opens no prompt.
        /// </summary>
        static bool IsAutoCheck = false;
        /// <summary>
        /// Most recently created register window, whichever path made it; CloseRegisterWin closes
        /// only this one.
        /// </summary>
        protected static Window _registerWindow = null;
        #endregion

        /// <summary>
        /// Runs ResourceDictionaryHelper.Init once, before any member of this class is first used,
        /// so the resource helper is set up before any dialog code runs.
        /// </summary>
        static RegisterHelper()
        {
            ResourceDictionaryHelper.Init();
        }

        #region 操作API
        /// <summary>
        /// Forwards straight to the shared view model, so setting it here affects every window
        /// bound to that model.
        /// </summary>
        public static bool LocalModel
        {
            get { return MainViewModel.Instance.LocalModel; }
            set { MainViewModel.Instance.LocalModel = value; }
        }

        /// <summary>
        /// Prefixes each entry so this class's lines can be found in the shared log.
        /// </summary>
        internal static void WriteLog(string log)
        {
            LogHelper.WriteLog("RegisterHelper Log:" + log);
        }

        /// <summary>
        /// 显示注册码操作界面
        /// </summary>
        /// <param name="culture"></param>
        /// <param name="productName"></param>
        /// <param name="owner"></param>
        public static void ShowDeviceLimitDialog(string[] deviceids, string productName, CultureInfo culture, Window owner)
        {
            // SetInfos runs first so that the resource lookups on the next line use the requested
            // culture and product name.
            SetInfos(culture, productName);
            //异常
            MainViewModel.Instance.RegisterErrorInfo = Application.Current.TryFindResource("CommonRg_register_exceeded_pc_device").ToString() + " " + string.Format(Application.Current.TryFindResource("CommonRg_ContinueUsing").ToString(), Application.Current.Resources["CommonRg_ProductName"]);
            // Opens the modal window in the BlackOrWithOutAccount state; the call returns after
            // the user closes it.
            ShowRegisterWin(culture, productName, owner, RegisterState.BlackOrWithOutAccount);
        }

        public static void ShowErrorDialog(Window owner, string errorMsg = "")
        {
            // A blank or whitespace-only message falls back to the same device-limit text that
            // ShowDeviceLimitDialog uses.
            if (string.IsNullOrWhiteSpace(errorMsg))
            {
                MainViewModel.Instance.RegisterErrorInfo = Application.Current.TryFindResource("CommonRg_register_exceeded_pc_device").ToString() + " " + string.Format(Application.Current.TryFindResource("CommonRg_ContinueUsing").ToString(), Application.Current.Resources["CommonRg_ProductName"]);
            }
            else
            {
                MainViewModel.Instance.RegisterErrorInfo = errorMsg;
            }
            // Reuses the culture and product name that ResourceDictionaryHelper currently holds,
            // instead of taking them as parameters.
            ShowRegisterWin(ResourceDictionaryHelper.CurrentCulture, ResourceDictionaryHelper.ProductInfo.ProductName, owner, RegisterState.BlackOrWithOutAccount);
        }

        /// <summary>
        /// 判断设备ID是否超出授权数量
        /// </summary>
        /// <param name="deviceids"></param>
        /// <returns></returns>
        public static bool IsExceedDeviceLimit(string[] deviceids)
        {
            var rd = WebLog.Instance();
            int newDeviceCount = 0;
            // A DeviceLimit of zero means unlimited, so the used-count lookup and the loop are
            // skipped.
            int allDeviceCount = rd.GetLicenceInfo().DeviceLimit;
            //authorize count is 0 means no device limit
            if (allDeviceCount == 0)
            {
                return false;
            }
            // Only IDs the profile does not already know add to the count; known IDs cost nothing.
            int exitDeviceCount = rd.GetUsedDeviceCount();
            WriteLog(string.Format("Get LicenceInfo, DeviceLimit={0},UsedCount={1}", allDeviceCount, exitDeviceCount));
            foreach (var id in deviceids)
            {
                if (!rd.ExistDeviceID(id))
                {
                    newDeviceCount++;
                    WriteLog(string.Format("Device {0} is not used before. New Device count={1}", id, newDeviceCount));
                    // Returns as soon as used plus new exceeds the limit. Example: with limit 3
                    // and 2 used, and IDs a (known), b and c (new), b gives 2+1=3, which is not
                    // over, and c gives 2+2=4 > 3, so the result is true. An empty array returns
                    // false.
                    if (exitDeviceCount + newDeviceCount > allDeviceCount)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// This is the same check ShowReigster uses to choose between the info window and the
        /// register form.
        /// </summary>
        public static bool IsRegsitered()
        {
            return WebLog.Instance().IsRegsitered();
        }

        /// <summary>
        /// 获取本地保存的注册信息
        /// </summary>
        /// <param name="email"></param>
        /// <param name="code"></param>
        public static void GetRegisterInfo(out string email, out string code)
        {
            var rd = WebLog.Instance();
            email = rd.GetRegEmail();
            code = rd.GetRegCode();
        }

        public static void AddRegisterDevice(string deviceid)
        {
            var registerProfile = WebLog.Instance();
            // Checking first means a repeated ID is not added a second time.
            if (!registerProfile.ExistDeviceID(deviceid))
            {
                registerProfile.AddDeviceID(deviceid);
            }
        }

        #region Private function
        /// <summary>
        /// Must run before a window is built: it loads the language dictionary for the culture and
        /// sets the view model's CurrentLanguage. A null or blank productName keeps the
        /// CommonRg_ProductName resource that is already present.
        /// </summary>
        internal static void SetInfos(CultureInfo culture, string productName)
        {
            //资源准备
            ResourceDictionaryHelper.InitLanguageResource(culture);

            if (!string.IsNullOrWhiteSpace(productName))
            {
                Application.Current.Resources["CommonRg_ProductName"] = productName;
            }

            //界面准备
            MainViewModel.Instance.CurrentLanguage = culture;
        }

        /// <summary>
        /// 显示正版验证界面
        /// </summary>
        /// <param name="culture"></param>
        /// <param name="owner"></param>
        public static void ShowReigster(CultureInfo culture, string productName, Window owner)
        {
            // A saved registration shows the info window instead of the register form; either way
            // the call blocks until the dialog closes.
            if (WebLog.Instance().IsRegsitered())
            {
                ShowRegisterInfoWin(culture, productName, owner);
            }
            else
            {
                ShowRegisterWin(culture, productName, owner);
            }
        }

        /// <summary>
        /// 显示正版验证界面
        /// </summary>
        /// <param name="culture"></param>
        /// <param name="mail"></param>
        /// <param name="code"></param>
        /// <param name="owner"></param>
        public static void ShowReigster(CultureInfo culture, string productName, string mail, string code, Window owner)
        {
            // Makes the same choice as the overload above; mail and code only prefill the form
            // when not registered and are ignored otherwise.
            if (WebLog.Instance().IsRegsitered())
            {
                ShowRegisterInfoWin(culture, productName, owner);
            }
            else
            {
                ShowRegisterWin(culture, productName, mail, code, owner);
            }
        }

        /// <summary>
        /// 显示激活码验证对话框
        /// </summary>
        /// <param name="owner"></param>
        private static void ShowRegisterWin(CultureInfo culture, string productName, Window owner, RegisterState state = RegisterState.CanRegister)
        {
            // Empty strings clear any email and code left in the shared view model by an earlier
            // window.
            ShowRegisterWin(culture, productName, string.Empty, string.Empty, owner, state);
        }

        /// <summary>
        /// 显示激活码验证对话框
        /// </summary>
        /// <param name="owner"></param>
        private static void ShowRegisterWin(CultureInfo culture, string productName, string mail, string code, Window owner, RegisterState state = RegisterState.CanRegister)
        {
            SetInfos(culture, productName);

            // Clearing the flag stops a pending automatic check result from opening a second
            // prompt over this dialog.
            IsAutoCheck = false;

            // Invoke is synchronous, so the dispatcher thread runs ShowDialog and the caller waits
            // until the window closes; any exception inside is swallowed and the call just
            // returns.
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    var win = new OldRegisterWindow { DataContext = MainViewModel.Instance };
                    // The view-model fields are set after the window is created but before it is
                    // shown, so the bindings see the final values when it opens.
                    MainViewModel.Instance.RgState = state;
                    MainViewModel.Instance.InitImages();
                    MainViewModel.Instance.EmailAddress = mail;
                    MainViewModel.Instance.RegisterCode = code;
                    // Arabic gets a right-to-left layout; other languages keep the default.
                    if (culture.TwoLetterISOLanguageName == "ar")
                    {
                        win.FlowDirection = FlowDirection.RightToLeft;
                    }
                    if (owner != null)
                    {
                        win.Owner = owner;
                    }

                    _registerWindow = win;
                    win.ShowDialog();
                }
                catch (Exception)
                {

                }
            });
        }

        /// <summary>
        /// 自动检查激活码是否有效
        /// </summary>
        public static void AutoCheckRegisterState(CultureInfo culture, string productName, Window winOwner)
        {
            // The culture and product are applied now as well as remembered below, because the
            // result handler builds its text from these resources.
            SetInfos(culture, productName);
            //启动激活码有效性检查
            WebLog.Instance().CheckRegisterValidEvent -= new CheckRegisterValidEventHandler(RegisterHelper_CheckRegisterValidEvent);
            WebLog.Instance().CheckRegisterValidEvent += new CheckRegisterValidEventHandler(RegisterHelper_CheckRegisterValidEvent);
            // Passes false here, whereas AutoRegister passes true; the result arrives through
            // CheckRegisterValidEvent.
            WebLog.Instance().CheckRegisterInfoValid(false);

            // The flag, culture and owner are stored for RegisterHelper_CheckRegisterValidEvent,
            // which reads them to decide whether and where to show a prompt.
            IsAutoCheck = true;
            _languageTP = culture;
            _owner = winOwner;
        }

        /// <summary>
        /// 显示激活码信息
        /// </summary>
        private static void ShowRegisterInfoWin(CultureInfo culture, string productName, Window owner)
        {
            try
            {
                SetInfos(culture, productName);

                IsAutoCheck = false;

                Application.Current.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        var win = new OldRegisterWindow { DataContext = MainViewModel.Instance };

                        MainViewModel.Instance.RgState = RegisterState.RegisterSuccess;
                        MainViewModel.Instance.InitImages();

                        // The welcome text is built after SetInfos, so it uses the chosen culture
                        // and the current product-name resource.
                        MainViewModel.Instance.WelcomeString = string.Format(Application.Current.TryFindResource("CommonRg_WelcomeUse").ToString(), Application.Current.TryFindResource("CommonRg_ProductName").ToString());
                        // Refreshes the saved registration details held by the view model before
                        // the window opens.
                        MainViewModel.Instance.GetRegisterInfo();
                        if (culture.TwoLetterISOLanguageName == "ar")
                        {
                            win.FlowDirection = FlowDirection.RightToLeft;
                        }
                        if (owner != null)
                        {
                            win.Owner = owner;
                        }

                        _registerWindow = win;
                        win.ShowDialog();
                    }
                    catch (Exception)
                    {

                    }
                });
            }
            catch
            {

            }
        }

        /// <summary>
        /// 激活码有效性检查结果
        /// </summary>
        /// <param name="state"></param>
        private static void RegisterHelper_CheckRegisterValidEvent(object sender, DllWrapper.Register.RegisterResult state)
        {
            // Handles one check result. It prompts on failure when an automatic check is active,
            // clears the stored registration on any non-success result, and then unsubscribes
            // itself, so each AutoCheckRegisterState call gets one result.
            try
            {
                //注册信息
                MainViewModel.Instance.GetRegisterInfo();

                Application.Current.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        string info = string.Empty;

                        switch (state)
                        {
                            // Success returns from the dispatcher lambda only; the code after
                            // Invoke still runs and unsubscribes the handler.
                            case DllWrapper.Register.RegisterResult.CheckRegisterSuccess:
                                //激活码验证成功，不用弹出框提示
                                return;
                            // Black and grey list results only raise the prompt; RgState keeps its
                            // current value, unlike the other failure cases.
                            case DllWrapper.Register.RegisterResult.BlackList:
                            case DllWrapper.Register.RegisterResult.GreyList:
                                {
                                    MainViewModel.Instance.AutoRgState = AutoCheckRgState.ShowPrompt;
                                    info = Application.Current.TryFindResource("CommonRg_InvaliedCode").ToString();
                                }
                                break;
                            case DllWrapper.Register.RegisterResult.Expire:
                                {
                                    MainViewModel.Instance.AutoRgState = AutoCheckRgState.ShowPrompt;
                                    MainViewModel.Instance.RgState = RegisterState.BlackOrWithOutAccount;
                                    info = Application.Current.TryFindResource("CommonRg_register_code_expired").ToString();
                                }
                                break;
                            case DllWrapper.Register.RegisterResult.ExceedRegisterLimit:
                                {
                                    MainViewModel.Instance.AutoRgState = AutoCheckRgState.ShowPrompt;
                                    MainViewModel.Instance.RgState = RegisterState.BlackOrWithOutAccount;
                                    info = Application.Current.TryFindResource("CommonRg_register_exceeded_pc_count").ToString();
                                }
                                break;
                            case DllWrapper.Register.RegisterResult.InvalidCode:
                                {
                                    MainViewModel.Instance.AutoRgState = AutoCheckRgState.ShowPrompt;
                                    MainViewModel.Instance.RgState = RegisterState.BlackOrWithOutAccount;
                                    info = Application.Current.TryFindResource("CommonRg_InvaliedCode").ToString();
                                }
                                break;
                            case DllWrapper.Register.RegisterResult.MissingdData:
                                {
                                    MainViewModel.Instance.AutoRgState = AutoCheckRgState.ShowPrompt;
                                    MainViewModel.Instance.RgState = RegisterState.BlackOrWithOutAccount;
                                    info = Application.Current.TryFindResource("CommonRg_register_code_no_record").ToString();
                                }
                                break;
                            // NeedRegister switches to the offline register state and shows no
                            // prompt, but the stored registration is still removed below because
                            // the result is not success.
                            case DllWrapper.Register.RegisterResult.NeedRegister:
                                MainViewModel.Instance.RgState = RegisterState.RegisterOutOffNetWork;
                                return;
                            // UnknowError reuses the device-exceeded message text.
                            case DllWrapper.Register.RegisterResult.UnknowError:
                                {
                                    MainViewModel.Instance.AutoRgState = AutoCheckRgState.ShowPrompt;
                                    MainViewModel.Instance.RgState = RegisterState.BlackOrWithOutAccount;
                                    info = Application.Current.TryFindResource("CommonRg_register_exceeded_pc_device").ToString();
                                }
                                break;
                        }
                        // Runs for every case that does not return; a result not listed in the
                        // switch leaves info empty and AutoRgState unchanged, so the text is just
                        // the continue-using sentence.
                        info = info + " " + string.Format(Application.Current.TryFindResource("CommonRg_ContinueUsing").ToString(), Application.Current.Resources["CommonRg_ProductName"]);
                        // The prompt needs both ShowPrompt and an active automatic check; a manual
                        // window opened in the meantime has already cleared IsAutoCheck.
                        if (MainViewModel.Instance.AutoRgState == AutoCheckRgState.ShowPrompt && IsAutoCheck)
                        {
                            MainViewModel.Instance.RegisterErrorInfo = info;
                            var win = new OldRegisterWindow { DataContext = MainViewModel.Instance };
                            MainViewModel.Instance.InitImages();
                            // Resets the language to the culture saved by AutoCheckRegisterState,
                            // since a manual window may have changed it since then.
                            MainViewModel.Instance.CurrentLanguage = _languageTP;
                            if (_languageTP.TwoLetterISOLanguageName == "ar")
                            {
                                win.FlowDirection = FlowDirection.RightToLeft;
                            }

                            if (_owner != null)
                            {
                                win.Owner = _owner;
                                // Turns off hit-testing on the owner, so it ignores mouse input
                                // while the non-modal prompt is open.
                                _owner.IsHitTestVisible = false;
                            }

                            _registerWindow = win;
                            // Uses Show rather than ShowDialog, so the handler finishes without
                            // waiting for the user.
                            win.Show();
                        }
                    }
                    catch (Exception ex)
                    {
                        RegisterHelper.WriteLog("RegisterHelper_CheckRegisterValidEvent exception:" + ex.Message + " ");
                    }
                });

                //处理注册不成功的情况
                if (state != DllWrapper.Register.RegisterResult.CheckRegisterSuccess)
                {
                    // Any non-success result, including NeedRegister, deletes the saved
                    // registration and raises the unregister and state-change callbacks after the
                    // prompt step.
                    WebLog.Instance().RemoveRegisterInfo();
                    CommonUrlAction.OnUnRegisterSuccess();
                    CommonUrlAction.OnRegisterStateChanged(state);
                }
                // Unsubscribing here makes the handler one-shot; a new AutoCheckRegisterState call
                // subscribes it again.
                WebLog.Instance().CheckRegisterValidEvent -= new CheckRegisterValidEventHandler(RegisterHelper_CheckRegisterValidEvent);
            }
            catch
            {

            }
        }

        /// <summary>
        /// 显示网页并发送激活信息
        /// </summary>
        /// <returns></returns>
        public static DllWrapper.Register.WebPage CheckWebPageUrlOnStart()
        {
            return WebLog.Instance().CheckWebPageUrlOnStart();
        }

        /// <summary>
        /// 注册
        /// </summary>
        /// <param name="email"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        public static bool AutoRegister(string email, string code)
        {
            // Returns false at once when registration fails, without starting any check.
            var rg = WebLog.Instance().Register(email, code);
            if (!rg)
            {
                return rg;
            }
            // On success the validity check runs on a task-pool thread, so the method returns true
            // before the check finishes; the view model's RegisterEvent receives the result
            // instead of this class's handler.
            Task.Factory.StartNew(() =>
            {
                // The same remove-then-add pattern as in AutoCheckRegisterState keeps a single
                // RegisterEvent subscription.
                WebLog.Instance().CheckRegisterValidEvent -= new CheckRegisterValidEventHandler(MainViewModel.Instance.RegisterEvent);
                WebLog.Instance().CheckRegisterValidEvent += new CheckRegisterValidEventHandler(MainViewModel.Instance.RegisterEvent);
                WebLog.Instance().CheckRegisterInfoValid(true);
            });
            return rg;
        }

        public static void CloseRegisterWin()
        {
            try
            {
                // Closes only the last window this class showed; it does nothing when none was
                // shown, and errors from Close are ignored.
                _registerWindow?.Close();
            }
            catch
            {

            }

        }
        #endregion
        #endregion
    }

    /// <summary>
    /// Checks the shape of registration codes: two dash formats by their part lengths, and a
    /// 29-character form by a checksum in its last character. No character set is checked.
    /// </summary>
    class CodeHelper
    {
        /// <summary>
        /// 是否为标准的  xxxxxx-xxxxxx-xxxxxx-xxxxxx-19121730 形式激活码
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        internal static bool IsOldVertifyCode(string code)
        {
            // code must not be null, since Split is called on it directly; only the part lengths
            // are tested, for a total of 4×6+8 characters plus 4 dashes, 36 in all.
            string[] strArr = code.Split('-');
            if (strArr.Count() != 5)
            {
                return false;
            }

            if (strArr[0].Length != 6 || strArr[1].Length != 6 || strArr[2].Length != 6 || strArr[3].Length != 6)
            {
                return false;
            }

            if (strArr[4].Length != 8)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 是否为标准的 XXXXX-XXXXX-XXXXX-XXXXX-XXXXX形式的
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        internal static bool IsNewVertifyCode(string code)
        {
            // Five parts of five characters plus four dashes give 29 characters, the same length
            // that QuickCheckSN requires.
            string[] strArr = code.Split('-');
            if (strArr.Count() != 5)
            {
                return false;
            }

            foreach (var item in strArr)
            {
                if (item.Length != 5)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 验证序列号是否合格
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        internal static bool QuickCheckSN(string code)
        {
            // Null, blank or any length other than 29 fails before the checksum.
            if (string.IsNullOrWhiteSpace(code) || code.Length != 29)
            {
                return false;
            }
            try
            {
                // Upper-casing makes the check case-insensitive.
                code = code.ToUpper();
                byte check = 0;
                // Sums the first 28 characters and skips dashes wherever they are; the dash
                // positions themselves are not checked.
                for (int i = 0; i < 28; i++)
                {
                    if (code[i] != '-')
                    {
                        // check is a byte, so the sum wraps modulo 256; for example, a running
                        // total of 300 is stored as 44.
                        check += (byte)code[i];
                    }
                }

                // The remainder 0 to 25 picks a letter from A to Z; with check 44, 44 % 26 = 18
                // gives 'S'.
                char checkSecondChar = (char)('A' + check % 26);

                // The 29th character must equal that letter, compared after upper-casing.
                return code[28] == checkSecondChar;
            }
            catch
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Holds a process-wide toolkit flag and writes logon response data to the registry.
    /// </summary>
    public class ToolKitSupport
    {
        public static bool IsToolkitSubProgram { get; set; }
        public static void WriteLogonInfoToRegedit(Models.HttpJsons.LogonResponseData data, string keypath)
        {
            // Null data deletes the value named ReginfoKey under keypath instead of writing one.
            if (data == null)
            {
                RegEditHelper.DeleteRegistryData(keypath, new List<string>() { RegEditHelper.ReginfoKey }, "");
                return;
            }
            // Non-null data is encrypted by ConvertHelper before it is stored under ReginfoKey.
            var value = ConvertHelper.EncryptObject(data);
            RegEditHelper.SetRegistryData(keypath, RegEditHelper.ReginfoKey, value);
        }
    }

    /// <summary>
    /// A public pass-through to ConvertHelper.Decrypt.
    /// </summary>
    public class TestHelper
    {
        public static string GetDecryptString(string orginstr)
        {
            return ConvertHelper.Decrypt(orginstr);
        }
    }
}
