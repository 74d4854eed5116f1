/*
 * Static entry point for registration and account features in a WPF app. It holds one shared
 * LogonViewModel that the login state, user info and device queries all read. It works out which
 * account API domain to use from a marker file or settings. It opens an embedded purchase page
 * that registers the product through a callback. It also shows the logon, account and device-limit
 * dialogs, and fetches auth, orders and permissions through HttpClientHelper. The static
 * constructor runs before any member is used. The test and stage flags are worked out once and
 * then cached.
 */
using CommonRegister.Enums;
using CommonRegister.HelpersInternal;
using CommonRegister.Models.HttpJsons;
using CommonRegister.ViewModels.NewRegister;
using CommonRegister.Views.ViewControls;
using CommonRegister.Web;
using CommonRegister.Web.JSObj;
using DllWrapper.Register;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;

namespace CommonRegister.Helpers
{
    public class NewRegisterBuyHelper
    {
        /// <summary>
        /// Shared by every member here: IsRegisted, UserInfo, the device methods and the account
        /// queries all read its ViewData, so whatever AutoLogon or the logon dialog stores is seen
        /// everywhere.
        /// </summary>
        internal static readonly LogonViewModel LogonViewModel = new LogonViewModel();
        internal static readonly AccountInfoViewModel AccountInfoViewModel = new AccountInfoViewModel();

        /// <summary>
        /// Null means not yet computed; the first read of IsTestEnv or IsStageEnv stores the
        /// result, so the marker file is read at most once per flag per process.
        /// </summary>
        protected static bool? _isTestEnv = null, _isStageEnv = null;
        public static readonly string OutsideDomain = "https://account.melrivio.com";
        public static readonly string CnDomain = "https://account.melrivio.cn";
        /// <summary>
        /// Empty means no override, and AccountDomain falls back to the application settings.
        /// </summary>
        protected static string _accountDomain = string.Empty;
        /// <summary>
        /// When set, ShowRegister() calls it for a registered user instead of opening the built-in
        /// AccountView, and passes ShowLogonView so the custom window can still open the logon
        /// dialog.
        /// </summary>
        public static Action<Action> CustomAccountCenter { get; set; } = null;//传入自定义账号中心弹窗方法
        /// <summary>
        /// Runs once before the first use of any static member. Only the access to
        /// RegisterInteractivHelper.Instance matters; the local is never read again.
        /// </summary>
        static NewRegisterBuyHelper()
        {
            ResourceDictionaryHelper.Init();
            var i = RegisterInteractivHelper.Instance;
        }

        /// <summary>
        /// Closed by CloseRegisterWin, which ignores any exception from Close; nothing in this
        /// class assigns it.
        /// </summary>
        internal static Window CurrentRegisterWin { get; set; }
        public static bool IsRegisted
        {
            get
            {
                return LogonViewModel.ViewData.IsRegisted;
            }
        }

