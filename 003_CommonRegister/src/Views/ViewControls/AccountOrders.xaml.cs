/*
 * Orders page of the account view that binds to the shared AccountInfoViewModel's ViewData,
 * requests the order list through the no-data control's refresh action, and fills the item list
 * when the GetOrders operation reports back through OnViewProcessEnded. Analytics events record
 * the load start, the request and its result.
 */
using CommonRegister.Helpers;
using CommonRegister.Models;
using CommonRegister.Models.HttpJsons;
using CommonRegister.ViewModels;
using CommonRegister.ViewModels.NewRegister;
using System.Windows;

namespace CommonRegister.Views.ViewControls
{
    /// <summary>
    /// AccountOrders.xaml 的交互逻辑
    /// </summary>
    public partial class AccountOrders:ViewControlBase
    {
        public AccountOrders()
        {
            InitializeComponent();
            DataContext = vm.ViewData;
            ctlNoData.ActionRefresh = Refresh;
        }
        /// <summary>
        /// Field initializers run before the constructor body, so vm is already set when the
        /// constructor reads vm.ViewData.
        /// </summary>
        AccountInfoViewModel vm = NewRegisterBuyHelper.AccountInfoViewModel;
        private void Refresh()
        {
            CommonUrlAction.OnGACollect("PageOfOrders", "OrdersInfoLoadTime", "");
            // Without a logged-in user only the load-time event is sent and no request is made.
            if (NewRegisterBuyHelper.UserInfo != null)
            {
                string access_token = NewRegisterBuyHelper.UserInfo.access_token;
                CommonUrlAction.OnGACollect("PageOfOrders", "RequestServerForOrders", "");
                vm.GetAccountOrders(access_token);
            }
        }
        internal override void OnViewProcessEnded(Enums.EnumCommonRegisterOperateType operatetype, ViewDataBase viewData)
        {
            base.OnViewProcessEnded(operatetype, viewData);
            if (operatetype == Enums.EnumCommonRegisterOperateType.GetOrders)
            {
                // The no-data control is enabled again on every GetOrders completion, success or
                // failure.
                ctlNoData.IsEnabled = true;
                LoadData();
                if(viewData.ResultType == Enums.EnumResultType.Success)
                {
                    CommonUrlAction.OnGACollect("PageOfOrders", "ResultOfInfoLoadForOrders", "InfoLoadSuc");
                }
                else
                {
                    CommonUrlAction.OnGACollect("PageOfOrders", "ResultOfInfoLoadForOrders", "InfoLoadFailed");
                }
            }
        }
        private void LoadData()
        {
            // With ResultValue 0 the list is shown, empty or not; any other value shows the
            // no-data control and leaves the current ItemsSource in place.
            if(vm.ViewData.ResultValue == 0)
            {
                ctlNoData.Visibility = Visibility.Collapsed;
                var items = vm.ViewData.OrdersData;
                if (items == null || items.Length == 0)
                {
                    LogHelper.WriteLog("There is no orders!");
                    ic.ItemsSource = null;
                    return;
                }
                ic.ItemsSource = items;
            }
            else
            {
                ctlNoData.Visibility = Visibility.Visible;
            }
        }
    }
}
