namespace CommonRegister.Models.HttpJsons
{
    /// <summary>
    /// Relative paths, joined to the account domain by the HTTP helper. Only login posts without a
    /// bearer token.
    /// </summary>
    static class AccountApi
    {
        /// <summary>
        /// API：在线登录
        /// POST application/json
        /// </summary>
        internal static readonly string LoginApi = "/api/v1/account/dl-login";

        /// <summary>
        /// API：刷新认证(Auth)
        /// GET application/json
        /// header: { AccessToken }
        /// </summary>
        internal static readonly string RefreshAuthApi = "/api/v1/account/refresh-auth";

        /// <summary>
        /// API：查询设备列表
        /// GET application/json
        /// header: { AccessToken }
        /// </summary>
        internal static readonly string DeviceQueryApi = "/api/v1/device/records";

        /// <summary>
        /// API：设备联机验证
        /// POST application/json
        /// header: { AccessToken }
        /// </summary>
        internal static readonly string DeviceRegisterApi = "/api/v1/device/register";

        /// <summary>
        /// API: 账户订单查询 
        /// GET application/json
        /// header: { AccessToken }
        /// </summary>
        internal static readonly string OrdersApi = "/api/v1/dl-orders";

        /// <summary>
        /// API: 账户产品权限查询
        /// GET application/json
        /// header: { AccessToken }
        /// </summary>
        internal static readonly string ProductsPermissionsApi = "/api/v1/dl-products";
    }
}
