/*
 * Runs the email and registration-code logon dialog on top of the shared LogonViewModel from
 * NewRegisterBuyHelper. Clicking the logon button disables the inputs, stores the trimmed email
 * and code in static fields and starts LogonOnByEmail. The outcome comes back through
 * OnViewShowResult, which re-enables the inputs and either finishes the logon or marks the field
 * in error. The static fields outlive each instance, so a view loaded while a logon is still
 * running refills the boxes from them and stays disabled.
 */
using CommonRegister.Helpers;
using CommonRegister.HelpersInternal;
using CommonRegister.Models;
using CommonRegister.ViewModels.NewRegister;
using System.Windows;
using System.Windows.Input;

namespace CommonRegister.Views.ViewControls
{
    /// <summary>
    /// LogonView.xaml 的交互逻辑
    /// </summary>
    public partial class LogonView : ViewControlBase
    {
        LogonViewModel vm = NewRegisterBuyHelper.LogonViewModel;

        /// <summary>
        /// These fields are static, so the values stored by one instance are the ones a later
        /// instance fills in at load.
        /// </summary>
        private static string _mail = string.Empty;
        private static string _code = string.Empty;
        /// <summary>
        /// Set by the mail-and-code constructor or by a logon that is still running; OnViewLoad
        /// clears it after filling the boxes once.
        /// </summary>
        private bool _viewLoadAtAutoFill = false;

        public LogonView()
        {
            InitializeComponent();
            this.DataContext = vm.ViewData;
        }

        public LogonView(string mail, string code)
        {
            InitializeComponent();
            this.DataContext = vm.ViewData;

            this._viewLoadAtAutoFill = true;
            _mail = mail;
            _code = code;
        }

        protected override void OnViewLoad()
        {
            base.OnViewLoad();

            // Records this window as the current register window and resets the shared ResultValue
            // to 0 before any new result comes in.
            NewRegisterBuyHelper.CurrentRegisterWin = ParentWindow;
            ParentWindow.ShowCloseWindow = true;
            this.vm.ViewData.ResultValue = 0;

            this.contentPrensent.Content = ResourceDictionaryHelper.LogonBanner;

            // While the view model is still running a logon, the inputs stay disabled and are
            // refilled from the last stored email and code.
            if (vm.ViewData.IsRunning)
            {
                this._viewLoadAtAutoFill = true;
                this.EnableUI(false);
            }
            if (this._viewLoadAtAutoFill)
            {
                this.txtEmail.Text = _mail;
                this.txtCode.Text = _code;
                this._viewLoadAtAutoFill = false;
            }

            CommonUrlAction.OnGACollect("LoginDialog", "OpenLoginDialog");

            if (NewRegisterBuyHelper.IsTestEnv || NewRegisterBuyHelper.IsStageEnv)
            {
                tb_testenv.Visibility = Visibility.Visible;
            }
        }

        protected override void OnviewUnloaded()
        {
            base.OnviewUnloaded();
            CommonUrlAction.OnGACollect("LoginDialog", "CloseLoginDialog");
        }

        private void Contactus_MouseDown(object sender, MouseButtonEventArgs e)
        {
            CommonUrlAction.OnSupport();
            CommonUrlAction.OnGACollect("LoginDialog", "Remark", "ContactUs");
        }

        private void ClickToCheck_MouseDown(object sender, MouseButtonEventArgs e)
        {
            CommonUrlAction.OnRegisterQuery();
            CommonUrlAction.OnGACollect("LoginDialog", "Remark", "RegCodeCheck");
        }

        private void Btn_buy_Click(object sender, RoutedEventArgs e)
        {
            CommonUrlAction.OnOfficalBuyProduct(EnumBuyType.Logon);
            CommonUrlAction.OnGACollect("LoginDialog", "BuynowClicks");
        }

        private void Btn_register_Click(object sender, RoutedEventArgs e)
        {
            EnableUI(false);

            // Clears the error marks that OnViewShowResult set after a previous failed attempt.
            this.txtEmail.SetBoolValue(false);
            this.txtCode.SetBoolValue(false);

            CommonUrlAction.OnGACollect("LoginDialog", "LoginClicks");

            _code = this.txtCode.Text.Trim();
            // A code that matches neither format sends no RegCodeType event, but the request is
            // still made.
            if (CodeHelper.IsOldVertifyCode(_code))
            {
                CommonUrlAction.OnGACollect("LoginDialog", "RegCodeType", "OldRegCode");
            }
            else if (CodeHelper.IsNewVertifyCode(_code))
            {
                CommonUrlAction.OnGACollect("LoginDialog", "RegCodeType", "NewRegCode");
            }

            CommonUrlAction.OnGACollect("LoginCheck", "NumOfRequestServer", "NumOfLoginDialog");
            _mail = txtEmail.Text.Trim();
            vm.LogonOnByEmail(_mail, _code);
        }

        private void EnableUI(bool isEnable)
        {
            txtEmail.IsEnabled = isEnable;
            txtCode.IsEnabled = isEnable;
            dpButtons.IsEnabled = isEnable;
        }

        internal override void OnViewShowResult(Enums.EnumResultType iresult, ViewDataBase operateResultInfo)
        {
            base.OnViewShowResult(iresult, operateResultInfo);
            // The inputs are re-enabled for every result, which undoes the disable done by the
            // logon click.
            EnableUI(true);

            if (iresult == Enums.EnumResultType.Suc)
            {
                // When the default success view is not used, the window closes first and then the
                // host's LogonSuccessAction runs.
                if (!ResourceDictionaryHelper.IsShowDefaultViewAtLogonSuccess)
                {
                    this.CloseParentWindow();
                    ResourceDictionaryHelper.LogonSuccessAction?.Invoke();
                    return;
                }

                this.panelSuccess.Visibility = Visibility.Visible;
                this.panelSuccess.DataContext = NewRegisterBuyHelper.LogonViewModel.ViewData;
                CommonUrlAction.OnGACollect("LoginDialog", "OpenLoginSucPage");
            }
            else if (iresult == Enums.EnumResultType.EmailError)
            {
                //邮箱问题
                this.txtEmail.Focus();
                // Marks the email box as the field in error; the next logon click clears this
                // mark.
                this.txtEmail.SetBoolValue(true);
            }
            else if (iresult == Enums.EnumResultType.VertifyCodeError)
            {
                //注册码问题
                this.txtCode.Focus();
                this.txtCode.SetBoolValue(true);
            }
        }

        private void Btn_registerOK_Click(object sender, RoutedEventArgs e)
        {
            this.CloseParentWindow();
        }

        private void GridContent_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Keeps the banner as tall as gridContent while it resizes.
            if (e.NewSize.Height > 0)
            {
                this._gridContentBanner.Height = e.NewSize.Height;
            }

            if (this.gridContent.ActualHeight > 0)
            {
                this._gridContentBanner.Height = e.NewSize.Height;
            }
        }

        private void GridContent_Loaded(object sender, RoutedEventArgs e)
        {
            // Queued at Loaded priority so that pending work of higher priority, including layout,
            // runs before ActualHeight is read.
            this.Dispatcher.Invoke(new System.Action(() =>
            {
                this._gridContentBanner.Height = this.gridContent.ActualHeight;

            }), System.Windows.Threading.DispatcherPriority.Loaded);
        }

    }
}
