/*
 * Product permissions page of the account view that binds to the shared AccountInfoViewModel's
 * ViewData, requests permissions via the no-data control's refresh action, and refills its item
 * list when the GetPermissions operation ends. Analytics events track each stage, and a buy-again
 * button calls the official buy action with the account-center buy type.
 */
using CommonRegister.Helpers;
using CommonRegister.Models;
using CommonRegister.Models.HttpJsons;
using CommonRegister.ViewModels;
using CommonRegister.ViewModels.NewRegister;
using System.Windows;
using System.Windows.Controls;

namespace CommonRegister.Views.ViewControls
{
    /// <summary>
    /// AccountPermissions.xaml 的交互逻辑
    /// </summary>
    public partial class AccountPermissions:ViewControlBase
    {
        public AccountPermissions()
        {
            // Any exception from loading the XAML or reading the view model is swallowed, leaving
            // the control without its DataContext or refresh action.
            try
            {
                InitializeComponent();
                DataContext = vm.ViewData;
                ctlNoData.ActionRefresh = Refresh;
            }
            catch { }
        }
        AccountInfoViewModel vm = NewRegisterBuyHelper.AccountInfoViewModel;
        private void Refresh()
        {
            CommonUrlAction.OnGACollect("PageOfProductPermission", "ProductPermitLoadTime", "");
            // This local shadows the field but reads the same NewRegisterBuyHelper property, taken
            // fresh at each refresh.
            var vm = NewRegisterBuyHelper.AccountInfoViewModel;
            if (NewRegisterBuyHelper.UserInfo != null)
            {
                string access_token = NewRegisterBuyHelper.UserInfo.access_token;
                CommonUrlAction.OnGACollect("PageOfProductPermission", "RequestServerForProductPermit", "");
                vm.GetAccountPermissions(access_token);
            }
        }
        internal override void OnViewProcessEnded(Enums.EnumCommonRegisterOperateType operatetype, ViewDataBase viewData)
        {
            base.OnViewProcessEnded(operatetype, viewData);
            if (operatetype == Enums.EnumCommonRegisterOperateType.GetPermissions)
            {
                ctlNoData.IsEnabled = true;
                LoadData();
                if (viewData.ResultType == Enums.EnumResultType.Success)
                {
                    CommonUrlAction.OnGACollect("PageOfProductPermission", "ResultOfInfoLoadForProductPermit", "InfoLoadSuc");
                }
                else
                {
                    CommonUrlAction.OnGACollect("PageOfProductPermission", "ResultOfInfoLoadForProductPermit", "InfoLoadFailed");
                }
            }
        }
        private void LoadData()
        {
            // Unlike the orders page, ResultValue is not checked and the no-data control's
            // visibility is not changed here; a null or empty list just clears the items.
            var items = vm.ViewData.PermissionsData;
            if (items == null || items.Length == 0)
            {
                ic.ItemsSource = null;
                return;
            }
            ic.ItemsSource = items;
        }



        private void Button_BuyAgain_Click(object sender, RoutedEventArgs e)
        {
            CommonUrlAction.OnOfficalBuyProduct(EnumBuyType.AccountCenter);
        }
    }
}