        public static bool IsTestEnv
        {
            get
            {
                if (_isTestEnv != null) return (bool)_isTestEnv;

                // Stored as false before the try, so a missing file, an unreadable version or any
                // exception leaves the cached answer false.
                _isTestEnv = false;
                try
                {
                    var p = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "actest");
                    if (File.Exists(p))
                    {
                        var t = File.ReadAllText(p);

                        // Test mode is on only when the "actest" file next to the app holds
                        // exactly the AES-encrypted FileVersion of CommonRegister.dll. The text
                        // comparison is exact, so even an extra trailing newline in the file makes
                        // it fail.
                        var d = ConvertHelper.AesEncrypt(System.Diagnostics.FileVersionInfo.GetVersionInfo(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CommonRegister.dll")).FileVersion, "<AES_KEY>", "<AES_IV>");
                        if (t == d)
                        {
                            _isTestEnv = true;
                        }
                    }
                }
                catch { }

                return (bool)_isTestEnv;
            }
        }
        internal static bool IsStageEnv
        {
            get
            {
                if (_isStageEnv != null) return (bool)_isStageEnv;

                _isStageEnv = false;
                try
                {
                    var p = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "actest");
                    if (File.Exists(p))
                    {
                        var t = File.ReadAllText(p);

                        // Uses the same marker file but expects the encrypted version followed by
                        // "-Stage". One file therefore turns on test or stage, never both.
                        var d = ConvertHelper.AesEncrypt(System.Diagnostics.FileVersionInfo.GetVersionInfo(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CommonRegister.dll")).FileVersion, "<AES_KEY>", "<AES_IV>") + "-Stage";
                        if (t == d)
                        {
                            _isStageEnv = true;
                        }
                    }
                }
                catch { }

                return (bool)_isStageEnv;
            }
        }

        public static string AccountDomain
        {
            get
            {
                // Test is checked before stage, and in either mode any value set through the
                // setter is ignored.
                if (IsTestEnv) return "https://account-test-api.melrivio.cn";
                if (IsStageEnv) return "https://account-stage-api.melrivio.cn";
                // Outside test and stage, a value assigned through the setter wins; otherwise
                // Settings.Default.AccountDomain is used.
                return string.IsNullOrEmpty(_accountDomain) ? Properties.Settings.Default.AccountDomain : _accountDomain;
            }
            set => _accountDomain = value;
        }


        public static LogonResponseData UserInfo
        {
            get
            {
                return LogonViewModel.ViewData.UserInfo;
            }
        }

        public static void AutoLogon()
        {
            LogonViewModel.AutoLogon();
        }

        /// <summary>
        /// Opens a BrowserView on url. The page hands back the order as JSON through
        /// BuyObjForScript. registerFun(email, code) then runs on a background task, and its result
        /// is sent back to the page through the "activeState" script. checkRegister, if given, runs
        /// with owner only after a successful registration.
        /// </summary>
        private static void ShowBrowser(string url, Window owner, double webHeight, Func<string, string, bool> registerFun, Action<Window> checkRegister = null)
        {
            // Starts true and becomes false only in the catch below, so the fallback block runs
            // only when building or showing the browser dialog threw.
            bool isError = true;

            try
            {
                ExtendedWebBrowser.SetBrowserEmulation();
                LogHelper.WriteLog($"ShowCNBuy website:url={url}");

                var obj = new BuyObjForScript();
                var win = new BrowserView(obj, webHeight);
                obj.ActionGetOrderInfo = (s) =>
                {
                    var orderinfo = ConvertHelper.DeserializeObject<OrderInfoJson>(s);
                    // Registration runs on a thread-pool task, so the page's script call returns
                    // without waiting for the register call.
                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            LogHelper.WriteLog($"CNBuy get order info:{s}");
                            var isSuccess = registerFun.Invoke(orderinfo.Email, orderinfo.Code);
                            LogHelper.WriteLog($"CNBuy register result:{isSuccess}");
                            if (isSuccess)
                            {
                                CommonUrlAction.OnRegisterStateChanged(RegisterResult.CN_Register_Success);
                                CommonUrlAction.OnRegisterSuccessNaviWebUrl();
                                CommonUrlAction.OnGACollect("BuyFunction_CN", "ProductAutoRegisteredSuc", "");
                                checkRegister?.Invoke(owner);
                            }
                            else
                            {
                                CommonUrlAction.OnGACollect("BuyFunction_CN", "AutoRegistFailedOnH5Page", "ProgramIssues");
                            }
                            // Reports the outcome to the page. It is skipped if registerFun or a
                            // success handler throws, because control then goes to the catch.
                            win.InvokeScript("activeState", isSuccess);
                        }
                        catch (Exception ie)
                        {
                            LogHelper.WriteExceptionLog("ShowCNBuy Register", ie);
                        }

                    });
                };
                obj.ActionGetAgreementUrl = (u) =>
                {
                    CommonUrlAction.OnOpenBrowser(u);
                };

                win.ActionGABuy = () => { CommonUrlAction.OnGACollect("BuyFunction_CN", "WebSiteUrlClicks", ""); };
                win.ActionGASupport = () => { CommonUrlAction.OnGACollect("BuyFunction_CN", "OnlineServiceClicks", ""); };

                win.OpenUrl(url);
                CommonUrlAction.OnGACollect("BuyFunction_CN", "OpenBuyDialogTimes", "");
                DialogHelper.ShowNoTransparencyDialog(win, 675, "产品购买", null);
                CommonUrlAction.OnGACollect("BuyFunction_CN", "CloseBuyDialogTimes", "");
            }
            catch (Exception ie)
            {
                LogHelper.WriteExceptionLog("ShowCNBuy", ie);
                isError = false;
            }

