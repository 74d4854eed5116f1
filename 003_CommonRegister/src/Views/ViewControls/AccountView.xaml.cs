/*
 * Shows the account center page. On load it binds the account grid to the shared logon view data
 * and starts three server requests with the current user's access token. NewRegisterBuyHelper
 * holds the shared state: the logon and account-info view models, the user info and the
 * environment flags. Results arrive later through OnViewProcessEnded, where only the GetAuth
 * operation hides the loading overlay and reports whether the info load succeeded. The buttons
 * either switch back to the logon view or open the purchase flow tagged as coming from the account
 * center.
 */
using CommonRegister.Enums;
using CommonRegister.Helpers;
using CommonRegister.Models;
using CommonRegister.ViewModels.NewRegister;
using System.Windows;
using System.Windows.Controls;

namespace CommonRegister.Views.ViewControls
{
    /// <summary>
    /// AccountView.xaml 的交互逻辑
    /// </summary>
    public partial class AccountView : ViewControlBase
    {
        public AccountView()
        {
            InitializeComponent();
            // The product text block gets its own data context, so it binds to ProductInfo rather
            // than to the data context inherited from its parents.
            this.txtProduct.DataContext = ResourceDictionaryHelper.ProductInfo;
        }

        protected override void OnViewLoad()
        {
            base.OnViewLoad();
            // Each load starts on the account tab, whichever tab was selected before.
            radAccount.IsChecked = true;

            ParentWindow.ShowCloseWindow = false;
            gdinfo.DataContext = NewRegisterBuyHelper.LogonViewModel.ViewData;
            GetAccountInfos();

            // The test-environment marker is only made visible here; nothing in this view hides it
            // again.
            if (NewRegisterBuyHelper.IsTestEnv || NewRegisterBuyHelper.IsStageEnv)
            {
                tb_testenv.Visibility = Visibility.Visible;
            }
            CommonUrlAction.OnGACollect("AccountCenterDialog", "OpenAccountCenter");
        }

        protected override void OnviewUnloaded()
        {
            base.OnviewUnloaded();
            CommonUrlAction.OnGACollect("AccountCenterDialog", "CloseAccountCenter");
        }

        /// <summary>
        /// 接口请求服务器
        /// </summary>
        internal void GetAccountInfos()
        {
            // FormatInfos runs before the requests, and all three calls then share the one access
            // token read from UserInfo.
            NewRegisterBuyHelper.LogonViewModel.FormatInfos();
            string token = NewRegisterBuyHelper.UserInfo.access_token;
            //reginfo
            CommonUrlAction.OnGACollect("PageOfAccountInfo", "RequestServerForAccountInfo");
            NewRegisterBuyHelper.LogonViewModel.GetAuth(token);
            //product orders 
            CommonUrlAction.OnGACollect("PageOfOrders", "RequestServerForOrders");
            AccountInfoViewModel vm = NewRegisterBuyHelper.AccountInfoViewModel;
            vm.GetAccountOrders(token);
            //permits
            CommonUrlAction.OnGACollect("PageOfProductPermission", "RequestServerForProductPermit");
            vm.GetAccountPermissions(token);
        }

        private void Button_ChangeAccount_Click(object sender, RoutedEventArgs e)
        {
            CommonUrlAction.OnGACollect("PageOfAccountInfo", "ChageAccountClicks");
            NewRegisterBuyHelper.ShowLogonView();
        }

        private void Button_Buy_Click(object sender, RoutedEventArgs e)
        {
            CommonUrlAction.OnGACollect("PageOfAccountInfo", "BuyAgainClicksOnAccountInfo");
            CommonUrlAction.OnOfficalBuyProduct(EnumBuyType.AccountCenter);
        }

        internal override void OnViewProcessEnded(EnumCommonRegisterOperateType operatetype, ViewDataBase viewData)
        {
            base.OnViewProcessEnded(operatetype, viewData);

            // Any other operation type is left to the base class; the loading overlay is hidden
            // only when the GetAuth result arrives.
            if (operatetype == EnumCommonRegisterOperateType.GetAuth)
            {
                gridLoading.Visibility = Visibility.Collapsed;
                // Any result type other than Suc is reported as a failed load.
                if (viewData.ResultType == Enums.EnumResultType.Suc)
                {
                    CommonUrlAction.OnGACollect("PageOfAccountInfo", "ResultOfInfoLoadForAccountInfo", @"InfoLoadSuc");
                }
                else
                {
                    CommonUrlAction.OnGACollect("PageOfAccountInfo", "ResultOfInfoLoadForAccountInfo", @"InfoLoadFailed");
                }
            }
        }

        private void RadAccount_Checked(object sender, RoutedEventArgs e)
        {
            CommonUrlAction.OnGACollect("PageOfAccountInfo", "RegInfoClicks");
        }

        private void RadPermite_Checked(object sender, RoutedEventArgs e)
        {
            CommonUrlAction.OnGACollect("PageOfProductPermission", "ProductPermissionClicks");
        }

        private void RadOrder_Checked(object sender, RoutedEventArgs e)
        {
            CommonUrlAction.OnGACollect("PageOfOrders", "OdersClicks");
        }
    }
}
