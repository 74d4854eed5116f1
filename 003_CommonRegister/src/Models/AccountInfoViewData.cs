/*
 * Holds the order and product-permission results for the account view, plus a busy flag for each
 * query. Every property setter raises a change notification under the property's own name, so
 * bound controls refresh whenever a query stores its result or toggles its flag.
 */
using CommonRegister.Models.HttpJsons;

namespace CommonRegister.Models
{
    /// <summary>
    /// 订单和权限查询ViewData
    /// </summary>
    internal class AccountInfoViewData : ViewDataBase
    {
        #region Fileds

        private ProductPermission[] _permissionsData;
        private ProductOrderInfo[] _ordersData;

        /// <summary>
        /// These flags are separate because orders and permissions are fetched by separate calls,
        /// so the view can show each one as loading on its own.
        /// </summary>
        private bool _isGettingOrders;
        private bool _isGettingPermission;

        #endregion

        #region Propertys

        /// <summary>
        /// 权限信息数据
        /// </summary>
        public ProductPermission[] PermissionsData { get { return _permissionsData; } set { _permissionsData = value; RaisePropertyChanged("PermissionsData"); } }

        /// <summary>
        /// 订单信息数据
        /// </summary>
        public ProductOrderInfo[] OrdersData { get { return _ordersData; } set { _ordersData = value; RaisePropertyChanged("OrdersData"); } }

        /// <summary>
        /// 正在获取订单信息
        /// </summary>
        public bool IsGettingOrders { get { return _isGettingOrders; } set { _isGettingOrders = value; RaisePropertyChanged("IsGettingOrders"); } }

        /// <summary>
        /// 正在获取权限信息
        /// </summary>
        public bool IsGettingPermission { get { return _isGettingPermission; } set { _isGettingPermission = value; RaisePropertyChanged("IsGettingPermission"); } }

        #endregion
    }
}