            // Fallback when the embedded browser could not be shown. It sends an analytics event
            // labelled with the OS caption plus "_64" or "_32", for example a caption "Windows 10
            // Pro" gives "Windows 10 Pro_64". It then opens url in the external browser.
            if (!isError)
            {
                try
                {
                    var os = new System.Management.ManagementClass("Win32_OperatingSystem");
                    var oc = os.GetInstances();
                    string osname = string.Empty;

                    // If WMI returns several instances, the caption of the last one is kept.
                    foreach (var item in oc)
                    {
                        osname = item["Caption"]?.ToString();
                    }

                    if (Environment.Is64BitOperatingSystem)
                    {
                        osname += "_64";
                    }
                    else { osname += "_32"; }

                    CommonUrlAction.OnGACollect("BuyFunction_CN", "OpenBuyDialogFailed", osname);
                }
                catch
                {
                    // Any WMI failure still reports the event, with an empty label.
                    CommonUrlAction.OnGACollect("BuyFunction_CN", "OpenBuyDialogFailed", "");
                }

                CommonUrlAction.OnOpenBrowser(url);
            }
        }

        public static bool AotoRegisterAccountSystem(string email, string code)
        {
            // Success only when LogonOnBuyCN returns 0; any other code counts as a failed
            // registration.
            var data = LogonViewModel.LogonOnBuyCN(email, code);
            return data == 0;
        }

        /// <summary>
        /// 打开CN购买界面。
        /// </summary>
        /// <param name="url">购买地址</param>
        /// <param name="owner">owner</param>
        /// <param name="isNewAccountSystem">是否新账户体系</param>
        /// <param name="webHeight">web高度</param>
        public static void ShowCNBuy(string url, Window owner, bool isNewAccountSystem = false, double webHeight = 477)
        {
            // Optional SP.dat: on each line, the text between the last '_' and a later last '.' is
            // taken as an ad id. For example "setup_ab12.exe" gives "ab12", which is appended as
            // "?adid=ab12", or as "&adid=ab12" when url already contains '?'. Lines without both
            // marks, or with the '.' before the '_', are skipped, and only the first non-blank id
            // is used.
            var f = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SP.dat");
            if (File.Exists(f))
            {
                foreach (var line in File.ReadAllLines(f, Encoding.UTF8))
                {
                    var li = line.LastIndexOf("_");
                    var ld = line.LastIndexOf(".");
                    if (li == -1 || ld == -1 || ld <= li)
                    {
                        continue;
                    }

                    var acc = line.Substring(li + 1, ld - li - 1);

                    if (!string.IsNullOrWhiteSpace(acc))
                    {
                        if (url.IndexOf("?") != -1)
                        {
                            url += "&adid=" + acc;
                        }
                        else
                        {
                            url += "?adid=" + acc;
                        }
                        break;
                    }
                }
            }

            // The new account system registers through AotoRegisterAccountSystem with no follow-up
            // check. The old path registers through WeblogRegister and then calls
            // AutoCheckRegisterState with the current culture, the product name and the owner
            // window.
            if (isNewAccountSystem)
            {
                ShowBrowser(url, owner, webHeight, AotoRegisterAccountSystem);
            }
            else
            {
                ShowBrowser(url, owner, webHeight, DllWrapper.Weblog.WeblogRegister.Instance().Register, (window) => { RegisterHelper.AutoCheckRegisterState(ResourceDictionaryHelper.CurrentCulture, ResourceDictionaryHelper.ProductInfo.ProductName, window); });
            }
        }

        public static void ShowRegister()
        {
            // A registered user sees the account center, either the custom one or the built-in
            // AccountView; anyone else sees the logon dialog.
            if (IsRegisted)
            {
                if (CustomAccountCenter == null) ShowAccountCenterView();
                else CustomAccountCenter(new Action(ShowLogonView));//传入自定义账号中心弹窗方法
                return;
            }

            ShowLogonView();
        }

