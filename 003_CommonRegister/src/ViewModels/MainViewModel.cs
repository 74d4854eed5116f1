/*
 * Backs a registration window: it holds the bindable state for the email, register code, icons,
 * error flags and visibility settings, and exposes the commands the view invokes. Register checks
 * the trimmed input locally, asks WebLog.Instance() to register the pair, then starts a background
 * check whose result comes back through RegisterEvent, which rereads licence details with
 * GetRegisterInfo and applies the outcome on the UI dispatcher. IsHasClickRegister links the two
 * halves: results change the visible state only while Register has set it, and RegisterEvent
 * clears it afterwards. SetRegisterState, SetUnRegisterState and Reset switch the input area
 * between read-only and editable, and the shared Instance is created lazily under a lock.
 */
namespace CommonRegister.ViewModels
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using CommonRegister.Helpers;
    using CommonRegister.HelpersInternal;
    using DllWrapper.Register;
    using DllWrapper.Weblog;
    using TS.MvvmLight;

    /// <summary>
    /// ViewModel
    /// </summary>
    internal class MainViewModel : BindBase
    {
        /// <summary>
        /// instance
        /// </summary>
        private static MainViewModel _instance;

        /// <summary>
        /// 单例锁
        /// </summary>
        private static object _lockObj = new object();

        /// <summary>
        /// 获取单例
        /// </summary>
        public static MainViewModel Instance
        {
            get
            {
                // Double-checked locking: the outer null test skips the lock once the instance
                // exists, and the inner test stops two threads that both saw null from each
                // building one, so only the first thread inside the lock constructs it.
                if (_instance == null)
                {
                    lock (_lockObj)
                    {
                        if (_instance == null)
                        {
                            _instance = new MainViewModel();
                        }
                    }
                }

                return _instance;
            }
        }
        
        /// <summary>
        /// 注册图标
        /// </summary>
        private ImageSource _imgSource;
        
        /// <summary>
        /// 获取或设置ico
        /// </summary>
        public ImageSource ImgSource
        {
            get
            {
                return this._imgSource;
            }
            
            set
            {
                this._imgSource = value;
                // The string passed here must match the property name exactly, since bindings are
                // refreshed by that name; the same holds for every setter in this class.
                this.RaisePropertyChanged("ImgSource");
            }
        }

        /// <summary>
        /// 是否是本地校验
        /// </summary>
        private bool _localModel;

        /// <summary>
        /// 获取是否是本地校验
        /// </summary>
        public bool LocalModel
        {
            get
            {
                return this._localModel;
            }

            set
            {
                // When true, Register skips the web check and hands RegisterResult.OK straight to
                // RegisterEvent, and the success path in RegisterEvent does not open the
                // post-registration web page.
                this._localModel = value;
                this.RaisePropertyChanged("LocalModel");
            }
        }

        /// <summary>
        /// 重置所有状态
        /// </summary>
        internal void Reset()
        {
            // Makes both inputs editable and error-free again and clears the click flag, so a late
            // result from an earlier check no longer changes the visible state; the entered text,
            // RgErrorVisible and RgState are left as they are.
            this.IsEmailAddressEnable = true;
            this.IsEmailAddressError = false;
            this.IsHasClickRegister = false;
            this.IsRegisterCodeError = false;
            this.IsRgCodeEnable = true;
        }

        /// <summary>
        /// 注册错误图标
        /// </summary>
        private ImageSource _imgErrorSource;
        
        /// <summary>
        /// 获取或设置图标 ico+32图标
        /// </summary>
        public ImageSource ImgErrorSource
        {
            get
            {
                return this._imgErrorSource;
            }
            
            set
            {
                this._imgErrorSource = value;
                this.RaisePropertyChanged("ImgErrorSource");
            }
        }

        /// <summary>
        /// 注册出错图标 小的12 X 12
        /// </summary>
        private ImageSource _imgSmallErrorSource;
        
        /// <summary>
        /// 获取或设置 注册出错ico 12 X 12
        /// </summary>
        public ImageSource ImgSmallErrorSource
        {
            get
            {
                return this._imgSmallErrorSource;
            }
            
            set
            {
                this._imgSmallErrorSource = value;
                this.RaisePropertyChanged("ImgSmallErrorSource");
            }
        }

        /// <summary>
        /// 成功的图标
        /// </summary>
        private ImageSource _imgSuccessSource;
        
        /// <summary>
        /// 获取或设置 成功的图标
        /// </summary>
        public ImageSource ImgSuccessSource
        {
            get
            {
                return this._imgSuccessSource;
            }
            
            set
            {
                this._imgSuccessSource = value;
                this.RaisePropertyChanged("ImgSuccessSource");
            }
        }

        /// <summary>
        /// 产品名称
        /// </summary>
        private string _productName = string.Empty;

        /// <summary>
        /// 获取或设置 产品名称
        /// </summary>
        public string ProductName
        {
            get
            {
                return this._productName;
            }

            set
            {
                this._productName = value;
                this.RaisePropertyChanged("ProductName");
            }
        }

        /// <summary>
        /// 注册邮箱
        /// </summary>
        private string _emailAddress = string.Empty;

        /// <summary>
        /// 获取或设置 注册邮箱
        /// </summary>
        public string EmailAddress
        {
            get
            {
                return this._emailAddress;
            }

            set
            {
               this._emailAddress = value;
               this.RaisePropertyChanged("EmailAddress");
            }
        }

        /// <summary>
        /// 注册码
        /// </summary>
        private string _registerCode = string.Empty;

        /// <summary>
        /// 获取或设置 注册码
        /// </summary>
        public string RegisterCode
        {
            get
            {
                return this._registerCode;
            }

            set
            {
               this._registerCode = value;
               this.RaisePropertyChanged("RegisterCode");
            }
        }

        /// <summary>
        /// 注册错误 label显示
        /// </summary>
        private Visibility _rgErrorVisible = Visibility.Collapsed;

        /// <summary>
        /// 获取或设置 注册错误label是否显示
        /// </summary>
        public Visibility RgErrorVisible
        {
            get
            {
                return _rgErrorVisible;
            }

            set
            {
                // Register shows this one label for every failed local or WebLog check and hides
                // it again as each local check passes.
                this._rgErrorVisible = value;
                this.RaisePropertyChanged("RgErrorVisible");
            }
        }

        /// <summary>
        /// 注册邮箱是否出错
        /// </summary>
        private bool _isEmailAddressError = false;

        /// <summary>
        /// 获取或设置 注册邮箱是否出错
        /// </summary>
        public bool IsEmailAddressError
        {
            get
            {
                return this._isEmailAddressError;
            }

            set
            {
                this._isEmailAddressError = value;
                this.RaisePropertyChanged("IsEmailAddressError");
            }
        }

        /// <summary>
        /// 注册码出错
        /// </summary>
        private bool _isRegisterCodeError = false;

        /// <summary>
        /// 获取或设置 注册码输入框是否出错
        /// </summary>
        public bool IsRegisterCodeError
        {
            get
            {
                return this._isRegisterCodeError;
            }

            set
            {
                this._isRegisterCodeError = value;
                this.RaisePropertyChanged("IsRegisterCodeError");
            }
        }

        /// <summary>
        /// 解注册的按钮
        /// </summary>
        private Visibility _isUnRgVisible = Visibility.Collapsed;

        /// <summary>
        /// 获取或设置 解注册的按钮是否可见
        /// </summary>
        public Visibility IsUnRgVisible
        {
            get
            {
                return this._isUnRgVisible;
            }

            set
            {
                this._isUnRgVisible = value;
                this.RaisePropertyChanged("IsUnRgVisible");
            }
        }

        /// <summary>
        /// 注册购买按钮是否显示
        /// </summary>
        private Visibility _isRgBtnVisible;

        /// <summary>
        /// 获取或设置 注册区域是否可见
        /// </summary>
        public Visibility IsRgBtnVisible
        {
            get
            {
                return this._isRgBtnVisible;
            }

            set
            {
                // SetRegisterState and SetUnRegisterState each set this opposite to IsUnRgVisible,
                // so the view shows either the register and buy area or the unregister button.
                this._isRgBtnVisible = value;
                this.RaisePropertyChanged("IsRgBtnVisible");
            }
        }

        /// <summary>
        /// 当前的语言
        /// </summary>
        private CultureInfo _currentLanguage = new CultureInfo("en-us");

        /// <summary>
        /// 获取或设置 当前的语言
        /// </summary>
        public CultureInfo CurrentLanguage
        {
            get
            {
                return this._currentLanguage;
            }

            set
            {
                this._currentLanguage = value;
                this.RaisePropertyChanged("CurrentLanguage");
            }
        }

        /// <summary>
        /// 当前注册状态
        /// </summary>
        private RegisterState _rgState;

        /// <summary>
        /// 获取或设置 当前的注册状态
        /// </summary>
        public RegisterState RgState
        {
            get
            {
                return this._rgState;
            }

            set
            {
                // CloseBtnVisibility has no setter and is computed from _rgState, so its change
                // notice must be raised here; without it the close button would not hide when
                // registration starts or reappear when it ends.
                this._rgState = value;
                this.RaisePropertyChanged("RgState");
                this.RaisePropertyChanged("CloseBtnVisibility");
            }
        }

        /// <summary>
        /// 自动判断当前状态
        /// </summary>
        private AutoCheckRgState _autoRgState;

        /// <summary>
        /// 获取或设置 自动判断当前注册状态
        /// </summary>
        public AutoCheckRgState AutoRgState
        {
            get
            {
                return this._autoRgState;
            }

            set
            {
                this._autoRgState = value;
                this.RaisePropertyChanged("AutoRgState");
            }
        }

        /// <summary>
        /// 邮箱是否可用
        /// </summary>
        private bool _isEmailAddressEnable = true;

        /// <summary>
        /// 获取或设置 邮箱是否可用
        /// </summary>
        public bool IsEmailAddressEnable
        {
            get
            {
                return this._isEmailAddressEnable;
            }

            set
            {
                // SetRegisterState clears this and IsRgCodeEnable so a stored email and code are
                // shown read-only; SetUnRegisterState and Reset set both back to true.
                this._isEmailAddressEnable = value;
                this.RaisePropertyChanged("IsEmailAddressEnable");
            }
        }

        /// <summary>
        /// 注册码是否可用
        /// </summary>
        private bool _isRgCodeEnable = true;

        /// <summary>
        /// 获取或设置 注册码是否可用
        /// </summary>
        public bool IsRgCodeEnable
        {
            get
            {
                return this._isRgCodeEnable;
            }

            set
            {
                this._isRgCodeEnable = value;
                this.RaisePropertyChanged("IsRgCodeEnable");
            }
        }

        /// <summary>
        /// 注册的信息
        /// </summary>
        private RegisterInfoModel _infoModel = new RegisterInfoModel();
        /// <summary>
        /// 获取或设置 注册的信息
        /// </summary>
        public RegisterInfoModel InfoModel
        {
            get
            {
                return this._infoModel;
            }

            set
            {
                // GetRegisterInfo writes into the existing model's properties instead of assigning
                // a new one, so this setter's notice fires only when a whole model is swapped in.
                this._infoModel = value;
                this.RaisePropertyChanged("InfoModel");
            }
        }

        /// <summary>
        /// 注册失败的错误信息
        /// </summary>
        private string _registerErrorInfo;

        /// <summary>
        /// 获取或设置 注册失败的错误信息
        /// </summary>
        public string RegisterErrorInfo
        {
            get
            {
                return this._registerErrorInfo;
            }

            set
            {
                // Built in RegisterEvent from resource strings; most failure branches append a
                // space and the continue-using text, formatted with the product name, after the
                // specific message.
                this._registerErrorInfo = value;
                this.RaisePropertyChanged("RegisterErrorInfo");
            }
        }

        /// <summary>
        /// 引导语
        /// </summary>
        private string _welcomeString;

        /// <summary>
        /// 获取或设置 引导语
        /// </summary>
        public string WelcomeString
        {
            get
            {
                return this._welcomeString;
            }

            set
            {
                // ChangeAccount sets this to the welcome text, and a successful registration
                // started by a click replaces it with the success text.
                this._welcomeString = value;
                this.RaisePropertyChanged("WelcomeString");
            }
        }

        /// <summary>
        /// 获取 关闭按钮是否显示的visibility
        /// </summary>
        public Visibility CloseBtnVisibility
        {
            get
            {
                // Only the IsRegisting state hides the close button, so it is unavailable while a
                // check started by Register is pending; every other state shows it.
                if (this._rgState == RegisterState.IsRegisting)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// 获取或设置 点击注册按钮的标志
        /// </summary>
        public bool IsHasClickRegister
        {
            // Plain auto-property with no change notice, used as a control flag rather than bound.
            // Register sets it just before starting the check and RegisterEvent clears it after
            // applying a result; while it is false, results still refresh InfoModel and reach
            // CommonUrlAction but leave RgState and the messages alone.
            get; set;
        }

        /// <summary>
        /// 获取或设置 初始化的邮箱
        /// </summary>
        public string InitEmailAddress
        {
            // Set by Register to the trimmed address once the local and WebLog checks pass; the
            // TYPE_IS_USING branch copies it into InfoModel.RegisterEmail.
            get; set;
        }

        /// <summary>
        /// 获取或设置 初始化的注册码
        /// </summary>
        public string InitRegisterCode
        {
            // Set by Register to the trimmed code at the same point as InitEmailAddress.
            get; set;
        }

        /// <summary>
        /// 注册命令
        /// </summary>
        private VMCommand _registerCommand;

        /// <summary>
        /// 获取注册命令
        /// </summary>
        public VMCommand RegisterCommand
        {
            get
            {
                // Created on first read and cached, so every binding gets the same command
                // instance; the other command properties below follow the same pattern.
                if (this._registerCommand == null)
                {
                    this._registerCommand = new VMCommand(this.Register);
                }

                return this._registerCommand;
            }
        }

        /// <summary>
        /// 注册操作
        /// </summary>
        /// <param name="para">参数</param>
        private void Register(object para)
        {
            // Only space characters are stripped from each end; tabs and other whitespace are kept
            // and take part in the pattern checks below.
            string emailAddress = this.EmailAddress.TrimStart(" ".ToCharArray()).TrimEnd(" ".ToCharArray());
            string rgCode = this.RegisterCode.TrimStart(" ".ToCharArray()).TrimEnd(" ".ToCharArray());

            // Address pattern: a local part of word characters and the listed symbols, optionally
            // in dot-separated pieces, then @, then one or more labels each ending in a dot and a
            // final label, where each label starts and ends with a word character and may hold
            // hyphens inside.
            string regexStr = "[\\w!#$%&'*+/=?^_`{|}~-]+(?:\\.[\\w!#$%&'*+/=?^_`{|}~-]+)*@(?:[\\w](?:[\\w-]*[\\w])?\\.)+[\\w](?:[\\w-]*[\\w])?";
            Regex regex = new Regex(regexStr, RegexOptions.IgnoreCase);
            bool isMail = regex.IsMatch(emailAddress);

            // The code must be exactly five hyphen-separated groups of letters or digits sized 6,
            // 6, 6, 6 and 8, which is 36 characters in all. IgnoreCase lets lowercase through, so
            // abc123-ABC123-000000-ZZZZZZ-12345678 matches, while the same code with a last group
            // of 7 characters does not.
            string rgCodeRegular = "^[A-Z0-9]{6}-[A-Z0-9]{6}-[A-Z0-9]{6}-[A-Z0-9]{6}-[A-Z0-9]{8}$";
            Regex rgRegex = new Regex(rgCodeRegular, RegexOptions.IgnoreCase);
            bool isRightFormat = rgRegex.IsMatch(rgCode);

            // 邮箱格式错误（用户输入错误）
            if (!isMail)
            {
                // The email is checked first and returns early on failure, so a bad code is not
                // flagged until the email passes, and IsRegisterCodeError keeps whatever value it
                // had before.
                this.IsEmailAddressError = true;
                this.RgErrorVisible = Visibility.Visible;

                return;
            }
            else
            {
                // A valid email clears its own flag and the label; the code check below may show
                // the label again.
                this.IsEmailAddressError = false;
                this.RgErrorVisible = Visibility.Collapsed;
            }

            // 注册的格式错误（用户输入错误）
            if (!isRightFormat)
            {
                // A bad code sets its flag and returns before WebLog is called, so nothing is sent
                // for input in the wrong format.
                this.IsRegisterCodeError = true;
                this.RgErrorVisible = Visibility.Visible;

                return;
            }
            else
            {
                this.IsRegisterCodeError = false;
                this.RgErrorVisible = Visibility.Collapsed;
            }

            // 注册校验失败
            if (!WebLog.Instance().Register(emailAddress, rgCode))
            {
                // When WebLog.Instance().Register rejects the pair, only the shared error label is
                // shown: neither field flag is set, RgState is unchanged and no background check
                // is started.
                this.RgErrorVisible = Visibility.Visible;

                return;
            }

            // Reached only after the local and WebLog checks pass. The trimmed values are kept,
            // and switching to IsRegisting hides the close button through CloseBtnVisibility until
            // RegisterEvent moves the state on.
            this.InitEmailAddress = emailAddress;
            this.InitRegisterCode = rgCode;
            this.RgState = RegisterState.IsRegisting;

            // 标志真的是点击了注册按钮。
            this.IsHasClickRegister = true;
            // The check runs on a thread-pool task, so RegisterEvent is entered off the UI thread
            // and relies on its own Dispatcher.Invoke for view changes. The click flag is set
            // before the task starts, so even a result that arrives at once is applied.
            Task.Factory.StartNew(() =>
            {
                if (this.LocalModel)
                {
                    // In local mode no network check takes place: OK is passed straight to
                    // RegisterEvent from this task and the task ends.
                    this.RegisterEvent(this, RegisterResult.OK);
                    return;
                }

                // Removing before adding leaves exactly one subscription of this handler, so
                // repeated clicks do not make RegisterEvent run several times for one result. The
                // handler is attached before CheckRegisterInfoValid is called so that a result
                // raised by that call reaches it.
                WebLog.Instance().CheckRegisterValidEvent -= this.RegisterEvent;
                WebLog.Instance().CheckRegisterValidEvent += this.RegisterEvent;
                WebLog.Instance().CheckRegisterInfoValid(true);
            });
        }

        /// <summary>
        /// 解注册命令
        /// </summary>
        private VMCommand _unRgCommand;

        /// <summary>
        /// 获取解注册命令
        /// </summary>
        public VMCommand UnRgCommand
        {
            get
            {
                if (this._unRgCommand == null)
                {
                    this._unRgCommand = new VMCommand(this.UnRegister);
                }

                return this._unRgCommand;
            }
        }

        /// <summary>
        /// 解注册
        /// </summary>
        /// <param name="para">参数</param>
        private void UnRegister(object para)
        {
            // Clears the stored registration through WebLog, empties and unlocks the inputs, then
            // notifies CommonUrlAction; RgState is not changed here.
            WebLog.Instance().RemoveRegisterInfo();
            this.SetUnRegisterState();
            CommonUrlAction.OnUnRegisterSuccess();
        }

        /// <summary>
        /// 购买命令
        /// </summary>
        private VMCommand _purchaseCommand;

        /// <summary>
        /// 获取购买命令
        /// </summary>
        public VMCommand PurchaseCommand
        {
            get
            {
                if (this._purchaseCommand == null)
                {
                    this._purchaseCommand = new VMCommand(this.PurChase);
                }

                return this._purchaseCommand;
            }
        }

        /// <summary>
        /// 购买操作
        /// </summary>
        /// <param name="para">参数</param>
        private void PurChase(object para)
        {
            // Only forwards to CommonUrlAction with the Logon buy type; no state in this class
            // changes.
            CommonUrlAction.OnOfficalBuyProduct(EnumBuyType.Logon);
        }

        /// <summary>
        /// 窗体卸载命令
        /// </summary>
        private VMCommand _winUnLoadedCommand;
        /// <summary>
        /// 获取窗体卸载事件
        /// </summary>
        public VMCommand WinUnLoadedCommand
        {
            get
            {
                if (this._winUnLoadedCommand == null)
                {
                    this._winUnLoadedCommand = new VMCommand(this.UnRegisterEvent);
                }

                return this._winUnLoadedCommand;
            }
        }

        /// <summary>
        /// 窗体卸载操作
        /// </summary>
        /// <param name="para">参数</param>
        private void UnRegisterEvent(object para)
        { 
            // Runs when the window unloads. Detaching here stops later check results from reaching
            // this long-lived shared instance after its view is gone.
            WebLog.Instance().CheckRegisterValidEvent -= this.RegisterEvent;
        }

        /// <summary>
        /// 窗体关闭命令
        /// </summary>
        private VMCommand _closeCommand;

        /// <summary>
        /// 获取关闭事件
        /// </summary>
        public VMCommand CloseCommand
        {
            get
            {
                if (this._closeCommand == null)
                {
                    this._closeCommand = new VMCommand(this.CloseWin, null);
                }

                return this._closeCommand;
            }
        }

        /// <summary>
        /// 窗体关闭操作
        /// </summary>
        /// <param name="para">参数</param>
        private void CloseWin(object para)
        {
            // The command parameter must be the window itself; any other value, or a window with
            // no Owner, makes this do nothing, so an unowned window is not closed by this command.
            Window win = para as Window;
            if (win != null && win.Owner != null)
            {
                // Setting Topmost to true and back to false raises the owner above other windows
                // without leaving it pinned on top, so the owner comes to the front as this window
                // closes.
                win.Owner.Topmost = true;
                win.Owner.Topmost = false;
                win.Close();
            }
        }

        /// <summary>
        /// 帮助命令
        /// </summary>
        private VMCommand _helpCommand;

        /// <summary>
        /// 获取帮助命令
        /// </summary>
        public VMCommand HelpCommand
        {
            get
            {
                if (this._helpCommand == null)
                {
                    this._helpCommand = new VMCommand(this.OpenHelpUrl);
                }

                return this._helpCommand;
            }
        }

        /// <summary>
        /// 帮助操作
        /// </summary>
        /// <param name="para">参数</param>
        private void OpenHelpUrl(object para)
        {
            CommonUrlAction.OnSupport();
        }

        /// <summary>
        /// 查询账号
        /// </summary>
        private VMCommand _queryAccountCommand;

        /// <summary>
        /// 获取查询账号
        /// </summary>
        public VMCommand QueryAccountCommand
        {
            get
            {
                if (this._queryAccountCommand == null)
                {
                    this._queryAccountCommand = new VMCommand(this.QueryAccount);
                }

                return this._queryAccountCommand;
            }
        }

        /// <summary>
        /// 查询账号操作
        /// </summary>
        /// <param name="para">参数</param>
        private void QueryAccount(object para)
        {
            CommonUrlAction.OnRegisterQuery();
        }

        /// <summary>
        /// 技术支持
        /// </summary>
        private VMCommand _ProductSupportCommand;

        /// <summary>
        /// 获取技术支持
        /// </summary>
        public VMCommand ProductSupportCommand
        {
            get
            {
                if (this._ProductSupportCommand == null)
                {
                    this._ProductSupportCommand = new VMCommand(this.ProductSupport);
                }

                return this._ProductSupportCommand;
            }
        }

        /// <summary>
        /// 技术支持命令
        /// </summary>
        /// <param name="para">参数</param>
        private void ProductSupport(object para)
        {
            // Makes the same call as OpenHelpUrl, so HelpCommand and ProductSupportCommand behave
            // alike.
            CommonUrlAction.OnSupport();
        }

        /// <summary>
        /// 订单问题命令
        /// </summary>
        private VMCommand _OrderProblemCommand;

        /// <summary>
        /// 获取订单问题命令
        /// </summary>
        public VMCommand OrderProblemCommand
        {
            get
            {
                if (this._OrderProblemCommand == null)
                {
                    this._OrderProblemCommand = new VMCommand(this.OrderProblem);
                }

                return this._OrderProblemCommand;
            }
        }

        /// <summary>
        /// 订单操作
        /// </summary>
        /// <param name="para">参数</param>
        private void OrderProblem(object para)
        {
            CommonUrlAction.OnOrderProblem();
        }

        /// <summary>
        /// 更换账户
        /// </summary>
        private VMCommand _changeAccountCommand;
        /// <summary>
        /// 获取更换账户命令
        /// </summary>
        public VMCommand ChangeAccountCommand
        {
            get
            {
                if (this._changeAccountCommand == null)
                {
                    this._changeAccountCommand = new VMCommand(this.ChangeAccount);
                }
                return this._changeAccountCommand;
            }
        }

        /// <summary>
        /// 更换账户
        /// </summary>
        /// <param name="para">参数</param>
        private void ChangeAccount(object para)
        {
            // Returns the window to the CanRegister state so the input form is offered again.
            this.RgState = RegisterState.CanRegister;
            // TryFindResource returns null for a missing key, so both resource keys must exist or
            // ToString throws; the welcome text is a format string whose first placeholder
            // receives the product name.
            this.WelcomeString = string.Format(Application.Current.TryFindResource("CommonRg_WelcomeUse").ToString(), Application.Current.TryFindResource("CommonRg_ProductName").ToString());
            // Then empties and unlocks the inputs so a different email and code can be entered.
            this.SetUnRegisterState();
        }

        /// <summary>
        /// 设置注册状态
        /// </summary>
        internal void SetRegisterState()
        {
            // Shows the stored registration read-only: the unregister button replaces the register
            // area, and the email and code are read from WebLog rather than taken from what was
            // typed.
            this.IsUnRgVisible = Visibility.Visible;
            this.IsRgBtnVisible = Visibility.Collapsed;
            this.EmailAddress = WebLog.Instance().GetRegEmail();
            this.IsEmailAddressEnable = false;
            this.RegisterCode = WebLog.Instance().GetRegCode();
            this.IsRgCodeEnable = false;
            // The code is logged as **** when present and as an empty string when absent, while
            // the email is logged in full.
            RegisterHelper.WriteLog("RegisterEmail=" + this.EmailAddress + ",RegisterCode=" + (string.IsNullOrEmpty(this.RegisterCode) ? string.Empty : "****"));
        }
           
        /// <summary>
        /// 设置未注册状态
        /// </summary>
        internal void SetUnRegisterState()
        {
            this.IsUnRgVisible = Visibility.Collapsed;
            this.IsRgBtnVisible = Visibility.Visible;
            this.EmailAddress = string.Empty;
            this.RegisterCode = string.Empty;
            this.IsEmailAddressEnable = true;
            this.IsRgCodeEnable = true;
        }

        /// <summary>
        /// 获得当前的注册信息
        /// </summary>
        internal void GetRegisterInfo()
        {
            try
            {
                // All WebLog reads come first; an exception from them or from the formatting below
                // is caught at the end, leaving InfoModel with whatever fields were already
                // assigned.
                LicenceInfo info = WebLog.Instance().GetLicenceInfo();
                int usedDeviceCount = WebLog.Instance().GetUsedDeviceCount();
                int usedPCCount = WebLog.Instance().GetRecordPCCount();

                this.InfoModel.RegisterEmail = WebLog.Instance().GetRegEmail();
                // RegisterVersion takes the Key value of the licence info.
                this.InfoModel.RegisterVersion = info.Key;

                String Rg_Code = WebLog.Instance().GetRegCode();
                // The log entry records the raw used counts and all four limit fields before any
                // clamping below.
                StringBuilder sb = new StringBuilder("Register LicenceInfo:\n");
                sb.Append("RegisterEmail=" + this.InfoModel.RegisterEmail + ",RegisterCode=" + (string.IsNullOrEmpty(Rg_Code) ? string.Empty : "****") + "\n");
                sb.Append(string.Format("Used Device count={0},Used PC count={1}\n", usedDeviceCount, usedPCCount));
                sb.Append(string.Format("LicenceInfo:DeviceLimit={0},ExpireTime={1},PCLimit={2},TimeLimit={3}",info.DeviceLimit,info.ExpireTime,info.PCLimit,info.TimeLimit));
                RegisterHelper.WriteLog(sb.ToString()); 

                // usedPCCount is clamped for display: a count above PCLimit becomes PCLimit, and 0
                // becomes 1. With PCLimit 3, a reported 5 shows as 3, a 0 shows as 1 and a 2 stays
                // 2. With PCLimit 0 the clamped value is never shown, because the unlimited branch
                // below does not use it.
                if (usedPCCount > info.PCLimit)
                {
                    usedPCCount = info.PCLimit;
                }
                else if (usedPCCount == 0)
                {
                    usedPCCount = 1;
                }

                // A DeviceLimit of 0 sets the limit text to the unlimited resource and
                // IsRegisterDeviceUnlimitedVisible to false; only a non-zero limit fills the
                // used-count text and sets the flag to true.
                if (info.DeviceLimit == 0)
                {
                    this.InfoModel.RegisterDeviceLimitInfo = Application.Current.TryFindResource("CommonRg_Device_Unlimited").ToString();
                    this.InfoModel.IsRegisterDeviceUnlimitedVisible = false;
                }
                else
                {
                    // 已有设备 999  许可数 999  
                    this.InfoModel.RegisterDeviceUsedInfo = string.Format(Application.Current.TryFindResource("CommonRg_Device_1").ToString(), usedDeviceCount);
                    // 许可数 999  
                    this.InfoModel.RegisterDeviceLimitInfo = string.Format(Application.Current.TryFindResource("CommonRg_Device").ToString(), info.DeviceLimit);
                    this.InfoModel.IsRegisterDeviceUnlimitedVisible = true;
                }

                // The PC limit follows the same rule as the device limit, using the clamped
                // usedPCCount and the same unlimited resource string.
                if (info.PCLimit == 0)
                {
                    this.InfoModel.RegisterPCLimitInfo = Application.Current.TryFindResource("CommonRg_Device_Unlimited").ToString();
                    this.InfoModel.IsRegisterPCUnlimitedVisible = false;
                }
                else
                {
                    // 已有设备 我的计算机 999  许可数 999  
                    this.InfoModel.RegisterPCUsedInfo = string.Format(Application.Current.TryFindResource("CommonRg_Computer_1").ToString(), usedPCCount);
                    // 许可数 999  
                    this.InfoModel.RegisterPCLimitInfo = string.Format(Application.Current.TryFindResource("CommonRg_Computer").ToString(), info.PCLimit);
                    this.InfoModel.IsRegisterPCUnlimitedVisible = true;
                }

                // An expiry of 0 shows the lifetime text; any other value is read as seconds after
                // 1970-01-01, so 86400 lands one day after that start, shown as year-month-day.
                ulong expiresTime = WebLog.Instance().GetExpiresTime();
                if (expiresTime == 0)
                {
                    // CommonRg_LifeTime  永久  
                    this.InfoModel.RegisterExpDate = Application.Current.TryFindResource("CommonRg_LifeTime").ToString();
                }
                else
                {
                    // TimeZone.ToLocalTime shifts the epoch start into local time before the
                    // seconds are added, so the date shown follows the machine's time zone.
                    DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
                    this.InfoModel.RegisterExpDate = dtStart.AddSeconds(expiresTime).ToString("yyyy-MM-dd");
                }
            }
            catch(Exception ex)
            {
                // Only the message is logged; RegisterEvent carries on with the partly filled
                // InfoModel.
                RegisterHelper.WriteLog("GetRegisterInfo exception:" + ex.Message + " ");
            }
        }

        /// <summary>
        /// 校验事件
        /// </summary>
        /// <param name="p">发送者</param>
        /// <param name="q">校验结果</param>
        internal void RegisterEvent(object p, RegisterResult q)
        {
            // May run off the UI thread, since Register calls it from a task; the logging, the
            // WebLog calls and GetRegisterInfo run on the calling thread, and only the switch
            // below goes through the dispatcher.
            RegisterHelper.WriteLog(string.Format("RegisterEvent RegisterResult={0}", q));

            // Any result other than OK drops the stored registration and reports an
            // unregistration, whether or not Register was clicked, before the licence details are
            // reread.
            if (q != RegisterResult.OK)
            {
                WebLog.Instance().RemoveRegisterInfo();
                CommonUrlAction.OnUnRegisterSuccess();
            }

            this.GetRegisterInfo();
            // Listeners get every result with the refreshed InfoModel, also when
            // IsHasClickRegister is false.
            CommonUrlAction.OnRegisterStateChanged(q, this.InfoModel);

            // Invoke blocks the calling thread until the UI work finishes, so the state changes
            // and the flag reset are done before RegisterEvent returns.
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    switch (q)
                    {
                        case RegisterResult.OK:
                            {
                                LogHelper.WriteLog(string.Format("MainViewModel Register Success. IsHasClickRegister={0}", this.IsHasClickRegister));
                                // With no click a success changes nothing visible here. With a
                                // click, the success text is shown, the web page is opened only
                                // outside local mode, the details are reread on the UI thread and
                                // RgState becomes RegisterSuccess.
                                if (this.IsHasClickRegister)
                                {
                                    // 注册成功 请重启以应用更改
                                    this.WelcomeString = Application.Current.TryFindResource("CommonRg_registering_Succeed").ToString();
                                    if (!this.LocalModel)
                                    {
                                        CommonUrlAction.OnRegisterSuccessNaviWebUrl();
                                    }

                                    this.GetRegisterInfo();
                                    // RgState is set last, after the second read, so the success
                                    // view appears with refreshed licence details.
                                    this.RgState = RegisterState.RegisterSuccess;
                                }

                                break;
                            }

                        // Both licence-code results share one branch that sets RegisterFailed with
                        // the invalid-code text and no continue-using suffix, unlike the later
                        // failure branches.
                        case RegisterResult.TYPE_LICENCE_INVALID:
                        case RegisterResult.TYPE_LICENCE_WRONG:
                            {
                                // 注册码错误
                                if (this.IsHasClickRegister)
                                {
                                    this.RgState = RegisterState.RegisterFailed;
                                    this.RegisterErrorInfo = Application.Current.TryFindResource("CommonRg_InvaliedCode").ToString();
                                }

                                break;
                            }

                        case RegisterResult.TYPE_EXPIRED:
                            {
                                // 已过期   许可密钥已过期 请购买新的许可密钥
                                if (this.IsHasClickRegister)
                                {
                                    // The expired, count-limit, invalid-info and no-record
                                    // branches all move to BlackOrWithOutAccount and build the
                                    // message the same way; the product name for the suffix is
                                    // read directly from Application.Current.Resources rather than
                                    // through TryFindResource.
                                    this.RgState = RegisterState.BlackOrWithOutAccount;
                                    this.RegisterErrorInfo = Application.Current.TryFindResource("CommonRg_register_code_expired").ToString();
                                    this.RegisterErrorInfo += " " + string.Format(Application.Current.TryFindResource("CommonRg_ContinueUsing").ToString(), Application.Current.Resources["CommonRg_ProductName"]);
                                }

                                break;
                            }

                        case RegisterResult.TYPE_WASE_HAS_PC:
                            {
                                if (this.IsHasClickRegister)
                                {
                                    this.RgState = RegisterState.BlackOrWithOutAccount;
                                    // This branch copies the current EmailAddress through the
                                    // shared instance, whereas TYPE_IS_USING copies
                                    // InitEmailAddress; both overwrite the email GetRegisterInfo
                                    // just read from WebLog.
                                    this.InfoModel.RegisterEmail = MainViewModel.Instance.EmailAddress;
                                    this.RegisterErrorInfo = Application.Current.TryFindResource("CommonRg_register_exceeded_pc_count").ToString();
                                    this.RegisterErrorInfo += " " + string.Format(Application.Current.TryFindResource("CommonRg_ContinueUsing").ToString(), Application.Current.Resources["CommonRg_ProductName"]);
                                }

                                break;
                            }

                        case RegisterResult.TYPE_INFO_INVALID:
                            {
                                if (this.IsHasClickRegister)
                                {
                                    // 注册码无效
                                    this.RgState = RegisterState.BlackOrWithOutAccount;
                                    // Reuses the invalid-code text of the licence-code branch, but
                                    // with BlackOrWithOutAccount and the continue-using suffix.
                                    this.RegisterErrorInfo = Application.Current.TryFindResource("CommonRg_InvaliedCode").ToString();
                                    this.RegisterErrorInfo += " " + string.Format(Application.Current.TryFindResource("CommonRg_ContinueUsing").ToString(), Application.Current.Resources["CommonRg_ProductName"]);
                                }

                                break;
                            }

                        case RegisterResult.TYPE_NO_RECORD:
                            {
                                if (this.IsHasClickRegister)
                                {
                                    // 无记录  注册码无记录
                                    this.RgState = RegisterState.BlackOrWithOutAccount;
                                    this.RegisterErrorInfo = Application.Current.TryFindResource("CommonRg_register_code_no_record").ToString();
                                    this.RegisterErrorInfo += " " + string.Format(Application.Current.TryFindResource("CommonRg_ContinueUsing").ToString(), Application.Current.Resources["CommonRg_ProductName"]);
                                }

                                break;
                            }

                        case RegisterResult.TYPE_NET_ERROR:
                            {
                                // A network error only moves RgState to RegisterOutOffNetWork;
                                // RegisterErrorInfo keeps its previous text.
                                if (this.IsHasClickRegister)
                                {
                                    // 网络异常
                                    this.RgState = RegisterState.RegisterOutOffNetWork;
                                }

                                break;
                            }

                        case RegisterResult.TYPE_IS_USING:
                            {
                                if (this.IsHasClickRegister)
                                {
                                    // 超出设备数
                                    this.RgState = RegisterState.BlackOrWithOutAccount;
                                    this.InfoModel.RegisterEmail = MainViewModel.Instance.InitEmailAddress;
                                    this.RegisterErrorInfo = Application.Current.TryFindResource("CommonRg_register_exceeded_pc_device").ToString();
                                    this.RegisterErrorInfo += " " + string.Format(Application.Current.TryFindResource("CommonRg_ContinueUsing").ToString(), Application.Current.Resources["CommonRg_ProductName"]);
                                }

                                break;
                            }
                    }

                    // Cleared after any result, whether a branch handled it or not, so a later
                    // result that no click started leaves the view alone.
                    this.IsHasClickRegister = false;
                }
                catch (Exception e)
                {
                    // Exceptions from resource lookups or formatting are logged and not rethrown,
                    // so the dispatcher call returns normally to the caller.
                    RegisterHelper.WriteLog("RegisterEvent exception:" + e.Message + " ");
                }
            });
        }

        /// <summary>
        /// InitImages
        /// </summary>
        internal void InitImages()
        {
            // Loads the four icons from paths supplied by ResourceDictionaryHelper; an icon that
            // fails to load is set to null and its binding shows nothing.
            this.ImgSource = this.NewBitmapImage(ResourceDictionaryHelper.IconPath);
            this.ImgErrorSource = this.NewBitmapImage(ResourceDictionaryHelper.ErrorImagePath);
            this.ImgSmallErrorSource = this.NewBitmapImage(ResourceDictionaryHelper.SmallErrorImagePath);
            this.ImgSuccessSource = this.NewBitmapImage(ResourceDictionaryHelper.SuccessImagePath);
        }

        /// <summary>
        /// 创造图像
        /// </summary>
        /// <param name="iconPath">iconPath</param>
        /// <returns>BitmapImage</returns>
        private ImageSource NewBitmapImage(string iconPath)
        {
            BitmapImage myBitmapImage = null;
            try
            {
                // Paths beginning with pack are used as URIs directly and never joined to a
                // folder; the prefix test is case-sensitive.
                if (iconPath.StartsWith("pack"))
                {
                    myBitmapImage = new BitmapImage(new Uri(iconPath, UriKind.RelativeOrAbsolute));
                    return myBitmapImage;
                }

                // Other paths are tried against the entry assembly's folder first; Path.Combine
                // returns iconPath unchanged when it is already rooted. If no file exists there,
                // the raw string is passed to Uri instead, which gives a relative URI for a
                // relative path.
                string path = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), iconPath);
                if (File.Exists(path))
                {
                    myBitmapImage = new BitmapImage(new Uri(path, UriKind.RelativeOrAbsolute));
                }
                else
                {
                    myBitmapImage = new BitmapImage(new Uri(iconPath, UriKind.RelativeOrAbsolute));
                }
            }
            catch (Exception ex)
            {
                // Load errors are written to the console and null is returned, because the failed
                // constructor never assigned myBitmapImage.
                Console.WriteLine(string.Format("{0}", ex));
            }

            return myBitmapImage;
        }
    }
}