        /// <summary>
        /// Fills the logon dialog in advance with mail and code. For a registered user it always
        /// opens the built-in AccountView, even when CustomAccountCenter is set.
        /// </summary>
        public static void ShowRegister(string mail, string code)
        {
            if (IsRegisted)
            {
                ShowAccountCenterView();
                return;
            }

            // The dialog is taller when a logon banner resource exists: 700 instead of 500.
            double height = ResourceDictionaryHelper.LogonBanner != null ? 700 : 500;
            DialogHelper.ShowSingtonDialog(new LogonView(mail, code), height, "", null);
        }

        internal static void ShowLogonView()
        {
            double height = ResourceDictionaryHelper.LogonBanner != null ? 700 : 500;
            DialogHelper.ShowSingtonDialog(new LogonView(), height, "", null);
        }

        internal static void ShowAccountCenterView()
        {
            DialogHelper.ShowSingtonDialog(new AccountView(), 700, "", null);
        }

        public static void CloseRegisterWin()
        {
            try
            {
                CurrentRegisterWin?.Close();
            }
            catch { }
        }

        /// <summary>
        /// Returns true when no user is logged in. Returns false when every given id is already
        /// registered. Otherwise it registers only the new ids and returns true if RegisterDevices
        /// returns a non-zero code. Example: registered {A,B} and input {B,C} registers only {C}.
        /// Except also drops duplicates in the input.
        /// </summary>
        public static bool IsExceedDeviceLimit(string[] deviceids)
        {
            if (UserInfo == null) return true;

            var s = LogonViewModel.QueryDevices();
            var newdevice = deviceids.Except(s).ToArray();

            if (newdevice.Length == 0) return false;

            var result = LogonViewModel.RegisterDevices(newdevice);
            return result != 0;
        }

        /// <summary>
        /// 判断是否存在指定的deviceID
        /// </summary>
        /// <param name="deviceid"></param>
        /// <returns></returns>
        public static bool ExistDeviceID(string deviceid)

        {
            // Queries the server list again on every call; nothing is cached.
            var s = LogonViewModel.QueryDevices();

            var isExist = false;

            if (s.Contains(deviceid))
            {

                isExist = true;
            }

            return isExist;


        }

        /// <summary>
        /// 判断是否存在指定的deviceIDs
        /// </summary>
        /// <param name="devices"></param>
        /// <returns></returns>
        public static bool ExistDevicesID(string[] devices)

        {
            bool isExist = false;

            var deviceids = LogonViewModel.QueryDevices();

            // An empty server list gives false, even for an empty devices array. Otherwise the
            // result is true only when every requested id is in the list.
            if (deviceids.Count() != 0)

            {

                int i = devices.Except(deviceids).ToArray().Count();

                if (i == 0)

                {

                    isExist = true;

                }



            }

            return isExist;

        }
        public static void ShowDeviceLimitDialog()
        {
            // Code from the last device registration. 0 is treated as 200016, the device-limit
            // case.
            var status = LogonViewModel.ViewData.RegisterDeviceResult;
            LogHelper.WriteLog($"ShowDeviceLimitDialog:Status={(EnumResultType)status}:{status}");
            if (status == 0) status = 200016;
            string Content = "", MsgOK = ViewHelper.GetResource("ComRg_Text_OK"), MsgCancel = "";

            // 200016 offers "change account" and "buy now", 200006 shows a network message with OK
            // only, and any other code shows a login-expired message.
            if (status == 200016)
            {
                Content = ViewHelper.GetResource("ComRg_Text_The_current_registration_has_exceeded_the_maximum_device");
                MsgCancel = ViewHelper.GetResource("ComRg_Text_chage_account");
                MsgOK = ViewHelper.GetResource("ComRg_Text_Buy_Now");
            }
            else if (status == 200006)
            {
                Content = ViewHelper.GetResource("ComRg_Text_Network_abnormal_Please_make_sure_your_network_is_");
            }
            else
            {
                Content = ViewHelper.GetResource("ComRg_Text_Your_login_has_expired_Please_log_in_again_");
            }
            var dlVip = new MessageBoxView(Content, MsgOK, MsgCancel);
            DialogHelper.ShowDialog(dlVip, 522, "", null);
            if (status == 200016)
            {
                CommonUrlAction.OnGACollect("DialogOfDeviceLimited", "CloseDialogOfDeviceLimited", "");
                // A false DialogResult is the change-account choice and reopens the logon dialog.
                // True starts the purchase. Null, for example when the dialog is closed another
                // way, does neither.
                if (false == dlVip.DialogResult)
                {
                    CommonUrlAction.OnGACollect("DialogOfDeviceLimited", "ChangeAccountClicks", "");
                    ShowLogonView();
                }
                else if (true == dlVip.DialogResult)
                {
                    CommonUrlAction.OnGACollect("DialogOfDeviceLimited", "BuyNowClicks", "");
                    CommonUrlAction.OnOfficalBuyProduct(EnumBuyType.Logon);
                }
            }
            else if (status == 200006)
            {
                CommonUrlAction.OnGACollect("DialogOfOtherError", "CloseDialogOfOtherError", "");
                if (true == dlVip.DialogResult)
                {
                    CommonUrlAction.OnGACollect("DialogOfOtherError", "OKButtonClicks", "");
                }
            }
            else
            {
                // For the login-expired message, OK reopens the logon dialog.
                if (true == dlVip.DialogResult)
                {
                    ShowLogonView();
                }
            }
        }

        public static WebPage CheckWebPageUrlOnStart()
        {
            return DllWrapper.Weblog.WeblogRegister.Instance().CheckWebPageUrlOnStart();
        }

        /// <summary>
        /// 刷新最新的信息
        /// </summary>
        /// <param name="token">当前用户Token</param>
        /// <returns></returns>
        public static LogonResponseData RefreshAuth(string token)
        {
            // With no logged-in user, it returns null and sends no request.
            if (LogonViewModel?.ViewData?.UserInfo == null)
            {
                return null;
            }

            LogonResponseData res = null;
            // res is only set inside the callback. The caller gets whatever the callback assigned
            // before GetInfo returned, or null if the callback had not run by then.
            HttpClientHelper.GetInfo<LogonResponseData>(token, AccountApi.RefreshAuthApi, null, responsejson =>
            {
                res = responsejson;
                if (responsejson != null)
                {
                    try
                    {
                        // Updates only the stored auth in place, and only when it differs. Any
                        // exception here, such as a null auth, is ignored and the response is
                        // still returned.
                        if (!LogonViewModel.ViewData.UserInfo.auth.Equals(responsejson.auth))
                        {
                            LogonViewModel.ViewData.UserInfo.auth = responsejson.auth;
                        }
                    }
                    catch { }
                }
            });
            return res;
        }

        /// <summary>
        /// 账户订单查询列表
        /// </summary>
        /// <param name="token">当前用户Token</param>
        /// <returns></returns>
        public static AccountOrdersResponseData Orders(string token)
        {
            // Returns null and sends no request when no user is logged in. The result is whatever
            // the callback stored before GetInfo returned.
            if (LogonViewModel?.ViewData?.UserInfo == null)
            {
                return null;
            }

            AccountOrdersResponseData res = null;
            HttpClientHelper.GetInfo<AccountOrdersResponseData>(token, AccountApi.OrdersApi, null, responsejson =>
            {
                res = responsejson;
            });
            return res;
        }

        /// <summary>
        /// 账户权限查询列表
        /// </summary>
        /// <param name="token">当前用户Token</param>
        /// <returns></returns>
        public static AccountPermissionsResponseData ProductsPermissions(string token)
        {
            // Same pattern as Orders: null without a logged-in user, and otherwise the value the
            // callback assigned before GetInfo returned.
            if (LogonViewModel?.ViewData?.UserInfo == null)
            {
                return null;
            }

            AccountPermissionsResponseData res = null;
            HttpClientHelper.GetInfo<AccountPermissionsResponseData>(token, AccountApi.ProductsPermissionsApi, null, responsejson =>
            {
                res = responsejson;
            });
            return res;
        }
    }
}
